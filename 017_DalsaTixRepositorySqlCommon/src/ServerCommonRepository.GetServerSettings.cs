/*
 * Reads server-wide configuration and related lists from the main database, and deletes import
 * sources. Each public method builds its own DatabaseAccessor on MainDBConnectionString, runs one
 * SQL text command, and maps reader columns by ordinal into model objects. Database errors are
 * rethrown through ExceptionHandler.CreateSystemException with ErrorCode.ScriptExecutionError.
 * GetServerSettings loads thread pools and default scripts first, maps the single joined
 * SERVER_DATA row, then adds reporting, monitor and QuickApps data after its reader closes.
 * Deleting an import source can return the deleted row, captured with SQL OUTPUT and rebuilt by
 * PopulateImportSourceDetails, which also decrypts the stored secrets using
 * GlobalSettings.SecurityKey.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Globalization;

using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Database;
using DalsaTix.Common.Security;
using DalsaTix.Common.ErrorHandling;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;

using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model;

using Microsoft.Data.SqlClient;

namespace DalsaTix.Repository.SqlCommon
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class",
        Justification = "No need to avoid excessive class coupling")]
    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
        /// <summary>
        /// Deletes the IMPORT_SOURCE row whose binary ID matches importSourceId. With
        /// getRollbackLogData true it returns that row, rebuilt with decrypted secrets. With false
        /// it returns null. If no row matches, the result is null in both modes.
        /// </summary>
        private ImportSource DeleteImportSourceById(string importSourceId, bool getRollbackLogData = false)
        {
            ImportSource importSource = null;
            try
            {
                // The OUTPUT clause must come between the table name and WHERE, so the WHERE text
                // is appended only after the optional OUTPUT block.
                string commandText = "DELETE FROM IMPORT_SOURCE ";
                if (getRollbackLogData)
                {
                    // These nine DELETED columns are in exactly the ordinal order (0 to 8) that
                    // PopulateImportSourceDetails reads; adding or reordering a column here shifts
                    // every later read there.
                    commandText += @" OUTPUT
                                  DELETED.ID, DELETED.NAME, DELETED.ACTIVE, DELETED.SOURCE_TYPE, DELETED.SOURCE_SETTINGS, DELETED.DESTINATION_MAPPINGS, 
                                  DELETED.LAST_MODIFIED_DATE_TIME, DELETED.LAST_MODIFIED_RESOURCE_ID, DELETED.IMPORT_CONNECTION_ID";
                }
                commandText += " WHERE ID = @Id";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                // The string id is turned into bytes so it compares against the binary ID column;
                // BinaryConverter.ConvertByteToString performs the reverse mapping when rows are
                // read back.
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(importSourceId));
                // With OUTPUT the delete returns a result set, so it has to run through a reader;
                // ExecuteNonQuery would perform the same delete but drop the returned row.
                if (getRollbackLogData)
                {
                    // return importSource data for rollback
                    importSource = this.ExecuteImportSourceDataReaderForDelete(databaseAccessor, databaseCommand);
                }
                else
                {
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (SqlException se)
            {
                // Only SqlException is wrapped here; any other exception, such as one thrown while
                // parsing the returned settings XML, passes up unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ScriptExecutionError, se);
            }
            return importSource;
        }

        /// <summary>
        /// Maps every row of an OUTPUT-style result into the collection with secrets decrypted; a
        /// command that returns no rows gives an empty collection, not null. The command's columns
        /// must follow PopulateImportSourceDetails' ordinal order.
        /// </summary>
        private ImportSourceCollection ExecuteImportSourceCollectionDataReaderForDelete(
            DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            ImportSourceCollection importSourceCollection = new ImportSourceCollection();
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (dataReader.Read())
                {
                    ImportSource importSource = this.PopulateImportSourceDetails(dataReader, GlobalSettings.SecurityKey, true);
                    importSourceCollection.Add(importSource);
                }
            }
            return importSourceCollection;
        }

        /// <summary>
        /// Single-row counterpart of the collection reader: it returns null when no row comes back.
        /// </summary>
        private ImportSource ExecuteImportSourceDataReaderForDelete(DatabaseAccessor databaseAccessor,
            DatabaseCommand databaseCommand)
        {
            ImportSource importSource = null;
            using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // Each row overwrites the previous one, so if the command ever returns several
                // rows, the last one read is returned.
                while (dataReader.Read())
                {
                    importSource = this.PopulateImportSourceDetails(dataReader, GlobalSettings.SecurityKey, true);
                }
            }
            return importSource;
        }

        /// <summary>
        /// Builds an import source from the current row of an IMPORT_SOURCE query whose columns are
        /// ID, NAME, ACTIVE, SOURCE_TYPE, SOURCE_SETTINGS, DESTINATION_MAPPINGS,
        /// LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_RESOURCE_ID, IMPORT_CONNECTION_ID, in that order.
        /// When decryptPassword is true the passwords that InternalAddImportSource encrypted are
        /// decrypted with securityKey and the salt of the source id.
        /// </summary>
        private ImportSource PopulateImportSourceDetails(DatabaseReader dataReader, string securityKey, bool decryptPassword)
        {
            ImportSource importSource = new ImportSource();
            importSource.Identity = new ImportSourceIdentity();
            // ID and LAST_MODIFIED_RESOURCE_ID are cast straight to byte[], so these columns must
            // be non-null binary; a NULL value would fail the cast.
            importSource.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
            importSource.Identity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
            // Only the stored value 1 means active; 0 or any other number gives false.
            importSource.Active = Convert.ToInt16(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture) == 1;
            importSource.ImportSourceType = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
            // The writer stores a source without settings as '' (XmlConverter.ConvertToXml of null), read as no settings.
            if (!dataReader.IsDBNull(4) && Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Length > 0)
            {
                // The writer stores the concrete settings' own element (<FileSourceSettings>), which is read as that type.
                string settings = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                // The root element's local name is joined to ImportSourceSettings' namespace and
                // looked up in that type's assembly. With throwOnError true, an element name that
                // matches no type throws instead of returning null. For example, root
                // <EmailImportSourceSettings> resolves to that class in the same namespace.
                Type settingsType = typeof(ImportSourceSettings).Assembly.GetType(typeof(ImportSourceSettings).Namespace + "." + System.Xml.Linq.XDocument.Parse(settings).Root.Name.LocalName, true);
                importSource.Settings = (ImportSourceSettings)XmlConverter.ConvertFromXml(settings, settingsType);
            }
            if (!dataReader.IsDBNull(5))
            {
                // A NULL DESTINATION_MAPPINGS column leaves DestinationMapping unset rather than
                // creating an empty mappings object.
                importSource.DestinationMapping = (ImportDestinationMappings)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture), typeof(ImportDestinationMappings));
            }
            importSource.LastModifiedDate = Convert.ToDateTime(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture);
            importSource.LastModifiedResource = new ResourceIdentity();
            importSource.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(7));
            // The connection identity is always created, so callers get a non-null identity whose
            // Id stays unset when IMPORT_CONNECTION_ID is NULL.
            importSource.ImportConnectionIdentity = new ImportConnectionIdentity();
            if (!dataReader.IsDBNull(8))
            {
                importSource.ImportConnectionIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(8));
            }

            // Decryption needs settings to exist. Settings types outside the four handled below
            // are returned unchanged.
            if (decryptPassword && importSource.Settings != null)
            {
                // The salt comes from the source's own id, so decrypting only works with the id
                // the secrets were encrypted under; reading a row under another id would give
                // wrong plaintext.
                var salt = PasswordEncryption.GetAesSaltValue(importSource.Identity.Id);
                if (importSource.Settings is EmailImportSourceSettings)
                {
                    // Email settings carry two secrets, Password and ClientSecret, and both are
                    // decrypted with the same salt and key.
                    var settings = importSource.Settings as EmailImportSourceSettings;
                    settings.Password = PasswordEncryption.DecryptPassword(settings.Password, salt, securityKey);
                    settings.ClientSecret = PasswordEncryption.DecryptPassword(settings.ClientSecret, salt, securityKey);
                }
                else if (importSource.Settings is FaxServerImportSourceSettings)
                {
                    var settings = importSource.Settings as FaxServerImportSourceSettings;
                    settings.Password = PasswordEncryption.DecryptPassword(settings.Password, salt, securityKey);
                }
                else if (importSource.Settings is CloudFileImportSourceSettings)
                {
                    // Cloud file settings carry both a storage access key and a password; each is
                    // decrypted separately.
                    var settings = importSource.Settings as CloudFileImportSourceSettings;
                    settings.StorageAccessKey = PasswordEncryption.DecryptPassword(settings.StorageAccessKey, salt, securityKey);
                    settings.Password = PasswordEncryption.DecryptPassword(settings.Password, salt, securityKey);
                }
                else if (importSource.Settings is FileSourceSettings)
                {
                    var settings = importSource.Settings as FileSourceSettings;
                    settings.Password = PasswordEncryption.DecryptPassword(settings.Password, salt, securityKey);
                }
            }

            return importSource;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ProtectedItemSummaryCollection GetProtectedItems(ProtectedItemFilter protectedItemFilter)
        {
            ProtectedItemSummaryCollection protectedItems = new ProtectedItemSummaryCollection();
            bool allResult = false;
            try
            {
                // Example: ApplyItemTypeFilter true with ItemType Form leaves allResult false, so
                // only GetProtectedForms runs. An ItemType that matches none of the five kinds
                // yields an empty collection.
                if (protectedItemFilter != null && !protectedItemFilter.ApplyItemTypeFilter)
                {
                    allResult = true;
                }

                if (protectedItemFilter != null)
                {
                    // The checks are independent ifs, not else-ifs, so when allResult is true
                    // every helper runs in turn.
                    if (allResult || protectedItemFilter.ItemType == SpaPackageItemType.Process)
                    {
                        GetProtectedProcesses(protectedItemFilter, protectedItems);
                    }
                    if (allResult || protectedItemFilter.ItemType == SpaPackageItemType.BusinessRule)
                    {
                        GetProtectedBusinessRules(protectedItemFilter, protectedItems);
                    }
                    if (allResult || protectedItemFilter.ItemType == SpaPackageItemType.Form)
                    {
                        GetProtectedForms(protectedItemFilter, protectedItems);
                    }
                    if (allResult || protectedItemFilter.ItemType == SpaPackageItemType.FormTemplate)
                    {
                        GetProtectedFormTemplates(protectedItemFilter, protectedItems);
                    }
                    if (allResult || protectedItemFilter.ItemType == SpaPackageItemType.CustomService)
                    {
                        GetProtectedCustomServices(protectedItemFilter, protectedItems);
                    }
                }
            }
            catch (DbException se)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ScriptExecutionError, se);
            }

            // Any DbException from a helper discards the partly filled collection, because the
            // wrapped exception is thrown instead.
            return protectedItems;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is Ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "In this case it is needed")]
        public ServerSettings GetServerSettings(bool updateLock = false)
        {
            ServerSettings serverSettings = null;

            bool isReportingInitialized = false;
            try
            {

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // The hint text is spliced directly after "FROM SERVER_DATA " and before the INNER
                // JOIN, so it applies to SERVER_DATA only, not KNOWN_SERVERS.
                string updateLockString = updateLock ? "WITH(UPDLOCK)" : " WITH (NOLOCK) ";

                // Every ordinal read below maps to this select list, for example 15
                // AUTO_ACTIVITY_RETRY_COUNT, 16 DOWNLOAD_INTERVAL_IN_MINUTES, 26
                // MAX_ACTIVITY_ROWS_TO_RETRIEVE, 27 LAST_MODIFIED_BY, 36 CEBPM_SETTINGS. Inserting
                // a column shifts all later ordinals. A SERVER_DATA row without a matching
                // KNOWN_SERVERS row is dropped by the inner join.
                string commandText = @"SELECT RES_SKILL_LEVEL_USAGE, DATABASE_RETRY_COUNT, JOB_THREADPOOL_SIZE, PROC_ACTS_THRDPOOL_SIZE, 
                                PUSH_ACTS_THRDPOOL_SIZE, LAST_MODIFIED_DATE, ARCHIVE_FINISHED_JOBS, 
                                APPLY_REPORT_DATA_ACL, REPORT_AUDIT_LOG_FLAG, SERVER_DATA.SERVER_ID, WORK_ALLOCATION_PROTOCOL, 
                                ALLOCATION_ALGORITHM, RES_IDLE_TIME, 
                                RES_IDLE_PERIOD, BAM_SYSTEM_SESSION_ID, AUTO_ACTIVITY_RETRY_COUNT, DOWNLOAD_INTERVAL_IN_MINUTES, AUTO_UPDATE_INTERVAL,
                                SESSION_TIMEOUT_INTERVAL, PUSH_FLAG, PUSH_ASSIGN_FLAG, REQUIRED_RESOURCES_FLAG, AUDIT_LOG_FLAG,
                                USE_BUSINESS_CALENDAR, PASSWORD_ENC_VAL_PROGID, SYSTEM_SESSION_ID, MAX_ACTIVITY_ROWS_TO_RETRIEVE,
                                LAST_MODIFIED_BY, DEFAULT_SCRIPT_ENGINE_NAME, USE_DEFAULT_PRELOAD_SCRIPT, REPORT_DATA_ACL_SUBORDINATE,
                                PI_JOB_CATEGORY_USAGE, JOB_ACCESS_FLAG, MULTIPLE_LOGON, SERVER_SETTINGS, SERVER_NAME, CEBPM_SETTINGS, USE_FEDERATED_AUTHENTICATION
                            FROM SERVER_DATA " + updateLockString +
                            " INNER JOIN KNOWN_SERVERS ON KNOWN_SERVERS.SERVER_ID = SERVER_DATA.SERVER_ID";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

                // Thread pools and default scripts are fetched before the main reader opens, so no
                // second command runs while this reader is open; their results are attached to the
                // settings further down.
                ThreadPoolCollection threadPools = this.GetThreadPools();

                ScriptLanguageCollection scriptLanguages = this.GetDefaultScripts();

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first returned row is mapped; if the join yields several servers,
                    // the rest are ignored.
                    if (databaseReader.Read())
                    {
                        serverSettings = new ServerSettings();
                        // Stored numbers are cast to enums without range checks, so an undefined
                        // value is kept as a bare number of that enum type.
                        serverSettings.ResourceSkillUsage = (SkillUsage)Convert.ToInt16(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        serverSettings.DatabaseRetryCount = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        serverSettings.JobThreadPoolSize = Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        serverSettings.ProcActsThresholdPoolSize = Convert.ToInt16(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        serverSettings.PushActsThresholdPoolSize = Convert.ToInt16(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        serverSettings.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // Convert.ToBoolean on a numeric column gives true for any nonzero value,
                        // for example 2 as well as 1.
                        serverSettings.ArchiveFinishedJobs = Convert.ToBoolean(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        // Report data access rights stay a number, not a flag, unlike the
                        // neighbouring boolean columns.
                        serverSettings.ApplyDataLevelAccessRights = Convert.ToInt16(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        serverSettings.ReportAuditLog = Convert.ToBoolean(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        serverSettings.ServerId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(9));

                        serverSettings.WorkAllocationSettings = new WorkAllocationSettings();
                        // The skill level copies ResourceSkillUsage read from ordinal 0, so both
                        // properties carry the same value.
                        serverSettings.WorkAllocationSettings.SkillLevel = serverSettings.ResourceSkillUsage;
                        serverSettings.WorkAllocationSettings.Protocol = (AllocationProtocol)Convert.ToInt16(databaseReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        serverSettings.WorkAllocationSettings.AllocationAlgorithm = (AllocationAlgorithm)Convert.ToInt16(databaseReader.GetColumnValue(11), CultureInfo.InvariantCulture);

                        serverSettings.TimeframeSettings = new TimeframeSettings();
                        serverSettings.TimeframeSettings.ResourceIdleTime = Convert.ToInt32(databaseReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        serverSettings.TimeframeSettings.ResourceIdlePeriod = Convert.ToInt32(databaseReader.GetColumnValue(13), CultureInfo.InvariantCulture);

                        serverSettings.BamSystemSessionId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(14));
                        // DownloadInterval comes from ordinal 16 and the retry count below comes
                        // from 15; reads follow the select list, not the order of assignment.
                        serverSettings.DownloadInterval = Convert.ToInt16(databaseReader.GetColumnValue(16), CultureInfo.InvariantCulture);

                        serverSettings.CacheSettings = new CacheSettings();
                        serverSettings.CacheSettings.AutoRetryCount = Convert.ToInt16(databaseReader.GetColumnValue(15), CultureInfo.InvariantCulture);

                        serverSettings.WQSettings = new WorkQueueSettings();

                        serverSettings.WQSettings.AutoClientRefreshInterval = Convert.ToInt16(databaseReader.GetColumnValue(17), CultureInfo.InvariantCulture);
                        serverSettings.WQSettings.SessionTimeoutInterval = Convert.ToInt16(databaseReader.GetColumnValue(18), CultureInfo.InvariantCulture);
                        // MAX_ACTIVITY_ROWS_TO_RETRIEVE goes through Convert.ToInt16, so a stored
                        // value above 32767 throws OverflowException, which the DbException
                        // handler below does not catch.
                        serverSettings.WQSettings.MaxWorkQueueRows = Convert.ToInt16(databaseReader.GetColumnValue(26), CultureInfo.InvariantCulture);

                        serverSettings.WorkAllocationSettings.AutoWorkAllocation = Convert.ToBoolean(databaseReader.GetColumnValue(19), CultureInfo.InvariantCulture);
                        serverSettings.WorkAllocationSettings.AssignWorkAllocation = Convert.ToBoolean(databaseReader.GetColumnValue(20), CultureInfo.InvariantCulture);
                        serverSettings.WorkAllocationSettings.UseRequiredResources = Convert.ToBoolean(databaseReader.GetColumnValue(21), CultureInfo.InvariantCulture);
                        serverSettings.WorkAllocationSettings.UseBusinessCalendar = Convert.ToBoolean(databaseReader.GetColumnValue(23), CultureInfo.InvariantCulture);

                        // The top-level flag mirrors the work-allocation flag from ordinal 23
                        // instead of reading the column again.
                        serverSettings.UseBusinessCalendar = serverSettings.WorkAllocationSettings.UseBusinessCalendar;

                        serverSettings.AuditLog = Convert.ToBoolean(databaseReader.GetColumnValue(22), CultureInfo.InvariantCulture);
                        serverSettings.PasswordEncryptionProgId = Convert.ToString(databaseReader.GetColumnValue(24), CultureInfo.InvariantCulture);
                        serverSettings.SystemSessionId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(25));

                        serverSettings.ScriptSettings = new ScriptingEngine();
                        serverSettings.ScriptSettings.DefaultScriptEngineName = Convert.ToString(databaseReader.GetColumnValue(28), CultureInfo.InvariantCulture);
                        serverSettings.ScriptSettings.UseDefaultPreloadScript = Convert.ToBoolean(databaseReader.GetColumnValue(29), CultureInfo.InvariantCulture);

                        serverSettings.SubordinateDataLevelAccessRights = Convert.ToInt16(databaseReader.GetColumnValue(30), CultureInfo.InvariantCulture);
                        serverSettings.PiSettings = new PISettings();
                        serverSettings.PiSettings.PiJobCategory = (PIJobCategory)Convert.ToInt16(databaseReader.GetColumnValue(31), CultureInfo.InvariantCulture);
                        serverSettings.JobAccess = Convert.ToBoolean(databaseReader.GetColumnValue(32), CultureInfo.InvariantCulture);
                        serverSettings.MultipleLogOn = Convert.ToBoolean(databaseReader.GetColumnValue(33), CultureInfo.InvariantCulture);
                        
                        // A NULL SERVER_SETTINGS column leaves ServerEntity unset, which also
                        // skips the PDF profile and QuickApps steps.
                        if (!databaseReader.IsDBNull(34))
                        {
                            // SelectNodes on the document node matches only a root element named
                            // ServerSettingsServerEntity, so the stored XML needs that root. Its
                            // inner XML, without the wrapper element, is what gets deserialized.
                            string xml = DalsaTix.Integration.Common.Xml.XmlHelper.GetXmlDocument(
                                Convert.ToString(databaseReader.GetColumnValue(34), CultureInfo.InvariantCulture), null)
                                .SelectNodes("ServerSettingsServerEntity").Item(0).InnerXml;
                            serverSettings.ServerEntity =
                                (ServerSettingsServerEntity)XmlConverter.ConvertFromXml(xml, typeof(ServerSettingsServerEntity));

                            // UpdateOldPdfGenerationProfile runs only when the whole chain
                            // ServerEntity, CaptureProfiles and PdfGenerationProfiles is non-null,
                            // and it is handed that profiles collection.
                            if(serverSettings.ServerEntity != null && serverSettings.ServerEntity.CaptureProfiles != null &&
                                serverSettings.ServerEntity.CaptureProfiles.PdfGenerationProfiles != null)
                            {
                                UpdateOldPdfGenerationProfile(serverSettings.ServerEntity.CaptureProfiles.PdfGenerationProfiles);
                            }
                        }

                        // The ResourceIdentity only carries the converted id; LastModifiedBy
                        // stores the id string, not the identity object.
                        ResourceIdentity resourceIdentity = new ResourceIdentity();
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(27));
                        serverSettings.LastModifiedBy = resourceIdentity.Id;
                        // Trim removes leading and trailing whitespace, so a space-padded value
                        // such as "SRV01   " becomes "SRV01".
                        serverSettings.ServerName = Convert.ToString(databaseReader.GetColumnValue(35), CultureInfo.InvariantCulture).Trim();

                        // A null result from GetThreadPools leaves ThreadPool unset, while an
                        // empty result gives an empty collection.
                        if (threadPools != null)
                        {
                            serverSettings.ThreadPool = new ThreadPoolCollection();
                            foreach (ThreadPool threadPool in threadPools)
                            {
                                // Pools whose identity id is -1 are left out of the settings; all
                                // others keep GetThreadPools' order.
                                if (threadPool.Identity.Id != -1)
                                {
                                    serverSettings.ThreadPool.Add(threadPool);
                                }
                            }
                        }

                        serverSettings.ScriptSettings.ScriptLanguages = scriptLanguages;

                        // A non-null CEBPM_SETTINGS value is stored as CaptureSettings and is the
                        // only thing that turns on the reporting step after the reader closes.
                        if (!databaseReader.IsDBNull(36))
                        {
                            serverSettings.CaptureSettings = Convert.ToString(databaseReader.GetColumnValue(36), CultureInfo.InvariantCulture);
                            isReportingInitialized = true;
                        }

                        // A NULL federated-authentication column leaves UseFederatedSecurity at
                        // its default value.
                        if (!databaseReader.IsDBNull(37))
                        {
                            serverSettings.UseFederatedSecurity = Convert.ToBoolean(databaseReader.GetColumnValue(37), CultureInfo.InvariantCulture);
                        }
                    }
                }
                // Returning here skips the reporting, monitor and QuickApps lookups, so those run
                // only when a settings row exists. Callers must handle null.
                if (serverSettings == null)
                {
                    return null;
                }
                // Reporting settings are filled only after the reader is disposed, in a separate
                // call, and only when CEBPM_SETTINGS was present.
                if (isReportingInitialized)
                {
                    this.PopulateReportingSettings(serverSettings);
                }
                // MonitorSetting is replaced wholesale by GetMonitorInfo's result, and then its
                // raise-priority time is overwritten on the next line, so that value always comes
                // from the separate timeframe lookup.
                serverSettings.MonitorSetting = this.GetMonitorInfo();
                // The timeframe result goes through an explicit int cast before it is stored as
                // hours.
                serverSettings.MonitorSetting.RaisePriorityTimeInHours = (int)this.GetMonitorRaisePriorityTimeframe();

                // AllowedProcesses is replaced by UpdateProcessInfo's return value, and only when
                // ServerEntity, QuickAppsSettings and AllowedProcesses are all non-null.
                if(serverSettings.ServerEntity != null && serverSettings.ServerEntity.QuickAppsSettings != null && 
                    serverSettings.ServerEntity.QuickAppsSettings.AllowedProcesses != null)
                {
                    serverSettings.ServerEntity.QuickAppsSettings.AllowedProcesses = UpdateProcessInfo(
                        serverSettings.ServerEntity.QuickAppsSettings.AllowedProcesses);
                }
            }

            catch (DbException se)
            {
                // DbException also covers SqlException, so every provider error from the queries
                // and helper calls comes out as the same system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ScriptExecutionError, se);
            }
            return serverSettings;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Required")]
        public SecurityQuestionCollection GetSecurityQuestions()
        {
            SecurityQuestionCollection securityQuestions = new SecurityQuestionCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                string commandText = @"SELECT SECURITY_QUESTION_ID, QUESTION_NUMBER, QUESTION FROM SECURITY_QUESTION";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Each row becomes a new SecurityQuestion; the binary id is converted to its
                    // string form like the other ids in this class.
                    while (databaseReader.Read())
                    {
                        SecurityQuestion securityQuestion = new SecurityQuestion();
                        securityQuestion.SecurityQuestionId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        securityQuestion.QuestionNumber = Convert.ToInt16(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // A NULL QUESTION value arrives as DBNull, and DBNull.ToString gives an
                        // empty string.
                        securityQuestion.Question = databaseReader.GetColumnValue(2).ToString();
                        securityQuestions.Add(securityQuestion);
                    }
                }
            }
            catch (DbException se)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ScriptExecutionError, se);
            }
            return securityQuestions;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToString(System.Int32)",
            Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public WorkerTaskSummaryCollection GetSystemTasks()
        {
            WorkerTaskSummaryCollection workerTaskSummaryCollection = new WorkerTaskSummaryCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                string commandText = @"SELECT ID, NAME, ACTIVE, DUE_DATE_TIME, TAKEN_TIMEOUT_PERIOD_IN_SECS, INTERVAL_PERIOD_IN_SECS, START_DATE_TIME, OP_START_TIME_HOURS, OP_START_TIME_MINS, OP_END_TIME_HOURS, OP_END_TIME_MINS, TASK_TYPE
                               FROM WORKER_TASK WITH (NOLOCK) 
                               WHERE SYSTEM_LEVEL = 1 ";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        WorkerTaskSummary summary = new WorkerTaskSummary();
                        summary.Identity = new WorkerTaskIdentity();
                        summary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        // The stored name is upper-cased with the invariant culture before the
                        // lookup, so "Cleanup" and "CLEANUP" give GetSystemTaskName the same
                        // input.
                        summary.Identity.Name =
                            GetSystemTaskName(Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).ToUpper(CultureInfo.InvariantCulture));
                        summary.Active = Convert.ToBoolean(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        // A NULL due date marks the task as in-memory with no due date; any stored
                        // date sets InMemory to false.
                        if (databaseReader.IsDBNull(3))
                        {
                            summary.DueDateTime = null;
                            summary.InMemory = true;
                        }
                        else
                        {
                            summary.DueDateTime =
                                Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                            summary.InMemory = false;
                        }

                        // Both intervals are stored as whole seconds, for example 300 becomes a
                        // five-minute TimeSpan; NULL in either column fails the conversion.
                        summary.TimeoutInterval =
                            TimeSpan.FromSeconds(Convert.ToInt32(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture));
                        summary.IntervalPeriod =
                            TimeSpan.FromSeconds(Convert.ToInt32(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture));

                        if (!databaseReader.IsDBNull(6))
                        {
                            summary.StartDateTime =
                                Convert.ToDateTime(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }

                        // Only the hours column's NULL is checked; the minutes column beside it is
                        // read whenever the hours column is non-null.
                        if (!databaseReader.IsDBNull(7))
                        {
                            // Going through a string first lets both numeric and text columns
                            // convert, for example "8" and "30" give 8 and 30.
                            int hour = Convert.ToInt32(Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                            int min = Convert.ToInt32(Convert.ToString(databaseReader.GetColumnValue(8), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                            // The time is placed on a constant date, so operating times compare by
                            // hour and minute alone; for example, 8 and 30 give 08:30:00. An hour
                            // outside 0 to 23 or a minute outside 0 to 59 makes the DateTime
                            // constructor throw.
                            summary.OperatingStartTime = new DateTime(2000, 1, 1, hour, min, 0);
                        }
                        if (!databaseReader.IsDBNull(9))
                        {
                            int hour = Convert.ToInt32(Convert.ToString(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                            int min = Convert.ToInt32(Convert.ToString(databaseReader.GetColumnValue(10), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                            summary.OperatingEndTime = new DateTime(2000, 1, 1, hour, min, 0);
                        }
                        // TASK_TYPE is cast to the enum without validation, so an unknown number
                        // is kept as is.
                        summary.TaskType = (WorkerTaskType)Convert.ToInt32(databaseReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        workerTaskSummaryCollection.Add(summary);
                    }
                    // sort by task name
                    var result = (from item in workerTaskSummaryCollection
                                  orderby item.Identity.Name
                                  select item).ToList();

                    // clear summary collection and copy sorted items to collection
                    workerTaskSummaryCollection.Clear();

                    // ToList runs the sort before Clear. Without it, the deferred query would read
                    // the emptied collection and add nothing. OrderBy is stable, so tasks with
                    // equal names keep their read order, and callers keep the same collection
                    // instance.
                    workerTaskSummaryCollection.AddRange(result);
                }
            }
            catch (DbException se)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ScriptExecutionError, se);
            }
            return workerTaskSummaryCollection;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Convert.ToString(System.Int32)",
            Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public FailedNonSystemTasksCollection GetFailedNonSystemTasks()
        {
            FailedNonSystemTasksCollection failedNonSystemTasksCollection = new FailedNonSystemTasksCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString);
                // GROUP BY gives one row per TASK_TYPE, and COUNT(ID) counts only rows whose ID is
                // non-null.
                string sql = @"SELECT TASK_TYPE, COUNT(ID) FROM WORKER_TASK WITH (NOLOCK)
                                    WHERE SYSTEM_LEVEL=0 AND STATUS = @Status GROUP BY TASK_TYPE";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sql);
                // Convert.ToInt16 on the enum uses its underlying number, so the parameter matches
                // the numeric STATUS column.
                databaseAccessor.AddInParameter(databaseCommand, "@Status", DbType.Int16, Convert.ToInt16(WorkerTaskStatus.Failed, CultureInfo.InvariantCulture));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Each grouped row becomes one entry, in whatever order the database returns
                    // the groups, since the query has no ORDER BY.
                    while (databaseReader.Read())
                    {
                        FailedNonSystemTasks failed = new FailedNonSystemTasks();
                        failed.WorkerTaskType = new CoreWorkerTaskType();
                        failed.WorkerTaskType.TaskType = (WorkerTaskType)Convert.ToInt32(
                            databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);

                        // The count is widened to Int64, so any COUNT result fits.
                        failed.Count = Convert.ToInt64(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        failedNonSystemTasksCollection.Add(failed);
                    }
                }
            }
            catch (DbException se)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ScriptExecutionError, se);
            }
            return failedNonSystemTasksCollection;
        }
    }
}
