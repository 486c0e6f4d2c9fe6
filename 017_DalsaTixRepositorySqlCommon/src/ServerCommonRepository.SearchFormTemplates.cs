/*
 * Reads and writes SQL Server tables behind the server repository: searches for form variants and
 * form templates, a check for running deployment schedules, an update of entity definitions, and
 * upkeep of monitor reporting rows and worker task flags. The two search methods share one shape:
 * a base query that keeps only the latest version of each item, optional filter clauses appended
 * to it, parameters bound only for the clauses that were added, and each row mapped into a result
 * appended to the caller's collection. Every database method creates its own DatabaseAccessor from
 * MainDBConnectionString, so no connection or command is shared between calls. A DbException is
 * rethrown as a system exception with SqlDataError, except in UpdateEntityDefinition, which turns
 * unique-constraint violations into a user error.
 */
#define CODE_ANALYSIS

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Devices;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;


namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Implementation of the IServerRepository interface for all SQL databases
    /// </summary>
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {

        #region Search Methods

        /// <summary>
        /// Search form variants based on the search filters
        /// </summary>
        /// <param name="searchItem">The search filters</param>
        /// <param name="searchItemResults">The list of search results returned by the method</param>
        private void SearchFormVariants(SearchItem searchItem, SearchItemResultCollection searchItemResults)
        {
            // Appends one FormVariant result per matching row to searchItemResults and returns
            // nothing; the collection is never cleared, so results from other searches run into
            // the same collection stay in place.
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                StringBuilder formVariantsSQL = new StringBuilder();
                // The correlated subquery keeps only the row whose VERSION is the highest for its
                // UNIQUE_ID, so each variant appears once, at its latest version. The left joins
                // keep variants that have no lock holder or no matching form, and the scalar
                // subquery yields a null category name in those cases. The reader loop below reads
                // columns 0 to 7 by position, so this column order and those indexes must change
                // together.
                formVariantsSQL.Append(@"SELECT V.UNIQUE_ID, V.NAME, V.VERSION AS VERSION, V.LOCKED_BY, RES.RESOURCE_NAME, RES.RESOURCE_TYPE, F.CATEGORY_ID,(SELECT NAME  FROM CATEGORY WHERE CATEGORY_ID=F.CATEGORY_ID) AS CATEGORY_NAME
                                FROM FORM_VARIANT V
                                LEFT JOIN AW_RESOURCE RES
                                    ON V.LOCKED_BY = RES.RESOURCE_ID
                               LEFT JOIN FORM F
                                    ON V.FORM_ID=F.ID
                                WHERE V.VERSION = (SELECT MAX(VERSION) FROM FORM_VARIANT WHERE UNIQUE_ID = V.UNIQUE_ID)");
                // These flags record which optional clauses were appended, so that the parameters
                // bound after the command is created match the placeholders in the SQL text one
                // for one.
                bool hasFormsSearchText = false;
                bool hasLockedById = false;
                // A null searchItem skips every filter and returns every variant at its latest
                // version; an empty Name likewise adds no name filter.
                if (searchItem != null && !string.IsNullOrEmpty(searchItem.Name))
                {
                    formVariantsSQL.Append(" AND V.NAME LIKE @FormsSearchText ");
                    hasFormsSearchText = true;
                }
                // A specific lock holder id wins over LockedStatus because of the else-if chain:
                // with an id set and LockedStatus set to Unlocked, only "LOCKED_BY = @LockedById"
                // is added.
                if (searchItem != null && searchItem.LockedByResource != null && !string.IsNullOrEmpty(searchItem.LockedByResource.Id))
                {
                    formVariantsSQL.Append(" AND V.LOCKED_BY = @LockedById ");
                    hasLockedById = true;
                }
                else if (searchItem != null && searchItem.LockedStatus == SearchLockedStatus.Locked)
                {
                    // Locked with no holder id matches variants locked by any resource.
                    formVariantsSQL.Append(" AND V.LOCKED_BY IS NOT NULL ");
                }
                else if (searchItem != null && searchItem.LockedStatus == SearchLockedStatus.Unlocked)
                {
                    // Any LockedStatus value other than Locked or Unlocked adds no lock clause.
                    formVariantsSQL.Append(" AND V.LOCKED_BY IS NULL ");
                }
                DatabaseCommand cmd = db.GetSqlStringCommand(formVariantsSQL.ToString());
                if (hasFormsSearchText)
                {
                    // The name is wrapped in % wildcards for a contains match, so "inv" becomes
                    // "%inv%" and matches any name with "inv" inside it; % or _ typed by the user
                    // are also treated as LIKE wildcards.
                    db.AddInParameter(cmd, "@FormsSearchText", DbType.String, "%" + searchItem.Name + "%");
                }
                if (hasLockedById)
                {
                    // LOCKED_BY holds binary ids, so the string id is converted to bytes before it
                    // is compared.
                    db.AddInParameter(cmd, "@LockedById", DbType.Binary, BinaryConverter.ConvertStringToByte(searchItem.LockedByResource.Id));
                }
                // The using block disposes the reader even when mapping a row throws.
                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        SearchItemResult searchItemResult = new SearchItemResult();
                        searchItemResult.ItemType = SearchItemType.FormVariant;
                        searchItemResult.FormVariant = new FormVariant();
                        searchItemResult.FormVariant.VariantIdentity = new VariantIdentity();
                        // Columns 0 to 2 are read without null checks, so a DBNull id would fail
                        // the byte[] cast.
                        searchItemResult.FormVariant.VariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        searchItemResult.FormVariant.VariantIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        searchItemResult.FormVariant.VariantIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // LockedBy is created for every row, even an unlocked one; when the left
                        // join found no holder its fields stay unset, so callers have to test its
                        // Id rather than test it for null.
                        searchItemResult.FormVariant.LockedBy = new ResourceIdentity();
                        if (!reader.IsDBNull(3))
                        {
                            searchItemResult.FormVariant.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                        }
                        if (!reader.IsDBNull(4))
                        {
                            searchItemResult.FormVariant.LockedBy.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }
                        if (!reader.IsDBNull(5))
                        {
                            // RESOURCE_TYPE holds a small integer that is cast directly to the
                            // ResourceType enum.
                            searchItemResult.FormVariant.LockedBy.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            // Unlike LockedBy, Category is not created here; this writes into
                            // whatever Category object the new FormVariant already exposes.
                            searchItemResult.FormVariant.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
                        }
                        if (!reader.IsDBNull(7))
                        {
                            searchItemResult.FormVariant.Category.Name = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }
                        // The result is appended to the caller's collection and is not returned
                        // separately.
                        searchItemResults.Add(searchItemResult);
                    }
                }
            }
            catch (DbException dbe)
            {
                // Only a DbException is wrapped; a cast or conversion error in the mapping above
                // propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataError, dbe);
            }
        }

        /// <summary>
        /// Search form templates based on the search filters
        /// </summary>
        /// <param name="searchItem">The search filters</param>
        /// <param name="searchItemResults">The list of search results returned by the method</param>
        private void SearchFormTemplates(SearchItem searchItem, SearchItemResultCollection searchItemResults)
        {
            // Follows the same pattern as the variant search, but reads FORM_TEMPLATE and fills
            // FormTemplateSummary results.
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                StringBuilder formTemplatesSQL = new StringBuilder();
                // The category is joined with an inner comma join, not a left join, so a template
                // whose CATEGORY_ID has no CATEGORY row is left out of the results. CATEGORY_ID
                // sits at index 3, ahead of the lock columns, so the reader indexes here differ
                // from the variant search.
                formTemplatesSQL.Append(@"SELECT V.ID, V.NAME, V.VERSION AS VERSION, V.CATEGORY_ID, V.LOCKED_BY, RES.RESOURCE_NAME, RES.RESOURCE_TYPE, 
                                CATEGORY.NAME
                                FROM FORM_TEMPLATE V
                                LEFT JOIN AW_RESOURCE RES
                                ON V.LOCKED_BY = RES.RESOURCE_ID,
                                CATEGORY
                                WHERE V.CATEGORY_ID = CATEGORY.CATEGORY_ID AND V.VERSION = (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE ID = V.ID)");
                bool hasFormTemplatesSearchText = false;
                bool hasLockedById = false;
                // The filter rules match the variant search: a null searchItem or an empty Name
                // adds no name clause.
                if (searchItem != null && !string.IsNullOrEmpty(searchItem.Name))
                {
                    formTemplatesSQL.Append(" AND V.NAME LIKE @FormTemplatesSearchText ");
                    hasFormTemplatesSearchText = true;
                }
                // As in the variant search, a holder id overrides LockedStatus, and only one lock
                // clause is ever appended.
                if (searchItem != null && searchItem.LockedByResource != null && !string.IsNullOrEmpty(searchItem.LockedByResource.Id))
                {
                    formTemplatesSQL.Append(" AND V.LOCKED_BY = @LockedById ");
                    hasLockedById = true;
                }
                else if (searchItem != null && searchItem.LockedStatus == SearchLockedStatus.Locked)
                {
                    formTemplatesSQL.Append(" AND V.LOCKED_BY IS NOT NULL ");
                }
                else if (searchItem != null && searchItem.LockedStatus == SearchLockedStatus.Unlocked)
                {
                    formTemplatesSQL.Append(" AND V.LOCKED_BY IS NULL ");
                }
                DatabaseCommand cmd = db.GetSqlStringCommand(formTemplatesSQL.ToString());
                if (hasFormTemplatesSearchText)
                {
                    // "%" + name + "%" gives a contains match; for example, "tax" matches "Sales
                    // Tax Form".
                    db.AddInParameter(cmd, "@FormTemplatesSearchText", DbType.String, "%" + searchItem.Name + "%");
                }
                if (hasLockedById)
                {
                    // The holder id is bound as bytes to match the binary LOCKED_BY column.
                    db.AddInParameter(cmd, "@LockedById", DbType.Binary, BinaryConverter.ConvertStringToByte(searchItem.LockedByResource.Id));
                }
                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        SearchItemResult searchItemResult = new SearchItemResult();
                        // The FormTemplate tag tells consumers that the FormTemplate property
                        // holds this result's data, not FormVariant.
                        searchItemResult.ItemType = SearchItemType.FormTemplate;
                        searchItemResult.FormTemplate = new FormTemplateSummary();
                        searchItemResult.FormTemplate.FormTemplateIdentity = new FormTemplateIdentity();
                        searchItemResult.FormTemplate.FormTemplateIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        searchItemResult.FormTemplate.FormTemplateIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        searchItemResult.FormTemplate.FormTemplateIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        searchItemResult.FormTemplate.LockedBy = new ResourceIdentity();
                        // The lock holder columns are at 4 to 6 here, because CATEGORY_ID occupies
                        // 3.
                        if (!reader.IsDBNull(4))
                        {
                            searchItemResult.FormTemplate.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                        }
                        if (!reader.IsDBNull(5))
                        {
                            searchItemResult.FormTemplate.LockedBy.Name = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        }
                        if (!reader.IsDBNull(6))
                        {
                            searchItemResult.FormTemplate.LockedBy.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }
                        // Category is created only when CATEGORY_ID is non-null, and its name is
                        // read only in that case. The name is trimmed, so a padded "Finance   "
                        // becomes "Finance"; the variant search does not trim.
                        if (!reader.IsDBNull(3))
                        {
                            searchItemResult.FormTemplate.Category = new CategoryIdentity();
                            searchItemResult.FormTemplate.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                            if (!reader.IsDBNull(7))
                            {
                                searchItemResult.FormTemplate.Category.Name = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                            }
                        }
                        searchItemResults.Add(searchItemResult);
                    }
                }
            }
            catch (DbException dbe)
            {
                // DbException becomes a SqlDataError system exception, as in the other methods.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataError, dbe);
            }
        }

        #endregion

        #region Import/Export Methods

        /// <summary>
        /// Upgrades each profile in place through a single ImportExportHelper reused for the whole
        /// loop; the collection object itself is not replaced, and an empty collection does
        /// nothing.
        /// </summary>
        private void UpdateOldPdfGenerationProfile(PdfGenerationProfileCollection pdfGenerationProfiles)
        {
            ImportExportHelper exportHelper = new ImportExportHelper();
            foreach (PdfGenerationProfile profile in pdfGenerationProfiles)
            {
                exportHelper.UpdateOldPdfGenerationProfile(profile);
            }
        }

        #endregion

        #region Monitor Reporting Methods

        /// <summary>
        /// Method to update process info in process references
        /// </summary>
        /// <param name="processes">Process collection</param>
        /// <returns>List of process info</returns>
        private AllowedProcessCollection UpdateProcessInfo(AllowedProcessCollection processes)
        {
            // Changes each process in place and returns the same collection instance, so the
            // caller's collection is modified whether or not the return value is used.
            foreach (AllowedProcess process in processes)
            {
                // check if br
                if (process.ProcessType == Convert.ToInt16(ProcessType.DatabaseRule, CultureInfo.InvariantCulture))
                {
                    // ProcessType is compared with the DatabaseRule enum converted to short. For
                    // these processes only Name is refreshed, from the business rule lookup;
                    // Description and ImageFileName keep their incoming values.
                    process.Name = GetBusinessRuleName(process.Id);
                }
                else
                {
                // Every other process type gets a new ProcessCommonRepository on each loop pass,
                // and its Name, Description and ImageFileName are overwritten from the loaded
                // data.
                ProcessCommonRepository pcr = new ProcessCommonRepository();
                    AllowedProcess tmpProcess = pcr.GetBusinessProcessData(process.Id);
                process.Name = tmpProcess.Name;
                process.Description = tmpProcess.Description;
                process.ImageFileName = tmpProcess.ImageFileName;
            }
            }
            // Returns the input reference that was modified above.
            return processes;
        }


        #endregion

        #region Delete UI Methods

        private StringCollection GetConfiguredLanguages(LocalisationIdentity identity)
        {
            // Returns the languages stored for one owner id and version, lowercased; duplicates
            // are kept, and no rows gives an empty collection.
            StringCollection allLanguages = new StringCollection();
            try
            {
                // The placeholders end in a trailing @; the names passed to AddInParameter below
                // must spell them identically, trailing @ included.
                string localisationSql = "SELECT LANGUAGE FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId@ AND VERSION = @Version@";
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                DatabaseCommand cmd = db.GetSqlStringCommand(localisationSql.ToString());
                db.AddInParameter(cmd, "@OwnerId@", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                // Version is bound as Decimal, so the value is compared numerically against
                // VERSION.
                db.AddInParameter(cmd, "@Version@", DbType.Decimal, identity.Version);
                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // Lowercasing with the invariant culture makes "EN-US" and "en-us" compare
                        // equal for callers.
                        allLanguages.Add(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).ToLowerInvariant());
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataError, dbe);
            }
            return allLanguages;
        }

        #endregion

        /// <summary>
        /// Validates if any other instance of deployment job is already running
        /// </summary>
        /// <param name="scheduleIdentity">schedule identity</param>
        /// <param name="verifyTimeoutPeriod">verify timeout period</param>
        /// <returns>True if a deployment of the schedule is in progress</returns>
        public bool IsDeploymentScheduleAlreadyRunning(JobScheduleIdentity scheduleIdentity, bool verifyTimeoutPeriod)
        {
            // A null scheduleIdentity is rejected before any database work.
            ArgumentValidator.ValidateForNotNull("scheduleIdentity", scheduleIdentity);
            bool isDeploymentRunning = false;
            try
            {
                // Looks for a history row of this schedule whose STATUS equals the value bound as
                // @InProgressStatus below.
                string getSql = "SELECT SET_TIME FROM DEPLOYMENT_SCHEDULE_HISTORY WHERE UNIQUE_ID = @ScheduleId AND STATUS = @InProgressStatus";
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                DatabaseCommand cmd = db.GetSqlStringCommand(getSql);
                db.AddInParameter(cmd, "@ScheduleId", DbType.Binary, BinaryConverter.ConvertStringToByte(scheduleIdentity.ScheduleId));
                db.AddInParameter(cmd, "@InProgressStatus", DbType.Int16, (short)0);
                // setTime starts at the current time only so that it holds a value; it matters
                // only when a row is found and overwrites it.
                DateTime setTime = DateTime.Now;
                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    // Only the first row is read. With no ORDER BY, if several in-progress rows
                    // exist, the SET_TIME used depends on the order the server returns them.
                    if (reader.Read())
                    {
                        setTime = Convert.ToDateTime(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        isDeploymentRunning = true;
                    }
                }

                // The timeout check runs only when the caller asks for it and a run was found;
                // otherwise any in-progress row counts as running, however old it is.
                if (verifyTimeoutPeriod && isDeploymentRunning)
                {
                    getSql = "SELECT SETTINGS_XML FROM JOB_CREATION_SCHEDULE SCHEDULE WHERE UNIQUE_ID = @ScheduleId";
                    cmd = db.GetSqlStringCommand(getSql);
                    db.AddInParameter(cmd, "@ScheduleId", DbType.Binary, BinaryConverter.ConvertStringToByte(scheduleIdentity.ScheduleId));
                    using (DatabaseReader reader = db.ExecuteReader(cmd))
                    {
                        // A missing schedule row or a null SETTINGS_XML skips the timeout check,
                        // so the deployment stays reported as running.
                        if (reader.Read() && !reader.IsDBNull(0))
                        {
                            ScheduleSettings scheduleSettings = (ScheduleSettings)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(ScheduleSettings));
                            // A run older than the timeout is treated as stale. For example, with
                            // SET_TIME 10:00 and a 30-minute timeout, any check after 10:30
                            // returns false. Both sides use local time.
                            if (DateTime.Now > setTime.AddMinutes(scheduleSettings.DeploymentScheduleSettings.TimeoutPeriodInMinutes))
                            {
                                isDeploymentRunning = false;
                            }
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataError, dbe);
            }

            // True only when an in-progress row exists and, if requested, has not passed its
            // timeout.
            return isDeploymentRunning;
        }

        #region Monitor Reporting Methods

        /// <summary>
        /// Gets the specified number of most recently stored counts for WSA messages
        /// </summary>
        /// <returns>Counts for WSA messages</returns>
        private List<int> CheckConsecutiveIncreases(int ConsecutiveIncreases)
        {
            // Returns up to ConsecutiveIncreases WSA message counts, newest first; it does not
            // compare them, and fewer stored rows give a shorter list.
            List<int> WsaCounts = new List<int>();

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

                string sql = @"SELECT TOP {0} WSA_MESSAGES_COUNT FROM MONITOR_REPORTING ORDER BY CREATED_DATE_TIME DESC ";
                // The count is formatted into the TOP clause as an invariant integer rather than
                // bound as a parameter; for example, 3 gives "SELECT TOP 3 WSA_MESSAGES_COUNT
                // ...".
                sql = string.Format(CultureInfo.InvariantCulture, sql, ConsecutiveIncreases);


                DatabaseCommand cmd = db.GetSqlStringCommand(sql);

                using (DatabaseReader reader = db.ExecuteReader(cmd))
                {
                    while (reader.Read())
                    {
                        // Each count is converted to int before it is added, so a value outside
                        // int range throws here.
                        int CurrentWsaReportRecordCount = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        WsaCounts.Add(CurrentWsaReportRecordCount);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataError, dbe);
            }

            return WsaCounts;
        }

        #endregion

        #region Update Entity Definition Method

        /// <summary>
        /// Update an entity Definition
        /// </summary>
        /// <param name="entityDefinition">Extended entity definition to be saved</param>
        /// <param name="lastModifiedResource">Resource that made the save call</param>
        /// <param name="overwrite">Overwrite flag</param>
        /// <param name="dataFormat">Format of the entityData to be returned on save</param>
        /// <param name="isImport">flag to specify whether the call is from import process.</param>
        public void UpdateEntityDefinition(SPPEntityDefinition entityDefinition, ResourceIdentity lastModifiedResource, bool overwrite, DataFormat dataFormat, bool isImport)
        {
            // The definition, the resource, the category and the category id must all be non-null;
            // a null category and a null category id are both reported under "categoryId".
            ArgumentValidator.ValidateForNotNull("entityDefinition", entityDefinition);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            ArgumentValidator.ValidateForNotNull("categoryId", entityDefinition.Category);
            ArgumentValidator.ValidateForNotNull("categoryId", entityDefinition.Category.Id);

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);
                string sql = @"UPDATE ENTITY_DEFINITION SET CATEGORY_ID = @CategoryId,
                    NAME = @Name,
                    DESCRIPTION = @Description,
                    ENTITY_DATA = @EntityData,
                    AUDIT_LOG_FLAG = @AuditLogFlag,
                    EVENT_PROCESS_ID = @EventProcessID,
					LAST_MODIFIED_DATE = @LastModifiedDate, 
					LAST_MODIFIED_BY_USER = @LastModifiedUser 
					WHERE ID = @Id";

                // Without overwrite, the update applies only when the stored LAST_MODIFIED_DATE,
                // with its milliseconds stripped by DATEADD/DATEPART, equals the caller's original
                // timestamp. The caller's value is stripped too (see the @OriginalDateTimeModified
                // binding), so a stored 10:15:30.437 matches an original of 10:15:30.000.
                if (!overwrite)
                {
                    sql += " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @OriginalDateTimeModified";
                }

                DatabaseCommand cmd = db.GetSqlStringCommand(sql);
                db.AddInParameter(cmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinition.Identity.ID));
                db.AddInParameter(cmd, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinition.Category.Id));
                db.AddInParameter(cmd, "@Name", DbType.String, entityDefinition.Identity.Name);
                db.AddInParameter(cmd, "@Description", DbType.String, entityDefinition.Description);
                // Runs before the entity is serialised for @EntityData, so the serialised data
                // reflects any change it makes to entityDefinition.
                PopulateStringMappings(entityDefinition);
                db.AddInParameter(cmd, "@EntityData", DbType.String, ConvertFrom55Entity(entityDefinition.Entity, true));
                db.AddInParameter(cmd, "@AuditLogFlag", DbType.Int16, entityDefinition.AuditLog);
                // A null EventProcess and an empty EventProcess id both store NULL in
                // EVENT_PROCESS_ID.
                if (entityDefinition.EventProcess != null)
                {
                    if (!string.IsNullOrEmpty(entityDefinition.EventProcess.Id))
                    {
                        db.AddInParameter(cmd, "@EventProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(entityDefinition.EventProcess.Id));
                    }
                    else
                    {
                        db.AddInParameter(cmd, "@EventProcessID", DbType.Binary, DBNull.Value);
                    }
                }
                else
                {
                    db.AddInParameter(cmd, "@EventProcessID", DbType.Binary, DBNull.Value);
                }
                // An import keeps the source's timestamp, while a normal save stamps the current
                // local time.
                DateTime lastModifiedDate = isImport ? entityDefinition.LastModifiedDate : DateTime.Now;
                // default(DateTime), year 1, lies outside SQL Server's datetime range, so it is
                // replaced with SqlDateTime.MinValue, 1753-01-01.
                lastModifiedDate = ( lastModifiedDate == default(DateTime) ) ?  System.Data.SqlTypes.SqlDateTime.MinValue.Value : lastModifiedDate;
                db.AddInParameter(cmd, "@LastModifiedDate", DbType.DateTime, lastModifiedDate );
                db.AddInParameter(cmd, "@LastModifiedUser", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedResource.Id));
                if (!overwrite)
                {
                    // The original timestamp is the incoming entityDefinition.LastModifiedDate,
                    // not the value just written to @LastModifiedDate.
                    db.AddInParameter(cmd, "@OriginalDateTimeModified", DbType.DateTime, DateHelper.RemoveMilliseconds(entityDefinition.LastModifiedDate));
                }

                // Zero affected rows means either the timestamp no longer matched or the row is
                // gone. Reading the definition again tells these apart: if it still exists the
                // error is ConcurrentModification, otherwise EntityDefinitionNotFound.
                int affectedRows = db.ExecuteNonQuery(cmd);
                if (affectedRows <= 0)
                {
                    if (GetEntityDefinition(entityDefinition.Identity, dataFormat, null) != null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ConcurrentModification, null);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.EntityDefinitionNotFound, null);
                    }
                }

                // Localisation strings are keyed by the entity id, version 0 and the language
                // "base"; the base strings are inserted when none exist and updated otherwise. The
                // check goes through a separate repository from RepositoryFactory.
                LocalisationIdentity localisationEntityIdentity = new LocalisationIdentity();
                localisationEntityIdentity.Id = entityDefinition.Identity.ID;
                localisationEntityIdentity.Version = 0;
                localisationEntityIdentity.Language = "base";
                if (!RepositoryFactory.CreateServerRepository().CheckLocalisationStringsExistsForLanguage(localisationEntityIdentity))
                {
                    AddEntityLocalisationData(entityDefinition);
                }
                else
                {
                    UpdateEntityDefinitionLocalisationData(entityDefinition);
                }
            }
            catch (DbException dbe)
            {
                // A unique-constraint violation from the UPDATE, such as renaming to a name
                // already in use, becomes the user error DuplicateEntityDefinitionName; any other
                // DbException is a SqlDataError system exception.
                if (DatabaseAccessor.IsUniqueConstraintError(dbe, DalsaTix.Common.Database.DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.DuplicateEntityDefinitionName, dbe);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataError, dbe);
                }
            }
        }

        #endregion

        #region New Monitor Reporting Methods

        /// <summary>
        /// Add monitor reporting details to DB
        /// </summary>
        /// <param name="monitorReportingCount"></param>
        public void AddMonitorReportingDetails(MonitorReportingCount monitorReportingCount)
        {
            // A null count object is rejected before any database work.
            ArgumentValidator.ValidateForNotNull("monitorReportingCount", monitorReportingCount);
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

                // Each call inserts one row stamped with the local current time and five counts.
                string sql = @"INSERT INTO MONITOR_REPORTING (CREATED_DATE_TIME, WSA_MESSAGES_COUNT, OBJECT_AUDIT_FACT_COUNT, EVENT_DATA_DIM_COUNT, DOC_SESS_SNAPSHOT_FACT_COUNT, FIELD_ACCUM_FACT_COUNT) 
                    VALUES(@CreatedDate, @WsaCount, @ObjectCount, @EventCount, @DocCount, @FieldCount) ";

                DatabaseCommand cmd = db.GetSqlStringCommand(sql);
                db.AddInParameter(cmd, "@CreatedDate", DbType.DateTime, DateTime.Now);
                db.AddInParameter(cmd, "@WsaCount", DbType.Int32, monitorReportingCount.WsaMessagesCount);
                db.AddInParameter(cmd, "@ObjectCount", DbType.Int32, monitorReportingCount.ObjectAuditFactCount);
                db.AddInParameter(cmd, "@EventCount", DbType.Int32, monitorReportingCount.EventDataDimCount);
                db.AddInParameter(cmd, "@DocCount", DbType.Int32, monitorReportingCount.DocSessSnapshotFactCount);
                db.AddInParameter(cmd, "@FieldCount", DbType.Int32, monitorReportingCount.FieldAccumFactCount);

                // The affected row count is not checked.
                db.ExecuteNonQuery(cmd);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataError, dbe);
            }
        }

        /// <summary>
        /// Delete monitor reporting record
        /// </summary>
        public void DeleteMonitorReportingRecord()
        {
            // Trims the reporting history by removing its oldest entry, paired with the insert
            // above to keep a window of rows.
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

                // Deletes every row that shares the earliest CREATED_DATE_TIME, so a tie removes
                // more than one row. On an empty table the subquery is null and nothing is
                // deleted.
                string sql = @"DELETE FROM MONITOR_REPORTING WHERE CREATED_DATE_TIME = (SELECT TOP 1 CREATED_DATE_TIME 
                            FROM MONITOR_REPORTING ORDER BY CREATED_DATE_TIME ASC) ";

                DatabaseCommand cmd = db.GetSqlStringCommand(sql);
                db.ExecuteNonQuery(cmd);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataError, dbe);
            }
        }

        /// <summary>
        /// Update monitor reporting task active status
        /// </summary>
        /// <param name="status">new status</param>
        public void UpdateMonitorReportingTaskActiveStatus(int status)
        {
            // Sets ACTIVE on every WORKER_TASK row whose type is CollectMonitorReportingData; the
            // int status is bound as Int16.
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

                string sql = @"UPDATE WORKER_TASK SET ACTIVE = @Status WHERE TASK_TYPE = @taskType ";

                DatabaseCommand cmd = db.GetSqlStringCommand(sql);
                db.AddInParameter(cmd, "@Status", DbType.Int16, status);
                db.AddInParameter(cmd, "@taskType", DbType.Int16, Convert.ToInt16(WorkerTaskType.CollectMonitorReportingData, CultureInfo.InvariantCulture));
                // A task type with no rows updates nothing and reports no error.
                db.ExecuteNonQuery(cmd);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataError, dbe);
            }
        }

        /// <summary>
        /// Update worker task status
        /// </summary>
        /// <param name="workerTaskType">worker task type</param>
        /// <param name="workerTaskActiveStatus">status</param>
        public void UpdateWorkerTaskStatus(WorkerTaskType workerTaskType, WorkerTaskActiveStatus workerTaskActiveStatus)
        {
            // Same update as the monitor-reporting method above, but for any task type. The status
            // enum is cast to short and the type is converted to Int16 to match the column.
            try
            {
                DatabaseAccessor db = new DatabaseAccessor(MainDBConnectionString, DalsaTix.Common.Database.DatabaseType.SqlServer);

                string sql = @"UPDATE WORKER_TASK SET ACTIVE = @Status WHERE TASK_TYPE = @taskType ";

                DatabaseCommand cmd = db.GetSqlStringCommand(sql);
                db.AddInParameter(cmd, "@Status", DbType.Int16, (short)workerTaskActiveStatus);
                db.AddInParameter(cmd, "@taskType", DbType.Int16, Convert.ToInt16(workerTaskType, CultureInfo.InvariantCulture));
                // Every row of that task type gets the new status; no matching rows is not treated
                // as an error.
                db.ExecuteNonQuery(cmd);
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SqlDataError, dbe);
            }
        }
        #endregion
    }
}
