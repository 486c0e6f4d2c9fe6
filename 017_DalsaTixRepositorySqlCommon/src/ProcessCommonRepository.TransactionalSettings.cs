/*
 * Loads one version of a process's runtime settings from BUSINESS_PROCESS into a ProcessData, in
 * three variants that differ in how the version is chosen, which columns are read and what
 * follow-up lookups run. Each variant first settles processIdentity.Version, writing it back into
 * the caller's object, then runs a single parameterised SELECT through DatabaseAccessor and maps
 * columns by ordinal. A missing row becomes a user exception, and any DbException raised inside
 * the try is wrapped as system error ProcessCommonRepository03. The first two variants then
 * replace the definition id for case-type processes with the associated case's one. Optional steps
 * follow: the skin rules assembly id, the floating roles, or the skin property overrides.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Validations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.VirtualFolders;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Users;
using DalsaTix.Common.Security;


namespace DalsaTix.Repository.SqlCommon
{
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        // Get map's s/o m/o transactional / straight-through settings
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public ProcessData GetMapSTAndTXSettings(ProcessIdentity processIdentity, bool retrieveSkinRulesAssembyId)
        {
            // Validation runs before the try block, so a null identity or an empty Id fails with
            // the validator's own exception rather than being wrapped as a system error.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // Stays null until a row is read; because the no-row branch throws, code after the
            // reader block always sees a populated object.
            ProcessData processInfo = null;

            try
            {
                bool isLatestVersion;
                string verrsionStatus;

                // The caller's Version is always overwritten with the latest released version, so
                // any version passed in is ignored here and the caller's identity object holds the
                // resolved value afterwards.
                processIdentity.Version = GetLatestVersionForProcessOrSkin(processIdentity, ProcessStatusType.Released, false, out isLatestVersion, out verrsionStatus);

                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString);

                // Later ordinals index this list. The last column uses the SQL Server xml value()
                // method to pull the hasdocumentset text out of DESIGN_TIME_SETTINGS, cut to five
                // characters, for example 'true' or 'false'; it is NULL when the element is
                // absent.
                string sql = @"SELECT TRANSACTIONAL, STRAIGHT_THROUGH, ARCHIVE_FINISHED_JOBS, POOLID, DEFINITION_ID, PRIORITY, PROCESS_TYPE, ASSOCIATED_CASE_PROCESS_ID, HAS_FLOATING_ROLES, HAS_MILESTONES, HAS_MILESTONE_ESCALATIONS, HAS_BUDGET_ESCALATIONS, HAS_DURATION_ESCALATIONS, SUPPORTS_SKINNING, PROCESS_NAME, DESIGN_TIME_SETTINGS.value('(/designtimesettings/hasdocumentset)[1]', 'nvarchar(5)') FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";
                DatabaseCommand cmd = dba.GetSqlStringCommand(sql);

                // The string Id is converted to bytes because PROCESS_ID is bound as a binary
                // parameter; Version is bound as a decimal.
                dba.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dba.AddInParameter(cmd, "@Version", DbType.Decimal, processIdentity.Version);

                // The using block disposes the first reader before the same accessor runs the
                // case-definition query below.
                using (DatabaseReader reader = dba.ExecuteReader(cmd))
                {
                    // Only the first matching row is consumed; any further rows for the same id
                    // and version are ignored.
                    if (reader.Read())
                    {
                        processInfo = new ProcessData();

                        // Ordinal 1 is STRAIGHT_THROUGH, 2 is ARCHIVE_FINISHED_JOBS and 3 is
                        // POOLID; only ordinals 4, 7 and 15 get a null check, so the rest are
                        // converted as they come.
                        processInfo.Synchronous = Convert.ToBoolean(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        processInfo.ArchiveFinishedJobs = Convert.ToBoolean(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        processInfo.ThreadPool.Id = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        // DEFINITION_ID is optional; when NULL the property keeps whatever default
                        // ProcessData gives it, and the case lookup below may still fill it.
                        if (!reader.IsDBNull(4))
                        {
                            processInfo.DefinitionId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                        }

                        processInfo.Priority = Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // The numeric PROCESS_TYPE is cast straight to the enum with no range
                        // check, so an unknown number yields an undefined ProcessType value rather
                        // than an error.
                        processInfo.ProcessSummary.ProcessType = (ProcessType)Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        // AssociatedCase is created only for a non-NULL column, so it stays null
                        // otherwise, which the case-definition condition below relies on.
                        if (!reader.IsDBNull(7))
                        {
                            processInfo.AssociatedCase = new CaseIdentity();
                            processInfo.AssociatedCase.CaseId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7));
                        }

                        processInfo.HasFloatingRoles = Convert.ToBoolean(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        processInfo.HasMilestones = Convert.ToBoolean(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        // The three escalation columns, ordinals 10 to 12, populate the
                        // ...Triggers properties.
                        processInfo.HasMilestoneTriggers = Convert.ToBoolean(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        processInfo.HasBudgetTriggers = Convert.ToBoolean(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        processInfo.HasDurationTriggers = Convert.ToBoolean(reader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        processInfo.SupportsSkinning = Convert.ToBoolean(reader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        // Id and Version come from the resolved request identity, not from the
                        // row; only the name is read back from the database.
                        processInfo.Identity.Id = processIdentity.Id;
                        processInfo.Identity.Version = processIdentity.Version;
                        processInfo.Identity.Name = Convert.ToString(reader.GetColumnValue(14), CultureInfo.InvariantCulture);

                        // A NULL xml result turns into an empty string through ToString, leaving
                        // HasDocumentSet at its default; otherwise Convert.ToBoolean accepts
                        // 'true' or 'false' in any case and throws FormatException for other text.
                        if (!string.IsNullOrEmpty(reader.GetColumnValue(15).ToString()))
                        {
                            processInfo.HasDocumentSet = Convert.ToBoolean(reader.GetColumnValue(15), CultureInfo.InvariantCulture);
                        }
                    }
                    else
                    {
                        // A missing row means the latest released version has no BUSINESS_PROCESS
                        // entry, reported as MapVersionNotFoundOutOfRange.
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapVersionNotFoundOutOfRange, null);
                    }
                }

                // For a case-type process the definition id is taken from the associated case
                // process instead of the map's own row; non-case processes or ones without a case
                // id skip this.
                if (processInfo.ProcessSummary.ProcessType == ProcessType.Case && processInfo.AssociatedCase != null && !string.IsNullOrEmpty(processInfo.AssociatedCase.CaseId))
                {
                    // The subquery picks the highest version of the case process regardless of
                    // status; for case versions 1, 2 and 3 the DEFINITION_ID of version 3 is used.
                    sql = @"SELECT DEFINITION_ID FROM BUSINESS_PROCESS WHERE PROCESS_ID = @CaseId AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @CaseId)";
                    cmd = dba.GetSqlStringCommand(sql);

                    dba.AddInParameter(cmd, "@CaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(processInfo.AssociatedCase.CaseId));

                    using (DatabaseReader reader2 = dba.ExecuteReader(cmd))
                    {
                        // If the case has no row or a NULL definition, the value read from the
                        // map's own row is kept.
                        if (reader2.Read() && !reader2.IsDBNull(0))
                        {
                            processInfo.DefinitionId = BinaryConverter.ConvertByteToString((byte[])reader2.GetColumnValue(0));
                        }
                    }
                }

                // Only retrieve skin definition if there is a skin for the map.
                if (processInfo.SupportsSkinning && retrieveSkinRulesAssembyId)
                {
                    // The skin rules lookup is keyed on the process Id alone, so the resolved
                    // version plays no part in it.
                    processInfo.SkinRulesAssemblyId = GetProcessSkinRulesAssemblyId(processIdentity.Id);
                }
            }
            catch (DbException dbExp)
            {
                // Only DbException is wrapped here; other exceptions raised in the try block leave
                // the method unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessCommonRepository03, dbExp);
            }

            return processInfo;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public ProcessData GetMapSTAndTXSettingsUsingVersion(ProcessIdentity processIdentity, bool retrieveSkinRulesAssembyId, bool retrieveFloatingRoles = false)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            ProcessData processInfo = null;

            try
            {
                // A version of zero or below means use the latest released one, for example 0 or
                // -1 resolves through GetLatestMapVersion, while a positive version is used as
                // given; either way the caller's identity ends up holding the version that was
                // queried.
                if (processIdentity.Version <= 0)
                {
                    ProcessVersion maxVersion = GetLatestMapVersion(processIdentity, ProcessStatusType.Released, false);
                    processIdentity.Version = maxVersion.LatestVersion;
                }

                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString);

                // The column order differs from GetMapSTAndTXSettings: PRIORITY is 4,
                // DEFINITION_ID 5, PROCESS_TYPE 11 and ASSOCIATED_CASE_PROCESS_ID 12, with
                // ARCHIVE_TO_PI at 15. The row also has to be inside its validity window, where a
                // NULL VALID_FROM or VALID_TO leaves that side open.
                string sql = @"SELECT TRANSACTIONAL, STRAIGHT_THROUGH, ARCHIVE_FINISHED_JOBS, POOLID, PRIORITY, DEFINITION_ID, HAS_FLOATING_ROLES, HAS_MILESTONES, HAS_MILESTONE_ESCALATIONS, HAS_BUDGET_ESCALATIONS, HAS_DURATION_ESCALATIONS, PROCESS_TYPE, ASSOCIATED_CASE_PROCESS_ID, SUPPORTS_SKINNING, PROCESS_NAME, ARCHIVE_TO_PI FROM BUSINESS_PROCESS " +
                           " WHERE PROCESS_ID = @ProcessId AND VERSION = @Version" +
                           " AND (VALID_FROM <= @ValidFromDate OR VALID_FROM IS NULL) AND (VALID_TO >= @ValidToDate OR VALID_TO IS NULL)";

                DatabaseCommand cmd = dba.GetSqlStringCommand(sql);

                dba.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dba.AddInParameter(cmd, "@Version", DbType.Decimal, processIdentity.Version);
                // Both bounds use local DateTime.Now, read separately for each parameter, so the
                // window test is against the server call's current local time.
                dba.AddInParameter(cmd, "@ValidFromDate", DbType.DateTime, DateTime.Now);
                dba.AddInParameter(cmd, "@ValidToDate", DbType.DateTime, DateTime.Now);

                using (DatabaseReader reader = dba.ExecuteReader(cmd))
                {
                    if (reader.Read())
                    {
                        processInfo = new ProcessData();

                        processInfo.Synchronous = Convert.ToBoolean(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        processInfo.ArchiveFinishedJobs = Convert.ToBoolean(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        processInfo.ThreadPool.Id = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                        // Ordinal 5 is DEFINITION_ID in this query; it is optional and may be
                        // replaced by the case lookup further down.
                        if (!reader.IsDBNull(5))
                        {
                            processInfo.DefinitionId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                        }

                        processInfo.Priority = Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        processInfo.ProcessSummary.ProcessType = (ProcessType)Convert.ToInt16(reader.GetColumnValue(11), CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(12))
                        {
                            processInfo.AssociatedCase = new CaseIdentity();
                            processInfo.AssociatedCase.CaseId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(12));
                        }

                        // Floating roles are read from ordinal 6 here; the flag also gates the
                        // optional role lookup near the end.
                        processInfo.HasFloatingRoles = Convert.ToBoolean(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        processInfo.HasMilestones = Convert.ToBoolean(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        processInfo.HasMilestoneTriggers = Convert.ToBoolean(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        processInfo.HasBudgetTriggers = Convert.ToBoolean(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        processInfo.HasDurationTriggers = Convert.ToBoolean(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        processInfo.SupportsSkinning = Convert.ToBoolean(reader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        processInfo.Identity.Id = processIdentity.Id;
                        processInfo.Identity.Version = processIdentity.Version;
                        processInfo.Identity.Name = Convert.ToString(reader.GetColumnValue(14), CultureInfo.InvariantCulture);

                        // ARCHIVE_TO_PI maps to IncludeInAnalytics: zero gives false and any other
                        // value gives true, so 1 or 2 both enable it; a NULL would make
                        // Convert.ToInt16 throw.
                        if (Convert.ToInt16(reader.GetColumnValue(15), CultureInfo.InvariantCulture) == 0)
                        {
                            processInfo.IncludeInAnalytics = false;
                        }
                        else
                        {
                            processInfo.IncludeInAnalytics = true;
                        }
                    }
                    else
                    {
                        // No row means either the version does not exist or today falls outside
                        // its validity window; both cases give MapVersionNotValid.
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapVersionNotValid, null);
                    }
                }

                // Same case-definition override as in GetMapSTAndTXSettings: the highest version
                // of the associated case process supplies DEFINITION_ID when it has a non-NULL
                // one.
                if (processInfo.ProcessSummary.ProcessType == ProcessType.Case && processInfo.AssociatedCase != null && !string.IsNullOrEmpty(processInfo.AssociatedCase.CaseId))
                {
                    sql = @"SELECT DEFINITION_ID FROM BUSINESS_PROCESS WHERE PROCESS_ID = @CaseId AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @CaseId)";
                    cmd = dba.GetSqlStringCommand(sql);

                    dba.AddInParameter(cmd, "@CaseId", DbType.Binary, BinaryConverter.ConvertStringToByte(processInfo.AssociatedCase.CaseId));

                    using (DatabaseReader reader2 = dba.ExecuteReader(cmd))
                    {
                        if (reader2.Read() && !reader2.IsDBNull(0))
                        {
                            processInfo.DefinitionId = BinaryConverter.ConvertByteToString((byte[])reader2.GetColumnValue(0));
                        }
                    }
                }

                // Only retrieve skin definition if there is a skin for the map.
                if (processInfo.SupportsSkinning && retrieveSkinRulesAssembyId)
                {
                    processInfo.SkinRulesAssemblyId = GetProcessSkinRulesAssemblyId(processIdentity.Id);
                }

                // Roles are loaded only when the caller asks for them and the row says the map has
                // floating roles; the lookup uses the process Id with the Released status and an
                // empty string argument, not the queried version.
                if (retrieveFloatingRoles && processInfo.HasFloatingRoles)
                {
                    processInfo.Roles = GetRolesForMap(processIdentity.Id, (int)ProcessStatusType.Released, false, string.Empty);
                }
            }
            catch (DbException dbExp)
            {
                // As above, only database failures are converted; user exceptions such as
                // MapVersionNotValid pass through as thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessCommonRepository03, dbExp);
            }

            return processInfo;
        }

        // Get map's s/o m/o transactional / straight-through settings and duration
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public ProcessData GetMapSTTXSettingsAndDuration(ProcessIdentity processIdentity, string skinId, bool useSpecificVersion)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            ProcessData processData = null;

            try
            {
                // Initialised because the call that assigns them through out parameters only runs
                // when no specific version is requested.
                bool isLatestVersion = false;
                string verrsionStatus = string.Empty;

                // With useSpecificVersion true the caller's Version is queried exactly as given,
                // including zero, and no latest-version lookup happens.
                if (!useSpecificVersion)
                {
                    // Get specified process version or latest given the status
                    processIdentity.Version = GetLatestVersionForProcessOrSkin(processIdentity, ProcessStatusType.Released, false, out isLatestVersion, out verrsionStatus);
                }

                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString);

                // Ordinals: 4 to 6 are the target duration and the status 2 and 3 thresholds in
                // seconds, 7 and 16 are the dynamic variable ids, 20 the folder structure, 21 and
                // 22 the status 4 and 5 thresholds, 23 design-time XML, 24 category, 25 definition
                // and 26 the settings XML. Case and skinning columns are not selected, so no
                // case-definition lookup follows.
                string sql = @"SELECT TRANSACTIONAL, STRAIGHT_THROUGH, ARCHIVE_FINISHED_JOBS, POOLID, TARGET_DURATION_IN_SECONDS, 
                              SLA_STATUS2_THRES_IN_SECS, SLA_STATUS3_THRES_IN_SECS, FINISH_TIME_VARID, PRIORITY, STATUS, HAS_FLOATING_ROLES, HAS_MILESTONES, HAS_MILESTONE_ESCALATIONS, HAS_BUDGET_ESCALATIONS, HAS_DURATION_ESCALATIONS, BUDGET, DYNAMIC_BUDGET, PROCESS_TYPE, PROCESS_NAME, EXPECTED_COST, 
                              FOLDER_STRUCTURE, SLA_STATUS4_THRES_IN_SECS, SLA_STATUS5_THRES_IN_SECS, DESIGN_TIME_SETTINGS, CATEGORY_ID, DEFINITION_ID, SETTINGS_XML
                              FROM BUSINESS_PROCESS " +
                               " WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";

                DatabaseCommand cmd = dba.GetSqlStringCommand(sql);

                dba.AddInParameter(cmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dba.AddInParameter(cmd, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader reader = dba.ExecuteReader(cmd))
                {
                    if (reader.Read())
                    {
                        processData = new ProcessData();

                        // CurrentVersion records the version actually queried, which is the
                        // resolved latest one unless a specific version was requested.
                        processData.CurrentVersion = processIdentity.Version;
                        processData.Synchronous = Convert.ToBoolean(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        processData.ArchiveFinishedJobs = Convert.ToBoolean(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        processData.ThreadPool.Id = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        // Durations are built from whole seconds read as Int32; a value outside
                        // that range makes Convert throw OverflowException.
                        processData.ExpectedDuration = new Duration(Convert.ToInt32(reader.GetColumnValue(4), CultureInfo.InvariantCulture));
                        processData.Rag.SlaStatus2Threshold = new Duration(Convert.ToInt32(reader.GetColumnValue(5), CultureInfo.InvariantCulture));
                        processData.Rag.SlaStatus3Threshold = new Duration(Convert.ToInt32(reader.GetColumnValue(6), CultureInfo.InvariantCulture));

                        // A non-NULL FINISH_TIME_VARID attaches a dynamic variable to the expected
                        // duration, with the id trimmed of surrounding whitespace.
                        if (!reader.IsDBNull(7))
                        {
                            processData.ExpectedDuration.DynamicVariable = new VariableIdentity();
                            processData.ExpectedDuration.DynamicVariable.Id = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        }

                        processData.Priority = Convert.ToInt16(reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                        processData.Status = (ProcessStatusType)Convert.ToInt16(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        processData.HasFloatingRoles = Convert.ToBoolean(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        processData.HasMilestones = Convert.ToBoolean(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        processData.HasMilestoneTriggers = Convert.ToBoolean(reader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        processData.HasBudgetTriggers = Convert.ToBoolean(reader.GetColumnValue(13), CultureInfo.InvariantCulture);
                        processData.HasDurationTriggers = Convert.ToBoolean(reader.GetColumnValue(14), CultureInfo.InvariantCulture);
                        // BUDGET is the fixed value; a non-NULL DYNAMIC_BUDGET at ordinal 16 adds
                        // a variable reference to the same Budget object.
                        processData.Budget.Value = Convert.ToDouble(reader.GetColumnValue(15), CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(16))
                        {
                            processData.Budget.DynamicVariable = new VariableIdentity();
                            processData.Budget.DynamicVariable.Id = Convert.ToString(reader.GetColumnValue(16), CultureInfo.InvariantCulture).Trim();
                        }

                        processData.ProcessSummary.ProcessType = (ProcessType)Convert.ToInt16(reader.GetColumnValue(17), CultureInfo.InvariantCulture);
                        // Unlike the other two methods, the name is trimmed; it may later be
                        // replaced by the skin's process name.
                        processData.Identity.Name = Convert.ToString(reader.GetColumnValue(18), CultureInfo.InvariantCulture).Trim();
                        processData.ExpectedCost = Convert.ToDouble(reader.GetColumnValue(19), CultureInfo.InvariantCulture);

                        // A VirtualFolder is created only when FOLDER_STRUCTURE is present, so the
                        // property stays unset for a NULL column.
                        if (!reader.IsDBNull(20))
                        {
                            processData.VirtualFolder = new VirtualFolder();
                            processData.VirtualFolder.VirtualFolders = Convert.ToString(reader.GetColumnValue(20), CultureInfo.InvariantCulture).Trim();
                        }
                        
                        processData.Rag.SlaStatus4Threshold = new Duration(Convert.ToInt32(reader.GetColumnValue(21), CultureInfo.InvariantCulture));
                        processData.Rag.SlaStatus5Threshold = new Duration(Convert.ToInt32(reader.GetColumnValue(22), CultureInfo.InvariantCulture));                        
                        
                        if (!reader.IsDBNull(23))
                        {
                            processData.DesignTimeSettingsXml = Convert.ToString(reader.GetColumnValue(23), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!reader.IsDBNull(24))
                        {
                            processData.Category = new CategoryIdentity();
                            processData.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(24));
                        }                        

                        // Copy work queue definition to process summary
                        if (!reader.IsDBNull(25))
                        {
                            // The definition id is also exposed as the summary's work queue
                            // definition, so both carry the same id string.
                            processData.DefinitionId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(25));

                            processData.ProcessSummary.WorkQueueDefinition = new WorkQueueDefinitionIdentity();
                            processData.ProcessSummary.WorkQueueDefinition.Id = processData.DefinitionId;
                        }

                        if (!reader.IsDBNull(26))
                        {
                            string settingXml = Convert.ToString(reader.GetColumnValue(26), CultureInfo.InvariantCulture);
                            // The settings XML is deserialised through XmlConverter and cast to
                            // BusinessProcessSettings; a mismatched result type makes the cast
                            // throw InvalidCastException.
                            processData.Settings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(settingXml, typeof(BusinessProcessSettings));
                        }
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MapVersionNotFoundOutOfRange, null);
                    }
                }

                // Retrieve skin for map
                SkinPropertyData skinPropertyData = GetSkinPropertyData(skinId);

                // Override data if skin data exists
                if (processData != null && skinPropertyData != null && !string.IsNullOrEmpty(skinPropertyData.ProcessName))
                {
                    processData.Identity.Name = skinPropertyData.ProcessName;

                    if (skinPropertyData.SkinPropertyDataEntity != null)
                    {
                        // Get overridden properties
                        skinPropertyData.SkinPropertyDataEntity.GetOverriddenProcessProperties(processData);
                    }
                }

                // Copy values to process summary object
                if (processData != null)
                {
                    // The summary copy happens after the skin overrides, so the summary carries
                    // the overridden budget, duration and status thresholds rather than the raw
                    // database values.
                    processData.ProcessSummary.Budget = processData.Budget;
                    processData.ProcessSummary.ExpectedDuration = processData.ExpectedDuration;
                    processData.ProcessSummary.Rag = processData.Rag;
                }
            }
            catch (DbException dbExp)
            {
                // Database failures from the main query or the skin lookup are wrapped as
                // ProcessCommonRepository03; the no-row user exception passes through.
                throw ExceptionHandler.CreateSystemException(ErrorCode.ProcessCommonRepository03, dbExp);
            }

            return processData;
        }
    }
}
