/*
 * Reads web service records, note counts, page renditions, reporting tags and work allocation
 * rules from the main database and maps them into model objects. Most methods create their own
 * DatabaseAccessor on MainDBConnectionString, build a SQL string command with named parameters,
 * read rows through a DatabaseReader inside a using block, and map columns by ordinal position.
 * Binary id columns become strings through BinaryConverter, and string ids become bytes again when
 * passed as parameters. In the methods that catch it, a DbException is rethrown as a DatabaseError
 * system exception. GetWebServiceReference also relies on RetrieveWebServiceData and
 * GetWebServiceReferenceUsingId, and GetSPPEntityRelationshipData on
 * GetEntityDefinitionRelationships and GetEntityDefinitions, all members of this partial class.
 */
#region using

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;

using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.WorkAllocation;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Users;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using System.Data;
using DalsaTix.Common;
using System.Globalization;
using DalsaTix.Core.Model.Resources;
#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Server specific commands.
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        #region Retrieve Methods

        #region RMX Calls

        /// <summary>
        /// Gets the web service references.
        /// </summary>
        /// <param name="webServiceReferenceFilter">The web service reference filter.</param>
        /// <returns></returns>
        public WebServiceCollection GetWebServiceReferences(WebServiceReferenceFilter webServiceReferenceFilter)
        {
            // A null filter throws before any database work is done; when no rows match, the
            // returned collection is empty rather than null.
            ArgumentValidator.ValidateForNotNull("webServiceReferenceFilter", webServiceReferenceFilter);
            var webServices = new WebServiceCollection();

            try
            {
                // A new accessor is created on each call, so no connection or command state is
                // kept between calls.
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASRS);

                // Build parameterized Select Statement
                string selectCommandText = @"SELECT WEBSERVICE_ID, NAME, CATEGORY_ID, LATEST_PROXY_DLL, SETTINGS_XML, DATETIME_LAST_MODIFIED FROM WEBSERVICE ";

                // Maps the caller's filter onto concrete columns: the category restricts
                // CATEGORY_ID and the search text is matched against NAME. The resource identity
                // is passed through as well, and how it affects the clause is decided by the
                // generator.
                var searchFilter = new SearchTextFilter()
                {
                    CategoryColumn = @"CATEGORY_ID",
                    Category = webServiceReferenceFilter.CategoryIdentity,
                    Resource = webServiceReferenceFilter.ResourceIdentity,
                    SearchColumn = @"NAME",
                    SearchText = webServiceReferenceFilter.SearchText
                };

                var generator = new SearchTextSqlGenerator();
                DatabaseParameterCollection parameters;
                // The generator returns the WHERE clause text and fills the parameter collection
                // through the out argument. The base SELECT ends in a space so the clause does not
                // run into the table name, and ORDER BY is appended after the clause because SQL
                // requires it last.
                selectCommandText += generator.GetCategoryWhereClauseForSearchText(searchFilter, out parameters);
                selectCommandText += " ORDER BY NAME ASC";
                var databaseCommand = databaseAccessor.GetSqlStringCommand(selectCommandText);

                // The generator may return no parameters when the filter does not restrict
                // anything, so parameters are added only when some exist.
                if (parameters != null && parameters.Count > 0)
                {
                    databaseAccessor.AddInParameters(databaseCommand, parameters);
                }

                using (DatabaseReader databaseDataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseDataReader.Read())
                    {
                        var webService = new WebService();

                        // Ordinals follow this method's SELECT list: 0 id, 1 name, 2 category, 3
                        // proxy dll, 4 settings XML, 5 last modified. Reordering the SELECT
                        // columns means updating every index below.
                        webService.WebServiceIdentity.Id = BinaryConverter.ConvertByteToString((byte[]) databaseDataReader.GetColumnValue(0));
                        webService.WebServiceIdentity.Name = Convert.ToString(databaseDataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        webService.CategoryIdentity = new CategoryIdentity();
                        webService.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[]) databaseDataReader.GetColumnValue(2));

                        // LATEST_PROXY_DLL may be NULL; in that case the name is left at its
                        // default instead of being set to an empty string.
                        if (!databaseDataReader.IsDBNull(3))
                        {
                            webService.WebServiceIdentity.LatestProxyDllName = Convert.ToString(databaseDataReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        }

                        // An empty settings entity is assigned first so callers get a non-null
                        // WebServiceSettingsEntity even when SETTINGS_XML is NULL.
                        webService.WebServiceSettingsEntity = new WebServiceSettingsEntity();
                        string settingsXmlData = string.Empty;
                        if (!databaseDataReader.IsDBNull(4))
                        {
                            // Surrounding whitespace is trimmed before the stored XML is
                            // deserialized into a WebServiceSettingsEntity, which replaces the
                            // empty one set above.
                            settingsXmlData = Convert.ToString(databaseDataReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture).Trim();

                            webService.WebServiceSettingsEntity = (WebServiceSettingsEntity)XmlConverter.ConvertFromXml(settingsXmlData, typeof(WebServiceSettingsEntity));
                        }

                        // Each row is appended in the order returned, which is NAME ascending
                        // because of the ORDER BY added above.
                        webService.LastModifiedDate = Convert.ToDateTime(databaseDataReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                        webServices.Add(webService);
                    }
                }
            }
            catch (DbException exception)
            {
                // Only DbException is rewrapped; exceptions from other steps, such as XML
                // conversion or casts, pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }

            return webServices;
        }

        /// <summary>
        /// Gets the web service references to export.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should not be a property")]
        public WebServiceCollection GetWebServiceReferencesToExport()
        {
            // Unlike GetWebServiceReferences, this reads every row with no filter and also carries
            // the URL, the proxy dll name and the raw settings string.
            var webServices = new WebServiceCollection();

            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASRS);

                // Build parameterized Select Statement
                const string SelectCommandText = @"SELECT WEBSERVICE_ID, CATEGORY_ID, NAME, URL, LATEST_PROXY_DLL,SETTINGS_XML, DATETIME_LAST_MODIFIED FROM WEBSERVICE ORDER BY NAME ASC";
                // No parameters are needed because the statement is a fixed constant with no WHERE
                // clause.
                var databaseCommand = databaseAccessor.GetSqlStringCommand(SelectCommandText);

                using (DatabaseReader databaseDataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseDataReader.Read())
                    {
                        var webservice = new WebService();

                        // The column order differs from GetWebServiceReferences: 0 id, 1 category,
                        // 2 name, 3 URL, 4 proxy dll, 5 settings, 6 last modified.
                        webservice.WebServiceIdentity.Id = BinaryConverter.ConvertByteToString((byte[]) databaseDataReader.GetColumnValue(0));

                        webservice.CategoryIdentity = new CategoryIdentity();
                        webservice.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[]) databaseDataReader.GetColumnValue(1));

                        webservice.WebServiceIdentity.Name = Convert.ToString(databaseDataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        // The stored URL must be an absolute URI string. Convert.ToString turns a
                        // NULL into an empty string, and new Uri then throws UriFormatException,
                        // which the DbException handler does not wrap.
                        webservice.Url = new Uri(Convert.ToString(databaseDataReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture).Trim());
                        // Here a NULL LATEST_PROXY_DLL becomes an empty string through
                        // Convert.ToString, whereas GetWebServiceReferences leaves the field unset
                        // for NULL.
                        webservice.ProxyDllName = Convert.ToString(databaseDataReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        // The settings are kept as the trimmed raw XML string and are not
                        // deserialized, so the exported record keeps the stored form.
                        webservice.WebServiceSettings = Convert.ToString(databaseDataReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        webservice.LastModifiedDate = Convert.ToDateTime(databaseDataReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);

                        //Remove Passwords from exported content
                        var importExportHelper = new ImportExportHelper();
                        // This runs on each record before it is added, so nothing is added to the
                        // returned collection until the helper has processed it.
                        importExportHelper.RemoveSensitiveDataFromWebService(webservice);

                        webServices.Add(webservice);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }

            return webServices;
        }

        /// <summary>
        /// Updates the object summary to have the id of the older web service, if it exists.
        /// </summary>
        /// <param name="webServiceActivitySummary">The web service object summary.</param>
        public void UpdateWebServiceExistsWithSameNameWithDifferentId(WebServiceActivitySummary webServiceActivitySummary)
        {
            // The summary is both input and output: its WebServiceId and WebServiceName drive the
            // query, and its WebServiceId may be overwritten.
            ArgumentValidator.ValidateForNotNull("webServiceActivitySummary", webServiceActivitySummary);
            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASRS);

                // Finds a different web service with the same name, that is, a row whose NAME
                // matches but whose WEBSERVICE_ID does not.
                string SelectCommandText = @"SELECT WEBSERVICE_ID, NAME, URL, DATETIME_LAST_MODIFIED, LAST_MODIFIED_BY, CATEGORY_ID, SETTINGS_XML, LATEST_PROXY_DLL
                        FROM WEBSERVICE WHERE WEBSERVICE_ID <> @WebServiceID AND NAME = @WebServiceName ";

                var databaseCommand = databaseAccessor.GetSqlStringCommand(SelectCommandText);

                // The string id is converted to bytes so it can be compared with the binary
                // WEBSERVICE_ID column.
                databaseAccessor.AddInParameter(databaseCommand, "@WebServiceID", DbType.Binary, BinaryConverter.ConvertStringToByte(webServiceActivitySummary.WebServiceId));
                databaseAccessor.AddInParameter(databaseCommand, "@WebServiceName", DbType.String, webServiceActivitySummary.WebServiceName);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first row is used, and with no ORDER BY the choice among several
                    // matches follows database order. If no row matches, the summary keeps its id.
                    // For example, summary id A named "Orders" with an existing row B named
                    // "Orders" leaves the summary holding id B.
                    if (databaseReader.Read())
                    {
                        webServiceActivitySummary.WebServiceId = BinaryConverter.ConvertByteToString((byte[]) databaseReader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Gets the web service reference.
        /// </summary>
        /// <param name="webServiceIdentity">The web service identity.</param>
        /// <returns>A WebService.</returns>
        public WebService GetWebServiceReference(WebServiceIdentity webServiceIdentity)
        {
            // A null identity throws; the identity's fields are checked next.
            ArgumentValidator.ValidateForNotNull("webServiceIdentity", webServiceIdentity);

            // If they didn't pass an Id, the name should've been passed.
            if (string.IsNullOrEmpty(webServiceIdentity.Id) && string.IsNullOrEmpty(webServiceIdentity.Name))
            {
                // Reached only when neither Id nor Name is set, so the Id check runs only in the
                // case where neither value identifies a record.
                ArgumentValidator.ValidateForNotNull("webServiceIdentity.Id", webServiceIdentity.Id);
            }

            WebService webService = null;

            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASRS);

                // The lookup is by name first; the id is used only as a fallback further down. A
                // row named "Billing" is returned even when its id differs from the Id passed in.
                string SelectCommandText = @"SELECT WEBSERVICE_ID, NAME, URL, DATETIME_LAST_MODIFIED, LAST_MODIFIED_BY, CATEGORY_ID, SETTINGS_XML, LATEST_PROXY_DLL
                        FROM WEBSERVICE WHERE NAME = @WebServiceName";

                var databaseCommand = databaseAccessor.GetSqlStringCommand(SelectCommandText);

                databaseAccessor.AddInParameter(databaseCommand, "@WebServiceName", DbType.String, webServiceIdentity.Name);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // RetrieveWebServiceData maps the current reader row; only the first
                        // matching row is read.
                        webService = RetrieveWebServiceData(databaseReader);
                    }
                }

                // The id lookup runs only when the name lookup found nothing and an id was
                // supplied. If both fail, the method returns null rather than throwing.
                if (webService == null && !string.IsNullOrEmpty(webServiceIdentity.Id))
                {
                    webService = GetWebServiceReferenceUsingId(webServiceIdentity);                    
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }

            return webService;
        }

        /// <summary>
        /// Gets the SPP Entity relationship data.
        /// </summary>
        /// <param name="sppEntityDefinitionIdentity">The SPP Entity definition Identity.</param>
        /// <returns>EntityRelationshipData.</returns>
        public EntityRelationshipData GetSPPEntityRelationshipData(SPPEntityDefinitionIdentity sppEntityDefinitionIdentity)
        {
            // This method does no direct database access and has no DbException handling of its
            // own; errors come from the two helpers it calls.
            var entityRelationshipData = new EntityRelationshipData();

            // Loads the relationships for the starting entity definition using the
            // GetRelationsNotInDb retrieval mode.
            entityRelationshipData.EntityRelationships = GetEntityDefinitionRelationships(sppEntityDefinitionIdentity, EntityRelationsGetType.GetRelationsNotInDb);

            // Tracks entity ids already queued so each id from the relationships is added to the
            // identity collection once.
            var relationistrackList = new List<string>();
            var sppEntityIdentityCollection = new SPPEntityDefinitionIdentityCollection();

            // A copy of the starting identity goes first in the collection. Its ID is not put into
            // the tracking list, so a relationship naming the starting entity adds a second
            // identity with that ID.
            var entityDefIdentity = new SPPEntityDefinitionIdentity(sppEntityDefinitionIdentity);

            sppEntityIdentityCollection.Add(entityDefIdentity);

            // Both ends of every relationship are collected. For example, relationships A to B and
            // B to C produce the collection [start, A, B, C], with B added only once.
            foreach (EntityDefinitionRelationship entityDefinitionRelationship in entityRelationshipData.EntityRelationships)
            {
                if (!relationistrackList.Contains(entityDefinitionRelationship.FromEntityId))
                {
                    entityDefIdentity = new SPPEntityDefinitionIdentity();
                    entityDefIdentity.ID = entityDefinitionRelationship.FromEntityId;
                    relationistrackList.Add(entityDefinitionRelationship.FromEntityId);
                    sppEntityIdentityCollection.Add(entityDefIdentity);
                }

                if (!relationistrackList.Contains(entityDefinitionRelationship.ToEntityId))
                {
                    entityDefIdentity = new SPPEntityDefinitionIdentity();
                    entityDefIdentity.ID = entityDefinitionRelationship.ToEntityId;
                    relationistrackList.Add(entityDefinitionRelationship.ToEntityId);
                    sppEntityIdentityCollection.Add(entityDefIdentity);
                }
            }

            // The collected identities are packaged so GetEntityDefinitions can load definitions
            // for the starting entity and every related one in a single call.
            SPPEntityDefinitionsIdentity sppEntityDefinitionsIdentity = new SPPEntityDefinitionsIdentity();
            sppEntityDefinitionsIdentity.EntityIdentities = sppEntityIdentityCollection;
            sppEntityDefinitionsIdentity.RetrieveEntityData = true;
            sppEntityDefinitionsIdentity.UseEntityIdentities = true;

            // The definitions are attached beside the relationships, so the result holds both the
            // relationships and the definitions they refer to.
            entityRelationshipData.SppEntityDefinitions = GetEntityDefinitions(sppEntityDefinitionsIdentity,  DataFormat.Specified);

            return entityRelationshipData;
        }

        /// <summary>
        /// Get the count of notes based on OwnerId
        /// </summary>
        /// <param name="ownerId">The OwnerId</param>
        /// <param name="status">The status of notes to be counted.<br />
        /// 0 – Note has never been viewed<br />
        /// 1 – Note has been viewed<br />
        /// 2 – Note closed</param>
        /// <returns>note count for the owner</returns>
        public int GetNoteCount(string ownerId, short status)
        {
            // Only status 1 or 2 adds a STATUS filter; any other value, 0 included, counts every
            // note of the owner whatever its status.
            var noteCount = 0;

            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASRS);

                string selectCommandText = @"SELECT COUNT(*) as COUNT FROM NOTE WHERE OWNER_ID = @OwnerId";

                //if status == 1 or 2, get only those notes based on status.
                if (status == 2 || status == 1)
                {
                    selectCommandText = selectCommandText + " AND STATUS = @Status";
                }

                //build database command
                var databaseCommand = databaseAccessor.GetSqlStringCommand(selectCommandText);

                //set all the parameters
                databaseAccessor.AddInParameter(databaseCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));

                //if status is 1 or 2, set the parameter too
                if (status == 2 || status == 1)
                {
                    //build database command with added In param for status
                    databaseCommand = databaseAccessor.GetSqlStringCommand(selectCommandText);
                    // For status 1 or 2 the rebuilt command gets both parameters; the command
                    // built earlier is not used in that case.
                    databaseAccessor.AddInParameter(databaseCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
                    // Status is sent as Int16 to match the short argument.
                    databaseAccessor.AddInParameter(databaseCommand, "@Status", DbType.Int16, status);
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        // COUNT(*) returns one row, so the loop-free read is enough; noteCount
                        // stays 0 if no row is read.
                        noteCount = Convert.ToInt32(databaseReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }

                // The count is returned from inside the try block, so a DbException raised while
                // reading is still rewrapped below.
                return noteCount;
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }
        }

        /// <summary>
        /// Gets the page renditions.
        /// </summary>
        /// <returns>PageRenditionCollection.</returns>
        public PageRenditionCollection GetPageRenditions()
        {
            // An empty collection is returned when the table has no rows.
            var pageRenditions = new PageRenditionCollection();

            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASRS);

                // Build parameterized Select Statement
                const string SelectCommandText = @"SELECT ID,NAME, IS_DEFAULT FROM PAGE_RENDITION";
                // There is no ORDER BY, so renditions come back in whatever order the database
                // returns them.
                var databaseCommand = databaseAccessor.GetSqlStringCommand(SelectCommandText);
                using (DatabaseReader databaseDataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseDataReader.Read())
                    {
                        var pageRendition = new PageRendition();

                        // ID is narrowed to Int16, and Convert.ToInt16 throws OverflowException if
                        // a stored value is outside -32768 to 32767.
                        pageRendition.Id = Convert.ToInt16(databaseDataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                        pageRendition.Name = Convert.ToString(databaseDataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        // Convert.ToBoolean maps a numeric 0 to false and any other number to
                        // true; a string value must read "True" or "False".
                        pageRendition.IsDefault = Convert.ToBoolean(databaseDataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);

                        pageRenditions.Add(pageRendition);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }

            return pageRenditions;
        }

        /// <summary>
        /// Gets all the reporting tags.
        /// </summary>
        /// <returns></returns>
        public ReportingTagCollection GetReportingTags()
        {
            var reportingTags = new ReportingTagCollection();

            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASRS);

                // Build parameterized Select Statement
                const string SelectCommandText = @"SELECT ID, NAME FROM REPORTING_TAG ORDER BY NAME";
                // The tags are returned sorted by NAME.
                var databaseCommand = databaseAccessor.GetSqlStringCommand(SelectCommandText);
                using (DatabaseReader databaseDataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseDataReader.Read())
                    {
                        var reportingTag = new ReportingTag();

                        // The binary ID is turned into its string form with the same converter
                        // used for the other ids in this class.
                        reportingTag.Id = BinaryConverter.ConvertByteToString((byte[])databaseDataReader.GetColumnValue(0));
                        reportingTag.Name = Convert.ToString(databaseDataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).Trim();

                        reportingTags.Add(reportingTag);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }

            return reportingTags;
        }

        #endregion

        #region WorkAllocationRule

        /// <summary>
        /// Gets the work allocation rule.
        /// </summary>
        /// <param name="workAllocationRuleId">The work allocation rule id.</param>
        /// <returns></returns>
        public WorkAllocationRuleEntity GetWorkAllocationRule(string workAllocationRuleId)
        {
            // Stays null when no row has the given RULE_ID, so callers must handle a null result.
            WorkAllocationRuleEntity workAllocationRuleEntity = null;

            try
            {
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASRS);

                // Build parameterized Select Statement

                const string SelectCommandText = @"SELECT WAR.RULE_ID,
                                WAR.CATEGORY_ID,
                                WAR.RULE_NAME,
                                WAR.RULE_DESCRIPTION,
                                WAR.RULE_DATA,
                                WAR.LAST_MODIFIED_DATE,
                                WAR.LAST_MODIFIED_RESOURCE,
                                AW_RESOURCE.RESOURCE_NAME
                        FROM WORK_ALLOCATION_RULE WAR LEFT OUTER JOIN  AW_RESOURCE 
                        ON WAR.LAST_MODIFIED_RESOURCE = AW_RESOURCE.RESOURCE_ID 
                        WHERE RULE_ID = @RULE_ID";

                var databaseCommand = databaseAccessor.GetSqlStringCommand(SelectCommandText);

                // The string rule id is converted to bytes to match the binary RULE_ID column.
                databaseAccessor.AddInParameter(databaseCommand, "@RULE_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(workAllocationRuleId));

                using (DatabaseReader databaseDataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Each row read creates a new entity and overwrites the variable, so if
                    // several rows came back the last one would be returned.
                    while (databaseDataReader.Read())
                    {
                        workAllocationRuleEntity = new WorkAllocationRuleEntity();
                        // Ordinals follow this query: 0 id, 1 category, 2 name, 3 description, 4
                        // rule data, 5 modified date, 6 modifying resource id, 7 resource name.
                        workAllocationRuleEntity.Id = BinaryConverter.ConvertByteToString((byte[])databaseDataReader.GetColumnValue(0)); ;
                        workAllocationRuleEntity.CategoryID = BinaryConverter.ConvertByteToString((byte[])databaseDataReader.GetColumnValue(1));
                        workAllocationRuleEntity.Name = Convert.ToString(databaseDataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        if (!databaseDataReader.IsDBNull(3))
                        {
                            workAllocationRuleEntity.Description = Convert.ToString(databaseDataReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        // RULE_DATA holds XML that is trimmed and deserialized into a
                        // WorkAllocationRuleDataCollection; this column is read only here and not
                        // by GetWorkAllocationRules.
                        workAllocationRuleEntity.RuleData = (WorkAllocationRuleDataCollection)XmlConverter.ConvertFromXml(Convert.ToString(databaseDataReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture).Trim(),typeof(WorkAllocationRuleDataCollection));
                        workAllocationRuleEntity.LastModifiedDate = Convert.ToDateTime(databaseDataReader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);                        
                        workAllocationRuleEntity.LastModifiedResourceId = BinaryConverter.ConvertByteToString((byte[])databaseDataReader.GetColumnValue(6));
                        // Because of the LEFT OUTER JOIN, RESOURCE_NAME is NULL when the
                        // last-modifying resource has no row in AW_RESOURCE; the name then becomes
                        // "Unknown".
                        if (!databaseDataReader.IsDBNull(7))
                        {
                            workAllocationRuleEntity.LastModifiedResourceName = Convert.ToString(databaseDataReader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            workAllocationRuleEntity.LastModifiedResourceName = "Unknown";
                        }                                          
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }

            return workAllocationRuleEntity;
        }

        /// <summary>
        /// Gets the work allocation rules.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns></returns>
        public WorkAllocationRuleEntityCollection GetWorkAllocationRules(string sessionId)
        {
            // The collection is empty, not null, when the caller can reach no rules.
            WorkAllocationRuleEntityCollection workAllocationRuleEntityCollection = new WorkAllocationRuleEntityCollection();

            try
            {
                // Validate the session first.
                IUserRepository userRepository = RepositoryFactory.CreateUserRepository();
                // The session id from the caller is wrapped in a summary, and
                // SessionValidator.RetrieveDecryptedSessionId is applied to it before the user
                // repository validates it.
                SessionSummary sessionSummary = new SessionSummary(sessionId);
                SessionValidator.RetrieveDecryptedSessionId(sessionSummary);

                Session session = userRepository.ValidateSession(sessionSummary);

                // An invalid session throws CurrentUserSessionExpired before any query runs. That
                // exception is not a DbException, so it leaves the method without being rewrapped.
                if (!session.IsValid)
                {
                    // Throw Session Expired Exception
                    throw ExceptionHandler.CreateSystemException(ErrorCode.CurrentUserSessionExpired, null);
                }

                // The accessor is created only after the session check passes, and the session's
                // ResourceId drives the access filter.
                var databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.ASRS);

                // Build parameterized Select Statement

                const string SelectCommandText = @"SELECT DISTINCT(WAR.RULE_ID) RULE_ID,
                                WAR.CATEGORY_ID,
                                WAR.RULE_NAME,
                                WAR.RULE_DESCRIPTION,
                                WAR.LAST_MODIFIED_DATE,
                                WAR.LAST_MODIFIED_RESOURCE,
                                AW_RESOURCE.RESOURCE_NAME 
                        FROM WORK_ALLOCATION_RULE WAR LEFT OUTER JOIN AW_RESOURCE 
                             ON WAR.LAST_MODIFIED_RESOURCE = AW_RESOURCE.RESOURCE_ID
                          ,CATEGORY_ACCESS CA
                        WHERE WAR.CATEGORY_ID =CA.CATEGORY_ID  
                              AND (CA.RESOURCE_ID = @ResourceId 
						      OR CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId))
                       ORDER BY RULE_NAME";

                // Returns rules whose category the resource can access directly, or through any
                // group it belongs to in GROUP_MEMBERS. DISTINCT on RULE_ID keeps a rule from
                // appearing twice when both direct and group access rows match.
                var databaseCommand = databaseAccessor.GetSqlStringCommand(SelectCommandText);

                // The single @ResourceId parameter is used twice in the SQL, for the direct check
                // and the group membership subquery.
                databaseAccessor.AddInParameter(databaseCommand, @"@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(session.ResourceId));

                using (DatabaseReader databaseDataReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseDataReader.Read())
                    {
                        // RULE_DATA is not selected here, so RuleData is left unset and the later
                        // ordinals shift down by one from GetWorkAllocationRule: 4 modified date,
                        // 5 resource id, 6 resource name.
                        WorkAllocationRuleEntity workAllocationRuleEntity = new WorkAllocationRuleEntity();
                        workAllocationRuleEntity.Id = BinaryConverter.ConvertByteToString((byte[])databaseDataReader.GetColumnValue(0)); ;
                        workAllocationRuleEntity.CategoryID = BinaryConverter.ConvertByteToString((byte[])databaseDataReader.GetColumnValue(1));
                        workAllocationRuleEntity.Name = Convert.ToString(databaseDataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        if (!databaseDataReader.IsDBNull(3))
                        {
                            workAllocationRuleEntity.Description = Convert.ToString(databaseDataReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        workAllocationRuleEntity.LastModifiedDate = Convert.ToDateTime(databaseDataReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                        workAllocationRuleEntity.LastModifiedResourceId = BinaryConverter.ConvertByteToString((byte[])databaseDataReader.GetColumnValue(5));
                        // As in GetWorkAllocationRule, a missing joined resource gives NULL, and
                        // the name falls back to "Unknown".
                        if (!databaseDataReader.IsDBNull(6))
                        {
                            workAllocationRuleEntity.LastModifiedResourceName = Convert.ToString(databaseDataReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            workAllocationRuleEntity.LastModifiedResourceName = "Unknown";
                        }
                        // Rules are added in RULE_NAME order from the ORDER BY.
                        workAllocationRuleEntityCollection.Add(workAllocationRuleEntity);
                    }
                }
            }
            catch (DbException exception)
            {
                // Only database errors are rewrapped here; the session-expired exception thrown
                // above passes through as it is.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }

            // Returns the collected rules, in RULE_NAME order.
            return workAllocationRuleEntityCollection;
        }
        #endregion

        #endregion

    }
}
