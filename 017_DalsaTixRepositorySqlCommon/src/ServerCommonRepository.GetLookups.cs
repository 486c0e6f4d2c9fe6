/*
 * Reads server settings and reference data from SQL Server tables: single values from SERVER_DATA,
 * a note type id, business rules, lookup lists, currency codes and entity definitions. Each method
 * opens a fresh DatabaseAccessor on MainDBConnectionString, prepares a SQL command (parameterised
 * where a caller value is used), reads rows through a DatabaseReader inside a using block and maps
 * columns by their position in the SELECT list. Binary id columns become strings through
 * BinaryConverter, and string ids go back to bytes for parameters. When no row is found, the
 * SERVER_DATA readers return a default, while the single-item lookups throw a specific error code.
 * A DbException is always rethrown as an ErrorCode.DatabaseError system exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using Database = DalsaTix.Common.Database;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Server Repository - Retrieve Server Settings
	/// </summary>
	public partial class ServerCommonRepository : BaseRepository, IServerRepository
	{
		#region Public Methods

		/// <summary>
		/// To Retrieve the Default Scripting Settings from the Database
		/// </summary>
		/// <returns> Script Object containing Value of Script Settings </returns>
		public ScriptingEngine GetScriptSettingDefaults()
		{
			// TOP 1 returns at most one row, so the while loop below runs at most once; with an
			// empty SERVER_DATA table the freshly constructed ScriptingEngine is returned
			// unchanged.
			const string SQLSTRING = @"SELECT TOP 1 
										USE_DEFAULT_PRELOAD_SCRIPT, 
										DEFAULT_SCRIPT_ENGINE_NAME 
										FROM SERVER_DATA";

			ScriptingEngine scripting = new ScriptingEngine();
			try
			{
				// Each call builds its own accessor, so the methods share nothing but the
				// connection string and can be called in any order.
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQLSTRING);
				using (DatabaseReader resultSet = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (resultSet.Read())
					{
						// Ordinals 0 and 1 follow the SELECT list order, so reordering the columns
						// in SQLSTRING silently swaps the mapping. A failed Convert here throws a
						// non-DbException, which passes through the catch below unwrapped.
						scripting.UseDefaultPreloadScript = Convert.ToBoolean(resultSet.GetColumnValue(0), CultureInfo.InvariantCulture);
						scripting.DefaultScriptEngineName = Convert.ToString(resultSet.GetColumnValue(1), CultureInfo.InvariantCulture);
					}
				}

				// The return sits inside the try, but only DbException is caught, so any other
				// exception reaches the caller as thrown.
				return scripting;
			}
			catch (DbException sqlexec)
			{
				// Callers see ErrorCode.DatabaseError with the provider's exception attached
				// rather than the raw DbException.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlexec);
			}
		}

		/// <summary>
		/// Retrieves the Work Allocation Algorithm
		/// </summary>
		/// <returns>The WorkAllocationAlgorithm</returns>
		public Core.Model.Enumerations.WorkAllocationAlgorithm GetWorkAllocationAlgorithm()
		{
			// Heuristic is the result when SERVER_DATA has no row; otherwise only the first row is
			// read, because the query has no TOP and the reader is advanced once.
			Core.Model.Enumerations.WorkAllocationAlgorithm workAllocationAlgorithm = Core.Model.Enumerations.WorkAllocationAlgorithm.Heuristic;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
				const string SQLSTRING = "SELECT ALLOCATION_ALGORITHM FROM SERVER_DATA";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQLSTRING);
				using (DatabaseReader resultSet = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (resultSet.Read())
					{
						// The stored number is read as Int16 and cast to the enum; C# casts don't
						// check that the value is a defined member, so an unexpected stored number
						// comes back as an undefined enum value rather than an error.
						workAllocationAlgorithm = (Core.Model.Enumerations.WorkAllocationAlgorithm)Convert.ToInt16(resultSet.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException sqlexec)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlexec);
			}
			return workAllocationAlgorithm;
		}

		/// <summary>
		/// Retrieves the Work Allocation Protocol
		/// </summary>
		/// <returns>The WorkAllocationProtocol</returns>
		public Core.Model.Enumerations.WorkAllocationProtocol GetWorkAllocationProtocol()
		{
			// Standard is returned when SERVER_DATA has no row.
			Core.Model.Enumerations.WorkAllocationProtocol workAllocationProtocol = Core.Model.Enumerations.WorkAllocationProtocol.Standard;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
				const string SQLSTRING = "SELECT WORK_ALLOCATION_PROTOCOL FROM SERVER_DATA";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQLSTRING);
				using (DatabaseReader resultSet = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (resultSet.Read())
					{
						// As with the allocation algorithm, the Int16 cast accepts any stored
						// number, defined in the enum or not.
						workAllocationProtocol = (Core.Model.Enumerations.WorkAllocationProtocol)Convert.ToInt16(resultSet.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException sqlexec)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlexec);
			}
			return workAllocationProtocol;
		}

		/// <summary>
		/// Retrieves the Server RAG Green Image
		/// </summary>
		/// <returns>the image</returns>
		public string GetRagGreenImage()
		{
			// An empty string is the result when SERVER_DATA has no row.
			string greenImage = String.Empty;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
				const string SQLSTRING = "SELECT RAG_GREEN_IMAGE FROM SERVER_DATA";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQLSTRING);
				using (DatabaseReader resultSet = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (resultSet.Read())
					{
						// Only the first row's value is used, even if SERVER_DATA holds several
						// rows.
						greenImage = Convert.ToString(resultSet.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException sqlexec)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlexec);
			}
			return greenImage;
		}

		/// <summary>
		/// Retrieves the Server RAG Red Image
		/// </summary>
		/// <returns>the image</returns>
		public string GetRagRedImage()
		{
			// An empty string is the result when SERVER_DATA has no row.
			string redImage = String.Empty;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
				const string SQLSTRING = "SELECT RAG_RED_IMAGE FROM SERVER_DATA";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQLSTRING);
				using (DatabaseReader resultSet = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (resultSet.Read())
					{
						redImage = Convert.ToString(resultSet.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException sqlexec)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlexec);
			}
			return redImage;
		}

		/// <summary>
		/// Retrieves the Server RAG Amber Image
		/// </summary>
		/// <returns>the image</returns>
		public string GetRagAmberImage()
		{
			// An empty string is the result when SERVER_DATA has no row.
			string amberImage = string.Empty;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
				const string SQLSTRING = "SELECT RAG_AMBER_IMAGE FROM SERVER_DATA";
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQLSTRING);
				using (DatabaseReader resultSet = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (resultSet.Read())
					{
						amberImage = Convert.ToString(resultSet.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException sqlexec)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlexec);
			}
			return amberImage;
		}

		/// <summary>
		/// Gets the Id for a note type using its description
		/// </summary>
		/// <param name="noteType">the note type</param>
		/// <returns>the note type id</returns>
		public string GetIdFromNoteType(NoteType noteType)
		{
			// A null noteType is rejected before any connection is opened; its Description is the
			// only input to the query.
			ArgumentValidator.ValidateForNotNull("noteType", noteType);

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

				const string SQLSTRING = "SELECT NOTE_TYPE_ID FROM NOTE_TYPE WHERE NOTE_TYPE_DES = @noteTypeDes";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQLSTRING);
				// The note type is matched by its description text, not by id.
				databaseAccessor.AddInParameter(databaseCommand, "@noteTypeDes", DbType.String, Convert.ToString(noteType.Description, CultureInfo.InvariantCulture));
				using (DatabaseReader resultSet = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (resultSet.Read())
					{
						// The id is written back into the caller's noteType object; if no row
						// matches, Id keeps whatever value it had before the call, and that value
						// is what is returned.
						noteType.Id = BinaryConverter.ConvertByteToString((byte[])resultSet.GetColumnValue(0));
					}
				}
			}
			catch (DbException sqlexec)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlexec);
			}

			return noteType.Id;
		}

		/// <summary>
		/// Gets the Resource Skill Level Setting configured for the instance
		/// </summary>
		/// <returns>The Resource Skill Level setting</returns>
		public short GetResourceSkillLevelSetting()
		{
			// -1 is returned when SERVER_DATA has no row, so callers can tell "not configured"
			// apart from any stored value.
			short resourceSkillLevelSetting = -1;

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

				const string SQLSTRING = "SELECT RES_SKILL_LEVEL_USAGE FROM SERVER_DATA";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQLSTRING);
				using (DatabaseReader resultSet = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (resultSet.Read())
					{
						// Only the first row is read; a stored value outside the Int16 range makes
						// Convert.ToInt16 throw an OverflowException, which is not wrapped.
						resourceSkillLevelSetting = Convert.ToInt16(resultSet.GetColumnValue(0), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException sqlexec)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlexec);
			}

			return resourceSkillLevelSetting;
		}

		/// <summary>
		/// Retrieves a collection of all business rules
		/// </summary>
		/// <returns>The BusinessRuleCollection</returns>
		public BusinessRuleCollection GetAllRules()
		{
			// The collection is created first, so an empty BUSINESS_RULE table yields an empty
			// collection rather than null.
			BusinessRuleCollection businessRules = new BusinessRuleCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
				// ORDER BY UNIQUE_ID makes the collection order follow the binary ids, not the
				// rule names.
				const string SQLSTRING = @"SELECT UNIQUE_ID, NAME FROM BUSINESS_RULE ORDER BY UNIQUE_ID";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQLSTRING);
				using (DatabaseReader resultSet = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (resultSet.Read())
					{
						BusinessRule businessRule = new BusinessRule();
						businessRule.Identity = new BusinessRuleIdentity();
						// UNIQUE_ID is stored as binary and converted to its string form for the
						// identity.
						businessRule.Identity.Id = BinaryConverter.ConvertByteToString((byte[])resultSet.GetColumnValue(0));
						businessRule.Identity.Name = Convert.ToString(resultSet.GetColumnValue(1), CultureInfo.InvariantCulture);
						businessRules.Add(businessRule);
					}
				}
			}
			catch (DbException sqlexec)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlexec);
			}

			return businessRules;
		}

		/// <summary>
		/// The Static Data Detail to be retrieved
		/// </summary>
		/// <param name="lookupIdentity">The Static Data Identity</param>
		/// <param name="language">The Language.Can be null</param>
		/// <returns>Static Data List</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Ported as in 5.5")]
		public Lookup GetLookup(LookupIdentity lookupIdentity, string language = null)
		{
			// A null identity is rejected before the database is touched.
			ArgumentValidator.ValidateForNotNull("lookupIdentity", lookupIdentity);

			// Because a missing row throws below, this null is never what the method returns.
			Lookup staticDataList = null;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
				const string SQLSTRING = @"SELECT CATEGORY_ID, 
                                NAME, LIST_DATA, 
                                LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER
                            FROM STATIC_DATA_LIST
                            WHERE ID = @ListId";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQLSTRING);
				// The string id is turned back into bytes because the ID column is matched as
				// DbType.Binary.
				databaseAccessor.AddInParameter(databaseCommand, "@ListId", DbType.Binary, BinaryConverter.ConvertStringToByte(lookupIdentity.Id));
				// The category repository is created here but only used after the reader has been
				// disposed.
				CategoryCommonRepository categoryCommonRepository = new CategoryCommonRepository();
				bool staticDataExists = false;
				// A second Lookup parses the LIST_DATA XML. It is then passed with the result, by
				// ref, and the language to GetStaticDataListItems, so the result itself is never
				// the parse target.
				Lookup staticDataListSet = new Lookup();

				using (DatabaseReader resultSet = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (resultSet.Read())
					{
						staticDataExists = true;
						staticDataList = new Lookup();
						// The caller's identity object is reused, so its Name is overwritten by
						// the stored NAME value.
						staticDataList.Identity = lookupIdentity;
						staticDataList.CategoryIdentity = new Core.Model.Categories.CategoryIdentity();
						staticDataList.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])resultSet.GetColumnValue(0));
						staticDataList.Identity.Name = Convert.ToString(resultSet.GetColumnValue(1), CultureInfo.InvariantCulture);
						string staticDataListConfig = Convert.ToString(resultSet.GetColumnValue(2), CultureInfo.InvariantCulture);
						staticDataListSet.GetLookupItemsAndLanguagesFromXml(staticDataListConfig);
						GetStaticDataListItems(staticDataListSet, ref staticDataList, language);
						staticDataList.LastModifiedDate = Convert.ToDateTime(resultSet.GetColumnValue(3), CultureInfo.InvariantCulture);
						staticDataList.LastModifiedUser = new Core.Model.Resources.ResourceIdentity();
						staticDataList.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])resultSet.GetColumnValue(4));
					}
					else
					{
						// No row for the id gives ErrorCode.StaticDataDoesNotExist instead of a
						// null result.
						throw ExceptionHandler.CreateSystemException(ErrorCode.StaticDataDoesNotExist, null);
					}
				}

				// The category name query runs after the using block has closed the reader, so the
				// two queries never overlap on an open reader.
				if (staticDataExists)
				{
					// Only the category name is copied from GetCategoryDetails; the id stays the
					// one read from STATIC_DATA_LIST.
					staticDataList.CategoryIdentity.Name = categoryCommonRepository.GetCategoryDetails(staticDataList.CategoryIdentity).Identity.Name;
				}

			}
			catch (DbException sqlexec)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlexec);
			}

			return staticDataList;
		}

		/// <summary>
		/// Get a list of lookup using filter
		/// </summary>
		/// <param name="lookupFilter">Filter for valid Static Data References</param>
		/// <returns>Collection of retrieved Static Data References</returns>
		public LookupCollection GetLookups(LookupFilter lookupFilter)
		{
			ArgumentValidator.ValidateForNotNull("lookupFilter", lookupFilter);
			LookupCollection staticDataLists = new LookupCollection();

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

				// The trailing space after the table name keeps it apart from the generated WHERE
				// clause appended below; ID is selected here because no id is supplied by the
				// caller.
				const string SQLSTRING = @"SELECT CATEGORY_ID, 
                                NAME, LIST_DATA, 
                                LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER, ID
                            FROM STATIC_DATA_LIST ";

				// The filter maps the lookup filter onto this table's columns: category and
				// resource restrictions on CATEGORY_ID, search text on NAME.
				SearchTextFilter categorySearchFilter = new SearchTextFilter();
				categorySearchFilter.CategoryColumn = "CATEGORY_ID";
				categorySearchFilter.Category = lookupFilter.Category;
				categorySearchFilter.Resource = lookupFilter.ResourceIdentity;
				categorySearchFilter.SearchColumn = "NAME";
				categorySearchFilter.SearchText = lookupFilter.SearchText;

				SearchTextSqlGenerator searchTextSqlGenerator = new SearchTextSqlGenerator();
				DatabaseParameterCollection whereCriterias;
				// The generator returns the WHERE text and, through the out argument, the
				// parameters that text refers to; the two must be used together.
				string sqlCategoryWhereClause = searchTextSqlGenerator.GetCategoryWhereClauseForSearchText(categorySearchFilter, out whereCriterias);
				string sqlMainSelectQuery = SQLSTRING + sqlCategoryWhereClause;
				// ORDER BY is appended last so it follows any generated WHERE clause.
				sqlMainSelectQuery += " ORDER BY NAME ASC";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlMainSelectQuery);
				// Parameters are attached only when the generator produced some, since
				// whereCriterias may be null or empty.
				if (whereCriterias != null && whereCriterias.Count > 0)
				{
					databaseAccessor.AddInParameters(databaseCommand, whereCriterias);
				}

				using (DatabaseReader resultSet = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (resultSet.Read())
					{
						Lookup staticDataList = new Lookup();
						staticDataList.Identity = new LookupIdentity();
						staticDataList.CategoryIdentity = new Core.Model.Categories.CategoryIdentity();
						staticDataList.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])resultSet.GetColumnValue(0));
						staticDataList.Identity.Name = Convert.ToString(resultSet.GetColumnValue(1), CultureInfo.InvariantCulture);
						string staticDataListConfig = Convert.ToString(resultSet.GetColumnValue(2), CultureInfo.InvariantCulture);
						// Unlike GetLookup, the XML is parsed straight into each result, no
						// language is applied, and only the category id is filled, not its name.
						staticDataList.GetLookupItemsAndLanguagesFromXml(staticDataListConfig);
						staticDataList.LastModifiedDate = Convert.ToDateTime(resultSet.GetColumnValue(3), CultureInfo.InvariantCulture);
						staticDataList.LastModifiedUser = new Core.Model.Resources.ResourceIdentity();
						staticDataList.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])resultSet.GetColumnValue(4));
						// The list id comes from the sixth column, since here it is read from the
						// row rather than supplied by the caller.
						staticDataList.Identity.Id = BinaryConverter.ConvertByteToString((byte[])resultSet.GetColumnValue(5));
						staticDataLists.Add(staticDataList);
					}
				}
			}
			catch (DbException sqlexec)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlexec);
			}

			return staticDataLists;
		}

		/// <summary>
		/// The Currency Code to be retrieved
		/// </summary>
		/// <param name="currencyCode">The Currency Code</param>
		/// <returns>Currency Code</returns>
		public CurrencyCode GetCurrencyCode(string currencyCode)
		{
			// Null and empty codes are both rejected before querying.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("currencyCode", currencyCode);

			CurrencyCode currency = null;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
				const string SQLSTRING = @"SELECT NAME, SYMBOL, LAST_MODIFIED_DATE, LAST_MODIFIED_BY
                               FROM CURRENCY_CODE
                               WHERE CODE = @Code";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQLSTRING);
				databaseAccessor.AddInParameter(databaseCommand, "@Code", DbType.String, currencyCode);
				using (DatabaseReader resultSet = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (resultSet.Read())
					{
						currency = new CurrencyCode();
						// The code is taken from the argument, not from the row.
						currency.Code = currencyCode;
						currency.Name = Convert.ToString(resultSet.GetColumnValue(0), CultureInfo.InvariantCulture);
						currency.Symbol = Convert.ToString(resultSet.GetColumnValue(1), CultureInfo.InvariantCulture);
						currency.LastModifiedDate = Convert.ToDateTime(resultSet.GetColumnValue(2), CultureInfo.InvariantCulture);
						currency.LastModifiedUser = new Core.Model.Resources.ResourceIdentity();
						currency.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])resultSet.GetColumnValue(3));
					}
					else
					{
						// A code with no row is reported as ErrorCode.FxRateDoesNotExist.
						throw ExceptionHandler.CreateSystemException(ErrorCode.FxRateDoesNotExist, null);
					}
				}
			}
			catch (DbException sqlexec)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlexec);
			}

			return currency;
		}

		/// <summary>
		/// Gets a list of currency codes and their symbols
		/// </summary>
		/// <returns>A list of Currency codes</returns>
		public CurrencyCodeCollection GetCurrencyCodes()
		{
			CurrencyCodeCollection currencyCodes = new CurrencyCodeCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
				// Results are ordered by currency name, not by code.
				const string SQLSTRING = @"SELECT NAME, SYMBOL, CODE, LAST_MODIFIED_DATE, LAST_MODIFIED_BY
                               FROM CURRENCY_CODE ORDER BY NAME ASC";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQLSTRING);

				using (DatabaseReader resultSet = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (resultSet.Read())
					{
						CurrencyCode currency = new CurrencyCode();

						currency.Name = Convert.ToString(resultSet.GetColumnValue(0), CultureInfo.InvariantCulture);
						currency.Symbol = Convert.ToString(resultSet.GetColumnValue(1), CultureInfo.InvariantCulture);
						// Here the code comes from the row, since no code is supplied by the
						// caller.
						currency.Code = Convert.ToString(resultSet.GetColumnValue(2), CultureInfo.InvariantCulture);
						currency.LastModifiedDate = Convert.ToDateTime(resultSet.GetColumnValue(3), CultureInfo.InvariantCulture);
						currency.LastModifiedUser = new Core.Model.Resources.ResourceIdentity();
						currency.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])resultSet.GetColumnValue(4));
						currencyCodes.Add(currency);
					}
				}
			}
			catch (DbException sqlexec)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlexec);
			}

			return currencyCodes;
		}

		/// <summary>
		/// To get an Entity Definition from Database based on Entity Definition Identity
		/// </summary>
		/// <param name="entityDefinitionIdentity">The Identity of the Entity whose Definition is to be retrieved </param>
		/// <param name="dataFormat">The DataFormat of the Entity </param>
		/// <returns>Returns Entity Definition Object </returns>
		public SPPEntityDefinition GetTAEntityDefinition(SPPEntityDefinitionIdentity entityDefinitionIdentity, Core.Model.Enumerations.DataFormat dataFormat)
		{
			SPPEntityDefinition entityDefinition = null;

			// The null check runs after the local is declared but before any database work.
			ArgumentValidator.ValidateForNotNull("entityDefinitionIdentity", entityDefinitionIdentity);
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
				const string SQLSTRING = @"SELECT CATEGORY_ID, 
                                NAME,
                                DESCRIPTION, 
                                ENTITY_DATA, 
                                AUDIT_LOG_FLAG,
                                EVENT_PROCESS_ID,
                                LAST_MODIFIED_DATE, 
                                LAST_MODIFIED_BY_USER 
                                FROM ENTITY_DEFINITION
                            WHERE ID = @EntityId";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(SQLSTRING);
				// The identity's ID string is converted to bytes to match the binary ID column.
				databaseAccessor.AddInParameter(databaseCommand, "@EntityId", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinitionIdentity.ID));
				using (DatabaseReader resultSet = databaseAccessor.ExecuteReader(databaseCommand))
				{
					if (resultSet.Read())
					{
						entityDefinition = new SPPEntityDefinition();

						// The caller's identity object is reused and its Name replaced with the
						// stored NAME.
						entityDefinition.Identity = entityDefinitionIdentity;
						entityDefinition.Category = new Core.Model.Categories.CategoryIdentity();
						entityDefinition.Category.Id = BinaryConverter.ConvertByteToString((byte[])resultSet.GetColumnValue(0));
						entityDefinition.Identity.Name = Convert.ToString(resultSet.GetColumnValue(1), CultureInfo.InvariantCulture);
						entityDefinition.Description = Convert.ToString(resultSet.GetColumnValue(2), CultureInfo.InvariantCulture);

						SPPEntity entity = new SPPEntity();
						// The ENTITY_DATA text is turned into an entity by GetEntity using the
						// requested dataFormat, then passed to ExpandLookup with a null second
						// argument before being attached.
						entity = GetEntity(Convert.ToString(resultSet.GetColumnValue(3), CultureInfo.InvariantCulture), dataFormat);
						ExpandLookup(entity, null);
						entityDefinition.Entity = entity;

						entityDefinition.AuditLog = Convert.ToBoolean(resultSet.GetColumnValue(4), CultureInfo.InvariantCulture);
						// EVENT_PROCESS_ID is the only column checked for NULL; when it is NULL,
						// EventProcess is left unset.
						if (!resultSet.IsDBNull(5))
						{
							entityDefinition.EventProcess = new Core.Model.Processes.ProcessIdentity();
							entityDefinition.EventProcess.Id = BinaryConverter.ConvertByteToString((byte[])resultSet.GetColumnValue(5));
						}

						entityDefinition.LastModifiedDate = Convert.ToDateTime(resultSet.GetColumnValue(6), CultureInfo.InvariantCulture);
						// Unlike the other methods, LastModifiedUser here receives the id string
						// directly rather than a ResourceIdentity.
						entityDefinition.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])resultSet.GetColumnValue(7));
					}
					else
					{
						// No row for the id gives ErrorCode.EntityDefinitionDoesNotExists, so a
						// null definition is never returned.
						throw ExceptionHandler.CreateSystemException(ErrorCode.EntityDefinitionDoesNotExists, null);
					}
				}
			}
			catch (DbException sqlexec)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, sqlexec);
			}

			return entityDefinition;
		}

		#endregion
	}
}
