/*
 * Stores and reads versioned data model rows, where each model is keyed by unique id plus version,
 * together with its lock holder, owner, tags, source-control entry and the process and form
 * references that point at it. Each public method builds its own DatabaseAccessor on the main
 * connection string and composes a SQL text command. Ids travel as hex strings and are converted
 * with BinaryConverter, and the model body is XML produced and read by XmlConverter. Most queries
 * take the latest version, meaning the row whose VERSION equals MAX(VERSION) for that unique id.
 * Database errors are rethrown through ExceptionHandler, almost always as a system exception coded
 * FailedToGetDataModel, while duplicate, missing, lock and unlock failures surface as user
 * exceptions.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Data.Common;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.SpaPackages;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Implements methods to retrieve data for DataModel from database.
	/// </summary>
	public class DataModelCommonRepository : BaseRepository, IDataModelRepository
	{
		#region Methods

		#region SaveDataModel
		/// <summary>
		/// Inserts a DataModel into database.
		/// </summary>
		/// <param name="dataModel">Object contains DataModel properties.</param>
		/// <param name="release">bool specifying whether dataModel status is Released</param>  
		/// <returns>DataModelIdentity Object.</returns>        
		public DataModelIdentity SaveDataModel(DataModel dataModel, bool release)
		{
			// This check runs before the try block, so a null model is reported by the validator
			// and never reaches the database error mapping below.
			ArgumentValidator.ValidateForNotNull("dataModel", dataModel);
			try
			{
				// INSERT ... SELECT builds one row from the bound parameters. CONVERT(XML, @Data,
				// 1) has the server parse the serialized string into the XML column, and style 1
				// keeps insignificant white space as sent.
				string sqlQuery = @" INSERT INTO DATA_MODEL 
                                    (UNIQUE_ID, VERSION, STATUS, CATEGORY_ID, NAME, DESCRIPTION,  DATA_XML,
                                    LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, LOCKED_BY, OWNER_ID)
		    		    			        SELECT @Id, @Version, @Status, @CategoryId, @Name, @Description, CONVERT(XML,@Data,1),  
                                    @LastModifiedDate, @LastModifiedBy, @LockedBy, @OwnerId";

				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
				// Only two statuses are ever written here. A release request stores Released and
				// anything else stores Complete, so callers cannot save any other status through
				// this method.
				short status = 0;
				if (release)
				{
					status = (short)DataModelStatus.Released;
				}
				else
				{
					status = (short)DataModelStatus.Complete;
				}

				// A model without an id gets a new generated one before the duplicate check and
				// the insert. The id is written into the caller's identity object, which is also
				// the value returned at the end.
				if (String.IsNullOrEmpty(dataModel.Identity.Id))
				{
					dataModel.Identity.Id = BinaryConverter.GenerateGuid();
				}

				// This must run after the id is set, because DoesDataModelExists looks for another
				// unique id with the same name. For owners other than the server it always answers
				// false, so the name rule only applies to server-owned models.
				if (DoesDataModelExists(dataModel.Identity, dataModel.OwnerId, dataModel.Category.Id))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.DataModelWithSameNameAlreadyExists, null, dataModel.Identity.Name);
				}

				// Hex string ids are stored as binary. Unique id and category id are converted the
				// same way, so Category must be non-null here.
				accessor.AddInParameter(cmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModel.Identity.Id));
				// Version is bound as Decimal. The lookups in InternalGetDataModel and
				// GetLocalDataModels bind it the same way for exact matches.
				accessor.AddInParameter(cmd, "@Version", DbType.Decimal, dataModel.Identity.Version);
				accessor.AddInParameter(cmd, "@Status", DbType.Int16, status);
				accessor.AddInParameter(cmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModel.Category.Id));
				// Name and Description are trimmed before storage, so both must be non-null. A
				// name such as "  Orders " is stored as "Orders".
				accessor.AddInParameter(cmd, "@Name", DbType.String, dataModel.Identity.Name.Trim());
				accessor.AddInParameter(cmd, "@Description", DbType.String, dataModel.Description.Trim());
				accessor.AddInParameter(cmd, "@Data", DbType.String, XmlConverter.ConvertToXml(dataModel.Data));
				accessor.AddInParameter(cmd, "@LastModifiedDate", DbType.DateTime, dataModel.LastModifiedDate);
				accessor.AddInParameter(cmd, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModel.LastModifiedBy.Id));
				// A missing lock holder is stored as SQL NULL. The lock queries further down treat
				// NULL as unlocked.
				if (dataModel.LockedBy != null)
				{
					accessor.AddInParameter(cmd, "@LockedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModel.LockedBy.Id));
				}
				else
				{
					accessor.AddInParameter(cmd, "@LockedBy", DbType.Binary, DBNull.Value);
				}

				// Only a null OwnerId becomes NULL. Any other string, empty included, is passed to
				// the binary converter.
				if (dataModel.OwnerId != null)
				{
					accessor.AddInParameter(cmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModel.OwnerId));
				}
				else
				{
					accessor.AddInParameter(cmd, "@OwnerId", DbType.Binary, DBNull.Value);
				}
				// All the work happens in this single insert. If an exception is thrown earlier,
				// nothing has been written to the table.
				accessor.ExecuteNonQuery(cmd);
			}
			catch (DbException ex)
			{
				// Inserting an id and version pair that already exists violates a key or unique
				// constraint and becomes the user-facing DataModelAlreadyExists error. Every other
				// database failure becomes a system error.
				if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex) || DatabaseAccessor.IsUniqueConstraintError(ex))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.DataModelAlreadyExists, ex);
				}
				else
				{
					throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
				}
			}

			// The same identity instance passed in is returned, now carrying any generated Id.
			return dataModel.Identity;
		}
		#endregion SaveDataModel

		#region SaveDataModels
		/// <summary>
		/// Inserts a DataModel into database.
		/// </summary>
		/// <param name="dataModels">Collection of DataModel objects to be saved.</param>
		/// <param name="processIdentity">ProcessIdentity containing the identity of the process that contains the data models.</param>
		/// <param name="lastModifiedBy">Resource Info of resource saving the data.</param>
		/// <param name="lockedBy">Resource Info of resource to lock the dataModel.</param>       
		public void SaveDataModels(DataModelCollection dataModels, ProcessIdentity processIdentity, ResourceIdentity lastModifiedBy, ResourceIdentity lockedBy)
		{
			// Both checks throw before any model is modified or saved.
			ArgumentValidator.ValidateForNotNull("dataModels", dataModels);
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			// Each model is stamped and inserted through its own SaveDataModel call. The first
			// exception ends the loop, so models after it are neither stamped nor saved.
			foreach (DataModel dataModel in dataModels)
			{
				try
				{
					// The process becomes the owner, and each model takes the process version as
					// its own. The stored data model rows therefore line up with the process
					// version that carries them.
					dataModel.OwnerId = processIdentity.Id;
					dataModel.LastModifiedBy = lastModifiedBy;
					dataModel.LockedBy = lockedBy;
					dataModel.Identity.Version = processIdentity.Version;
					// Passing true stores every model in the batch with status Released, and the
					// lock holder comes from the lockedBy argument, which may be null.
					SaveDataModel(dataModel, true);
				}
				catch (DbException ex)
				{
					// This uses the same constraint-versus-other mapping as SaveDataModel, for any
					// DbException that escapes the per-model save.
					if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex) || DatabaseAccessor.IsUniqueConstraintError(ex))
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.DataModelAlreadyExists, ex);
					}
					else
					{
						throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
					}
				}
			}
		}
		#endregion SaveDataModels

		#region UpdateDataModelReferenceName
		/// <summary>
		/// This method would be used when name of the datamodel is changed in the library and simultaneously change the database too.
		/// It would simply change the reference name in the process_reference table.
		/// </summary>
		/// <param name="dataModelIdentity"></param>
		public void UpdateDataModelReferenceName(DataModelIdentity dataModelIdentity)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
			try
			{
				// The update touches every PROCESS_REFERENCE row whose REFERENCE_ID is this model,
				// across all processes and process versions, so stored reference names follow the
				// new model name.
				string sqlQuery = @"UPDATE PROCESS_REFERENCE SET REFERENCE_NAME= @RefName WHERE REFERENCE_ID=@DataModelId";

				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
				accessor.AddInParameter(cmd, "@DataModelId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));
				// The new name is trimmed in the same way SaveDataModel trims names, so a non-null
				// Name is required.
				accessor.AddInParameter(cmd, "@RefName", DbType.String, dataModelIdentity.Name.Trim());
				accessor.ExecuteNonQuery(cmd);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
		}
		#endregion UpdateDataModelReferenceName

		#region DeleteDataModel
		/// <summary>
		/// Deletes the DataModel from database for particular identity.
		/// </summary>
		/// <param name="dataModelIdentity">DataModelIdentity containing the Id, Version and Name.</param>   
		public void DeleteDataModel(DataModelIdentity dataModelIdentity, double latestVersion, bool deleteSpecifiedVersion, TagIdentityCollection tags = null)
		{
			try
			{
				// The validation sits inside the try, but only DbException is caught, so a
				// validation failure passes through unchanged.
				ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);

				string sqlQuery = string.Empty;

				// With deleteSpecifiedVersion the exact version is removed. Without it, that
				// version and every older one are removed. For versions 1, 2 and 3 with Version 2,
				// the second form deletes 1 and 2 and leaves 3.
				if (deleteSpecifiedVersion)
				{
					sqlQuery = "DELETE FROM DATA_MODEL WHERE UNIQUE_ID = @dataModelId AND VERSION = @version";
				}
				else
				{
					sqlQuery = "DELETE FROM DATA_MODEL WHERE UNIQUE_ID = @dataModelId AND VERSION <= @version";
				}

				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
				accessor.AddInParameter(cmd, "@dataModelId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));
				// Unlike the insert, this parameter is bound as Double.
				accessor.AddInParameter(cmd, "@version", DbType.Double, dataModelIdentity.Version);
				accessor.ExecuteNonQuery(cmd);

				// Related cleanup runs only when the deleted version equals the caller-supplied
				// latestVersion, using exact floating-point equality. The method does not read the
				// latest version itself.
				if (dataModelIdentity.Version == latestVersion)
				{
					// When all versions up to the latest are removed, every TAGGED_ITEM row for
					// the id is deleted directly. When only the latest single version goes, just
					// the tags passed in are detached through the tag repository.
					if (!deleteSpecifiedVersion)
					{
						sqlQuery = "DELETE FROM TAGGED_ITEM WHERE ITEM_ID = @dataModelId";
						cmd = accessor.GetSqlStringCommand(sqlQuery);
						accessor.AddInParameter(cmd, "@dataModelId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));
						accessor.ExecuteNonQuery(cmd);
					}
					else
					{
						// tags defaults to null, so this branch hands whatever the caller
						// supplied, possibly null, to DeleteTagItemAssociations.
						DalsaTix.Core.Model.Factories.RepositoryFactory.CreateTagRepository().DeleteTagItemAssociations(tags, dataModelIdentity.Id);
					}

					// The source-control entry is removed by data model id alone in both cleanup
					// cases. This happens even when older versions still remain after a
					// single-version delete.
					ISourceControlRepository sourceControlRepository = DalsaTix.Core.Model.Factories.RepositoryFactory.CreateSourceControlRepository();
					SourceControlItemIdentity sourceControlItem = new SourceControlItemIdentity();
					sourceControlItem.Id = dataModelIdentity.Id;
					sourceControlRepository.DeleteItemFromSourceControl(sourceControlItem);
				}

			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
		}
		#endregion DeleteDataModel

		#region GetDataModels
		/// <summary>
		/// Fetches the DataModels (summary) as per the filter conditions.
		/// </summary>
		/// <param name="dataModelFilter"></param>
		/// <returns></returns>
		public DataModelSummaryCollection GetDataModels(DataModelFilter dataModelFilter)
		{
			// The result starts empty, so a query with no matching rows returns an empty
			// collection rather than null.
			ArgumentValidator.ValidateForNotNull("dataModelFilter", dataModelFilter);
			DataModelSummaryCollection dataModels = new DataModelSummaryCollection();
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				// The owner list always starts with one fixed id, formatted for inlining in SQL.
				// The filter's owner is appended after a comma, so models of both owners are
				// listed together.
				string ownerIds = accessor.FormatGuid("7DF43CCDF24611D2804B00104B71BD10");
				if (!String.IsNullOrEmpty(dataModelFilter.OwnerId))
				{
					ownerIds += ", " + accessor.FormatGuid(dataModelFilter.OwnerId);
				}
				
				// The DT block takes the latest version of each model, joins the names of the last
				// modifier (AWR1) and the lock holder (AWR2), and joins any source-control status.
				// Placeholders: {0} search text, {1} category, {2} outer status, {3} status inside
				// the MAX subquery, {4} the owner list.
				string sqlQuery = @"WITH DT AS (SELECT DISTINCT DM.UNIQUE_ID AS UNIQUE_ID, DM.VERSION AS VERSION, DM.CATEGORY_ID AS CATEGORY_ID, DM.NAME AS NAME, DM.LAST_MODIFIED_DATE AS LAST_MODIFIED_DATE, DM.LAST_MODIFIED_RESOURCE_ID AS LAST_MODIFIED_RESOURCE_ID, DM.LOCKED_BY AS LOCKED_BY,
                              AWR1.RESOURCE_NAME AS AWR1_RESOURCE_NAME, AWR2.RESOURCE_NAME AS AWR2_RESOURCE_NAME,  SC_ITEM.STATUS AS ITEM_STATUS
                              FROM DATA_MODEL DM LEFT JOIN AW_RESOURCE AWR1 ON
                              DM.LAST_MODIFIED_RESOURCE_ID=AWR1.RESOURCE_ID 
                              LEFT OUTER JOIN SOURCE_CONTROL_ITEM SC_ITEM ON SC_ITEM.ITEM_ID = DM.UNIQUE_ID
                              LEFT JOIN AW_RESOURCE AWR2 ON DM.LOCKED_BY=AWR2.RESOURCE_ID WHERE DM.OWNER_ID in ({4}) AND DM.VERSION= (SELECT MAX(VERSION) FROM DATA_MODEL WHERE UNIQUE_ID = DM.UNIQUE_ID {3}) {0} {1} {2}";
				// Each optional clause defaults to empty, so its placeholder disappears when that
				// filter is off.
				string whereOptionalClauseSearchText = string.Empty;
				string whereOptionalClauseCategory = string.Empty;
				string whereOptionalClauseStatus = string.Empty;
				string whereOptionalClauseStatusItemStatus = string.Empty;
				if (!string.IsNullOrEmpty(dataModelFilter.SearchText))
				{
					// Name is used to filter/order by, so case insensitive always applies.
					whereOptionalClauseSearchText = " AND DM.NAME LIKE @SearchText ";
				}
				// The category filter is skipped when the category is null, blank, or equal to one
				// fixed category id. A request for that category therefore returns models from
				// every category.
				if (dataModelFilter.Category != null && !string.IsNullOrWhiteSpace(dataModelFilter.Category.Id) && (dataModelFilter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1"))
				{
					whereOptionalClauseCategory = " AND DM.CATEGORY_ID = @CategoryId ";
				}
				// With a status filter, the status also goes into the MAX subquery, so the newest
				// version having that status is chosen. With version 1 Released and version 2
				// Complete, filtering on Released returns version 1.
				if (dataModelFilter.UseStatus)
				{
					whereOptionalClauseStatus = " AND DM.STATUS = @Status ";
					whereOptionalClauseStatusItemStatus = "AND STATUS = @Status";
				}

				// The arguments must stay in placeholder order, {0} to {4}. Swapping two of them
				// would put a clause in the wrong position in the query.
				sqlQuery = string.Format(CultureInfo.InvariantCulture, sqlQuery, whereOptionalClauseSearchText, whereOptionalClauseCategory, whereOptionalClauseStatus, whereOptionalClauseStatusItemStatus, ownerIds);
				// This closes the DT block and groups its rows. A model with several
				// source-control rows collapses into one row keeping MAX(ITEM_STATUS), and results
				// are sorted by name.
				sqlQuery += ")(SELECT UNIQUE_ID, VERSION, CATEGORY_ID, NAME, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, LOCKED_BY, AWR1_RESOURCE_NAME, AWR2_RESOURCE_NAME, MAX(ITEM_STATUS) AS ITEM_STATUS FROM dt GROUP BY UNIQUE_ID, VERSION, CATEGORY_ID, NAME, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, LOCKED_BY, AWR1_RESOURCE_NAME, AWR2_RESOURCE_NAME) ORDER BY NAME";


				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);

				// Name is used to filter/order by, so case insensitive always applies.
				if (!String.IsNullOrEmpty(dataModelFilter.SearchText))
				{ accessor.AddInParameter(cmd, "@SearchText", DbType.String, "%" + dataModelFilter.SearchText + "%"); }
				// The conditions that bind parameters repeat the ones that added clauses. If the
				// two drift apart, the command either references an unbound parameter or carries
				// an unused one.
				if (dataModelFilter.Category != null && !string.IsNullOrWhiteSpace(dataModelFilter.Category.Id) && (dataModelFilter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1"))
				{
					accessor.AddInParameter(cmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelFilter.Category.Id));
				}
				// The status is bound once, and the same @Status serves both the outer filter and
				// the MAX subquery.
				if (dataModelFilter.UseStatus)
				{ accessor.AddInParameter(cmd, "@Status", DbType.Int16, (Int16)dataModelFilter.Status); }

				// Column ordinals follow the final SELECT: 0 id, 1 version, 2 category, 3 name, 4
				// date, 5 modifier id, 6 lock id, 7 modifier name, 8 lock name, 9 source-control
				// status.
				using (DatabaseReader reader = accessor.ExecuteReader(cmd))
				{
					while (reader.Read())
					{
						DataModelSummary summary = new DataModelSummary();
						summary.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						summary.Identity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

						summary.Category = new CategoryIdentity();
						summary.Category.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(2));
						summary.Identity.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						summary.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						summary.LastModifiedBy = new ResourceIdentity();
						summary.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));
						// The modifier name comes from a LEFT JOIN. A missing resource gives
						// DBNull, which Convert.ToString turns into an empty string.
						summary.LastModifiedBy.Name = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
						// LockedBy stays null when column 6 is NULL. The lock holder's name is
						// read only when there is a holder.
						ResourceIdentity lockResourceInfo = null;
						if (!reader.IsDBNull(6))
						{
							lockResourceInfo = new ResourceIdentity();
							lockResourceInfo.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(6));
							lockResourceInfo.Name = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
						}
						summary.LockedBy = lockResourceInfo;
						// Models with no source-control row keep the default SourceControlStatus
						// of a new summary.
						if (!reader.IsDBNull(9))
						{
							summary.SourceControlStatus = (SourceControlItemStatus)Convert.ToInt16(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
						}
						dataModels.Add(summary);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return dataModels;
		}
		#endregion GetDataModels

		#region GetDataModel
		/// <summary>
		/// This function takes in the dataModel id. It returns DataModel having the gven identity.
		/// </summary>
		/// <param name="dataModelIdentity">Object containing Name, Id & Version of the DataModel.</param>
		/// <returns>DataModel having given identity</returns>
		public DataModel GetDataModel(DataModelIdentity dataModelIdentity)
		{
			// The identity is required. Version decides whether a second query is needed.
			ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);

			//If Version is 0, the latest version must be fetched.
			if (dataModelIdentity.Version == 0)
			{
				// Version 0 is resolved in place on the caller's identity. If no row matches, the
				// lookup returns 0 again, and the load below then raises the not-found user error.
				dataModelIdentity.Version = GetLatestDataModelVersion(dataModelIdentity);
			}
			// InternalGetDataModel needs a concrete id and version, because it matches both
			// exactly.
			return InternalGetDataModel(dataModelIdentity);
		}
		#endregion GetDataModel

		#region GetLatestDataModelVersion
		/// <summary>
		/// This function gets latest version of the DataModel having given identity.
		/// </summary>
		/// <param name="dataModelIdentity">Object containing Name, Id & Version of the DataModel.</param>
		/// <returns>Latest version of the DataModel having given identity</returns>		
		public double GetLatestDataModelVersion(DataModelIdentity dataModelIdentity)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				// MAX over the matching rows always gives one row, which is NULL when nothing
				// matches.
				string sqlQuery = @" SELECT MAX(VERSION)
							    FROM DATA_MODEL";

				DatabaseCommand cmd = null;
				// The id takes priority whenever it is non-empty. Only without an id is the name
				// used, and then the maximum is taken across every unique id that shares that
				// name.
				if (!String.IsNullOrEmpty(dataModelIdentity.Id))
				{
					sqlQuery += " WHERE UNIQUE_ID = @Id";
					cmd = accessor.GetSqlStringCommand(sqlQuery);
					accessor.AddInParameter(cmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));
				}
				else
				{
					sqlQuery += "  WHERE NAME = @Name";
					cmd = accessor.GetSqlStringCommand(sqlQuery);
					// Name represents a unique value within the DataModel, so this must be case sensitive to be accurate.
					accessor.AddInParameter(cmd, "@Name", DbType.String, dataModelIdentity.Name);
				}

				// Only the first row is read, because MAX returns exactly one.
				using (DatabaseReader reader = accessor.ExecuteReader(cmd))
				{
					if (reader.Read())
					{
						// A NULL maximum means no such model, and the code falls through to return
						// 0.
						if (!reader.IsDBNull(0))
						{
							return Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						}
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			// Zero doubles as "not found". GetDataModel then passes it to InternalGetDataModel,
			// which fails with the not-found error.
			return 0;
		}
		#endregion GetLatestDataModelVersion

		#region InternalGetDataModel
		/// <summary>
		/// This function takes in the dataModel id. It returns DataModel having the gven identity.
		/// </summary>
		/// <param name="dataModelIdentity">Object containing Name, Id & Version of the DataModel.</param>
		/// <returns>DataModel having given identity</returns>
		private DataModel InternalGetDataModel(DataModelIdentity dataModelIdentity)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
			DataModel dataModel = null;
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				string sqlQuery = string.Empty;
				DatabaseCommand cmd = null;
				// CONVERT(NVARCHAR(MAX), DATA_XML, 1) returns the stored XML as text with its
				// white space, ready for XmlConverter.
				sqlQuery = @"SELECT UNIQUE_ID, VERSION, STATUS,
                         CATEGORY_ID,  NAME, DESCRIPTION, CONVERT(NVARCHAR(MAX), DATA_XML, 1),
                        LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, LOCKED_BY, OWNER_ID
                        FROM DATA_MODEL
                        WHERE UNIQUE_ID = @Id And VERSION = @Version";
				cmd = accessor.GetSqlStringCommand(sqlQuery);
				accessor.AddInParameter(cmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));
				// Id and version must both match exactly, so a version missing from the table
				// falls into the not-found branch below.
				accessor.AddInParameter(cmd, "@Version", DbType.Decimal, dataModelIdentity.Version);

				using (DatabaseReader reader = accessor.ExecuteReader(cmd))
				{
					if (reader.Read())
					{
						// A new DataModel and identity are built from the row. The caller's
						// identity object is not filled in.
						dataModel = new DataModel();
						dataModel.Identity = new DataModelIdentity();
						dataModel.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						dataModel.Identity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						dataModel.Status = (DataModelStatus)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						// A NULL category leaves Category at whatever a new DataModel holds. Code
						// reading dataModel.Category must allow for that.
						if (!reader.IsDBNull(3))
						{
							dataModel.Category = new CategoryIdentity();
							dataModel.Category.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(3));
						}
						dataModel.Identity.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						dataModel.Description = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						String xmlString = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						// The XML text is deserialized into a DataModelData. The cast assumes the
						// stored XML was written from that type, as SaveDataModel does.
						dataModel.Data = (DataModelData)XmlConverter.ConvertFromXml(xmlString, typeof(DataModelData));
						dataModel.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
						dataModel.LastModifiedBy = new ResourceIdentity();
						dataModel.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(8));
						// LockedBy and OwnerId are set to null explicitly when their columns are
						// NULL, so the result never carries a default object for them.
						if (!reader.IsDBNull(9))
						{
							dataModel.LockedBy = new ResourceIdentity();
							dataModel.LockedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(9));
						}
						else
						{
							dataModel.LockedBy = null;
						}
						if (!reader.IsDBNull(10))
						{
							dataModel.OwnerId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(10));
						}
						else
						{
							dataModel.OwnerId = null;
						}
					}
					else
					{
						// No row gives a user error that names the model by Name, or by Id when
						// the caller gave no name.
						string dataModelFiled = String.Empty;
						if (String.IsNullOrEmpty(dataModelIdentity.Name))
						{ dataModelFiled = dataModelIdentity.Id; }
						else
						{ dataModelFiled = dataModelIdentity.Name; }
						throw ExceptionHandler.CreateUserException(ErrorCode.FailedToGetDataModelNotExist, null, dataModelFiled);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return dataModel;
		}
		#endregion InternalGetDataModel

		#region GetDataModelLockedByUser
		/// <summary>
		/// Gets the <property>LockResourceInfo</property> of the Resource that has locked
		/// the DataModel for editing.
		/// </summary>
		/// <param name="dataModelIdentity">Identity fo the dataModel</param>
		/// <returns>Resource Info instance if the dataModel is locked; null otherwise.</returns>
		public ResourceIdentity GetDataModelLockedByUser(DataModelIdentity dataModelIdentity)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
			ResourceIdentity resourceIdentity = null;
			try
			{
				string sqlQuery = string.Empty;
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				// Only the latest version's lock counts. Rows without a lock are filtered out, so
				// an unlocked model produces no row at all.
				sqlQuery = @"SELECT LOCKED_BY FROM DATA_MODEL WHERE 
							UNIQUE_ID = @dataModelId 
                            AND VERSION = (SELECT MAX(VERSION) FROM DATA_MODEL WHERE UNIQUE_ID = @dataModelId)
							AND LOCKED_BY IS NOT NULL ";
				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
				accessor.AddInParameter(cmd, "@dataModelId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));
				object resourceId = accessor.ExecuteScalar(cmd);
				// No row means a null scalar, and the method returns null to signal that the model
				// is not locked.
				if (resourceId != null)
				{
					resourceIdentity = new ResourceIdentity();
					resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])resourceId);
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return resourceIdentity;
		}
		#endregion GetDataModelLockedByUser

		#region LockDataModel
		/// <summary>
		/// Locks the DataModel for the given resource.
		/// </summary>
		/// <param name="dataModelIdentity">Identity of the dataModel</param>
		/// <param name="resourceIdentity">User resource  attempting to edit the DataModel.</param>
		public void LockDataModel(DataModelIdentity dataModelIdentity, ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			// Both ids must be non-empty before any SQL runs, because they are converted to binary
			// parameters.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", resourceIdentity.Id);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("dataModelId", dataModelIdentity.Id);

			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				// The update succeeds only on the latest version and only when it is unlocked or
				// already held by the same resource, so locking it again yourself also succeeds.
				// If another resource holds it, no row changes.
				string sqlQuery = @"UPDATE DATA_MODEL SET LOCKED_BY = @ResourceId WHERE UNIQUE_ID = @dataModelId 
							AND VERSION = (SELECT MAX(VERSION) FROM DATA_MODEL WHERE UNIQUE_ID = @dataModelId)
							AND (LOCKED_BY IS NULL OR LOCKED_BY = @resourceId)";
				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
				accessor.AddInParameter(cmd, "@dataModelId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));
				accessor.AddInParameter(cmd, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
				// Zero affected rows, because another holder has the lock or the id matches no
				// row, becomes the FailedToLockDataModel user error.
				if (accessor.ExecuteNonQuery(cmd) == 0)
					throw ExceptionHandler.CreateUserException(ErrorCode.FailedToLockDataModel, null);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
		}
		#endregion LockDataModel

		#region UnlockDataModel
		/// <summary>
		/// Unlocks the DataModel for the given resource.
		/// </summary>
		/// <param name="dataModelIdentity">Identity of the dataModel</param>
		/// <param name="lockResourceInfo">User resource  attempting to edit the DataModel.</param>    
		/// <param name="force">
		/// If true the data model is unlocked regardless of the id
		/// of the user that originally locked
		/// </param>
		public void UnlockDataModel(DataModelIdentity dataModelIdentity, ResourceIdentity lockResourceInfo, bool force)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
			ArgumentValidator.ValidateForNotNull("lockResourceInfo", lockResourceInfo);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", lockResourceInfo.Id);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("dataModelId", dataModelIdentity.Id);

			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				// The lock is cleared on the latest version only. Older version rows keep whatever
				// LOCKED_BY value they had.
				string sqlQuery = @"UPDATE DATA_MODEL SET LOCKED_BY = NULL WHERE UNIQUE_ID = @dataModelId
							AND VERSION = (SELECT MAX(VERSION) FROM DATA_MODEL WHERE UNIQUE_ID = @dataModelId)";
				// Without force, the model can be unlocked only by its holder, or when it is
				// already unlocked. A model with no lock still counts as one affected row.
				if (!force)
					sqlQuery += " AND (LOCKED_BY IS NULL OR LOCKED_BY = @resourceId)";

				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
				accessor.AddInParameter(cmd, "@dataModelId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));

				// The resource parameter is bound only when the owner clause that uses it was
				// appended.
				if (!force)
					accessor.AddInParameter(cmd, "@resourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(lockResourceInfo.Id));

				// Zero rows means another resource holds the lock (without force) or the id
				// matches no row. Either case raises FailedToUnlock.
				if (accessor.ExecuteNonQuery(cmd) == 0)
					throw ExceptionHandler.CreateUserException(ErrorCode.FailedToUnlock, null);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
		}
		#endregion UnlockDataModel

		#region PrivateMethods
		/// <summary>
		/// Fetch the versions of the given DataModel that are available in LibraryFolder.
		/// </summary>
		/// <param name="dataModelIdentity">Identity of the DataModel</param>
		/// <returns>Collection containing all available versions of the DataModel.</returns>
		public DataModelVersionCollection GetDataModelVersions(DataModelIdentity dataModelIdentity)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
			DataModelVersionCollection returnVersions = new DataModelVersionCollection();
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				// Every stored version of the id is returned. There is no ORDER BY, so callers
				// must not rely on the order of versions.
				string sqlQuery = @"SELECT DM.UNIQUE_ID, DM.VERSION, DM.NAME, DM.LAST_MODIFIED_DATE, DM.LAST_MODIFIED_RESOURCE_ID, AWR.RESOURCE_NAME
                               FROM DATA_MODEL DM LEFT OUTER JOIN AW_RESOURCE AWR ON DM.LAST_MODIFIED_RESOURCE_ID=AWR.RESOURCE_ID
                               WHERE UNIQUE_ID= @dataModelId ";
				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
				accessor.AddInParameter(cmd, "@dataModelId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));

				using (DatabaseReader reader = accessor.ExecuteReader(cmd))
				{
					while (reader.Read())
					{
						DataModelVersion version = new DataModelVersion();
						DataModelIdentity container = new DataModelIdentity();

						container.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						container.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						container.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						version.Identity = container;
						version.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						ResourceIdentity lastModified = new ResourceIdentity();
						lastModified.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(4));
						// The LEFT OUTER JOIN can yield no resource row. Convert.ToString then
						// gives an empty name while the modifier id is still set.
						lastModified.Name = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						version.LastModifiedBy = lastModified;
						returnVersions.Add(version);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return returnVersions;
		}

		/// <summary>
		/// Will retrun true if a datamodel with given name already exsits in the given category.
		/// </summary>
		/// <param name="dataModelIdentity">Identity of the DataModel</param>
		/// <param name="ownerId">OwnerId of the doc to check with.</param>
		/// <param name="categoryId">CategoryId of the doc to check with.</param>
		/// <returns>If true DM with sa,e ame exists.</returns>
		public bool DoesDataModelExists(DataModelIdentity dataModelIdentity, string ownerId, string categoryId)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
			try
			{
				// This returns before any query for non-server owners, so models of other owners
				// can share a name in one category.
				if (ownerId != DalsaTix.Core.Model.GlobalSettings.ServerId)
				{
					//Lets check this only for Server Id as ESPs may have a same DM in 2 different (ORG and Team) cats. for instance.
					return false;
				}
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				// A clash is another unique id with the same name, owner and category, judged on
				// that model's latest version. A name that only older versions used does not
				// count.
				string sqlQuery = @" Select UNIQUE_ID, NAME 
							    FROM DATA_MODEL DM
							    WHERE NAME = @DataModelName AND UNIQUE_ID <> @DataModelId
                                AND OWNER_ID = @OwnerId
                                AND CATEGORY_ID = @CategoryId
                                AND VERSION = (SELECT MAX(VERSION) FROM DATA_MODEL WHERE UNIQUE_ID = DM.UNIQUE_ID)";
				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
				// The name is bound as given, untrimmed, while SaveDataModel stores the trimmed
				// name.
				accessor.AddInParameter(cmd, "@DataModelName", DbType.String, dataModelIdentity.Name);
				accessor.AddInParameter(cmd, "@DataModelId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));
				accessor.AddInParameter(cmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
				accessor.AddInParameter(cmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));
				using (DatabaseReader reader = accessor.ExecuteReader(cmd))
				{
					// Any matching row is enough to report a clash.
					if (reader.Read())
					{
						if (!reader.IsDBNull(0))
						{
							return true;
						}
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return false;
		}
		#endregion PrivateMethods

		#region GetLocalDataModels
		/// <summary>
		/// Fetches the collection of local (fork at the repo level) data models.
		/// </summary>
		/// <param name="dataModelFilter"></param>
		/// <returns></returns>
		public DataModelCollection GetLocalDataModels(DataModelFilter dataModelFilter)
		{
			ArgumentValidator.ValidateForNotNull("dataModelFilter", dataModelFilter);
			DataModelCollection dataModels = new DataModelCollection();
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				// Full models, XML body included, are read for one owner. Placeholders: {0} search
				// text, {1} category, {2} status, {3} version.
				string sqlQuery = @"SELECT DISTINCT DM.UNIQUE_ID, DM.VERSION, DM.CATEGORY_ID, DM.NAME, DM.LAST_MODIFIED_DATE, DM.LAST_MODIFIED_RESOURCE_ID, DM.LOCKED_BY,
                              DESCRIPTION, CONVERT(NVARCHAR(MAX), DATA_XML, 1), OWNER_ID,
                              AWR1.RESOURCE_NAME , AWR2.RESOURCE_NAME, DM.STATUS
                              FROM DATA_MODEL DM LEFT JOIN AW_RESOURCE AWR1 ON
                              DM.LAST_MODIFIED_RESOURCE_ID=AWR1.RESOURCE_ID 
                              LEFT JOIN AW_RESOURCE AWR2 ON DM.LOCKED_BY=AWR2.RESOURCE_ID WHERE DM.OWNER_ID= @OwnerId {0} {1} {2} {3} ORDER BY NAME";

				string whereOptionalClauseSearchText = string.Empty;
				string whereOptionalClauseCategory = string.Empty;
				string whereOptionalClauseStatus = string.Empty;
				string whereOptionalClauseVersion = string.Empty;
				if (!string.IsNullOrEmpty(dataModelFilter.SearchText))
				{
					// Name is used to filter/order by, so case insensitive always applies.
					whereOptionalClauseSearchText = " AND DM.NAME LIKE @SearchText ";
				}
				if (dataModelFilter.Category != null && !string.IsNullOrWhiteSpace(dataModelFilter.Category.Id) && (dataModelFilter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1"))
				{
					whereOptionalClauseCategory = " AND DM.CATEGORY_ID = @CategoryId ";
				}
				// Here status filters the already chosen version instead of steering the MAX
				// subquery. With version 1 Released and version 2 Complete, filtering on Released
				// returns no row for that model.
				if (dataModelFilter.UseStatus)
				{
					whereOptionalClauseStatus = " AND DM.STATUS = @Status ";
				}
				// UseVersion selects that exact version for every model. Otherwise each model's
				// latest version is used.
				if (dataModelFilter.UseVersion)
				{
					whereOptionalClauseVersion = " AND DM.VERSION = @Version ";
				}
				else
				{
					whereOptionalClauseVersion = " AND DM.VERSION = (SELECT MAX(VERSION) FROM DATA_MODEL WHERE UNIQUE_ID = DM.UNIQUE_ID)";
				}
				sqlQuery = string.Format(CultureInfo.InvariantCulture, sqlQuery, whereOptionalClauseSearchText, whereOptionalClauseCategory, whereOptionalClauseStatus, whereOptionalClauseVersion);

				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);

				// The query text always compares OWNER_ID with @OwnerId. This bind is the only
				// place it receives a value.
				if (!String.IsNullOrEmpty(dataModelFilter.OwnerId))
				{ accessor.AddInParameter(cmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelFilter.OwnerId)); }
				// Name is used to filter/order by, so case insensitive always applies.
				if (!String.IsNullOrEmpty(dataModelFilter.SearchText))
				{ accessor.AddInParameter(cmd, "@SearchText", DbType.String, "%" + dataModelFilter.SearchText + "%"); }
				// This binds the category under the same three conditions that added the category
				// clause.
				if (dataModelFilter.Category != null && !string.IsNullOrWhiteSpace(dataModelFilter.Category.Id) && (dataModelFilter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1"))
				{
					accessor.AddInParameter(cmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelFilter.Category.Id));
				}
				if (dataModelFilter.UseStatus)
				{ accessor.AddInParameter(cmd, "@Status", DbType.Int16, (Int16)dataModelFilter.Status); }
				if (dataModelFilter.UseVersion)
				{
					// The version is bound as Decimal, like the insert, for exact equality.
					accessor.AddInParameter(cmd, "@Version", DbType.Decimal, dataModelFilter.Version);
				}

				// Ordinals: 0 id, 1 version, 2 category, 3 name, 4 date, 5 modifier, 6 lock, 7
				// description, 8 XML text, 9 owner, 10 modifier name, 11 lock name, 12 status.
				using (DatabaseReader reader = accessor.ExecuteReader(cmd))
				{
					while (reader.Read())
					{
						DataModel dataModel = new DataModel();
						dataModel.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						dataModel.Identity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

						dataModel.Category = new CategoryIdentity();
						dataModel.Category.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(2));
						dataModel.Identity.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						dataModel.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						dataModel.LastModifiedBy = new ResourceIdentity();
						dataModel.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));
						dataModel.LastModifiedBy.Name = Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
						ResourceIdentity lockResourceInfo = null;
						if (!reader.IsDBNull(6))
						{
							lockResourceInfo = new ResourceIdentity();
							lockResourceInfo.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(6));
							lockResourceInfo.Name = Convert.ToString(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
						}
						dataModel.Status = (DataModelStatus)Convert.ToInt16(reader.GetColumnValue(12), CultureInfo.InvariantCulture);
						dataModel.LockedBy = lockResourceInfo;
						dataModel.Description = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
						// OwnerId is read without a NULL check. That works because the WHERE
						// requires OWNER_ID to equal the bound owner.
						dataModel.OwnerId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(9));
						string xmlString = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
						dataModel.Data = (DataModelData)XmlConverter.ConvertFromXml(xmlString, typeof(DataModelData));
						dataModels.Add(dataModel);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return dataModels;
		}
		#endregion GetLocalDataModels

		#region GetDataModelIdentitiesForCategories
		/// <summary>
		/// Fetches the collection of data model identities for given categories.
		/// </summary>
		/// <param name="packageArtifactFilter"></param>
		/// <returns></returns>
		public DataModelIdentityCollection GetDataModelIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
		{
			ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
			DataModelIdentityCollection dataModelIdentities = new DataModelIdentityCollection();
			string categoriesCommaSeparated = null;
			string sqlQuery = null;
			try
			{
				// The category list is built only when categories exist. The later branches tell
				// the two cases apart by whether it is still null.
				if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
				{
					categoriesCommaSeparated = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
				}
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				// When categories are required but none were given, an empty result returns
				// without querying. A category filter lists every row in those categories.
				if (packageArtifactFilter.UseCategoryFilter)
				{
					if (categoriesCommaSeparated == null)
					{
						return dataModelIdentities;
					}

					sqlQuery = "SELECT UNIQUE_ID, NAME FROM DATA_MODEL WHERE CATEGORY_ID in ( " + categoriesCommaSeparated + ")";
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categoriesCommaSeparated != null)
				{
					sqlQuery = "SELECT UNIQUE_ID, NAME FROM DATA_MODEL WHERE CATEGORY_ID in ( " + categoriesCommaSeparated + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";
					// The end bound is added only when an end date is set. Without it, everything
					// modified from the start date on is included.
					if (packageArtifactFilter.EndLastModifiedDate != null)
					{
						sqlQuery += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
					}
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categoriesCommaSeparated == null)
				{
					sqlQuery = @"SELECT UNIQUE_ID, NAME FROM DATA_MODEL WHERE
                            LAST_MODIFIED_DATE >= @StartLastModifiedDate";
					if (packageArtifactFilter.EndLastModifiedDate != null)
					{
						sqlQuery += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
					}
				}
				else
				{
					// "1 = 1" gives the query a WHERE clause, so the owner condition below can
					// always be appended with AND.
					sqlQuery = "SELECT UNIQUE_ID, NAME FROM DATA_MODEL WHERE 1 = 1";
				}

				// Only data models owned by the server are returned.
				sqlQuery += " AND OWNER_ID = " + accessor.FormatGuid(DalsaTix.Core.Model.GlobalSettings.ServerId);

				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
				// Date parameters are bound whenever the date filter is on, matching the branches
				// that reference them.
				if (packageArtifactFilter.UseModifiedDateFilter)
				{
					accessor.AddInParameter(cmd, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
					if (packageArtifactFilter.EndLastModifiedDate != null)
					{
						accessor.AddInParameter(cmd, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
					}
				}

				// VERSION is not restricted, so a model with several versions yields several rows
				// with the same id and name. They are added through AddUnique instead of Add.
				using (DatabaseReader reader = accessor.ExecuteReader(cmd))
				{
					while (reader.Read())
					{
						DataModelIdentity identity = new DataModelIdentity();
						identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						// Names are trimmed on the way out.
						identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
						dataModelIdentities.AddUnique(identity);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return dataModelIdentities;
		}
		#endregion GetDataModelIdentitiesForCategories

		#region GetGlobalDataModels
		/// <summary>
		/// Gets global data models, if the given (passed) collection of datamodel Ids is empty, else returns the collection of data modelsrequested. 
		/// </summary>
		/// <param name="dataModelIds">Required data model Ids to be fetched.</param>
		/// <param name="returnOnlyReleasedVersion">if set true, returns only released version of a data model Only</param>
		/// <returns></returns>        
		public DataModelCollection GetGlobalDataModels(StringCollection dataModelIds, bool returnOnlyReleasedVersion)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIds", dataModelIds);
			DataModelCollection dataModels = new DataModelCollection();
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				DatabaseCommand cmd;
				// The requested ids are inlined as a comma-separated list. Each returns its latest
				// version, or its latest Released version via {0} inside the MAX subquery, and
				// only if the server owns it.
				string sqlQuery = @"SELECT DM.UNIQUE_ID, DM.VERSION, DM.STATUS,
                         DM.CATEGORY_ID,  DM.NAME, DM.DESCRIPTION, CONVERT(NVARCHAR(MAX), DM.DATA_XML, 1),
                        DM.LAST_MODIFIED_DATE, DM.LAST_MODIFIED_RESOURCE_ID, DM.LOCKED_BY, DM.OWNER_ID
                        FROM DATA_MODEL DM
                        WHERE DM.UNIQUE_ID IN (" + dataModelIds.GetCommaSeparatedValues(true) + ") AND DM.VERSION = (SELECT MAX(VERSION) FROM DATA_MODEL WHERE UNIQUE_ID = DM.UNIQUE_ID {0})AND DM.OWNER_ID = " + accessor.FormatGuid(DalsaTix.Core.Model.GlobalSettings.ServerId);

				// With the released-only option, version 1 Released and version 2 Complete gives
				// version 1. Without it, version 2 is returned.
				if (returnOnlyReleasedVersion)
				{
					sqlQuery = string.Format(CultureInfo.InvariantCulture, sqlQuery, "AND STATUS = @Status");
				}
				else
				{
					sqlQuery = string.Format(CultureInfo.InvariantCulture, sqlQuery, string.Empty);
				}
				cmd = accessor.GetSqlStringCommand(sqlQuery);

				// The status parameter exists only when the clause referencing it was inserted.
				if (returnOnlyReleasedVersion)
				{
					accessor.AddInParameter(cmd, "@Status", DbType.Int16, (Int16)DataModelStatus.Released);
				}

				using (DatabaseReader reader = accessor.ExecuteReader(cmd))
				{
					while (reader.Read())
					{
						// The row is mapped with the same columns and NULL handling as
						// InternalGetDataModel, except that no row simply adds nothing.
						DataModel dataModel = new DataModel();
						dataModel.Identity = new DataModelIdentity();
						dataModel.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						dataModel.Identity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						dataModel.Status = (DataModelStatus)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						if (!reader.IsDBNull(3))
						{
							dataModel.Category = new CategoryIdentity();
							dataModel.Category.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(3));
						}
						dataModel.Identity.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						dataModel.Description = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						String xmlString = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						dataModel.Data = (DataModelData)XmlConverter.ConvertFromXml(xmlString, typeof(DataModelData));
						dataModel.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
						dataModel.LastModifiedBy = new ResourceIdentity();
						dataModel.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(8));
						if (!reader.IsDBNull(9))
						{
							dataModel.LockedBy = new ResourceIdentity();
							dataModel.LockedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(9));
						}
						else
						{
							dataModel.LockedBy = null;
						}
						if (!reader.IsDBNull(10))
						{
							dataModel.OwnerId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(10));
						}
						else
						{
							dataModel.OwnerId = null;
						}
						dataModels.Add(dataModel);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return dataModels;
		}
		#endregion GetGlobalDataModels

		#region GetDataModels
		/// <summary>
		/// Fetches the DataModels (summary) as per the filter conditions.
		/// </summary>
		/// <param name="dataModelIds"></param>
		/// <returns></returns>
		public DataModelSummaryCollection GetDataModels(StringCollection dataModelIds)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIds", dataModelIds);
			DataModelSummaryCollection dataModels = new DataModelSummaryCollection();
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				DatabaseCommand cmd;
				// Only id and category details of each latest version are read. There is no owner
				// restriction, unlike the global lookups.
				string sqlQuery = @"SELECT DM.UNIQUE_ID, DM.CATEGORY_ID, CATEGORY.NAME
                        FROM DATA_MODEL DM
                        LEFT JOIN CATEGORY ON DM.CATEGORY_ID = CATEGORY.CATEGORY_ID
                        WHERE DM.UNIQUE_ID IN (" + dataModelIds.GetCommaSeparatedValues(true) + ") AND DM.VERSION = (SELECT MAX(VERSION) FROM DATA_MODEL WHERE UNIQUE_ID = DM.UNIQUE_ID)";

				cmd = accessor.GetSqlStringCommand(sqlQuery);
				using (DatabaseReader reader = accessor.ExecuteReader(cmd))
				{
					while (reader.Read())
					{
						DataModelSummary dataModelSummary = new DataModelSummary();
						dataModelSummary.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						dataModelSummary.Category = new CategoryIdentity();
						dataModelSummary.Category.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(1));
						// The LEFT JOIN leaves no category row when the category is unknown.
						// Convert.ToString then gives an empty category name.
						dataModelSummary.Category.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						dataModels.Add(dataModelSummary);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return dataModels;
		}
		#endregion GetDataModels

		#region GetLatestGlobalDataModelIdentities
		/// <summary>
		/// Gets latest global data model identities.
		/// </summary>
		/// <param name="dataModelIds">Required data model Ids to be fetched.</param>        
		/// <returns></returns>        
		public DataModelIdentityCollection GetLatestGlobalDataModelIdentities(StringCollection dataModelIds)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIds", dataModelIds);
			DataModelIdentityCollection dataModelIdentities = new DataModelIdentityCollection();
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				DatabaseCommand cmd;
				// The latest version of each requested id is returned, limited to server-owned
				// rows. Ids that are not server-owned or do not exist are silently left out.
				string sqlQuery = @"SELECT DM.UNIQUE_ID, DM.VERSION, DM.NAME
                        FROM DATA_MODEL DM
                        WHERE DM.UNIQUE_ID IN (" + dataModelIds.GetCommaSeparatedValues(true) + ") AND DM.VERSION = (SELECT MAX(VERSION) FROM DATA_MODEL WHERE UNIQUE_ID = DM.UNIQUE_ID)" +
								"AND DM.OWNER_ID = " + accessor.FormatGuid(DalsaTix.Core.Model.GlobalSettings.ServerId);

				cmd = accessor.GetSqlStringCommand(sqlQuery);
				using (DatabaseReader reader = accessor.ExecuteReader(cmd))
				{
					while (reader.Read())
					{
						DataModelIdentity identity = new DataModelIdentity();
						identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						identity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						identity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						dataModelIdentities.Add(identity);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return dataModelIdentities;
		}
		#endregion GetLatestGlobalDataModelIdentities

		#region GetDataModelsUsedInProcess
		/// <summary>
		/// Get the data models used by a process.
		/// </summary>
		/// <param name="processId">Identity of the process</param>
		/// <returns>Collection of dataModel identities</returns>
		public DataModelIdentityCollection GetDataModelsUsedInProcess(ProcessIdentity processId)
		{
			ArgumentValidator.ValidateForNotNull("processId", processId);
			DataModelIdentityCollection dataModelIds = new DataModelIdentityCollection();
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				// This reads the references a specific process version holds. The names come from
				// PROCESS_REFERENCE, kept in step by UpdateDataModelReferenceName, and not from
				// DATA_MODEL.
				string sqlQuery = @"SELECT REFERENCE_ID, REFERENCE_NAME FROM PROCESS_REFERENCE 
                             WHERE PROCESS_ID = @processId AND VERSION = @version
                            AND REFERENCE_TYPE = @RefType";
				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
				accessor.AddInParameter(cmd, "@processId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId.Id));
				accessor.AddInParameter(cmd, "@version", DbType.Double, processId.Version);
				// Only references of type DynamicFormTemplate are counted as data model uses.
				// Returned identities carry id and name but no version.
				accessor.AddInParameter(cmd, "@RefType", DbType.Int16, ProcessReferenceType.DynamicFormTemplate);

				using (DatabaseReader reader = accessor.ExecuteReader(cmd))
				{
					while (reader.Read())
					{
						DataModelIdentity dataModelId = new DataModelIdentity();
						dataModelId.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						dataModelId.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						dataModelIds.Add(dataModelId);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return dataModelIds;
		}
		#endregion GetDataModelsUsedInProcess

		#region GetDataModelAssociations
		/// <summary>
		/// Fetches DataModel Associations from ProcessReference Table.
		/// </summary>
		/// <param name="dataModelIdentity">Identity of the model</param>
		/// <returns>Collection of DataModelAssociations</returns>
		/// <param name="dataModelAssociationsFilter"></param>
		public DataModelAssociationCollection GetDataModelAssociations(DataModelIdentity dataModelIdentity, DataModelAssociationsFilter dataModelAssociationsFilter)
		{
			ArgumentValidator.ValidateForNotNull("processId", dataModelIdentity);
			DataModelAssociationCollection dataModelAssociations = new DataModelAssociationCollection();
			try
			{
				// Both Processes and ProcessesAndForms collect only process associations.
				// FormsTemplates collects forms first, then form templates, and any other value
				// returns an empty collection.
				if (dataModelAssociationsFilter == DataModelAssociationsFilter.Processes ||
					dataModelAssociationsFilter == DataModelAssociationsFilter.ProcessesAndForms)
				{
					GetProcessAssociations(dataModelIdentity, dataModelAssociations);
				}
				else if (dataModelAssociationsFilter == DataModelAssociationsFilter.FormsTemplates)
				{
					GetAssociations(dataModelIdentity, dataModelAssociations, false);
					GetAssociations(dataModelIdentity, dataModelAssociations, true);
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return dataModelAssociations;
		}
		#endregion GetDataModelAssociations

		#region IsDataModelInUse
		/// <summary>
		/// Checks if the given DM is in use or not.
		/// </summary>
		/// <param name="dataModelIdentity"></param>
		/// <returns></returns>
		public bool IsDataModelInUse(DataModelIdentity dataModelIdentity)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
			bool hasAssociations = false;
			string sqlQuery = string.Empty;
			try
			{
				// Any PROCESS_REFERENCE row, for any process or version, marks the model as in
				// use. Reading the first row is enough.
				sqlQuery = "  SELECT PROCESS_ID FROM PROCESS_REFERENCE WHERE REFERENCE_ID = @DataModelId ";
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
				accessor.AddInParameter(cmd, "@DataModelId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));

				using (DatabaseReader reader = accessor.ExecuteReader(cmd))
				{
					if (reader.Read())
					{
						hasAssociations = true;
					}
				}

				// FORM_REFERENCE is consulted only when no process reference was found, which
				// saves the second query.
				if (!hasAssociations)
				{
					//Now check for associations in form_reference table.
					sqlQuery = "  SELECT FORM_ID FROM FORM_REFERENCE WHERE REF_ID = @DataModelId ";
					cmd = accessor.GetSqlStringCommand(sqlQuery);
					accessor.AddInParameter(cmd, "@DataModelId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));

					using (DatabaseReader reader = accessor.ExecuteReader(cmd))
					{
						if (reader.Read())
						{
							hasAssociations = true;
						}
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return hasAssociations;
		}
		#endregion IsDataModelInUse

		#region GetDataModelsToDelete
		/// <summary>
		/// Return background job data identity filling the version with maximum version.
		/// </summary>
		/// <param name="numberToRetain">Number of versions to retain</param>
		/// <returns>Identity of number of versions Versions</returns>
		public DataModelIdentityCollection GetDataModelsToDelete(short numberToRetain)
		{
			DataModelIdentityCollection dataModelIdentityCollection = new DataModelIdentityCollection();
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				// Counts Released versions per model. NOLOCK reads without waiting on locks, so
				// rows from uncommitted work may be counted.
				string sqlQuery = @"SELECT UNIQUE_ID FROM DATA_MODEL WITH (NOLOCK) WHERE STATUS = @Released";
				// Only models with more Released versions than numberToRetain are returned. With
				// numberToRetain 3, a model with 5 Released versions is listed and one with 3 is
				// not.
				sqlQuery += @" GROUP BY UNIQUE_ID HAVING COUNT(UNIQUE_ID) > @NumberToRetain";

				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
				accessor.AddInParameter(cmd, "@Released", DbType.Int16, DataModelStatus.Released);

				accessor.AddInParameter(cmd, "@NumberToRetain", DbType.Int16, numberToRetain);
				using (DatabaseReader reader = accessor.ExecuteReader(cmd))
				{
					while (reader.Read())
					{
						// Only the Id is filled. GetDataModelToDelete works out the cut-off
						// version for each id.
						DataModelIdentity dataModelIdentity = new DataModelIdentity();
						dataModelIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						dataModelIdentityCollection.Add(dataModelIdentity);
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return dataModelIdentityCollection;
		}
		#endregion GetDataModelsToDelete

		#region GetDataModelToDelete
		/// <summary>
		/// Animate Process Version For Deleting the Old Versions based on Retention Policy Setting
		/// </summary>
		/// <param name="uniqueId">Unique Id of dataModel to delete</param>
		/// <returns>Collection of Data Model identity to delete</returns>    
		public DataModelIdentity GetDataModelToDelete(string uniqueId)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIdentity", uniqueId);
			// The variable holds a single identity despite its name. It starts from the given id,
			// and its version and name are filled below.
			DataModelIdentity dataModelIdentityCollection = new DataModelIdentity();

			dataModelIdentityCollection.Id = uniqueId;

			DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
			// The newest N+1 Released versions are taken, and their minimum is returned, where N
			// comes from the server retention settings. With N=3 and Released versions 1 to 5, the
			// top four are 5, 4, 3 and 2, so 2 is returned.
			string sqlQuery = @"SELECT MIN(VERSION) FROM DATA_MODEL WITH (NOLOCK) WHERE VERSION IN  
                             (SELECT TOP (@MaxToRetain + 1) VERSION FROM DATA_MODEL WITH (NOLOCK) WHERE UNIQUE_ID = @UniqueId
                                AND STATUS = @Released ORDER BY VERSION DESC)"; DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
			accessor.AddInParameter(cmd, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(uniqueId));
			// The retention count is read from server settings, not passed in, so it must match
			// the numberToRetain used with GetDataModelsToDelete.
			accessor.AddInParameter(cmd, "@MaxToRetain", DbType.Int32, GlobalSettings.ServerSettings.ServerEntity.RetentionPolicyServerSettings.NumberOfDataModelVersions);
			accessor.AddInParameter(cmd, "@Released", DbType.Int16, DataModelStatus.Released);
			// This query runs outside any try block, so a DbException here reaches the caller
			// unmapped.
			using (DatabaseReader reader = accessor.ExecuteReader(cmd))
			{
				if (reader.Read())
				{

					// If there are N+1 or fewer Released versions, the minimum is the oldest one.
					// If there are none, MAX gives NULL and Version keeps its default.
					if (!reader.IsDBNull(0))
					{
						dataModelIdentityCollection.Version = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			// The name is looked up separately from the latest version, whatever version was
			// chosen above.
			dataModelIdentityCollection.Name = GetDataModelName(uniqueId);
			return dataModelIdentityCollection;
		}
		#endregion GetDataModelToDelete

		#region GetDataModelName
		/// <summary>
		/// This method returns Data Model name by model Identity.
		/// </summary>
		/// <param name="uniqueId">DataModel Identity.</param>   
		/// <returns>Name of the data model.</returns>         
		private string GetDataModelName(string uniqueId)
		{
			ArgumentValidator.ValidateForNotNull("dataModelId", uniqueId);
			string sqlQuery = string.Empty;
			string dataModelName = string.Empty;
			try
			{
				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				// The name is taken from the latest version of the id.
				sqlQuery = @"SELECT NAME	FROM DATA_MODEL 
				        WHERE UNIQUE_ID = @UniqueID AND VERSION = (SELECT MAX(VERSION) FROM DATA_MODEL WHERE UNIQUE_ID=@UniqueID)";
				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
				accessor.AddInParameter(cmd, "@UniqueID", DbType.Binary, BinaryConverter.ConvertStringToByte(uniqueId));
				using (DatabaseReader reader = accessor.ExecuteReader(cmd))
				{
					// No row, or a NULL name, leaves the empty string that the method starts with.
					if (reader.Read())
					{
						if (!reader.IsDBNull(0))
						{
							dataModelName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						}
					}
				}
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
			return dataModelName;
		}
		#endregion GetDataModelName

		//********************Private methods********************************//

		#region GetProcessAssociations
		/// <summary>
		/// Gets process associations.
		/// </summary>
		/// <param name="dataModelIdentity"></param>
		/// <param name="dataModelAssociations"></param>
		/// <returns></returns>
		private void GetProcessAssociations(DataModelIdentity dataModelIdentity, DataModelAssociationCollection dataModelAssociations)
		{
			DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
			// For each process, the subquery finds the highest process version that references
			// this model with the given type. Only BUSINESS_PROCESS rows whose VERSION equals it
			// are kept, which makes the LEFT JOIN behave as an inner join.
			string sqlQuery = @"SELECT BP.PROCESS_ID, BP.PROCESS_NAME, BP.PROCESS_TYPE FROM BUSINESS_PROCESS BP LEFT JOIN 
                               (SELECT PROCESS_ID, MAX(VERSION) VERSION FROM PROCESS_REFERENCE WHERE REFERENCE_TYPE= @referenceType AND
                               REFERENCE_ID= @refId GROUP BY PROCESS_ID ) PR ON PR.PROCESS_ID= BP.PROCESS_ID 
                               WHERE PR.PROCESS_ID= BP.PROCESS_ID AND PR.VERSION= BP.VERSION";
			DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
			accessor.AddInParameter(cmd, "@refId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));
			accessor.AddInParameter(cmd, "@referenceType", DbType.Int16, ProcessReferenceType.DynamicFormTemplate);

			using (DatabaseReader reader = accessor.ExecuteReader(cmd))
			{
				while (reader.Read())
				{
					DataModelAssociation association = new DataModelAssociation();
					association.ReferenceId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
					association.ReferenceName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
					// The stored process type is turned into the matching association type, so
					// each process reports itself as the right kind of association.
					ProcessType processType = (ProcessType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
					association.ReferenceType = Enums.GetDataModelAssociationTypeFromProcessType(processType);
					dataModelAssociations.Add(association);
				}
			}
		}
		#endregion GetProcessAssociations

		#region GetAssociations
		/// <summary>
		/// Gets forms and form templates that are associated with a DM.
		/// </summary>
		/// <param name="dataModelIdentity"></param>
		/// <param name="dataModelAssociations"></param>
		/// <param name="isFormTemplate"></param>
		/// <returns></returns>
		private void GetAssociations(DataModelIdentity dataModelIdentity, DataModelAssociationCollection dataModelAssociations, bool isFormTemplate)
		{
			DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
			// {0} is replaced by the FORM or FORM_TEMPLATE table. The same rule applies as for
			// processes: a form counts only when its VERSION is the highest version that
			// references the model.
			string sqlQuery = @"SELECT FRM.ID, FRM.NAME
                                FROM {0} FRM LEFT JOIN 
                                (SELECT FORM_ID, MAX(VERSION) VERSION FROM FORM_REFERENCE WHERE REF_TYPE= @RefType AND
                                REF_ID= @refId GROUP BY FORM_ID ) FR  ON FR.FORM_ID= FRM.ID 
                               WHERE FR.FORM_ID = FRM.ID AND FR.VERSION = FRM.VERSION";

			if (isFormTemplate)
			{
				sqlQuery = string.Format(CultureInfo.InvariantCulture, sqlQuery, "FORM_TEMPLATE");
			}
			else
			{
				sqlQuery = string.Format(CultureInfo.InvariantCulture, sqlQuery, "FORM");
			}
			DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
			accessor.AddInParameter(cmd, "@RefId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));
			accessor.AddInParameter(cmd, "@RefType", DbType.Int16, FormReferenceType.DataModel);

			using (DatabaseReader reader = accessor.ExecuteReader(cmd))
			{
				while (reader.Read())
				{
					DataModelAssociation association = new DataModelAssociation();
					association.ReferenceId = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
					association.ReferenceName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
					// The flag alone decides the association type, because both tables produce
					// identical columns.
					if (isFormTemplate)
					{
						association.ReferenceType = DataModelAssociationType.DataModelFormTemplate;
					}
					else
					{
						association.ReferenceType = DataModelAssociationType.DataModelFormInstance;
					}
					dataModelAssociations.Add(association);
				}
			}
		}
		#endregion GetAssociations

		#region UpdateDataModelOwnerId
		/// <summary>
		/// This method would be used to update the ownerid of dataModel after saving it from Managing Console.
		/// </summary>
		/// <param name="dataModelIdentity"></param>
		public void UpdateDataModelOwnerId(DataModelIdentity dataModelIdentity)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);
			try
			{
				// Every version row of the model gets the server id as owner. After that, the
				// server-only queries, such as GetGlobalDataModels and the name check in
				// DoesDataModelExists, include it.
				string sqlQuery = @"UPDATE DATA_MODEL SET OWNER_ID = @ServerId WHERE UNIQUE_ID = @DataModelId";

				DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.CurrentType);
				DatabaseCommand cmd = accessor.GetSqlStringCommand(sqlQuery);
				accessor.AddInParameter(cmd, "@DataModelId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataModelIdentity.Id));
				accessor.AddInParameter(cmd, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(DalsaTix.Core.Model.GlobalSettings.ServerId));
				accessor.ExecuteNonQuery(cmd);
			}
			catch (DbException ex)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.FailedToGetDataModel, ex);
			}
		}
		#endregion UpdateDataModelOwnerId
		#endregion Methods
	}
}
