/*
 * Private lookup helpers for the server repository read single records or small sets from the main
 * database and map them into model objects. Each database helper opens a DatabaseAccessor on
 * MainDBConnectionString, binds string ids converted to binary, reads rows through a
 * DatabaseReader and rethrows any DbException as a ServerError system exception. Scan profiles are
 * filtered by matching their functional access against a resource and the groups returned for it.
 * Business data variables are merged with the rule definition's own variable list. The
 * localisation helpers load an owner object, store its strings as base-language data and then
 * update the supporting languages from the same strings. Further helpers compute KPI period start
 * dates, build key-field search clauses and convert older business rule conditions in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Xml;
using System.IO.Compression;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Linq;
using DalsaTix.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Dashboards;
using DalsaTix.Core.Model.Capture.Scanning;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Core.Model.Common;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {

        #region Scanning Provider Services

        /// <summary>
        /// Helper to filter Scan Vrs Profiles that are accessible using the specified Resource.
        /// </summary>
        /// <param name="resourceIdentity">The Resource Identity</param>
        /// <param name="profiles">ScanProfile Collection to filter</param>
        /// <returns>Filtered Accessible Scan Vrs Profiles</returns>
        private ScanVrsProfileCollection GetFilteredScanVrsProfilesUsingAccessCheck(ResourceIdentity resourceIdentity, ScanVrsProfileCollection profiles)
        {
            // Only DbException is translated here; any other exception from the group lookup or
            // the filtering step reaches the caller unchanged.
            try
            {
                ResourceCommonRepository resourceRepository = new ResourceCommonRepository();
                // The groups returned for the resource supply the extra identities a profile may
                // be granted to, so access given to a group counts for the resource.
                ResourceSummaryCollection resourceSummaryCollection = resourceRepository.GetRuntimeAssociatedGroups(resourceIdentity);
                ResourceIdentityCollection groups = new ResourceIdentityCollection();

                foreach (ResourceSummary resourceSummary in resourceSummaryCollection)
                {
                    groups.Add(resourceSummary.Identity);
                }
                // The resource itself is added after its groups, so a profile granted directly to
                // it also passes. Even when no groups come back, the list still holds this one
                // identity.
                groups.Add(resourceIdentity);

                return FilterAccessibleProfiles(profiles, groups);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerError, ex);
            }
        } 

        /// <summary>
        /// Returns a filtered set of profiles that certain resource groups have access to.
        /// </summary>
        /// <param name="profiles">the ScanVrsProfiles that need to be filtered</param>
        /// <param name="resources">the resource to filter on.</param>
        /// <returns>the a collection of Scan Vrs Profile.</returns>
        private ScanVrsProfileCollection FilterAccessibleProfiles(ScanVrsProfileCollection profiles, ResourceIdentityCollection resources)
        {
            // A profile is kept when at least one of its FunctionalAccess entries names a resource
            // whose Id is in the list; only Id is compared. Example: a profile with access ids {A,
            // C} checked against resources {B, C} is kept because C matches, while one with access
            // {A} is dropped. A profile with an empty FunctionalAccess is always dropped, and kept
            // profiles stay in their original order.
            ScanVrsProfile[] accessibleProfiles = profiles.Where(profile =>
            profile.FunctionalAccess.Any(resourceAccess => resources.Any(resource => resource.Id == resourceAccess.ResourceIdentity.Id))).ToArray();

            // The result is a new collection filled from the filtered array, so the input
            // collection is left as it was.
            ScanVrsProfileCollection returnData = new ScanVrsProfileCollection();
            returnData.AddRange(accessibleProfiles);

            return returnData;
        }

        #endregion

        /// <summary>
        /// Returns the newest stored values of a business rule's variables, keeping only those the
        /// rule definition declares. throwException is passed on to GetBusinessRule. When that call
        /// returns null, the definition list stays empty and so the result is empty too.
        /// </summary>
        private BusinessDataVariableCollection InternalGetBusinessData(BusinessRuleIdentity ruleIdentity, bool throwException = true)
        {
            BusinessDataVariableCollection businessDataVarCollection = new BusinessDataVariableCollection();
            // The definition's BusinessData supplies DecimalPrecision and IsDateExpression, which
            // the query below does not select, so it is read first and used as the filter for the
            // rows.
            if (GetBusinessRule(ruleIdentity, throwException) != null)
            {
                businessDataVarCollection = GetBusinessRule(ruleIdentity, throwException).Rule.BusinessData;
            }

            BusinessDataVariableCollection businessDataVariables = new BusinessDataVariableCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString);
                // The subquery limits rows to the highest VERSION stored for this owner, so only
                // the newest stored set of variables is read.
                string sql = "SELECT VAR_ID, DISPLAY_NAME, VAR_TYPE, VAR_VALUE FROM VARIABLE WHERE OWNER_ID = @Id AND VERSION = (SELECT MAX(VERSION) FROM VARIABLE WHERE OWNER_ID = @Id)";
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sql);

                // Ids are strings in the model and binary in the database, so every id parameter
                // in this file goes through BinaryConverter.ConvertStringToByte.
                databaseAccessor.AddInParameter(sqlCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleIdentity.Id));
                databaseAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, ruleIdentity.Version);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (reader.Read())
                    {
                        BusinessDataVariable businessDataVariable = new BusinessDataVariable();
                        businessDataVariable.Identity = new VariableIdentity();
                        businessDataVariable.Identity.Id = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        businessDataVariable.Identity.DisplayName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // VAR_TYPE is stored as a number and cast straight to BusinessDataType;
                        // the branches below depend on this value.
                        businessDataVariable.VariableType = (BusinessDataType)Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Only String and StringCollection values go through VariableConverter,
                        // and the two calls differ only in their first flag. All other types keep
                        // the raw column value, and a NULL column gives a null Value in every
                        // case.
                        if (!reader.IsDBNull(3) && businessDataVariable.VariableType == BusinessDataType.String)
                        {
                            businessDataVariable.Value = VariableConverter.ConvertVariableValue(reader.GetColumnValue(3), VariableType.String, ruleIdentity.Name, businessDataVariable.Identity.DisplayName, true, false, false, false, false, false, false);
                        }
                        else if (!reader.IsDBNull(3) && businessDataVariable.VariableType == BusinessDataType.StringCollection)
                        {
                            businessDataVariable.Value = VariableConverter.ConvertVariableValue(reader.GetColumnValue(3), VariableType.StringCollection, ruleIdentity.Name, businessDataVariable.Identity.DisplayName, false, false, false, false, false, false, false);
                        }
                        else
                        {
                            businessDataVariable.Value = reader.IsDBNull(3) ? null : reader.GetColumnValue(3);
                        }

                        // Each row is matched to the definition by Identity.Id. A row with no
                        // match is discarded, and a row whose id matches two definition entries is
                        // added twice. A definition entry with no stored row adds nothing.
                        businessDataVarCollection.ForEach(delegate(BusinessDataVariable var)
                        {
                            if (var.Identity.Id == businessDataVariable.Identity.Id)
                            {
                                businessDataVariable.DecimalPrecision = var.DecimalPrecision;
                                businessDataVariable.IsDateExpression = var.IsDateExpression;
                                businessDataVariables.Add(businessDataVariable);
                            }
                        }
                        );
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerError, ex);
            }
            return businessDataVariables;
        }

        /// <summary>
        /// Internal method to get Associated Category for Navigation
        /// </summary>
        /// <param name="navigationIdentity"></param>
        /// <returns></returns>
        private CategoryIdentity InternalGetAssociatedCategoryForNavigation(NavigationMenuIdentity navigationIdentity)
        {
            // The null check throws before any connection is opened.
            ArgumentValidator.ValidateForNotNull("navigationIdentity", navigationIdentity);
            CategoryIdentity categoryIdentity = new CategoryIdentity();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand sqlCommand = null;
                // The statement text is fixed and the id is only bound as a parameter, never
                // joined into the SQL.
                StringBuilder sql = new StringBuilder("SELECT CATEGORY_ID\r\n                                   FROM NAVIGATION\r\n                                   WHERE NAV_ID = @Id");

                sqlCommand = databaseAccessor.GetSqlStringCommand(sql.ToString());
                databaseAccessor.AddInParameter(sqlCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(navigationIdentity.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    // Only the first row is used. When no row exists, a NavigationMenuNotFound
                    // user exception is raised instead of returning an empty identity.
                    if (!reader.Read())
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NavigationMenuNotFound);
                    }

                    // CATEGORY_ID is stored as binary and turned back into the string form used by
                    // identities. Only Id is filled on the returned CategoryIdentity.
                    categoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerError, ex);
            }

            return categoryIdentity;
        }

        /// <summary>
        /// Internal method to get Associated Category for Entity Definition
        /// </summary>
        /// <param name="entityIdentity"></param>
        /// <returns></returns>
        private CategoryIdentity InternalGetAssociatedCategoryForEntityDefinition(EntityIdentity entityIdentity)
        {
            // The same lookup as for navigation menus, but against ENTITY_DEFINITION by its ID
            // column.
            ArgumentValidator.ValidateForNotNull("entityIdentity", entityIdentity);
            CategoryIdentity categoryIdentity = new CategoryIdentity();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand sqlCommand = null;
                StringBuilder sql = new StringBuilder("SELECT CATEGORY_ID\r\n                                   FROM ENTITY_DEFINITION\r\n                                   WHERE ID = @Id");

                sqlCommand = databaseAccessor.GetSqlStringCommand(sql.ToString());
                databaseAccessor.AddInParameter(sqlCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(entityIdentity.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    // A missing entity definition raises a user exception rather than returning an
                    // empty CategoryIdentity.
                    if (!reader.Read())
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NavigationMenuNotFound);
                    }

                    // Only the category Id is set; no other field of the identity is filled.
                    categoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerError, ex);
            }
            return categoryIdentity;
        }

        /// <summary>
        /// Returns null when no WEBSERVICE row has this id, so callers must check the result.
        /// Mapping the row is left to RetrieveWebServiceData.
        /// </summary>
        private WebService GetWebServiceReferenceUsingId(WebServiceIdentity webServiceIdentity)
        {
            WebService webService = null;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // The column order here must match the ordinal positions read in
                // RetrieveWebServiceData. Adding or reordering columns means changing both methods
                // together.
                string sql = @"SELECT WEBSERVICE_ID, NAME, URL, DATETIME_LAST_MODIFIED, LAST_MODIFIED_BY, CATEGORY_ID, SETTINGS_XML, LATEST_PROXY_DLL
                        FROM WEBSERVICE WHERE WEBSERVICE_ID = @WebServiceID";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(sqlCommand, "@WebServiceID", DbType.Binary, BinaryConverter.ConvertStringToByte(webServiceIdentity.Id));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    if (reader.Read())
                    {
                        webService = RetrieveWebServiceData(reader);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerError, ex);
            }

            return webService;
        }

        /// <summary>
        /// Maps the current row into a WebService, reading columns by position 0 to 7. The reader
        /// must already be on a row, which is why the caller only calls this after Read returns
        /// true.
        /// </summary>
        private WebService RetrieveWebServiceData(DatabaseReader databaseReader)
        {
            WebService webService = new WebService();
            webService.WebServiceIdentity = new WebServiceIdentity();
            webService.WebServiceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
            webService.WebServiceIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
            // The URL column must hold an absolute URI string. Otherwise the Uri constructor
            // throws UriFormatException, and a NULL column also throws because Convert.ToString
            // turns DBNull into an empty string.
            webService.Url = new Uri(Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture));

            //Add Audit Properties
            webService.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
            webService.LastModifiedResource = new ResourceIdentity();
            // The last-modified resource carries only its id; no name or other detail is loaded.
            webService.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(4));

            webService.CategoryIdentity = new CategoryIdentity();
            webService.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(5));

            // The settings entity is assigned before the NULL check, so a row with no SETTINGS_XML
            // still yields a non-null, empty settings object.
            webService.WebServiceSettingsEntity = new WebServiceSettingsEntity();

            string settings = string.Empty;
            if (!databaseReader.IsDBNull(6))
            {
                // The XML text is trimmed before it is wrapped in XmlData and passed to
                // ConvertFromXml, which fills the entity; the second argument is passed as null.
                settings = Convert.ToString(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                webService.WebServiceSettingsEntity = new WebServiceSettingsEntity();

                XmlData customData = new XmlData(settings);
                webService.WebServiceSettingsEntity.ConvertFromXml(customData, null);
            }

            // LatestProxyDllName is optional and stays unset when the column is NULL.
            if (!databaseReader.IsDBNull(7))
            {
                webService.WebServiceIdentity.LatestProxyDllName = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);
            }

            return webService;
        }

        #region Localisation

        /// <summary>
        /// Loads the given process version and takes its localisable strings. The strings are
        /// stored as base-language data for that id and version, and the supporting languages are
        /// then updated from the same collection using an identity whose language is "base".
        /// </summary>
        private static void GenerateLocalisationStringsForProcess(LocalisationIdentity ownerIdentity)
        {
            // The localisation owner's Id and Version map one to one onto the process identity, so
            // the strings belong to exactly that process version.
            ProcessIdentity processIdentity = new ProcessIdentity() { Id = ownerIdentity.Id, Version = ownerIdentity.Version };
            Process process = new Process(processIdentity);
            process.LoadFromRepository();
            IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
            LocalisedStringCollection processLocalisedStrings = process.GetLocalisationStrings();
            serverRepository.AddBaseLanguageLocalisationData(process.ProcessIdentity.Id, process.ProcessIdentity.Version, processLocalisedStrings);

            LocalisationIdentity localisationIdentity = new LocalisationIdentity()
            {
                Id = process.ProcessIdentity.Id,
                Language = "base",
                Version = process.ProcessIdentity.Version
            };
            serverRepository.UpdateLocalisationStringsForSupportingLanguages(localisationIdentity, processLocalisedStrings);
        }

        /// <summary>
        /// Same flow as for processes, but the skin is read through ProcessCommonRepository and its
        /// own SkinId and Version key the stored strings.
        /// </summary>
        private static void GenerateLocalisationStringsForSkin(LocalisationIdentity ownerIdentity)
        {
            ProcessCommonRepository processCommonRepository = new ProcessCommonRepository();
            SkinIdentity skinIdentity = new SkinIdentity() { Id = ownerIdentity.Id, Version = ownerIdentity.Version };
            Skin skin = processCommonRepository.GetSkin(skinIdentity);

            IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
            LocalisedStringCollection skinLocalisedStrings = skin.GetLocalisationStrings();
            serverRepository.AddBaseLanguageLocalisationData(skin.SkinId, skin.Version, skinLocalisedStrings);

            LocalisationIdentity localisationIdentity = new LocalisationIdentity()
            {
                Id = skin.SkinId,
                Language = "base",
                Version = skin.Version
            };
            serverRepository.UpdateLocalisationStringsForSupportingLanguages(localisationIdentity, skinLocalisedStrings);
        }

        /// <summary>
        /// Categories have no version here: 0.0 is passed to AddBaseLanguageLocalisationData and
        /// the identity's Version is left unset. When the category is not found, nothing is
        /// written.
        /// </summary>
        private static void GenerateLocalisationStringsForCategory(LocalisationIdentity ownerIdentity)
        {
            CategoryIdentity categoryIdentity = new CategoryIdentity() { Id = ownerIdentity.Id };
            Category category = RepositoryFactory.CreateCategoryRepository().GetCategory(categoryIdentity);

            if (category != null)
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

                LocalisedStringCollection categoryLocalisedStrings = category.GetLocalisationStrings();
                serverRepository.AddBaseLanguageLocalisationData(category.Identity.Id, 0.0, categoryLocalisedStrings);

                LocalisationIdentity localisationIdentity = new LocalisationIdentity()
                {
                    Id = category.Identity.Id,
                    Language = "base"
                };
                serverRepository.UpdateLocalisationStringsForSupportingLanguages(localisationIdentity, categoryLocalisedStrings);
            }
        }

        /// <summary>
        /// Returns true only when a work queue definition was found with a non-empty id and its
        /// strings were written, so callers can tell a missing work type from a done one. As with
        /// categories, the version passed is 0.0.
        /// </summary>
        private static bool GenerateLocalisationStringsForWorkType(LocalisationIdentity ownerIdentity)
        {
            WorkQueueDefinitionIdentity workQueueDefinitionIdentity = new WorkQueueDefinitionIdentity() { Id = ownerIdentity.Id };
            WorkQueueDefinition workQueueDefinition = RepositoryFactory.CreateWorkQueueDefinitionRepository().GetWorkQueueDefinition(workQueueDefinitionIdentity);
            bool returnValue = false;
            if (workQueueDefinition != null && workQueueDefinition.Identity != null && !string.IsNullOrEmpty(workQueueDefinition.Identity.Id))
            {
                returnValue = true;
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                LocalisedStringCollection workTypeLocalisedStrings = workQueueDefinition.GetLocalisationStrings();
                serverRepository.AddBaseLanguageLocalisationData(workQueueDefinition.Identity.Id, 0.0, workTypeLocalisedStrings);
                LocalisationIdentity localisationIdentity = new LocalisationIdentity()
                {
                    Id = workQueueDefinition.Identity.Id,
                    Language = "base"
                };
                serverRepository.UpdateLocalisationStringsForSupportingLanguages(localisationIdentity, workTypeLocalisedStrings);
            }
            return returnValue;
        }

        #endregion

        #region Search

        /// <summary>
        /// Helper Function to Add Key Field Search to SQL Query Paramaeters
        /// </summary>
        /// <param name="entity"></param>
        /// <param name="keyFieldIndex"></param>
        /// <param name="sql"></param>
        /// <param name="isHavingParams"></param>
        private static void AddKeyFieldSearchCondition(SPPEntity entity, int keyFieldIndex, StringBuilder sql, bool isHavingParams)
        {
            // The key field index is mapped to its storage slot, and the column and parameter
            // names both use that slot. For example, storage index 3 appends
            // "ENTITY_INSTANCE.KeyField3 LIKE @KeyField3". The caller must add the matching
            // @KeyFieldN parameter. Because the operator is LIKE, any wildcards have to be in the
            // parameter value. Without a definition entity the key field keeps its own number.
            int storageIndex = entity == null ? keyFieldIndex : entity.GetKeyFieldStorageIndex(keyFieldIndex);
            string keyFieldColumnName = "KeyField" + storageIndex.ToString();
            string sqlInputVariableName = "@KeyField" + storageIndex.ToString();

            // isHavingParams says whether the SQL already has a WHERE clause. False starts one and
            // true adds the condition with AND, so a wrong value gives two WHERE keywords or a
            // leading AND.
            if (!isHavingParams)
                sql.Append(" WHERE ");
            else
                sql.Append(" AND ");
            sql.Append("ENTITY_INSTANCE." + keyFieldColumnName + " LIKE " + sqlInputVariableName);
        }
        #endregion

        #region KPI Related

        /// <summary>
        /// Returns the start of the current KPI period in server local time. Daily gives midnight
        /// today, Monthly the first of the month, Annually the first of January, and Weekly and
        /// Quarterly use the helper methods. Example: for Monthly, any moment in mid-March gives
        /// the first of March at midnight.
        /// </summary>
        private DateTime GetTargetStartDate(Frequency frequency)
        {
            // Any frequency not handled by the switch keeps this value, which includes the current
            // time of day rather than midnight.
            DateTime mStartDate = DateTime.Now;

            switch (frequency)
            {
                case Frequency.Daily:
                    mStartDate = DateTime.Today;
                    break;

                case Frequency.Weekly:
                    // Weekly uses CurrentCulture, so which day counts as the start of the week
                    // follows the culture of the calling thread.
                    System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
                    mStartDate = GetFirstDateOfWeek(DateTime.Now, ci);
                    break;

                case Frequency.Monthly:
                    mStartDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    break;

                case Frequency.Quarterly:
                    mStartDate = FirstDayOfQuarter(DateTime.Now);
                    break;

                case Frequency.Annually:
                    mStartDate = new DateTime(DateTime.Now.Year, 1, 1);
                    break;
            }
            return mStartDate;
        }


        #endregion

        #region Expected Cost variable

        /// <summary>
        /// Reads the expected cost of one activity node in one process version. When no row
        /// matches, the new ActivityVariable is returned with its default values, since fields are
        /// set only from a row.
        /// </summary>
        private ActivityVariable GetExpectedCostForProcessActivityVariables(ActivityVariable processActivityVariable)
        {
            ArgumentValidator.ValidateForNotNull("processActivityVariable", processActivityVariable);

            ActivityVariable outValue = new ActivityVariable();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // WITH (NOLOCK) is a SQL Server table hint that reads without shared locks, so the
                // result may include uncommitted changes. DISTINCT removes duplicate rows; if
                // several distinct rows remain, the loop keeps the values of the last one read.
                string sql = "SELECT DISTINCT PROCESS_ID, VERSION, NODE_ID, EXPECTED_COST FROM ACTIVITY WITH (NOLOCK) WHERE PROCESS_ID = @ProcessId AND VERSION =@Version AND NODE_ID = @NodeId";
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(sql);
                databaseAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processActivityVariable.ProcessId));
                databaseAccessor.AddInParameter(sqlCommand, "@Version", DbType.Decimal, processActivityVariable.Version);
                databaseAccessor.AddInParameter(sqlCommand, "@NodeId", DbType.Int16, processActivityVariable.NodeId);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (reader.Read())
                    {
                        outValue.ProcessId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // Version comes back as a double and NodeId as Int16, the same types used
                        // to bind the parameters above.
                        outValue.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        outValue.NodeId = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        outValue.ExpectedCost = Convert.ToDouble(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerError, ex);
            }

            return outValue;

        }

        #endregion Expected Cost variable

        #region Upgradation

        /// <summary>
        /// Upgrades the conditions of the custom outcomes of a business rule
        /// </summary>
        /// <param name="businessRuleData"></param>
        private void UpgradeBusinessRule(BusinessRuleData businessRuleData)
        {
            // get the outcomes and their conditions.
            if (businessRuleData.Outcomes != null)
            {
                // Only custom outcomes are changed; other outcome types and a null Outcomes
                // collection leave the rule as it is.
                foreach (Outcome outcome in businessRuleData.Outcomes)
                {
                    if (outcome.OutcomeType == OutcomeType.CustomOutcome)
                    {
                        foreach (RuleCondition condition in outcome.Conditions)
                        {
                            // A null Sourceip marks a condition still in the older form. Such
                            // conditions get "iInput" as their source and their Id replaced by the
                            // text of the first XmlNode it holds. Conditions that already have a
                            // Sourceip are skipped, so a second run changes nothing.
                            if (condition.Sourceip == null)
                            {
                                condition.Sourceip = "iInput";
                                // This expects Id to hold an XmlNode array with at least one node;
                                // any other value makes the cast or the index throw.
                                condition.Id = ((XmlNode[])(condition.Id))[0].InnerText;
                            }
                        }
                    }
                }
            }
        }
        #endregion Upgradation

        /// <summary>
        /// Returns the name of the newest version of a business process, or an empty string when
        /// there is no row or the name is NULL. A null processId is rejected before the query runs.
        /// </summary>
        private string GetBusinessProcessName(string processId)
        {
            ArgumentValidator.ValidateForNotNull("processId", processId);
            string strValue = string.Empty;
            string CustomName = string.Empty;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // The subquery picks MAX(VERSION) for the same id, so names of older versions are
                // never returned.
                strValue = @"SELECT PROCESS_NAME	FROM BUSINESS_PROCESS 
				WHERE PROCESS_ID = @ProcessID AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)";
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(strValue);
                databaseAccessor.AddInParameter(sqlCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    // If several rows come back, each non-null name replaces the previous one, so
                    // the last one read wins.
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            CustomName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerError, ex);
            }

            return CustomName;
        }
        /// <summary>
        /// Business Rule for UP
        /// </summary>
        /// <param name="ruleId"></param>
        /// <returns></returns>
        public string GetBusinessRuleName(string ruleId)
        {
            // Public lookup of a business rule's name by UNIQUE_ID, taken from its newest version.
            // It returns an empty string when no row exists or the name is NULL, and rejects a
            // null ruleId.
            ArgumentValidator.ValidateForNotNull("ruleId", ruleId);
            string strValue = string.Empty;
            string customName = string.Empty;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);

                // As for processes, the MAX(VERSION) subquery limits the result to the newest
                // version of the rule.
                strValue = @"SELECT NAME	FROM BUSINESS_RULE 
				WHERE UNIQUE_ID = @ruleId AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_RULE WHERE UNIQUE_ID=@ruleId)";
                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(strValue);
                // The rule id string is converted to binary to match the stored UNIQUE_ID.
                databaseAccessor.AddInParameter(sqlCommand, "@ruleId", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleId));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(sqlCommand))
                {
                    while (reader.Read())
                    {
                        if (!reader.IsDBNull(0))
                        {
                            customName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ServerError, ex);
            }

            return customName;
        }
    }
}
