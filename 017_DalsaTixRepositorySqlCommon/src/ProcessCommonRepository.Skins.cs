/*
 * Reads process skins from the main database in four ways: one version of one skin with its
 * related data, the latest version of each skin matching a category filter, the latest version of
 * each skin on a template, and every version of one skin. Each method builds a SQL string and
 * binds identity strings as binary parameters. It reads rows into model objects by column position
 * and rethrows any DbException as a system exception with ErrorCode.DatabaseError. GetSkin and
 * GetSkinsByTemplate load process, nodes and variables after their reader closes, while
 * GetSkinsByCategory runs its category and process-name lookups per row inside the open reader.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;

using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using Rule = DalsaTix.Core.Model.Rules.Rule;

namespace DalsaTix.Repository.SqlCommon
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
	
	public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
	{
		#region Skins
		#region GetSkin
		/// <summary>
		/// Returns the Skin Summary instance corresponding to the SkinIdentity instance passed
		/// </summary>
		/// <param name="skinIdentity">A valid SkinIdentity instance</param>
		/// <returns>Returns the Skin Summary instance corresponding to the SkinIdentity instance passed</returns>
		public Skin GetSkin(SkinIdentity skinIdentity)
		{
			// To validate data passed
			ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);
			// Created before any query but only used after the skin row has been read, to load the
			// skin's nodes.
			NodeCommonRepository nodeCommonRepository = new NodeCommonRepository();

			//return the latest version when the version number is not passed
			double lastestVersionInSystem = GetLatestVersionForSkin(skinIdentity);

			//set the latest number if the skin version is not passed
			if (skinIdentity.Version == 0)
			{
				// Version 0 means no version was given; the caller's identity object is changed in
				// place, so a request for 0 when the latest is 3 queries version 3 and the
				// caller's identity now reads 3.
				skinIdentity.Version = lastestVersionInSystem;
			}
			//if the version is passed validate for the validity
			else if (skinIdentity.Version > lastestVersionInSystem)
			{
				// A version above the latest is rejected before any query runs, e.g. 5 when the
				// latest is 3. A lower version that has no row is not rejected here; it just
				// yields null.
				throw ExceptionHandler.CreateUserException(ErrorCode.SkinNotFound, null);
			}

			// Stays null when no row matches SKIN_ID and VERSION, in which case the follow-up
			// lookups are skipped and null is returned.
			Skin skin = null;

			try
			{
				// Each method builds its own accessor on the main connection string rather than
				// sharing one across calls.
				DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
				// Create the command text
				String sql =
						@"SELECT  PS1.SKIN_ID ,PS1.VERSION ,PS1.[NAME], PS1.[DESCRIPTION],
                                PS1.CATEGORY_ID, PS1.TEMPLATE_PROCESS_ID, PS1.PROCESS_PROPERTY_DATA,
                                PS1.RULE_DATA, PS1.LAST_MODIFIED_DATE, PS1.LAST_MODIFIED_BY_USER, C.NAME,
                                PS1.LOCKED_BY, AW_RESOURCE.RESOURCE_NAME, PS1.VALID_FROM, PS1.VALID_TO, PS1.COMMENTS
                        FROM PROCESS_SKIN PS1
                        LEFT OUTER JOIN CATEGORY C ON PS1.CATEGORY_ID = C.CATEGORY_ID 
                        LEFT OUTER JOIN AW_RESOURCE ON PS1.LOCKED_BY = AW_RESOURCE.RESOURCE_ID 
                        WHERE   PS1.SKIN_ID=@SkinId AND PS1.VERSION =@Version";

				// The column order of this SELECT fixes the ordinal indexes read below; inserting
				// or reordering a column means shifting every GetColumnValue index after it.
				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);
				// Identity strings are turned into byte arrays because the id columns are binary,
				// and the version is bound as Decimal although the model holds it as a double.
				dbAccessor.AddInParameter(dbCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinIdentity.Id));
				dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, skinIdentity.Version);

				using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
				{
					// The loop overwrites skin on each row, so if the id and version ever matched
					// several rows, only the last would be kept.
					while (dbReader.Read())
					{
						skin = new Skin();
						// SKIN_ID, VERSION, NAME, CATEGORY_ID, TEMPLATE_PROCESS_ID, both XML
						// columns, LAST_MODIFIED_DATE and LAST_MODIFIED_BY_USER are read without a
						// DBNull check, so these columns are expected to hold values.
						skin.SkinId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0)); //SKIN_ID
						skin.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture); //VERSION
						skin.SkinName = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim(); //NAME

						if (!dbReader.IsDBNull(3))
						{
							skin.Description = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();//DESCRIPTION	
						}

						skin.CategoryId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4)); //CATEGORY_ID
						skin.ProcessId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5)); //PROCESS_ID


						// Property and rule data are stored as XML text and deserialized into
						// SkinPropertyDataEntity and Rule; later code dereferences PropertyData
						// directly.
						skin.PropertyData = (SkinPropertyDataEntity)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture), typeof(SkinPropertyDataEntity));
						skin.RuleData = (Rule)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture), typeof(Rule));
						skin.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture); //LAST_MODIFIED_DATE
						skin.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(9)); //LAST_MODIFIED_BY_USER
						// The category name comes from the left outer join on CATEGORY, matched
						// through CATEGORY_ID.
						skin.CategoryName = Convert.ToString(dbReader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim(); //CATEGORY NAME
						// ResourceId is set to the same value as the last modifying user's id.
						skin.ResourceId = skin.LastModifiedUser;

						if (!dbReader.IsDBNull(11))
						{
							// A lock is recorded only when LOCKED_BY holds a value, and its name
							// only when the joined AW_RESOURCE row supplied one.
							skin.LockedByResource = new ResourceIdentity();
							skin.LockedByResource.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(11)); //LOCKED_BY
							if (!dbReader.IsDBNull(12))
							{
								skin.LockedByResource.Name = Convert.ToString(dbReader.GetColumnValue(12), CultureInfo.InvariantCulture).Trim(); //LOCKED_BY_NAME
							}
						}

						if (!dbReader.IsDBNull(13))
						{
							// Missing VALID_FROM and VALID_TO values are mapped to null
							// explicitly, so the active dates are left unset rather than
							// defaulted.
							skin.ActiveFromDate = Convert.ToDateTime(dbReader.GetColumnValue(13), CultureInfo.InvariantCulture);
						}
						else
						{
							skin.ActiveFromDate = null;
						}

						if (!dbReader.IsDBNull(14))
						{
							skin.ActiveToDate = Convert.ToDateTime(dbReader.GetColumnValue(14), CultureInfo.InvariantCulture);
						}
						else
						{
							skin.ActiveToDate = null;
						}

						if (!dbReader.IsDBNull(15))
						{
							skin.Comments = Convert.ToString(dbReader.GetColumnValue(15), CultureInfo.InvariantCulture).Trim(); // COMMENTS
						}

					}
				}
			}
			catch (DbException exception)
			{
				// Throw DB Exception
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
			}

			// These lookups run after the reader is disposed, so each helper can open its own
			// command on the connection.
			if (skin != null) //fetch process specific information
			{
				// Get the Skin's Process
				ProcessIdentity processIdentity = new ProcessIdentity();
				processIdentity.Id = skin.ProcessId;
				// The summary gives the process version stored on the skin and the process
				// identity used for the node lookup below.
				ProcessSummary processSummary = GetProcessSummary(processIdentity, true, true);
				skin.ProcessVersion = processSummary.Identity.Version;

				// Get the Skin's Nodes 
				SkinIdentity skinVersionIdentity = new SkinIdentity();
				skinVersionIdentity.Id = skin.SkinId;
				skinVersionIdentity.Version = skin.Version;

				// Nodes are fetched for this exact skin id and version, paired with the process
				// identity returned by the summary. Just after this, LatestVersion is set true
				// only when the read version equals the value fetched at the start.
				skin.SkinNodes = nodeCommonRepository.GetSkinNodes(processSummary.Identity, skinVersionIdentity);

				// Chekc if this is the latest skin version
				skin.LatestVersion = skin.Version == lastestVersionInSystem;

				// Get skin variables
				processIdentity.Id = skin.SkinId;

				// Variables are loaded in XML format for the same skin id and version used for the
				// nodes.
				skin.SkinProcessVariables = this.GetSkinVariables(skinVersionIdentity, DataFormat.Xml);

				// The owner's display name is looked up only when an owner with a non-empty ID
				// exists. The owner is reached through PropertyData, which was deserialized from
				// XML above.
				if (skin.PropertyData.ProcessOwner != null &&
					!string.IsNullOrEmpty(skin.PropertyData.ProcessOwner.ID))
				{
					ResourceIdentity processOwner = new ResourceIdentity();
					processOwner.Id = skin.PropertyData.ProcessOwner.ID;
					// Owner names come from the resource repository obtained through the factory
					// rather than from a join in the skin query.
					var resRepo = RepositoryFactory.CreateResourceRepository();
					skin.PropertyData.ProcessOwner.Name = resRepo.GetResourceName(processOwner);
				}
			}
			// Returns null when the version passed validation but no row matched.
			return skin;
		}
		#endregion

		#region GetSkinsByCategory

		/// <summary>
		/// This procedure contains stable code brought over from AUT96.  
		/// Please do not make changes to the code except to fix defects.
		/// </summary>
		/// <param name="skinFilter">The skin filter.<see cref="SkinFilter"/></param>
		/// <returns>The skins by category.<see cref="SkinSummary2Collection"/></returns>
		[SuppressMessage(
		"Microsoft.Maintainability",
		"CA1506:AvoidExcessiveClassCoupling",
		Justification = "Need to allow build")]
		public SkinSummary2Collection GetSkinsByCategory(SkinFilter skinFilter)
		{
			// To validate data passed
			ArgumentValidator.ValidateForNotNull("skinFilter", skinFilter);
			// CategoryIdentity must be present because it is handed to the search-text generator
			// that builds the WHERE clause.
			ArgumentValidator.ValidateForNotNull("CategoryIdentity", skinFilter.CategoryIdentity);

			// Call factory method to create collection instancee
			SkinSummary2Collection skinSummary2Collection = new SkinSummary2Collection();
			// Used once per returned row to resolve the category name when full summaries are
			// requested.
			CategoryCommonRepository categoryCommonRepository = new CategoryCommonRepository();

			try
			{
				// Convert the skin identity and category identity into byte arrays
				byte[] categoryId = BinaryConverter.ConvertStringToByte(skinFilter.CategoryIdentity.Id);
				DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
				// The statement is assembled piece by piece, so each appended fragment must begin
				// with a space or keyword to join cleanly.
				string sql = string.Empty;

				// The full query returns ten columns; the identity-only query returns just id,
				// version and name, and the row loop reads only those three in that mode.
				if (!skinFilter.FetchSkinIdentityOnly)
				{
					// AW_RESOURCE is joined twice under two aliases so that column 8 carries the
					// locker's name and column 9 the last modifier's name.
					sql =
					@"SELECT DISTINCT PS1.SKIN_ID ,PS1.VERSION ,PS1.[NAME]  ,
                        PS1.CATEGORY_ID, PS1.TEMPLATE_PROCESS_ID , PS1.LAST_MODIFIED_DATE, PS1.LAST_MODIFIED_BY_USER, PS1.LOCKED_BY, AW_RESOURCE_LOCKED_BY.RESOURCE_NAME, AW_RESOURCE_LAST_MODIFIED_BY.RESOURCE_NAME
                        FROM PROCESS_SKIN PS1 LEFT OUTER JOIN AW_RESOURCE AW_RESOURCE_LOCKED_BY ON PS1.LOCKED_BY = AW_RESOURCE_LOCKED_BY.RESOURCE_ID 
                        LEFT OUTER JOIN AW_RESOURCE AW_RESOURCE_LAST_MODIFIED_BY ON PS1.LAST_MODIFIED_BY_USER = AW_RESOURCE_LAST_MODIFIED_BY.RESOURCE_ID";
				}
				else
				{
					sql =
					@"SELECT PS1.SKIN_ID ,PS1.VERSION ,PS1.NAME
                        FROM PROCESS_SKIN PS1";
				}

				// BUSINESS_PROCESS is joined only for a non-Normal template type; the condition at
				// 242 must stay identical because the alias P it uses exists only with this join.
				if (skinFilter.UseTemplateProcessType && skinFilter.TemplateProcessType != ProcessType.Normal)
				{
					sql += @" JOIN BUSINESS_PROCESS P ON PS1.TEMPLATE_PROCESS_ID = P.PROCESS_ID ";
				}

				SearchTextFilter searchTextFilter = new SearchTextFilter();
				searchTextFilter.CategoryColumn = "PS1.CATEGORY_ID";
				searchTextFilter.Category = skinFilter.CategoryIdentity;
				searchTextFilter.Resource = skinFilter.ResourceIdentity;
				searchTextFilter.SearchColumn = "PS1.NAME";
				searchTextFilter.SearchText = skinFilter.SearchText;
				SearchTextSqlGenerator searchTextSqlGenerator = new SearchTextSqlGenerator();
				DatabaseParameterCollection parmc;
				// The generator builds the category, resource and search-text conditions on
				// PS1.CATEGORY_ID and PS1.NAME, and returns their parameters through parmc. The
				// conditions appended next begin with AND and are joined onto the text this call
				// returns.
				sql += searchTextSqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out parmc);
				// Keeps only each skin's highest version: a skin with versions 1, 2 and 3
				// contributes only the row for version 3.
				sql += @" AND PS1.VERSION =(SELECT MAX(VERSION) FROM PROCESS_SKIN PS2 WHERE PS1.SKIN_ID =PS2.SKIN_ID)";

				if (skinFilter.UseTemplateProcessType && skinFilter.TemplateProcessType != ProcessType.Normal)
				{

					// The template process is likewise limited to its highest version, so an older
					// version of the process does not affect the type match.
					sql += @" AND P.VERSION  = (SELECT MAX(P2.VERSION) FROM BUSINESS_PROCESS P2 WHERE P2.PROCESS_ID = P.PROCESS_ID) ";
					sql += @" AND P.PROCESS_TYPE = @ProcessType ";
					// The process type is bound as Int16 and added to the generator's parameters
					// so that all parameters are bound in one step below.
					parmc.Add(new DatabaseParameter { Name = "@ProcessType", DbType = DbType.Int16, Value = skinFilter.TemplateProcessType });
				}

				// Results are sorted by skin name, after all WHERE conditions have been appended.
				sql += @"  ORDER BY PS1.NAME";

				// Create and execute the database command
				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql.ToString());
				// Parameters are bound only when the generator or the type filter produced any.
				if (parmc != null && parmc.Count > 0)
				{
					dbAccessor.AddInParameters(dbCommand, parmc);
				}
				// Every matched row becomes one SkinSummary2; nothing is dropped after the query.
				using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
				{
					while (dbReader.Read())
					{
						SkinSummary2 skinSummary2 = new SkinSummary2();

						skinSummary2.SkinIdentity = new SkinIdentity();
						// Id, version and name are filled in both modes; everything below depends
						// on the full column set.
						skinSummary2.SkinIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
						skinSummary2.SkinIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						skinSummary2.SkinIdentity.Name = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

						if (!skinFilter.FetchSkinIdentityOnly)
						{
							skinSummary2.Category = new CategoryIdentity();
							skinSummary2.Category.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(3));

							// The category lookup and GetProcessName below run once per row while
							// this reader is still open. If no category is found, the name stays
							// unset but the identity is still attached.
							Category category = categoryCommonRepository.GetCategory(skinSummary2.Category);
							
							if (category != null)
							{
								skinSummary2.Category.Name = category.Identity.Name;
							}

							skinSummary2.AssociatedTemplate = new ProcessIdentity();
							skinSummary2.AssociatedTemplate.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4));
							// The template name is resolved by process id rather than taken from
							// the query.
							skinSummary2.AssociatedTemplate.Name = this.GetProcessName(skinSummary2.AssociatedTemplate.Id);

							skinSummary2.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(5), CultureInfo.InvariantCulture);
							skinSummary2.LastModified = new ResourceIdentity();
							skinSummary2.LastModified.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(6));

							// A lock is attached only when LOCKED_BY holds a value; its name comes
							// from the locker alias at column 8.
							if (!dbReader.IsDBNull(7))
							{
								skinSummary2.LockedBy = new ResourceIdentity();
								skinSummary2.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(7));
								if (!dbReader.IsDBNull(8))
								{
									skinSummary2.LockedBy.Name = Convert.ToString(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture).Trim();
								}
							}

							// When the last modifier's id is present, the name is taken from the
							// second AW_RESOURCE join at column 9.
							if (!dbReader.IsDBNull(6))
							{
								skinSummary2.LastModified.Name = Convert.ToString(dbReader.GetColumnValue(9), CultureInfo.InvariantCulture).Trim();
							}
						}

						skinSummary2Collection.Add(skinSummary2);
					}
				}
			}

			catch (DbException dbException)
			{
				// Throw DB Exception
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}

			// Returns an empty collection, never null, when no skin matches.
			return skinSummary2Collection;
		}
		#endregion

		#region GetSkinsByTemplate

		/// <summary>
		/// Returns the Skin Collection corresponding to the templateId passed
		/// </summary>
		/// <param name="templateId">A valid TemplateId instance</param>
		/// <returns>Returns the Skin Collection corresponding to the templateId passed</returns>
		public SkinCollection GetSkinsByTemplate(string templateId)
		{
			// The skins are gathered first and their related data loaded afterwards, outside the
			// reader.
			String sql = string.Empty;

			//let us create the skin collection 
			SkinCollection skinCollection = new SkinCollection();
			// Used in the second loop to load each skin's nodes.
			NodeCommonRepository nodeCommonRepository = new NodeCommonRepository();



			try
			{
				// A new accessor on the main connection string is created for this call.
				DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

				// Uses the same sixteen-column layout as GetSkin, so the ordinal indexes match. It
				// keeps only each skin's highest version whose TEMPLATE_PROCESS_ID equals the
				// given id, ordered by name.
				sql =
					@"SELECT PS1.SKIN_ID ,PS1.VERSION ,PS1.[NAME]  ,PS1.[DESCRIPTION],PS1.CATEGORY_ID,PS1.TEMPLATE_PROCESS_ID  ,PS1.PROCESS_PROPERTY_DATA,
                        PS1.RULE_DATA ,PS1.LAST_MODIFIED_DATE ,PS1.LAST_MODIFIED_BY_USER,C.NAME,
                        PS1.LOCKED_BY, AW_RESOURCE.RESOURCE_NAME, PS1.VALID_FROM, PS1.VALID_TO, PS1.COMMENTS
                        FROM PROCESS_SKIN PS1
                        LEFT OUTER JOIN CATEGORY C ON PS1.CATEGORY_ID = C.CATEGORY_ID 
                        LEFT OUTER JOIN AW_RESOURCE ON PS1.LOCKED_BY = AW_RESOURCE.RESOURCE_ID WHERE
                        PS1.VERSION =(SELECT MAX(VERSION) FROM PROCESS_SKIN PS2 WHERE PS1.SKIN_ID =PS2.SKIN_ID) 
                        AND  PS1.TEMPLATE_PROCESS_ID =@TEMPLATEPROCESSID ORDER BY PS1.NAME";

				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);
				// The template id string is converted to bytes to match the binary
				// TEMPLATE_PROCESS_ID column.
				dbAccessor.AddInParameter(dbCommand, "@TEMPLATEPROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(templateId));

				using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
				{
					// Rows are mapped the same way as in GetSkin, but every matching row is kept
					// instead of overwriting one variable.
					while (dbReader.Read())
					{
						Skin skin = new Skin();
						skin.SkinId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0)); //SKIN_ID
						skin.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture); //VERSION
						skin.SkinName = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim(); //NAME

						if (!dbReader.IsDBNull(3))
						{
							skin.Description = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();//DESCRIPTION
						}

						skin.CategoryId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4)); //CATEGORY_ID
						skin.ProcessId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5)); //PROCESS_ID
						// XML columns are deserialized per row exactly as in GetSkin.
						skin.PropertyData = (SkinPropertyDataEntity)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture), typeof(SkinPropertyDataEntity));
						skin.RuleData = (Rule)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture), typeof(Rule));
						skin.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture); //LAST_MODIFIED_DATE
						skin.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(9)); //LAST_MODIFIED_BY_USER
						skin.CategoryName = Convert.ToString(dbReader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim(); //CATEGORY NAME
						// As in GetSkin, ResourceId is set to the last modifying user's id.
						skin.ResourceId = skin.LastModifiedUser;

						if (!dbReader.IsDBNull(11))
						{
							skin.LockedByResource = new ResourceIdentity();
							skin.LockedByResource.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(11)); //LOCKED_BY
							if (!dbReader.IsDBNull(12))
							{
								skin.LockedByResource.Name = Convert.ToString(dbReader.GetColumnValue(12), CultureInfo.InvariantCulture).Trim(); //LOCKED_BY_NAME
							}
						}

						if (!dbReader.IsDBNull(13))
						{
							// As in GetSkin, missing validity dates become null.
							skin.ActiveFromDate = Convert.ToDateTime(dbReader.GetColumnValue(13), CultureInfo.InvariantCulture);
						}
						else
						{
							skin.ActiveFromDate = null;
						}

						if (!dbReader.IsDBNull(14))
						{
							skin.ActiveToDate = Convert.ToDateTime(dbReader.GetColumnValue(14), CultureInfo.InvariantCulture);
						}
						else
						{
							skin.ActiveToDate = null;
						}

						if (!dbReader.IsDBNull(15))
						{
							skin.Comments = Convert.ToString(dbReader.GetColumnValue(15), CultureInfo.InvariantCulture).Trim(); // COMMENTS
						}

						// Each populated skin is added before the next row is read, so order
						// follows the ORDER BY on name.
						skinCollection.Add(skin); //add skin to the collection
					}
				}
			}
			catch (DbException exception)
			{
				// Throw DB Exception
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
			}

			//we have the skins required in the skincollection
			for (int i = 0; i < skinCollection.Count; i++)
			{
				//retrieve the skin to process mapping info

				// Get the Skin's Process
				ProcessIdentity processIdentity = new ProcessIdentity();
				// Each skin's process summary is fetched with the first flag false, unlike
				// GetSkin, which passes true for both flags.
				processIdentity.Id = skinCollection[i].ProcessId;
				// One summary, one node query and one variable query run per skin, so the number
				// of calls grows with the number of skins returned.
				ProcessSummary processSummary = GetProcessSummary(processIdentity, false, true);

				// Get the Skin's Nodes 
				SkinIdentity skinVersionIdentity = new SkinIdentity();
				// Nodes are requested with the skin id against the process identity from the
				// summary.
				skinVersionIdentity.Id = skinCollection[i].SkinId;

				// The node list replaces whatever SkinNodes held on the freshly read skin.
				skinCollection[i].SkinNodes = nodeCommonRepository.GetSkinNodes(processSummary.Identity, skinVersionIdentity);

				//fetch variables too
				processIdentity.Id = skinCollection[i].SkinId;
				// The version is set on the shared identity before variables are loaded, so
				// variables are read for the exact version returned by the query.
				skinVersionIdentity.Version = skinCollection[i].Version;
				// No owner name lookup or LatestVersion flag is set here, unlike GetSkin.
				skinCollection[i].SkinProcessVariables = this.GetSkinVariables(skinVersionIdentity, DataFormat.Xml);
			}

			//return the skin collection
			return skinCollection;
		}
		#endregion

		#region GetSkinVersions
		/// <summary>
		/// Returns the Skin Collection corresponding to the Skin Identity passed
		/// </summary>
		/// <param name="skin">A valid SkinIdentity instance</param>
		/// <returns>Returns a Skin Collection corresponding to the Skin Identity passed</returns>
		public SkinCollection GetSkinVersions(Skin skin)
		{
			// To validate data passed
			ArgumentValidator.ValidateForNotNull("skin", skin);
			// Only SkinId of the passed skin is used; its other fields do not affect the query.
			String sql = string.Empty;
			//let us create the skin collection 
			SkinCollection skinCollection = new SkinCollection();
			// Returns an empty collection when the skin has no rows.
			try
			{
				// A new accessor on the main connection string is created for this call.
				DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);


				// Returns every version of the skin in ascending order. A second AW_RESOURCE join
				// adds the last modifier's name at column 15, which moves COMMENTS to column 16,
				// unlike the other queries.
				sql =
						@"SELECT  PSK.SKIN_ID, PSK.VERSION,
		                        PSK.NAME, PSK.DESCRIPTION,
		                        PSK.CATEGORY_ID, PSK.TEMPLATE_PROCESS_ID,
		                        PSK.PROCESS_PROPERTY_DATA, PSK.RULE_DATA,
                                PSK.LAST_MODIFIED_DATE, PSK.LAST_MODIFIED_BY_USER,C.NAME,
                                PSK.LOCKED_BY,AW_RESOURCE_LOCKED_BY.RESOURCE_NAME, PSK.VALID_FROM, PSK.VALID_TO,
                                AW_RESOURCE_LAST_MODIFIED_BY.RESOURCE_NAME, PSK.COMMENTS
                        FROM  PROCESS_SKIN PSK
                        LEFT OUTER JOIN CATEGORY C ON PSK.CATEGORY_ID = C.CATEGORY_ID
                        LEFT OUTER JOIN AW_RESOURCE AW_RESOURCE_LOCKED_BY ON PSK.LOCKED_BY = AW_RESOURCE_LOCKED_BY.RESOURCE_ID
                        LEFT OUTER JOIN AW_RESOURCE AW_RESOURCE_LAST_MODIFIED_BY ON PSK.LAST_MODIFIED_BY_USER = AW_RESOURCE_LAST_MODIFIED_BY.RESOURCE_ID
                        WHERE	PSK.SKIN_ID =@SkinId
                        ORDER BY PSK.VERSION";
				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sql);
				// The skin id is bound as binary, the same way as in GetSkin.
				dbAccessor.AddInParameter(dbCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.SkinId));

				// Execute the query
				using (DatabaseReader dbReader = dbAccessor.ExecuteReader(dbCommand))
				{
					// Each row becomes a separate Skin; no process, node or variable lookups are
					// made for these versions.
					while (dbReader.Read())
					{
						Skin skinVersion = new Skin();
						skinVersion.SkinId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0)); //SKIN_ID
						skinVersion.Version = Convert.ToDouble(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture); //VERSION
						skinVersion.SkinName = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim(); //NAME

						if (!dbReader.IsDBNull(3))
						{
							skinVersion.Description = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();//DESCRIPTION
						}

						skinVersion.CategoryId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(4)); //CATEGORY_ID
						skinVersion.ProcessId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(5));//PROCESS_ID
						skinVersion.PropertyData = (SkinPropertyDataEntity)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(6), CultureInfo.InvariantCulture), typeof(SkinPropertyDataEntity));
						skinVersion.RuleData = (Rule)XmlConverter.ConvertFromXml(Convert.ToString(dbReader.GetColumnValue(7), CultureInfo.InvariantCulture), typeof(Rule));
						skinVersion.LastModifiedDate = Convert.ToDateTime(dbReader.GetColumnValue(8), CultureInfo.InvariantCulture);//LAST_MODIFIED_DATE
						skinVersion.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(9)); //LAST_MODIFIED_BY_USER
						skinVersion.CategoryName = Convert.ToString(dbReader.GetColumnValue(10), CultureInfo.InvariantCulture).Trim(); //CATEGORY NAME
						skinVersion.ResourceId = skinVersion.LastModifiedUser;

						if (!dbReader.IsDBNull(11))
						{
							skinVersion.LockedByResource = new ResourceIdentity();
							skinVersion.LockedByResource.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(11)); //LOCKED_BY
							if (!dbReader.IsDBNull(12))
							{
								skinVersion.LockedByResource.Name = Convert.ToString(dbReader.GetColumnValue(12), CultureInfo.InvariantCulture).Trim(); //LOCKED_BY_NAME
							}
						}

						if (!dbReader.IsDBNull(13))
						{
							skinVersion.ActiveFromDate = Convert.ToDateTime(dbReader.GetColumnValue(13), CultureInfo.InvariantCulture);
						}
						else
						{
							skinVersion.ActiveFromDate = null;
						}

						if (!dbReader.IsDBNull(14))
						{
							skinVersion.ActiveToDate = Convert.ToDateTime(dbReader.GetColumnValue(14), CultureInfo.InvariantCulture);
						}
						else
						{
							skinVersion.ActiveToDate = null;
						}

						// When LAST_MODIFIED_BY_USER (column 9) holds a value, the modifier's name
						// is read from column 15.
						if (!dbReader.IsDBNull(9))
						{
							skinVersion.LastModifiedUserName = Convert.ToString(dbReader.GetColumnValue(15), CultureInfo.InvariantCulture).Trim();//RESOURCE_NAME
						}

						if (!dbReader.IsDBNull(16))
						{
							// COMMENTS sits at index 16 in this query, because of the extra name
							// column.
							skinVersion.Comments = Convert.ToString(dbReader.GetColumnValue(16), CultureInfo.InvariantCulture).Trim(); //COMMENTS
						}
						// Versions are added in query order, so the collection is sorted by
						// version ascending.
						skinCollection.Add(skinVersion); //add skin to the collection
					}
				}
			}
			catch (DbException exception)
			{
				// Throw DB Exception
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
			}

			//return the skin collection
			return skinCollection;
		}

		#endregion
		#endregion
	}
}
