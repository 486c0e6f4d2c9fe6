/*
 * Loads server-level definitions from the main database: business rules, entity definitions,
 * lookups, navigation menus and text codes. Each method builds its own DatabaseAccessor on
 * MainDBConnectionString, so no connection state carries over between calls. The batch methods
 * turn an identity collection into a comma-separated list placed inside an IN clause, return an
 * empty collection when that list is empty, and map each reader row by column position into a
 * model object. Text code reads fill the TEXT_CODE fields, then pass through
 * GetLocalizedTextCodeCollection or GetLocalizedErrorCodeString, and both of those call
 * GetAndUpdateLocalisedText with a culture name. DbException failures are rewrapped as system
 * exceptions with ErrorCode.DataAccess, and other exceptions pass through unchanged.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Integration.Common.Utilities;
using DalsaTix.Integration.Model;
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// The server repository encapsolates (Repository Pattern) the retrieval of server level information from the underlying peristence store. This class is stateless, so it is thread-safe.
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {

        /// <summary>
        /// Gets the business rules by collection of identities
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <returns>
        /// The collection of business rules
        /// </returns>
        /// <exception cref="ArgumentException">Exception will be thrown when an invalid argument is passed</exception>
        /// <exception cref="SystemException">Exception of type 'System.Exception' will be thrown</exception>
        public BusinessRuleCollection GetBusinessRuleByIdentities(StringCollection collection)
        {
            // A null collection fails validation before the try block, so that failure is never
            // turned into a DataAccess error.
            ArgumentValidator.ValidateForNotNull("collection", collection);
            BusinessRuleCollection businessRuleCollection = new BusinessRuleCollection();
            try
            {
                // The identities become the body of the IN list below; when the list comes back
                // null or empty the empty collection is returned without opening the database,
                // which avoids an IN ( ) with nothing inside.
                var commaSeperatedValues = collection.GetCommaSeparatedValues(true);
                if (string.IsNullOrEmpty(commaSeperatedValues))
                {
                    return businessRuleCollection;
                }


                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Instance);
                // The SELECT order fixes the ordinals read below, from 0 NAME to 10 RESOURCE_NAME.
                // The correlated subquery keeps a rule only when its VERSION equals the highest
                // VERSION among BUSINESS_PROCESS rows with the same PROCESS_ID and the released
                // status; with released versions 1.0 and 2.0, only the rule row at 2.0 is
                // returned. A rule with no such released row meets MAX over no rows, which is
                // NULL, so the equality fails and the rule is left out.
                string sqlCommand = string.Concat(@"SELECT BUSINESS_RULE.NAME, BUSINESS_RULE.DESCRIPTION, BUSINESS_RULE.RULE_DATA, BUSINESS_RULE.LAST_MODIFIED_DATE, BUSINESS_RULE.LAST_MODIFIED_BY_USER, BUSINESS_RULE.CATEGORY_ID, BUSINESS_RULE.RULE_TYPE, BUSINESS_RULE.PROCESS_ID, BUSINESS_RULE.VERSION, BUSINESS_RULE.UNIQUE_ID, RESOURCE.RESOURCE_NAME 
						 FROM BUSINESS_RULE LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = BUSINESS_RULE.LAST_MODIFIED_BY_USER WHERE BUSINESS_RULE.UNIQUE_ID in ( ", commaSeperatedValues, @") AND BUSINESS_RULE.VERSION = (SELECT MAX(B1.VERSION) FROM BUSINESS_PROCESS B1 WHERE B1.PROCESS_ID = BUSINESS_RULE.PROCESS_ID AND B1.STATUS = @released)");
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                // The enum goes through Int16 to match the DbType.Int16 parameter; invariant
                // culture keeps the conversion independent of the thread culture.
                databaseAccessor.AddInParameter(dbCommand, "@released", DbType.Int16, Convert.ToInt16(ProcessStatusType.Released, CultureInfo.InvariantCulture));
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        // Each row yields a new BusinessRule, appended in reader order; duplicates
                        // are not merged and no ORDER BY is applied.
                        BusinessRule businessRule = new BusinessRule();
                        businessRule.Identity = new BusinessRuleIdentity();
                        businessRule.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        businessRule.Description = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // RULE_DATA is read as text and handed to DeserializeBusinessRule; a NULL
                        // column arrives there as an empty string, because Convert.ToString turns
                        // DBNull into string.Empty.
                        businessRule.ReleaseRuleData = DeserializeBusinessRule(Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture));
                        businessRule.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // The (byte[]) casts expect non-null binary columns; a DBNull would raise
                        // InvalidCastException, which is not a DbException and so leaves the
                        // method without being wrapped.
                        businessRule.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                        businessRule.CategoryIdentity = new CategoryIdentity();
                        businessRule.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                        businessRule.RuleType = (RuleType)(short)Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        // VERSION (ordinal 8) is read before PROCESS_ID (ordinal 7) because the
                        // process identity below copies this value; the chained assignment gives
                        // the rule and its identity the same version.
                        businessRule.Version = businessRule.Identity.Version = Convert.ToDouble(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        // A process identity is attached only when PROCESS_ID is present, and it
                        // takes its name and version from the rule rather than from the process
                        // table.
                        if (!reader.IsDBNull(7))
                        {
                            businessRule.ProcessIdentity = new ProcessIdentity();
                            businessRule.ProcessIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7));
                            businessRule.ProcessIdentity.Name = businessRule.Identity.Name;
                            businessRule.ProcessIdentity.Version = businessRule.Identity.Version;
                        }
                        // UNIQUE_ID (ordinal 9) becomes the identity id, which with the NAME and
                        // VERSION set earlier completes the rule's identity.
                        businessRule.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(9));
						// RESOURCE_NAME comes from the outer join, so it is an empty string when
						// the modifying user has no resource row.
						businessRule.LastModifiedUserName = Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        businessRuleCollection.Add(businessRule);
                    }
                }
            }
            catch (DbException excep)
            {
                // Only DbException is translated here; the original exception is passed to
                // CreateSystemException along with ErrorCode.DataAccess.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccess, excep);
            }
            return businessRuleCollection;
        }

        /// <summary>
        /// Gets the entity definition collection by identities
        /// </summary>
        /// <param name="identityCollection">Collection of entity definition identities</param>
        /// <returns>EntityDefinitionCollection - collection of SPPEntityDefintiions</returns>
        /// <exception cref="ArgumentException">Exception will be thrown when an invalid argument is passed</exception>
        /// <exception cref="SystemException">Exception of type 'System.Exception' will be thrown</exception>
        public SPPEntityDefinitionCollection GetEntityDefinitionsByIdentities(StringCollection identityCollection)
        {
            // A null collection is rejected before the try block, so it never reaches the
            // UserException or DbException handlers below.
            ArgumentValidator.ValidateForNotNull("identityCollection", identityCollection);
            SPPEntityDefinitionCollection entityDefinitionsCollection = new SPPEntityDefinitionCollection();
            // entityId holds the SQL text for this query, not an identifier, and stays empty until
            // the query is built.
            string entityId = string.Empty;
            try
            {
                // Same short-circuit as the other batch reads: with no identities, no query is run
                // and an empty collection is returned.
                var commaSeperatedValues = identityCollection.GetCommaSeparatedValues(true);
                if (string.IsNullOrEmpty(commaSeperatedValues))
                {
                    return entityDefinitionsCollection;
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Instance);
                // The outer join keeps a definition whose LAST_MODIFIED_BY_USER has no matching
                // resource row; its LastModifiedUserName is then empty.
                entityId = @"SELECT ENTITY_DEFINITION.ID,
                                ENTITY_DEFINITION.CATEGORY_ID, 
                                ENTITY_DEFINITION.NAME,
                                ENTITY_DEFINITION.DESCRIPTION, 
                                ENTITY_DEFINITION.ENTITY_DATA, 
                                ENTITY_DEFINITION.AUDIT_LOG_FLAG,
                                ENTITY_DEFINITION.EVENT_PROCESS_ID,
                                ENTITY_DEFINITION.LAST_MODIFIED_DATE, 
                                ENTITY_DEFINITION.LAST_MODIFIED_BY_USER, 
                                ENTITY_DEFINITION.ENTITY_TYPE, 
                                AW_RESOURCE.RESOURCE_NAME
                            FROM ENTITY_DEFINITION
                            LEFT OUTER JOIN AW_RESOURCE ON ENTITY_DEFINITION.LAST_MODIFIED_BY_USER = AW_RESOURCE.RESOURCE_ID
                            WHERE ENTITY_DEFINITION.ID IN ( " + commaSeperatedValues + ")";

                // The ordinals used below follow the SELECT list, from 0 ID through 10
                // RESOURCE_NAME.
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(entityId);
                // entityDataStr carries ENTITY_DATA from the column read to the GetEntity call
                // later in the same iteration.
                var entityDataStr = string.Empty;

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        SPPEntityDefinition entityDefinition = new SPPEntityDefinition();
                        entityDefinition.Identity = new SPPEntityDefinitionIdentity();
                        entityDefinition.Identity.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // Category and EventProcess are written through without being created
                        // here, so a new SPPEntityDefinition must already hold them.
                        entityDefinition.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        entityDefinition.Identity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        entityDefinition.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        entityDataStr = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // Convert.ToBoolean maps a numeric zero to false and any other number to
                        // true; ENTITY_TYPE below is read the same way.
                        entityDefinition.AuditLog = Convert.ToBoolean(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // EVENT_PROCESS_ID is optional; when it is NULL, EventProcess.Id keeps its
                        // initial value, and if that value is empty the name and version lookup
                        // further down is skipped.
                        if (!reader.IsDBNull(6))
                        {
                            entityDefinition.EventProcess.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
                        }
                        entityDefinition.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        entityDefinition.LastModifiedUser = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
                        entityDefinition.EntityType = Convert.ToBoolean(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        entityDefinition.LastModifiedUserName = Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture);

                        if (entityDefinition != null)
                        {
                            SPPEntity entity = new SPPEntity();
                            // ENTITY_DATA is parsed with DataFormat.Full. Lookups are expanded
                            // only when GetEntity returns an entity, and a null result is stored
                            // as the definition's Entity as it is.
                            entity = this.GetEntity(entityDataStr, DataFormat.Full);
                            if (entity != null)
                            {
                                this.ExpandLookup(entity, null);
                            }
                            entityDefinition.Entity = entity;
                        }

                        // The event process name and its maximum version are resolved through
                        // further repository calls made per row while this reader is still open,
                        // so each definition with an event process adds two calls to the batch.
                        if (!String.IsNullOrEmpty(entityDefinition.EventProcess.Id))
                        {
                            entityDefinition.EventProcess.Name = GetBusinessProcessName(entityDefinition.EventProcess.Id);
                            entityDefinition.EventProcess.Version = this.GetProcessMaxVersion(entityDefinition.EventProcess, 0);
                        }

                        entityDefinitionsCollection.Add(entityDefinition);
                    }
                }
            }
            catch (UserException excep)
            {
                // A UserException from any step in the loop, including the helper calls, is
                // reported as EntityDoesNotExist for the whole batch, and definitions already
                // built are discarded.
                throw ExceptionHandler.CreateUserException(ErrorCode.EntityDoesNotExist, excep);
            }
            catch (DbException excep)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccess, excep);
            }
            return entityDefinitionsCollection;
        }

        /// <summary>
        /// Gets the lookups by identities.
        /// </summary>
        /// <param name="identityCollection">The identity collection.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Exception will be thrown when an invalid argument is passed</exception>
        /// <exception cref="SystemException">Exception of type 'System.Exception' will be thrown</exception>
        public LookupCollection GetLookupsByIdentities(StringCollection identityCollection)
        {
            // A null collection is rejected before the try block; an empty one is handled by the
            // short-circuit below.
            ArgumentValidator.ValidateForNotNull("identityCollection", identityCollection);
            LookupCollection LookupCollection = new LookupCollection();
            try
            {
                var commaSeperatedValues = identityCollection.GetCommaSeparatedValues(true);
                if (string.IsNullOrEmpty(commaSeperatedValues))
                {
                    return LookupCollection;
                }


                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Instance);
                // Ordinals are 0 CATEGORY_ID, 1 NAME, 2 LIST_DATA, 3 LAST_MODIFIED_DATE, 4
                // LAST_MODIFIED_BY_USER, 5 ID and 6 RESOURCE_NAME; the outer join keeps a list
                // whose modifying user has no resource row.
                string sqlCommand = @"SELECT STATIC_DATA_LIST.CATEGORY_ID, 
                                STATIC_DATA_LIST.NAME, STATIC_DATA_LIST.LIST_DATA, 
                                STATIC_DATA_LIST.LAST_MODIFIED_DATE, STATIC_DATA_LIST.LAST_MODIFIED_BY_USER, STATIC_DATA_LIST.ID, RESOURCE.RESOURCE_NAME
                            FROM STATIC_DATA_LIST
                            LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = STATIC_DATA_LIST.LAST_MODIFIED_BY_USER
                            WHERE STATIC_DATA_LIST.ID IN ( " + commaSeperatedValues + ")";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlCommand);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        Lookup lookup = new Lookup();
                        lookup.Identity = new LookupIdentity();
                        lookup.CategoryIdentity = new CategoryIdentity();
                        lookup.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        lookup.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        var s = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // The lookup parses the LIST_DATA XML itself; any return value of the call
                        // is ignored.
                        lookup.GetLookupItemsAndLanguagesFromXml(s);
                        lookup.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(3),
                            CultureInfo.InvariantCulture);
                        // LastModifiedUser combines two sources: its Id comes from the binary
                        // LAST_MODIFIED_BY_USER column and its Name from the joined RESOURCE_NAME,
                        // which is empty when the join finds no resource.
                        lookup.LastModifiedUser = new ResourceIdentity();
                        lookup.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                        lookup.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                        lookup.LastModifiedUser.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        LookupCollection.Add(lookup);
                    }
                }
            }
            catch (DbException excep)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccess, excep);
            }
            return LookupCollection;
        }



        /// <summary>
        /// Retrieves a collection of NavigationMenuCollection
        /// </summary>
        /// <param name="collection">string collection of navigation menu identities</param>
        /// <returns>NavigationCollection</returns>
        /// <exception cref="ArgumentException">Exception will be thrown when an invalid argument is passed</exception>
        /// <exception cref="SystemException">Exception of type 'System.Exception' will be thrown</exception>
        public NavigationMenuCollection GetNavigationMenusByIdentities(StringCollection collection)
        {
            ArgumentValidator.ValidateForNotNull("collection", collection);
            NavigationMenuCollection navigationMenuCollection = new NavigationMenuCollection();
            try
            {
                var commaSeperatedValues = collection.GetCommaSeparatedValues(true);
                if (string.IsNullOrEmpty(commaSeperatedValues))
                {
                    return navigationMenuCollection;
                }
                // Unlike the other batch reads, this query makes no join to AW_RESOURCE; its
                // ordinals run from 0 NAV_ID through 7 LAST_MODIFIED_BY_USER.
                var navigationMenusSql = @"SELECT NAV_ID, NAME, CATEGORY_ID, NAV_CONTROL_ID, NAVIGATION_DATA, LAST_MODIFIED_DATE_TIME, INTERNAL_MODIFIED_DATE_TIME,
							LAST_MODIFIED_BY_USER FROM NAVIGATION
                            WHERE NAV_ID IN ( " + commaSeperatedValues + ")";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Instance);
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(navigationMenusSql);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        NavigationMenu navigationMenu = new NavigationMenu();
                        // Identity, Category, Control and LastModifiedUser are assigned through
                        // directly, so a new NavigationMenu must already hold those objects.
                        navigationMenu.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        navigationMenu.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        navigationMenu.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                        // NAV_CONTROL_ID is converted with Convert.ToInt32 rather than
                        // BinaryConverter, since the control id is an integer.
                        navigationMenu.Control.Id = Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        var xmlStr = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        // NAVIGATION_DATA is XML deserialized as treenodeentity; the cast needs
                        // XmlConverter to return exactly that type, or an InvalidCastException
                        // follows.
                        navigationMenu.NavigationData = (Core.Model.Navigation.treenodeentity)XmlConverter.ConvertFromXml(xmlStr, typeof(Core.Model.Navigation.treenodeentity));
                        navigationMenu.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        navigationMenu.InternalModifiedDate = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						navigationMenu.LastModifiedUser.AutomaticallyPopulate = false;
						navigationMenu.LastModifiedUser.Name = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        navigationMenuCollection.Add(navigationMenu);
                    }
                }
            }
            catch (DbException excep)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccess, excep);
            }
            return navigationMenuCollection;
        }

        			#region Server Repository Stored Procedures


		/// <summary>
		/// Find the record for the entry in the text code table
		/// </summary>
		/// <param name="textCodeId"></param> 
		/// <returns></returns>
		/// <exception cref="ArgumentException">Exception will be thrown when an invalid argument is passed</exception>
		/// <exception cref="SystemException">Exception of type 'System.Exception' will be thrown</exception>
		public TextCode GetTextCode(string textCodeId)
		{
			// Unlike the batch methods, an empty string is rejected here as well as null.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("textCodeId", textCodeId);
			TextCode textCode = null;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Instance);

				string getTextCode = @"SELECT UNIQUE_ID, TEXT_CODE_ID, TEXT_CODE_NAME, DESCRIPTION, LAST_MODIFIED_DATE, LAST_MODIFIED_BY FROM TEXT_CODE WHERE UNIQUE_ID = @Id";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(getTextCode);
				// The string id is converted to bytes so that it can be compared against the
				// binary UNIQUE_ID column.
				databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(textCodeId));
				using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
				{
					// Only the first row is read, and when no row matches the method returns null
					// rather than throwing.
					if (reader.Read())
					{
						textCode = new TextCode();
						textCode.UniqueID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						textCode.ID = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						textCode.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						textCode.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						textCode.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						textCode.LastModifiedUser = new ResourceIdentity();
						textCode.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));

						// GetLocalizedTextCodeCollection works on collections, so the single text
						// code is wrapped in one. Element 0 of the returned collection is then
						// taken, because the callee passes the collection by ref and may hand back
						// a different instance.
						TextCodeCollection textCodeCollection = new TextCodeCollection();
						textCodeCollection.Add(textCode);

						textCodeCollection = this.GetLocalizedTextCodeCollection(textCodeCollection);
						textCode = textCodeCollection[0];
					}
				}
			}
			catch (DbException excep)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccess, excep);
			}
			return textCode;
		}

        /// <summary>
        /// Get Error code value using textCodeId
        /// </summary>
        /// <param name="textCodeId">textCodeId</param>
        /// <returns></returns>
        public TextCode GetErrorCodeValueUsingTextCodeId(string textCodeId, bool localize)
        {
            // A null or empty id and an id with no matching row both raise the same
            // InvalidContentType user exception, with the id passed along.
            if (string.IsNullOrEmpty(textCodeId))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidContentType, null, textCodeId);
            }

            // Unlike GetTextCode, this starts from a new TextCode and never returns null: it
            // either returns a filled text code or throws.
            TextCode textCode = new TextCode();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Instance);
                // The match is on the string TEXT_CODE_ID column, not on the binary UNIQUE_ID that
                // GetTextCode uses.
                string getTextCode = @"SELECT UNIQUE_ID, TEXT_CODE_ID, TEXT_CODE_NAME, DESCRIPTION, LAST_MODIFIED_DATE, LAST_MODIFIED_BY FROM TEXT_CODE WHERE TEXT_CODE_ID = @Id";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(getTextCode);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.String, textCodeId);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read())
                    {
                        textCode.UniqueID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        textCode.ID = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        textCode.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        textCode.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        textCode.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        textCode.LastModifiedUser = new ResourceIdentity();
                        textCode.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));

                        // With localize set, Description is replaced by the current-culture text,
                        // falling back to the base text; if neither exists it becomes an empty
                        // string and the DESCRIPTION column value is lost. Without localize, the
                        // stored DESCRIPTION is kept.
                        if (localize)
                        {
                            TextCodeCollection textCodeCollection = new TextCodeCollection();
                            textCodeCollection.Add(textCode);
                            textCode.Description = GetLocalizedErrorCodeString(textCodeCollection);
                        }
                    }
                    else
                    {
                        // This user exception is raised inside the try but is not a DbException,
                        // so it reaches the caller unchanged.
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidContentType, null, textCodeId);
                    }
                }
            }
            catch (DbException excep)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccess, excep);
            }
            return textCode;
        }

		/// <summary>
		/// Gets a collection of text codes based on a filter criteria
		/// </summary>
		/// <param name="textCodeFilter">The filter provides search criteria options</param>
		/// <returns>Text Code Collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public TextCodeCollection GetTextCodes(TextCodeFilter textCodeFilter)
		{
			// A null filter or an empty SearchText returns every text code, sorted by name.
			TextCodeCollection textCodes = new TextCodeCollection();
			TextCode textCode = null;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Instance);
				string buildCriteria = @"SELECT UNIQUE_ID, TEXT_CODE_ID, TEXT_CODE_NAME, DESCRIPTION, LAST_MODIFIED_DATE, LAST_MODIFIED_BY FROM TEXT_CODE";

				// The WHERE clause and the @SearchCriteria parameter are added under the same
				// condition; they must stay in step, or the command would reference an undefined
				// parameter or carry an unused one.
				if (null != textCodeFilter && !string.IsNullOrEmpty(textCodeFilter.SearchText))
				{
					buildCriteria += " WHERE TEXT_CODE_NAME LIKE @SearchCriteria";
				}

				buildCriteria += " ORDER BY TEXT_CODE_NAME ASC";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(buildCriteria);
				if (null != textCodeFilter && !string.IsNullOrEmpty(textCodeFilter.SearchText))
				{
					// Wrapping the text in % gives a contains match. For example, SearchText "Err"
					// becomes "%Err%", which matches a name such as "MyErrorCode"; a % or _ typed
					// in SearchText still acts as a wildcard.
					databaseAccessor.AddInParameter(dbCommand, "@SearchCriteria", DbType.String, "%" + textCodeFilter.SearchText + "%");
				}

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand))
				{
					while (reader.Read())
					{
						textCode = new TextCode();
						textCode.UniqueID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						textCode.ID = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						textCode.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						textCode.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						textCode.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						textCode.LastModifiedUser = new ResourceIdentity();
						textCode.LastModifiedUser.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));

						textCodes.Add(textCode);
					}

					// Localization is skipped when nothing matched, so an empty result makes no
					// extra call; when it does run, the reader is still open.
					if (textCodes.Count > 0)
					{
						textCodes = this.GetLocalizedTextCodeCollection(textCodes);
					}
				}
			}
			catch (DbException excep)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccess, excep);
			}
			return textCodes;
		}

		/// <summary>
		/// Obtains text strings from the localised text table which are associated with text code Ids in the supplied textCodes
		/// </summary>
		/// <param name="textCodes">TextCodes to obtain the localised information for</param>
		/// <returns>TextCode collection containing text strings in the default (base) culture</returns>
		/// <exception cref="SPPException">Exception will be thrown when a Database exception occurs</exception>
		public TextCodeCollection GetLocalizedTextCodeCollection(TextCodeCollection textCodes)
		{
			// A null collection is rejected; the literal "base" below is the culture key for the
			// default text, and GetLocalizedErrorCodeString uses the same key for its fallback.
			ArgumentValidator.ValidateForNotNull("textCodes", textCodes);
			try
			{
				// The collection is passed by ref, so the method returns whatever instance
				// GetAndUpdateLocalisedText leaves in textCodes, which may differ from the one
				// passed in.
				this.GetAndUpdateLocalisedText(ref textCodes, "base");
			}
			catch (DbException excep)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccess, excep);
			}
			return textCodes;
		}

		/// <summary>
		/// Gets the localized text for a collection of text codes with fall back to the default culture if the current culture text does not exist
		/// </summary>
		/// <param name="textCodes">The collection of text codes to get localized text for</param>
		/// <returns>The localized text of the first text code, or an empty string if none exists</returns>
		public string GetLocalizedErrorCodeString(TextCodeCollection textCodes)
		{
			// Only the first text code decides the result, so the collection needs at least one
			// element; indexing element 0 of an empty collection fails.
			ArgumentValidator.ValidateForNotNull("textCodes", textCodes);
			string errorCodeDescription = string.Empty;

			// Both lookups run inside this try block, so a database failure in either the
			// current-culture attempt or the base attempt becomes a DataAccess system exception.
			try
			{
				//get current culture
				string currentCulture = LocalisationHelper.GetCurrentCulture().Name;

				//get localised text based on the current culture
				this.GetAndUpdateLocalisedText(ref textCodes, currentCulture);

				//check if the localised text is empty
				if (string.IsNullOrEmpty(textCodes[0].LocalisedText))
				{
					//get localised text based on the default culture
					this.GetAndUpdateLocalisedText(ref textCodes, "base");
					// Example: with current culture fr-FR and no French text for the code, the
					// first call leaves LocalisedText empty and the base call supplies the default
					// text, which is returned. If the base text is missing too, the empty string
					// set at the start is returned.
					if (!string.IsNullOrEmpty(textCodes[0].LocalisedText))
					{
						errorCodeDescription = textCodes[0].LocalisedText;
					}
				}
				else
				{
					//return data in the current culture
					errorCodeDescription = textCodes[0].LocalisedText;
				}
			}
			catch (DbException excep)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DataAccess, excep);
			}

			return errorCodeDescription;
		}
		#endregion
	}
}
