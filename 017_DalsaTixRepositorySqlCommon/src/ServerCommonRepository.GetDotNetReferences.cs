/*
 * Reads server settings, keys, integration site ids, .NET reference records, the categories those
 * references sit in, and process exceptions from the main database. Each method builds its own
 * DatabaseAccessor on MainDBConnectionString, prepares SQL text with bound parameters, reads rows
 * through a DatabaseReader and maps columns by position onto model objects. Binary id columns
 * become strings through BinaryConverter.ConvertByteToString, and string ids are turned back into
 * bytes with ConvertStringToByte before they are bound. A DbException is rethrown wrapped by
 * ExceptionHandler.CreateSystemException, while any other exception, such as a failed cast of a
 * column value, passes out unchanged. No state is kept between calls apart from the connection
 * string, so the methods can be called in any order.
 */
#region using directives

using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.CustomSecureStorage;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

#endregion using directives

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// ServerCommonRepository class implements the Server repository interface.
	/// Methods of this class gets the Server details,Dot Net Settings, Server Method Parameters etc from the Main Database
	/// server common repository. 
	/// </summary>
	public partial class ServerCommonRepository : BaseRepository, IServerRepository
	{
		#region IServerRepository methods

		/// <summary>
		/// Returns one value from the SERVER_SETTINGS XML column of SERVER_DATA; the key name only
		/// picks one of five fixed XQuery texts and is never concatenated into the SQL, and the
		/// string switch compares names exactly and case-sensitively.
		/// </summary>
		public string GetServerSettingsKey(string keyName)
		{
			string securityKey = string.Empty;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				string serverSettingsKeyCommandText = string.Empty;
				switch (keyName)
				{
					case "OldSecurityKey":
						// The text() step returns just the element's text content; the column
						// alias differs between cases but does not matter, since the result is
						// taken as a single scalar value.
						serverSettingsKeyCommandText = "SELECT SERVER_SETTINGS.query('/ServerSettingsServerEntity/ServerSettingsServerEntity/OldSecurityKey/text()') as Security_Key FROM SERVER_DATA";
						break;

					case "UseSecurityKeyForResourcePasswords":
						serverSettingsKeyCommandText = "SELECT SERVER_SETTINGS.query('/ServerSettingsServerEntity/ServerSettingsServerEntity/UseSecurityKeyForResourcePasswords/text()') as Security_Key FROM SERVER_DATA";
						break;

					case "CloudExtractClientSecret":
						serverSettingsKeyCommandText = "SELECT SERVER_SETTINGS.query('/ServerSettingsServerEntity/ServerSettingsServerEntity/CloudExtractClientSecret/text()') as CloudExtractClientSecret FROM SERVER_DATA";
						break;

					case "SecurityKey":
						serverSettingsKeyCommandText = "SELECT SERVER_SETTINGS.query('/ServerSettingsServerEntity/ServerSettingsServerEntity/SecurityKey/text()') as SecurityKey FROM SERVER_DATA";
						break;

					case "AIProxyServiceAPIKey":
						serverSettingsKeyCommandText = "SELECT SERVER_SETTINGS.query('/ServerSettingsServerEntity/ServerSettingsServerEntity/AIProxyServiceAPIKey/text()') as SecurityKey FROM SERVER_DATA";
						break;
				}
				DatabaseCommand serverSettingsKeyCommand = databaseAccessor.GetSqlStringCommand(serverSettingsKeyCommandText);

				// Convert.ToString turns a null result into an empty string, and TrimEnd strips
				// trailing whitespace from the value that was read.
				securityKey = Convert.ToString(databaseAccessor.ExecuteScalar(serverSettingsKeyCommand), CultureInfo.InvariantCulture).TrimEnd();
			}
			catch (DbException exception)
			{
				// Only database errors are wrapped, under the InvalidDBBaseConfig code; other
				// exceptions reach the caller unchanged.
				throw ExceptionHandler.CreateSystemException(ErrorCode.InvalidDBBaseConfig, exception);
			}
			return securityKey;
		}

		/// <summary>
		/// The DB Key is an encrypted string that is stored and reused from the Shared Database.
		/// </summary>
		/// <returns></returns>
		public string GetSecurityKey()
		{
			string securityKey;
			// A non-empty key stored in the system settings takes priority; a null or empty one
			// falls through to the custom secure storage process named in the same settings.
			SystemSettings serverSettings = GetSystemSettings();
			if (!string.IsNullOrEmpty(serverSettings.ServerSettings.SecurityKey))
			{
				securityKey = serverSettings.ServerSettings.SecurityKey;
			}
			else
			{
				// The retrieval process handed over comes from
				// CustomSecureStorageProcesses.RetrieveSecurityKeyProcess of the settings loaded
				// above.
				CustomSecureStorageHelper obj = new CustomSecureStorageHelper();
				securityKey = obj.GetSecurityKeyUsingCustomProcess(serverSettings.ServerSettings.CustomSecureStorageProcesses.RetrieveSecurityKeyProcess);
			}
			return securityKey;
		}

		/// <summary>
		/// Get a unique Guid from Id
		/// </summary>
		/// <param name="businessRuleId">Id of the business rule</param>
		/// <returns>Returns the unique guid</returns>		
		public string SelectUniqueGuidFromId(int businessRuleId)
		{
			// Stays empty when no BUSINESS_RULE row has the id or when its UNIQUE_ID is NULL.
			string uniqueId = string.Empty;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				string selectUniqueIDCommandText = "SELECT UNIQUE_ID FROM BUSINESS_RULE WHERE ID=@businessRuleId";

				DatabaseCommand selectUniqueIDCommand = databaseAccessor.GetSqlStringCommand(selectUniqueIDCommandText);
				databaseAccessor.AddInParameter(selectUniqueIDCommand, "@businessRuleId", DbType.Int32, businessRuleId);

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(selectUniqueIDCommand))
				{
					// Every row is read, so if several rows matched, the last non-NULL UNIQUE_ID
					// would be the one returned.
					while (dataReader.Read())
					{
						if (!dataReader.IsDBNull(0))
						{
							// UNIQUE_ID is read as a byte array and converted to its string form
							// for the caller.
							uniqueId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
						}
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.InvalidDBBaseConfig, exception);
			}
			return uniqueId;
		}

		/// <summary>
		/// Retrieving IntegrationSiteId and Site guids Collection
		/// </summary>
		/// <returns></returns>
		public IntegrationSiteIdDetailsCollection RetrieveSiteIdAndGuids()
		{
			// Holds one entry per INTEGRATION_SITE row in reader order; an empty table gives an
			// empty collection.
			IntegrationSiteIdDetailsCollection collection = new IntegrationSiteIdDetailsCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				string integrationSitesCommandText = "SELECT UNIQUE_ID_GUID,UNIQUE_ID FROM INTEGRATION_SITE";

				DatabaseCommand integrationSitesCommand = databaseAccessor.GetSqlStringCommand(integrationSitesCommandText);
				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(integrationSitesCommand))
				{
					while (dataReader.Read())
					{
						IntegrationSiteIdDetails siteIdDetails = new IntegrationSiteIdDetails();
						// Column 0 (UNIQUE_ID_GUID, binary) becomes SiteGuid and column 1
						// (UNIQUE_ID) becomes the integer SiteId; neither is checked for DBNull,
						// so both must have values.
						siteIdDetails.SiteGuid = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
						siteIdDetails.SiteId = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						collection.Add(siteIdDetails);
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.InvalidDBBaseConfig, exception);
			}
			return collection;
		}
		#endregion IServerRepository methods

		
		#region IReferenceRepository methods

		/// <summary>
		/// Gets the dot net reference
		/// </summary>
		/// <param name="referenceInfo">reference Info</param>
		/// <returns>Returns dot net reference</returns>
		public DotNetReference GetDotNetReference(DotNetReferenceIdentity referenceInfo)
		{
			ArgumentValidator.ValidateForNotNull("referenceInfo", referenceInfo);
			DotNetReference dotNetReference = null;
			string dotNetReferenceCommandText = string.Empty;
			try
			{
				// REFERENCE_ID is not selected because the caller already knows it, so the column
				// ordinals start at REFERENCE = 0.
				dotNetReferenceCommandText = @"SELECT REFERENCE, DESCRIPTION, SERVER_REF, LAST_MODIFIED_BY, 
                    LAST_MODIFIED_DATE, SERVER_ID, CATEGORY_ID, ASSEMBLY_LOAD_TYPE FROM REFERENCE WHERE REFERENCE_ID = @ReferenceID";
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand dotNetReferenceCommand = databaseAccessor.GetSqlStringCommand(dotNetReferenceCommandText);
				// The string id is converted to bytes so it can be compared with the binary
				// REFERENCE_ID column.
				databaseAccessor.AddInParameter(dotNetReferenceCommand, "@ReferenceID", DbType.Binary, BinaryConverter.ConvertStringToByte(referenceInfo.ReferenceId));
				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dotNetReferenceCommand))
				{
					// Only the first row is read; when none matches, the method returns null
					// rather than an empty object.
					if (dataReader.Read())
					{
						dotNetReference = new DotNetReference();
						dotNetReference.ReferenceInfo = new DotNetReferenceIdentity();
						// The id is copied from the argument, not read from the row.
						dotNetReference.ReferenceInfo.ReferenceId = referenceInfo.ReferenceId;
						dotNetReference.ReferenceInfo.ReferencePath = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
						// DESCRIPTION is the only column here checked for NULL; when it is NULL,
						// Description stays at its default.
						if (!dataReader.IsDBNull(1))
						{
							dotNetReference.Description = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						}
						dotNetReference.ServerRef = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						dotNetReference.LastModifiedUser = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						dotNetReference.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						dotNetReference.ServerId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
						dotNetReference.Category = new CategoryIdentity();
						dotNetReference.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));
						dotNetReference.LoadAssemblyType = Convert.ToInt16(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException dbException)
			{
				throw Common.ErrorHandling.ExceptionHandler.CreateSystemException(Common.ErrorHandling.ErrorCode.OperationFailed, dbException);
			}
			return dotNetReference;
		}

		/// <summary>
		/// Gets the dot net references
		/// </summary>
		/// <param name="collection">DotNet reference identities</param>
		/// <returns>Returns dot net references collection</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		public DotNetReferenceCollection GetDotNetReferencesByIdentities(StringCollection collection)
		{
			ArgumentValidator.ValidateForNotNull("collection", collection);
			DotNetReferenceCollection dotNetRefCollection = new DotNetReferenceCollection();
			// Returning early avoids building an IN ( ) list with no values, which would not be
			// valid SQL.
			if (collection.Count == 0)
			{
				return dotNetRefCollection;
			}
				try
				{
					DatabaseParameterCollection referenceIdParameters = new DatabaseParameterCollection();
					StringBuilder parameterNames = new StringBuilder();
					int parameterIndex = 0;
					foreach (string referenceId in collection)
					{
						// Each id gets its own numbered parameter; for three ids the list reads
						// "@ReferenceID0, @ReferenceID1, @ReferenceID2", and each value is bound
						// as binary, so no id text enters the SQL.
						string parameterName = "@ReferenceID" + parameterIndex.ToString(CultureInfo.InvariantCulture);
						if (parameterIndex > 0)
						{
							parameterNames.Append(", ");
						}
						parameterNames.Append(parameterName);
						referenceIdParameters.Add(new DatabaseParameter(parameterName, DbType.Binary, BinaryConverter.ConvertStringToByte(referenceId)));
						parameterIndex++;
					}
					DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
					string dotNetReferencesCommandText = string.Empty;
					DatabaseCommand dotNetReferencesCommand = null;
					// REFERENCE_ID is selected first here, so every other field sits one ordinal
					// higher than in GetDotNetReference.
					dotNetReferencesCommandText = @"SELECT REFERENCE_ID, REFERENCE, DESCRIPTION, SERVER_REF, LAST_MODIFIED_BY, 
                        LAST_MODIFIED_DATE, SERVER_ID, CATEGORY_ID, ASSEMBLY_LOAD_TYPE FROM REFERENCE WHERE REFERENCE_ID in ( "
						 + parameterNames.ToString() + ")";
					dotNetReferencesCommand = databaseAccessor.GetSqlStringCommand(dotNetReferencesCommandText);
					databaseAccessor.AddInParameters(dotNetReferencesCommand, referenceIdParameters);
					using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dotNetReferencesCommand))
					{
						// Rows come back in database order, not input order; ids with no row are
						// simply absent, and a repeated id still matches its row only once under
						// IN.
						while (dataReader.Read())
						{
							DotNetReference dotNetReferenceInfo = new DotNetReference();
							dotNetReferenceInfo.ReferenceInfo = new DotNetReferenceIdentity();
							dotNetReferenceInfo.ReferenceInfo.ReferenceId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
							dotNetReferenceInfo.ReferenceInfo.ReferencePath = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
							if (!dataReader.IsDBNull(2))
							{
								dotNetReferenceInfo.Description = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
							}
							dotNetReferenceInfo.ServerRef = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
							dotNetReferenceInfo.LastModifiedUser = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
							dotNetReferenceInfo.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
							dotNetReferenceInfo.ServerId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));
							dotNetReferenceInfo.Category = new CategoryIdentity();
							dotNetReferenceInfo.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(7));
							dotNetReferenceInfo.LoadAssemblyType = Convert.ToInt16(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
							dotNetRefCollection.Add(dotNetReferenceInfo);
						}
					}
				}
				catch (DbException dbException)
				{
					throw Common.ErrorHandling.ExceptionHandler.CreateSystemException(Common.ErrorHandling.ErrorCode.OperationFailed, dbException);
				}
			return dotNetRefCollection;
		}

		/// <summary>
		/// Gets the dot net reference identities
		/// </summary>
		/// <param name="referencePaths">DotNet reference paths</param>
		/// <param name="loadType">Assembly load type</param>
		/// <returns>Returns dot net references identity collection</returns>
		public DotNetReferenceIdentityCollection GetDotNetReferenceIdentitiesFromRefPathsAndType(StringCollection referencePaths, ComponentLoadType loadType)
		{
			ArgumentValidator.ValidateForNotNull("referencePaths", referencePaths);
			DotNetReferenceIdentityCollection dotNetRefCollection = new DotNetReferenceIdentityCollection();
			// Same guard as above, so no IN clause is generated for an empty set of paths.
			if (referencePaths.Count() == 0)
			{
				return dotNetRefCollection;
			}
			try
			{
				DatabaseParameterCollection dbParameters = new DatabaseParameterCollection();
				string dotNetReferencesCommandText = @"SELECT REFERENCE_ID, REFERENCE FROM REFERENCE WHERE ASSEMBLY_LOAD_TYPE = @AssemblyLoadType AND REFERENCE ";
				// The generator gets dbParameters, and the same collection is later bound to the
				// command, so any values it adds for the IN fragment after "REFERENCE " reach the
				// query.
				string sqlForDotNetReferences = new DalsaTix.Repository.SqlCommon.SqlGenerators.CommonSqlGenerator().GenerateSqlForInOperator(referencePaths, System.Data.DbType.String, dbParameters, 0);
				dotNetReferencesCommandText += sqlForDotNetReferences;
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
				DatabaseCommand dotNetReferencesCommand = databaseAccessor.GetSqlStringCommand(dotNetReferencesCommandText);
				// The load type enum is cast to Int16 to match ASSEMBLY_LOAD_TYPE; it is added to
				// the same collection after the generator has run.
				dbParameters.Add(new DatabaseParameter("@AssemblyLoadType", DbType.Int16, (Int16)loadType));
				databaseAccessor.AddInParameters(dotNetReferencesCommand, dbParameters);
				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dotNetReferencesCommand))
				{
					while (dataReader.Read())
					{
						DotNetReferenceIdentity refIdentity = new DotNetReferenceIdentity();
						refIdentity.ReferenceId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
						refIdentity.ReferencePath = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						dotNetRefCollection.Add(refIdentity);
					}
				}
			}
			catch (DbException dbException)
			{
				throw Common.ErrorHandling.ExceptionHandler.CreateSystemException(Common.ErrorHandling.ErrorCode.OperationFailed, dbException);
			}
			return dotNetRefCollection;
		}

        /// <summary>
        /// Looks up a reference id by exact path match and returns an empty string when no row
        /// matches.
        /// </summary>
        public string GetDotNetReferenceId(string referencePath)
        {
            ArgumentValidator.ValidateForNotNull("referenceInfo", referencePath);
            string referenceId = string.Empty;
            string dotNetReferenceCommandText = string.Empty;
            try
            {
                dotNetReferenceCommandText = @"SELECT REFERENCE_ID FROM REFERENCE WHERE REFERENCE = @ReferencePath";
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand referenceIdCommand = databaseAccessor.GetSqlStringCommand(dotNetReferenceCommandText);
                databaseAccessor.AddInParameter(referenceIdCommand, "@ReferencePath", DbType.String, referencePath);
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader (referenceIdCommand))
                {
                    // Only the first matching row is used if several references share the same
                    // path.
                    if (dataReader.Read())
                    {
                        referenceId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException dbException)
            {
                throw Common.ErrorHandling.ExceptionHandler.CreateSystemException(Common.ErrorHandling.ErrorCode.OperationFailed, dbException);
            }
            return referenceId;
        }
		#endregion IReferenceRepository methods

		#region References

		/// <summary>
		/// Gets the references
		/// </summary>
		/// <param name="dotNetReferenceFilter">DotNet reference filter</param>
		/// <returns>Returns the collection of references</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		public DotNetReferenceCollection GetDotNetReferences(DotNetReferenceFilter dotNetReferenceFilter)
		{
			ArgumentValidator.ValidateForNotNull("dotNetReferenceFilter", dotNetReferenceFilter);
			DotNetReferenceCollection dotNetReferenceCollection = new DotNetReferenceCollection();
			string dotNetReferencesCommandText = string.Empty;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				dotNetReferencesCommandText = @"SELECT REFERENCE_ID, REFERENCE, DESCRIPTION, SERVER_REF, LAST_MODIFIED_BY, LAST_MODIFIED_DATE, SERVER_ID, CATEGORY_ID, ASSEMBLY_LOAD_TYPE, ASSEMBLY_DOTNET_VERSION FROM REFERENCE";
				// Maps the reference filter onto the generic search filter, naming CATEGORY_ID as
				// the category column and REFERENCE as the column the search text is matched
				// against.
				SearchTextFilter searchFilter = new SearchTextFilter();
				searchFilter.CategoryColumn = "CATEGORY_ID";
				searchFilter.Category = dotNetReferenceFilter.Category;
				searchFilter.Resource = dotNetReferenceFilter.ResourceIdentity;
				searchFilter.SearchColumn = "REFERENCE";
				searchFilter.SearchText = dotNetReferenceFilter.SearchText;

				SearchTextSqlGenerator sqlGenerator = new SearchTextSqlGenerator();
				DatabaseParameterCollection param;
				// The generator returns the condition text to append and, through the out
				// argument, the parameters it needs.
				dotNetReferencesCommandText += sqlGenerator.GetCategoryWhereClauseForSearchText(searchFilter, out param);
				// The ordering is appended after the generated condition, so results come back
				// sorted by reference path whatever the filter.
				dotNetReferencesCommandText += " ORDER BY REFERENCE";
				DatabaseCommand dotNetReferencesCommand = databaseAccessor.GetSqlStringCommand(dotNetReferencesCommandText);
				// param can be null or empty when the filter adds no parameterised condition, so
				// parameters are only bound when there are some.
				if (param != null && param.Count > 0)
				{
					databaseAccessor.AddInParameters(dotNetReferencesCommand, param);
				}
				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dotNetReferencesCommand))
				{
					while (dataReader.Read())
					{
						DotNetReference dnReference = new DotNetReference();
						dnReference.ReferenceInfo = new DotNetReferenceIdentity();
						dnReference.ReferenceInfo.ReferenceId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
						dnReference.ReferenceInfo.ReferencePath = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						if (!dataReader.IsDBNull(2))
						{
							dnReference.Description = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						}
						dnReference.ServerRef = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						dnReference.LastModifiedUser = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						dnReference.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
						dnReference.ServerId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));
						dnReference.Category = new CategoryIdentity();
						dnReference.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(7));
						dnReference.LoadAssemblyType = Convert.ToInt16(dataReader.GetColumnValue(8), CultureInfo.InvariantCulture);
						// Only this method selects ASSEMBLY_DOTNET_VERSION; when it is NULL,
						// AssemblyDotNetVersion keeps its default.
						if (!dataReader.IsDBNull(9))
						{
							dnReference.ReferenceInfo.AssemblyDotNetVersion = Convert.ToDecimal(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
						}
						dotNetReferenceCollection.Add(dnReference);
					}
				}
			}
			catch (DbException dbException)
			{
				throw Common.ErrorHandling.ExceptionHandler.CreateSystemException(Common.ErrorHandling.ErrorCode.OperationFailed, dbException);
			}
			return dotNetReferenceCollection;
		}

		#endregion References

		#region Categories

		/// <summary>
		/// Gets the categories of references
		/// </summary>
		/// <param name="dotNetReferenceIds">references Ids</param>
		/// <returns>Returns collection of categories</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		public CategoryCollection GetCategoriesAssociatedWithReferences(StringCollection dotNetReferenceIds)
		{
			CategoryCollection collCategory = new CategoryCollection();
			try
			{
				// A null or empty id collection returns an empty category collection without any
				// database call.
				if (dotNetReferenceIds != null && dotNetReferenceIds.Count > 0)
				{
					DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

					// The recursive CTE first takes every category that a REFERENCE row points to
					// at LEVEL 0, then repeatedly joins each row's parent id back to CATEGORY to
					// add its ancestors at LEVEL+1 until a category has no parent. For example,
					// references in categories C and D, both under P, yield rows C, D, P, P, and
					// DISTINCT reduces them to C, D, P.
					string dotNetCategoriesCommandText = @"WITH CAT(CATEGORY_ID, PARENTCATEGORYID,NAME,DESCRIPTION,LASTMODIFIEDUSER,LASTMODIFIEDDATE,LEVEL) AS ( 
                            SELECT C.CATEGORY_ID, C.PARENT_CATEGORY_ID,C.NAME,C.DESCRIPTION,C.LAST_MODIFIED_RESOURCE,C.LAST_MODIFIED_DATE, 0 
                            FROM CATEGORY C INNER JOIN REFERENCE ON C.CATEGORY_ID = REFERENCE.CATEGORY_ID 
                            UNION ALL 
                            SELECT C.CATEGORY_ID, C.PARENT_CATEGORY_ID,C.NAME,C.DESCRIPTION,C.LAST_MODIFIED_RESOURCE,C.LAST_MODIFIED_DATE,B.LEVEL+1 
                            FROM CATEGORY C 
                            INNER JOIN CAT B ON B.PARENTCATEGORYID = C.CATEGORY_ID 
                            ) 
                            SELECT DISTINCT(CATEGORY_ID),NAME, DESCRIPTION, PARENTCATEGORYID,LASTMODIFIEDUSER,LASTMODIFIEDDATE FROM CAT ";

					DatabaseCommand dotNetCategoriesCommand = databaseAccessor.GetSqlStringCommand(dotNetCategoriesCommandText);
					using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dotNetCategoriesCommand))
					{
						while (dataReader.Read())
						{
							// Rows with a NULL category id are skipped instead of producing a
							// category with no identity.
							if (!dataReader.IsDBNull(0))
							{
								Category category = new Category();
								category.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
								category.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
								category.Identity.Description = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
								// Top-level categories have no parent, so ParentCategory is only
								// created when PARENTCATEGORYID has a value.
								if (!dataReader.IsDBNull(3))
								{
									category.ParentCategory = new CategoryIdentity();
									category.ParentCategory.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
								}
								if (!dataReader.IsDBNull(4))
								{
									// LAST_MODIFIED_RESOURCE is read as binary and converted to a
									// string id, unlike the plain text LAST_MODIFIED_BY used for
									// references.
									category.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
								}
								category.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
								collCategory.Add(category);
							}
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw Common.ErrorHandling.ExceptionHandler.CreateSystemException(Common.ErrorHandling.ErrorCode.OperationFailed, dbException);
			}
			return collCategory;
		} 
		#endregion Categories
		#region ProcessException Repository
		/// <summary>
		/// Gets the exceptions 
		/// </summary>
		/// <param name="exceptionFilter">Exception filter</param>
		/// <returns>Returns the collection of exceptions</returns>
		public ProcessExceptionCollection GetExceptions(ExceptionFilter exceptionFilter)
		{
			ArgumentValidator.ValidateForNotNull("exceptionFilter", exceptionFilter);
			ProcessExceptionCollection collExceptionInfo = new ProcessExceptionCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				// The LEFT OUTER JOIN keeps exceptions that have no process, and the subquery
				// restricts the joined BUSINESS_PROCESS row to the highest VERSION for that
				// process id.
				string exceptionsCommandText = @"SELECT EXCEPTION.NAME,EXCEPTION.PROCESS_ID,EXCEPTION.HELP_TEXT,EXCEPTION.CODE, 
						BUSINESS_PROCESS.PROCESS_NAME, EXCEPTION.AVAILABLE_TO_USE, EXCEPTION.SERVER_ONLY FROM EXCEPTION 
					LEFT OUTER JOIN BUSINESS_PROCESS ON  EXCEPTION.PROCESS_ID = 
					BUSINESS_PROCESS.PROCESS_ID AND BUSINESS_PROCESS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS 
					WHERE  BUSINESS_PROCESS.PROCESS_ID = EXCEPTION.PROCESS_ID) 
					WHERE  EXCEPTION.AVAILABLE_TO_USE = @AvailableToUse  AND EXCEPTION.SERVER_ONLY=@ProcessOnly";

				// For Both, extra OR conditions on SERVER_ONLY and AVAILABLE_TO_USE are appended
				// after the base WHERE text.
				if (exceptionFilter == ExceptionFilter.Both)
				{
					exceptionsCommandText += @" OR EXCEPTION.SERVER_ONLY=@ServerOnly OR EXCEPTION.AVAILABLE_TO_USE = @AvailableToUseForServer";
				}

				DatabaseCommand exceptionsCommand = databaseAccessor.GetSqlStringCommand(exceptionsCommandText);
				// @AvailableToUse is bound to the Private visibility level for every filter value.
				databaseAccessor.AddInParameter(exceptionsCommand, "@AvailableToUse", DbType.Int16, (short)DalsaTix.Core.Model.Enumerations.VisibilityLevel.Private);
				// The parameters bound here must match the placeholders in the text built above,
				// and @ServerOnly and @AvailableToUseForServer exist only in the Both text.
				if (exceptionFilter == ExceptionFilter.Both)
				{
					databaseAccessor.AddInParameter(exceptionsCommand, "@ProcessOnly", DbType.Int16, (short)DalsaTix.Core.Model.Enumerations.ExceptionFilter.ProcessOnly);
					databaseAccessor.AddInParameter(exceptionsCommand, "@ServerOnly", DbType.Int16, (short)DalsaTix.Core.Model.Enumerations.ExceptionFilter.ServerOnly);
					databaseAccessor.AddInParameter(exceptionsCommand, "@AvailableToUseForServer", DbType.Int16, (short)DalsaTix.Core.Model.Enumerations.VisibilityLevel.Protected);
				}
				else
				{
					// Any other filter value is bound directly as its own Int16 value for the
					// SERVER_ONLY comparison.
					databaseAccessor.AddInParameter(exceptionsCommand, "@ProcessOnly", DbType.Int16, (short)exceptionFilter);
				}
				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(exceptionsCommand))
				{
					while (dataReader.Read())
					{
						ProcessException exceptionInfo = new ProcessException();
						exceptionInfo.Name = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
						// The help text is trimmed at both ends before it becomes the description.
						exceptionInfo.Description = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
						exceptionInfo.Code = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						exceptionInfo.AvailableToUse = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
						exceptionInfo.ServerOnly = Convert.ToInt16(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
						exceptionInfo.Process = new ProcessIdentity();
						// When PROCESS_ID is NULL, the process id and name are set to empty
						// strings rather than left null, so callers always get strings.
						if (!dataReader.IsDBNull(1))
						{
							exceptionInfo.Process.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
							exceptionInfo.Process.Name = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
						}
						else
						{
							exceptionInfo.Process.Id = string.Empty;
							exceptionInfo.Process.Name = string.Empty;
						}
						collExceptionInfo.Add(exceptionInfo);
					}
				}
			}
			catch (DbException dbException)
			{
				throw Common.ErrorHandling.ExceptionHandler.CreateSystemException(Common.ErrorHandling.ErrorCode.OperationFailed, dbException);
			}
			return collExceptionInfo;
		} 
		#endregion ProcessException Repository
	}
}
