/*
 * Reads business process data from the main database for the process repository. It covers custom
 * activity types by category or modification date, the entity definitions referenced by entity
 * data fields, activities with their input and output variables, PDF capture settings, the current
 * processes a resource may access, and the .NET assembly references of one process version. Most
 * methods open a DatabaseAccessor on MainDBConnectionString, build SQL text with named
 * placeholders, bind a parameter for each placeholder, and read the rows into model objects. A
 * DbException is rethrown as a system exception carrying ErrorCode.DatabaseProcessError.
 * GetProcessesSummary calls GetAllCategoryIdsForUser for its category list when the filter names
 * no category, and GetActivitiesForProcesses runs the internal activity query and then the
 * variable lookup for each activity it returns.
 */
namespace DalsaTix.Repository.SqlCommon
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Globalization;
    using System.Text;
    using System.Xml.XPath;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Properties;
    using DalsaTix.Core.Model.References;
    using DalsaTix.Core.Model.References.DotNet;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Variables;

    #endregion Using Directives

    /// <summary>
    /// ProcessCommonRepository functions declaration.
    /// </summary>
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region Internal Functions

        /// <summary>
        /// Get custom services for categories.
        /// </summary>
        /// <param name="packageArtifactFilter">packageArtifactFilter</param>
        /// <returns>CustomServiceGroupIdentityCollection.</returns>
        public CustomServiceGroupIdentityCollection GetCustomServiceGroupIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            // Input Validation
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
            // categoryIds stays null when the filter has no categories; the branches below test
            // that null both to choose the query text and to decide whether category parameters
            // are bound.
            string categoryIds = null;
            string sqlQuery = null;
            if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
            {
                StringBuilder categoryParameters = new StringBuilder();
                // Emits one placeholder per category so that each id is bound as its own binary
                // parameter; for three categories the text becomes "@CategoryId0, @CategoryId1,
                // @CategoryId2".
                for (int index = 0; index < packageArtifactFilter.Categories.Count; index++)
                {
                    // A separator goes before every placeholder except the first, so the list has
                    // no leading or trailing comma.
                    if (index > 0)
                    {
                        categoryParameters.Append(", ");
                    }

                    // Invariant culture keeps the index digits stable, because these names must
                    // match exactly the ones bound in the parameter loop further down.
                    categoryParameters.Append("@CategoryId" + index.ToString(CultureInfo.InvariantCulture));
                }

                categoryIds = categoryParameters.ToString();
            }

            CustomServiceGroupIdentityCollection customServiceGroupIdentityCollection = new CustomServiceGroupIdentityCollection();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // UseCategoryFilter is tested first, so when both flags are set the query text
                // filters only by category and ignores the date range.
                if (packageArtifactFilter.UseCategoryFilter)
                {
                    // A category filter with no categories returns the empty collection without
                    // running any query.
                    if (categoryIds == null)
                    {
                        return customServiceGroupIdentityCollection;
                    }

                    // Restricts the result to custom activity types (IS_CUSTOM = 1) whose
                    // CATEGORY_ID is in the placeholder list built above.
                    sqlQuery = @"SELECT CG.UNIQUE_ID, CG.NAME FROM ACTIVITY_TYPE CG WHERE
                            CG.CATEGORY_ID in ( " + categoryIds + @") AND IS_CUSTOM = 1";
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && categoryIds != null)
                {
                    // When a date filter is used and categories are present, both conditions
                    // apply: the category list and a lower bound on LAST_MODIFIED_DATE.
                    sqlQuery = @"SELECT CG.UNIQUE_ID, CG.NAME FROM ACTIVITY_TYPE CG WHERE
                            CG.CATEGORY_ID in ( " + categoryIds + @") AND CG.LAST_MODIFIED_DATE >= @StartLastModifiedDate AND IS_CUSTOM = 1";
                    // The upper date bound is optional; its clause is appended only when
                    // EndLastModifiedDate is set, which is the same condition used to bind
                    // @EndLastModifiedDate, so text and parameters stay in step.
                    if (packageArtifactFilter.EndLastModifiedDate != null)
                    {
                        sqlQuery += " AND CG.LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                    }
                }
                else if (packageArtifactFilter.UseModifiedDateFilter && categoryIds == null)
                {
                    // With no categories, the date filter runs over all custom activity types.
                    sqlQuery = @"SELECT CG.UNIQUE_ID, CG.NAME FROM ACTIVITY_TYPE CG WHERE 
                            CG.LAST_MODIFIED_DATE >= @StartLastModifiedDate AND IS_CUSTOM = 1";
                    if (packageArtifactFilter.EndLastModifiedDate != null)
                    {
                        sqlQuery += " AND CG.LAST_MODIFIED_DATE <= @EndLastModifiedDate";
                    }
                }

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                // Category parameters are bound only when placeholders were emitted; each string
                // id is converted to bytes to match the binary CATEGORY_ID column, in the same
                // index order as the placeholder names.
                if (categoryIds != null)
                {
                    for (int index = 0; index < packageArtifactFilter.Categories.Count; index++)
                    {
                        databaseAccessor.AddInParameter(dbCommand, "@CategoryId" + index.ToString(CultureInfo.InvariantCulture), System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(packageArtifactFilter.Categories[index]));
                    }
                }

                // @StartLastModifiedDate is bound whenever the date filter flag is on, independent
                // of which query text was chosen.
                if (packageArtifactFilter.UseModifiedDateFilter)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@StartLastModifiedDate", System.Data.DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
                    if (packageArtifactFilter.EndLastModifiedDate != null)
                    {
                        databaseAccessor.AddInParameter(dbCommand, "@EndLastModifiedDate", System.Data.DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
                    }
                }

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        CustomServiceGroupIdentity customServiceGroupIdentity = new CustomServiceGroupIdentity();
                        // Column 0 holds the binary UNIQUE_ID, which is converted back to the
                        // string form used by the model.
                        customServiceGroupIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        customServiceGroupIdentity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        customServiceGroupIdentityCollection.AddUnique(customServiceGroupIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is translated; the original exception is passed along so its
                // details are kept.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseProcessError, dbException);
            }

            return customServiceGroupIdentityCollection;
        }

        /// <summary>
        /// Get the entity definition associated with entity definition, based sub process of the entity definitions
        /// </summary>
        /// <param name="allEntityDefinitions">allEntityDefinitions</param>
        /// <param name="newEntityDefinitions">newEntityDefinitions</param>
        /// <param name="allEntityDefinitionIds">all Entity Defn Ids</param>
        public void GetEntityDefAssociatedWithEntityDef(SPPEntityDefinitionCollection allEntityDefinitions, SPPEntityDefinitionCollection newEntityDefinitions, StringCollection allEntityDefinitionIds)
        {
            // Input validation
            ArgumentValidator.ValidateForNotNull("allEntityDefinitions", allEntityDefinitions);
            ArgumentValidator.ValidateForNotNull("newEntityDefinitions", newEntityDefinitions);
            // All three collections are required: the method adds to allEntityDefinitions and
            // allEntityDefinitionIds in place instead of returning anything.
            ArgumentValidator.ValidateForNotNull("allEntityDefinitonIds", allEntityDefinitionIds);

            /*
             // Step : 1 - Get all entity definitions
             // Step : 2 - Go thru each entity definition, get the entity ids that are not in entity definitions collection
             // Step : 3 - Process the remaining entity definitions to pull associated information - repeat until there are no more available associations
             */

            StringCollection remainingEntityDefinitionIds = new StringCollection();
            // The try block catches only DbException, so errors from parsing field XML or from the
            // navigator propagate unchanged.
            try
            {
                // First preserve current entity definitions.
                allEntityDefinitions.AddRange(newEntityDefinitions);

                // start by first getting the associated entities for entity definitions for sub processes
                foreach (SPPEntityDefinition processEntityDefinition in newEntityDefinitions)
                {
                    // Only data fields of type Entity or EntityArray carry a reference to another
                    // entity definition, stored as XML in the field value; other fields are
                    // skipped.
                    foreach (ProcessDataFieldEntity dataFieldEntity in processEntityDefinition.Entity.DataFieldsEntity.Fields)
                    {
                        if (dataFieldEntity.Field.Type == ProcessDataType.Entity || dataFieldEntity.Field.Type == ProcessDataType.EntityArray)
                        {
                            // A single entity field is read from the EntityField root and an array
                            // from the ArrayOfEntityField wrapper; because SelectSingleNode is
                            // used, only the first DefinitionID in an array is taken.
                            XmlData entityField = new XmlData(dataFieldEntity.Field.Value.ToString());
                            XPathNavigator navigator = entityField.XmlDocument.CreateNavigator().SelectSingleNode("EntityField/EntityID/DefinitionID");
                            if (dataFieldEntity.Field.Type == ProcessDataType.EntityArray)
                            {
                                // ArrayOfEntityField/EntityField/EntityID/DefinitionID
                                navigator = entityField.XmlDocument.CreateNavigator().SelectSingleNode("ArrayOfEntityField/EntityField/EntityID/DefinitionID");
                            }

                            // The DefinitionID text is the id of the referenced entity definition.
                            string dataFieldValue = navigator.Value;
                            // check for duplicates.
                            if (remainingEntityDefinitionIds.FindStringBasedOnName(dataFieldValue) == null && allEntityDefinitionIds.FindStringBasedOnName(dataFieldValue) == null)
                            {
                                // A newly seen id goes into both lists: the remaining list drives
                                // the fetch for this pass, and the shared allEntityDefinitionIds
                                // stops the same id from being queued again by a later field or by
                                // a later call that gets the same list.
                                remainingEntityDefinitionIds.Add(dataFieldValue);

                                // add to allEntityDefinitionIds id array.
                                allEntityDefinitionIds.Add(dataFieldValue);
                            }
                        }
                    }
                }

                // go thru remaining entity definition ids collection to go fetch associated ids for each.
                if (remainingEntityDefinitionIds.Count > 0)
                {
                    // Joins only the ids discovered in this pass into one comma-separated string
                    // for the detail lookup.
                    string entityDefinitionIdsCommaSeparating = remainingEntityDefinitionIds.GetCommaSeparatedValues(true);

                    // The fetch is skipped when the joined string is empty.
                    if (entityDefinitionIdsCommaSeparating.Length > 0)
                    {
                        // Fetches details for only the newly found ids, passing along the shared
                        // id list and the definition collection that already holds the definitions
                        // added at the start.
                        this.RetrieveEntityDefnitionDetails(allEntityDefinitionIds, false, entityDefinitionIdsCommaSeparating, allEntityDefinitions);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseProcessError, dbException);
            }
        }

        #endregion

        #region ProcessActivities

        /// <summary>
        /// Get activities for all processes in the ProcessIdentityCollection
        /// </summary>
        /// <param name="identities">list of business processes identities</param>
        /// <returns>collection of ProcessActivities objects</returns>
        public ProcessActivitiesCollection GetActivitiesForProcesses(ProcessIdentityCollection identities)
        {
            // Input Validation
            ArgumentValidator.ValidateForNotNull("identities", identities);

            // The result holds one ProcessActivities entry per input identity, in input order,
            // even when a process has no activities.
            ProcessActivitiesCollection processActivitiesColl = new ProcessActivitiesCollection();
            try
            {
                foreach (ProcessIdentity identity in identities)
                {
                    ProcessActivitySummaryCollection activitySummariesColl = new ProcessActivitySummaryCollection();
                    ProcessActivities currentProcessActivities = new ProcessActivities();
                    // Runs the internal activity query for this process with
                    // ActivityTypeFilters.None and the flag set to true.
                    activitySummariesColl = this.InternalGetActivitiesForProcesses(identity, ActivityTypeFilters.None, true);
                    currentProcessActivities.ParentProcessIdentity = identity;
                    currentProcessActivities.ActivitySummaryCollection = new ProcessActivitySummaryCollection();
                    // The query result is copied into a fresh collection through AddUniqueRange
                    // before the variables are filled in.
                    currentProcessActivities.ActivitySummaryCollection.AddUniqueRange(activitySummariesColl);
                    foreach (ProcessActivitySummary activity in currentProcessActivities.ActivitySummaryCollection)
                    {
                        // Fresh collections are assigned first because
                        // GetInputAndOutputVariablesForActivity fills the collections passed to it
                        // instead of returning new ones.
                        activity.InputVariables = new VariableCollection();
                        activity.OutputVariables = new VariableCollection();
                        // The lookup uses the activity's own ProcessActivityIdentity (process id,
                        // name, version) and its NodeId, not the identity of the outer loop.
                        this.GetInputAndOutputVariablesForActivity(new ProcessIdentity { Id = activity.ProcessActivityIdentity.ProcessId, Name = activity.ProcessActivityIdentity.ProcessName, Version = activity.ProcessActivityIdentity.Version }, activity.ProcessActivityIdentity.NodeId, activity.InputVariables, activity.OutputVariables);

                        // The settings XML is optional; without it the variables keep whatever
                        // display properties the lookup gave them.
                        if (!string.IsNullOrEmpty(activity.BusinessProcessSettingsXmlString))
                        {
                            var businessProcessSettings = new BusinessProcessSettings();
                            // Deserializes the activity's settings XML into
                            // BusinessProcessSettings to get its
                            // VariableDisplayPropertiesCollection.
                            businessProcessSettings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(activity.BusinessProcessSettingsXmlString, typeof(BusinessProcessSettings));

                            //Update Input Variables with Display Proerties
                            foreach (Variable variable in activity.InputVariables)
                            {
                                // Variables are matched to display properties by identity id; Find
                                // takes the first match, and a variable with no entry is left
                                // unchanged.
                                VariableDisplayProperties varDisplayProp = businessProcessSettings.VariableDisplayPropertiesCollection.Find(x => x.VariableIdentity.Id == variable.Identity.Id);
                                if (varDisplayProp != null)
                                {
                                    variable.VariableDisplayProperties = varDisplayProp;
                                }
                            }
                            //Update Output Variables with Display Proerties
                            foreach (Variable variable in activity.OutputVariables)
                            {
                                // Output variables are matched in the same way as the input
                                // variables above.
                                VariableDisplayProperties varDisplayProp = businessProcessSettings.VariableDisplayPropertiesCollection.Find(x => x.VariableIdentity.Id == variable.Identity.Id);
                                if (varDisplayProp != null)
                                {
                                    variable.VariableDisplayProperties = varDisplayProp;
                                }
                            }
                        }
                    }
                    // The entry is added after all of its activities have been filled in.
                    processActivitiesColl.Add(currentProcessActivities);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseProcessError, dbException);
            }

            return processActivitiesColl;
        }

        #endregion

        #region CaptureProperties

        /// <summary>
        /// Gets the capture properties for business process
        /// </summary>
        /// <param name="processIdentity">business process identity</param>
        /// <returns>ProcessCaptureSettings</returns>
        public ProcessCaptureMinSettings GetMinProcessCaptureSettings(ProcessIdentity processIdentity)
        {
            // Input Validation
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            // ExtractionSettings is created before the query so that the returned object always
            // has it; if no row matches, every value keeps its default.
            ProcessCaptureMinSettings processCaptureSettings = new ProcessCaptureMinSettings();
            processCaptureSettings.ExtractionSettings = new ProcessTextExtractionSettings();

            // Execute Query on DB, return results
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // Reads five capture settings straight out of SETTINGS_XML with SQL Server XML
                // methods. Each value() call takes the first matching node ([1]) and casts it to
                // the SQL type shown, and yields NULL when the element is absent. query() returns
                // the text nodes of PdfTextWordSeparationChars as an XML fragment.
                string sqlQuery = @"SELECT SETTINGS_XML.value('(/BusinessProcessSettings/CaptureProcessSettings/PdfTextExtractionMode)[1]', 'smallint'), 
                                      SETTINGS_XML.query('(/BusinessProcessSettings/CaptureProcessSettings/PdfTextWordSeparationChars/text())'),
                                      SETTINGS_XML.value('(/BusinessProcessSettings/CaptureProcessSettings/SaveScannedImageAsPageRendition)[1]', 'bit'), 
                                      SETTINGS_XML.value('(/BusinessProcessSettings/CaptureProcessSettings/PageRendition)[1]', 'smallint'),
                                      SETTINGS_XML.value('(/BusinessProcessSettings/CaptureProcessSettings/PdfTextExtractionMaxNumberOfPages)[1]', 'bigint')
                               FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // Version is bound as Decimal to match the VERSION column, although the model
                // holds it as a number on ProcessIdentity.
                databaseAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is used.
                    if (dbReader.Read())
                    {
                        // Fetching ExtractionMode
                        if (!dbReader.IsDBNull(0))
                        {
                            // The smallint value is cast directly to ExtractionBehaviorType.
                            processCaptureSettings.ExtractionSettings.PdfTextExtractionMode = (ExtractionBehaviorType)Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }

                        // Fetching WordSeparationChars
                        if (!dbReader.IsDBNull(1))
                        {
                            // Column 1 comes from query() rather than value(), so it is converted
                            // to a string from the returned XML fragment.
                            processCaptureSettings.ExtractionSettings.PdfTextWordSeparationChars = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }

                        // Fetching SaveScannedImageAsPageRendition
                        if (!dbReader.IsDBNull(2))
                        {
                            processCaptureSettings.SaveScannedImageAsPageRendition = Convert.ToBoolean(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }

                        // Fetching PageRenditionValue
                        if (!dbReader.IsDBNull(3))
                        {
                            processCaptureSettings.PageRendition = Convert.ToInt16(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }

                        // Fetching PdfTextExtractionMaxNumberOfPages value
                        if (!dbReader.IsDBNull(4))
                        {
                            // Int64 matches the bigint cast used in the query.
                            processCaptureSettings.ExtractionSettings.PdfTextExtractionMaxNumberOfPages = Convert.ToInt64(dbReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseProcessError, dbException);
            }

            return processCaptureSettings;
        }

        #endregion

        #region GetProcessSummary

        /// <summary>
        /// Fetches the processes and the user category and the all category id's for user
        /// </summary>
        /// <param name="resourceIdentity">The identity object of the resource</param>
        /// <param name="processesSummaryFilter">Process Summary Filter</param>
        /// <returns>ProcessesSummary based on the filter condition</returns>
        public ProcessIdentityCollection GetProcessesSummary(ResourceIdentity resourceIdentity, ProcessesSummaryFilter processesSummaryFilter)
        {
            // Input validation
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            // The resource id must be non-empty because it is converted to bytes for @ResourceID.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity.Id", resourceIdentity.Id);
            ArgumentValidator.ValidateForNotNull("processesSummaryFilter", processesSummaryFilter);

            // Response Container
            var processIdentities = new ProcessIdentityCollection();

            // Execute Query on DB, return results
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                var sqlBuilder = new StringBuilder();
                // Selects processes in the given status at their highest version for that status.
                // An access token must exist for the process's highest overall version, with the
                // requested access type, granted either to the resource directly or to a group the
                // resource is a member of. ACCESS_TOKEN follows the LEFT OUTER JOIN after a comma,
                // so it is joined only through the WHERE conditions.
                sqlBuilder.Append(@"SELECT BP.PROCESS_ID, BP.PROCESS_NAME,BP.VERSION 
                               FROM BUSINESS_PROCESS AS BP 
                               LEFT OUTER JOIN CATEGORY ON CATEGORY.CATEGORY_ID = BP.CATEGORY_ID, ACCESS_TOKEN 
                               WHERE BP.STATUS = @Status AND ACCESS_TOKEN.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=BP.PROCESS_ID)
                               AND BP.PROCESS_ID = ACCESS_TOKEN.OWNER_ID AND ACCESS_TOKEN.ACCESS_TYPE = @AccessType AND 
						       (ACCESS_TOKEN.RESOURCE_ID = @ResourceID OR ACCESS_TOKEN.RESOURCE_ID IN 
                               (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID)) 
                               AND BP.VERSION=(SELECT MAX(VERSION) FROM BUSINESS_PROCESS BP2 WHERE BP.PROCESS_ID = BP2.PROCESS_ID AND BP.STATUS = BP2.STATUS)");

                // Fetching category ids for the user
                if (processesSummaryFilter.Category != null && !string.IsNullOrWhiteSpace(processesSummaryFilter.Category.Id))
                {
                    // A category given in the filter narrows the result to that one category,
                    // bound as a binary parameter.
                    sqlBuilder.Append(" AND BP.CATEGORY_ID IN ( @CategoryId )");
                }
                else
                {
                    // Otherwise the user's category ids are placed directly in the SQL text. For
                    // example, ids "0A1B" and "FF02" give "IN ( 0x0A1B , 0xFF02 )".
                    sqlBuilder.Append(" AND BP.CATEGORY_ID IN ( " + this.GetAllCategoryIdsForUser(resourceIdentity) + " )");
                }

                // A specific process type can be requested; otherwise both business rule types are
                // excluded.
                if (processesSummaryFilter.UseProcessType)
                {
                    sqlBuilder.Append(" AND BP.PROCESS_TYPE = @ProcessType ");
                }
                else
                {
                    sqlBuilder.Append(" AND BP.PROCESS_TYPE NOT IN(@BusinessRuleType, @DTBusinessRuleType)");
                }

                sqlBuilder.Append(" ORDER BY BP.PROCESS_NAME ");

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlBuilder.ToString());
                // Only processes in ProcessStatusType.Current are returned.
                databaseAccessor.AddInParameter(dbCommand, "@Status", System.Data.DbType.Int16, Convert.ToInt16(ProcessStatusType.Current, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(dbCommand, "@AccessType", System.Data.DbType.Int16, Convert.ToInt16(processesSummaryFilter.AccessType, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(dbCommand, "@ResourceID", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

                // Binding mirrors the text branches above, so each placeholder is bound exactly
                // when its clause was appended.
                if (processesSummaryFilter.UseProcessType)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@ProcessType", System.Data.DbType.Int16, Convert.ToInt16(processesSummaryFilter.ProcessType, CultureInfo.InvariantCulture));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@BusinessRuleType", System.Data.DbType.Int16, Convert.ToInt16(ProcessType.BusinessRule, CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(dbCommand, "@DTBusinessRuleType", System.Data.DbType.Int16, Convert.ToInt16(ProcessType.DTBusinessRule, CultureInfo.InvariantCulture));
                }

                // Same test as when the text was built, so @CategoryId is bound only when it
                // appears in the query.
                if (processesSummaryFilter.Category != null && !string.IsNullOrWhiteSpace(processesSummaryFilter.Category.Id))
                {
                    databaseAccessor.AddInParameter(dbCommand, "@CategoryId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processesSummaryFilter.Category.Id));
                }

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        ProcessIdentity processIdentity = new ProcessIdentity();

                        // processId
                        processIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));
                        processIdentity.Name = Convert.ToString(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Version is read as a double for ProcessIdentity.
                        processIdentity.Version = Convert.ToDouble(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Rows are added with AddUnique, as in the other lookups here.
                        processIdentities.AddUnique(processIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseProcessError, dbException);
            }

            return processIdentities;
        }

        /// <summary>
        /// Fetches the category ids for the user 
        /// </summary>
        /// <param name="resourceIdentity">The identity object of the resource</param>
        /// <returns>concatenated string containing category id's for the user</returns>
        public string GetAllCategoryIdsForUser(ResourceIdentity resourceIdentity)
        {
            // Fetching category based on the user id with write and administrative access
            ICategoryRepository categoryRepository = RepositoryFactory.CreateCategoryRepository();
            // An empty CategoryFilter is passed, so only the resource and the flag below limit the
            // categories returned.
            CategoryFilter categoryFilter = new CategoryFilter();

            CategorySummaryCollection categorySummaryCollection = categoryRepository.RetrieveCategoriesForUser(resourceIdentity, true, categoryFilter);

            // Fetching All User Category Ids
            StringBuilder categoryIds = new StringBuilder();
            // A null or empty result leaves the builder empty, which is handled after the loop.
            if ((categorySummaryCollection != null) && (categorySummaryCollection.Count > 0))
            {
                int counter = 0;
                foreach (CategorySummary categorySummary in categorySummaryCollection)
                {
                    // The "0x" prefix makes each id a hexadecimal binary literal when the string
                    // is embedded in SQL text.
                    categoryIds.Append("0x" + categorySummary.Identity.Id);
                    counter++;

                    // The counter leaves out the separator after the last id; for two categories
                    // the result is "0x0A1B , 0xFF02".
                    if (counter < categorySummaryCollection.Count)
                    {
                        categoryIds.Append(" , ");
                    }
                }
            }

            string userCategories = categoryIds.ToString();

            // With no categories the method returns "' '", so callers that embed the result in an
            // IN list still produce valid SQL ("IN ( ' ' )") rather than an empty list.
            if (string.IsNullOrWhiteSpace(userCategories))
            {
                userCategories = "' '";
            }

            return userCategories;
        }
        #endregion

        #region ProcessDotNetAssemblies

        /// <summary>
        /// Get the dot net assemblies associated with the business process
        /// </summary>
        /// <param name="processIdentity">business process identity</param>
        /// <returns>DotNetReferenceIdentityCollection</returns>
        public DotNetReferenceIdentityCollection GetProcessDotNetAssemblies(ProcessIdentity processIdentity)
        {
            // Input Validation
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            DotNetReferenceIdentityCollection dotNetReferenceIdentityCollection = new DotNetReferenceIdentityCollection();

            // Execute Query on DB, return results
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // Reads the references of one process version that are script assemblies.
                // REFERENCE supplies the path for local assemblies and CUSTOMER_ASSET supplies the
                // name for store assemblies. Both joins are LEFT joins, so a reference without a
                // row in either table is still returned.
                string sqlQuery = @"SELECT PR.REFERENCE_ID, PR.REFERENCE_TYPE, R.REFERENCE, CA.NAME
                               FROM PROCESS_REFERENCE PR
                               LEFT JOIN REFERENCE R ON PR.REFERENCE_ID = R.REFERENCE_ID 
                               LEFT JOIN CUSTOMER_ASSET CA ON PR.REFERENCE_ID = CA.UNIQUE_ID 
                               WHERE PR.PROCESS_ID = @PROCESSID AND PR.VERSION = @VERSION AND 
                                     PR.REFERENCE_TYPE IN (@LocalScriptAssembly,@StoreScriptAssembly)";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                databaseAccessor.AddInParameter(dbCommand, "@ProcessId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Version", System.Data.DbType.Decimal, processIdentity.Version);
                // Both reference type values are bound as Int16 to match the stored REFERENCE_TYPE
                // and the IN list.
                databaseAccessor.AddInParameter(dbCommand, "@LocalScriptAssembly", System.Data.DbType.Int16, ProcessReferenceType.LocalScriptAssembly);
                databaseAccessor.AddInParameter(dbCommand, "@StoreScriptAssembly", System.Data.DbType.Int16, ProcessReferenceType.StoreScriptAssembly);

                using (DatabaseReader dbReader = databaseAccessor.ExecuteReader(dbCommand))
                {
                    while (dbReader.Read())
                    {
                        DotNetReferenceIdentity dotNetReferenceIdentity = new DotNetReferenceIdentity();

                        // ReferenceId
                        dotNetReferenceIdentity.ReferenceId = BinaryConverter.ConvertByteToString((byte[])dbReader.GetColumnValue(0));

                        // ReferenceType
                        dotNetReferenceIdentity.ReferenceType = Convert.ToInt16(dbReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // ReferencePath
                        if (dotNetReferenceIdentity.ReferenceType == (Int16)ProcessReferenceType.LocalScriptAssembly)
                        {
                            // A local script assembly takes its path from REFERENCE.REFERENCE
                            // (column 2), trimmed of surrounding spaces.
                            dotNetReferenceIdentity.ReferencePath = Convert.ToString(dbReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        }
                        else if (dotNetReferenceIdentity.ReferenceType == (Int16)ProcessReferenceType.StoreScriptAssembly)
                        {
                            // A store script assembly takes its path from CUSTOMER_ASSET.NAME
                            // (column 3), also trimmed.
                            dotNetReferenceIdentity.ReferencePath = Convert.ToString(dbReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }

                        // Add is used rather than AddUnique, so each returned row becomes its own
                        // entry.
                        dotNetReferenceIdentityCollection.Add(dotNetReferenceIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseProcessError, dbException);
            }

            return dotNetReferenceIdentityCollection;
        }

        #endregion
    }
}
