/*
 * Writes a process definition and its escalation rows into the main database, and answers lookups
 * for skin names and process roles. AddProcessDetails first adjusts the incoming ProcessData: it
 * falls back to a fixed category, refreshes the trigger flags, fills in a missing creation date
 * and rebuilds the design-time XML. It then binds one parameterized INSERT into BUSINESS_PROCESS,
 * leaving groups of columns to the SetParametersFor... helpers. AddProcessTriggers writes one
 * BP_ESCALATIONS row per trigger under the same process id and version. DoesSkinNameExists and
 * IsValidRoleIDorRoleName only read, and UpdateLatestVersionSkinSettings clears the lock on the
 * newest skin version. Each method builds its own DatabaseAccessor on MainDBConnectionString and
 * most rethrow DbException through ExceptionHandler as error-coded exceptions.
 */
#region Using directives

using System;
using System.Data.Common;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
using System.Data;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This is a common Process Repository class. Containing common sql generation for all sql versions.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Inserts one BUSINESS_PROCESS row for processData. It also writes back into the caller's
        /// object: Category.Id, CreationDate, DesignTimeSettingsXml and the capture classification
        /// group version may all change, so the object afterwards matches what was stored.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Need to refactor")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid excessive complexity", Scope = "class", Justification = "No need to avoid excessive complexity")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to allow build")]
        private void AddProcessDetails(ProcessData processData)
        {
            // Rejects a null argument before any repository or database call is made.
            ArgumentValidator.ValidateForNotNull("processData", processData);

            // Only DbException is caught and translated below; any other exception from the
            // helpers or the converters propagates unchanged.
            try
            {
                // A category id that is not the fixed fallback id and that the category repository
                // reports as missing is replaced by the fallback. The fallback itself is never
                // looked up, which saves a repository call for the common case.
                if ((processData.Category.Id != "201F370CA5164F76ADDD8EEEFF666AF7") && !RepositoryFactory.CreateCategoryRepository().CheckCategoryIdExists(processData.Category.Id))
                {
                    // This assignment changes the caller's ProcessData, so the object keeps the
                    // fallback category after the save.
                    processData.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                }

                // Runs before the HasMilestoneTriggers, HasBudgetTriggers and HasDurationTriggers
                // properties are read further down, so the HAS_..._ESCALATIONS columns use the
                // refreshed values.
                processData.UpdateHasTriggerFlags();

                // The column list and the VALUES list below are matched by position, not by name.
                // Adding or moving a column needs the same change in both. The embedded tabs and
                // line breaks are only whitespace to SQL.
                string sql = " INSERT INTO BUSINESS_PROCESS " +
                                    "(PROCESS_ID, PROCESS_NAME, CREATION_DATE, CREATOR, LAST_MODIFY_RESOURCE, " +
                                    "TARGET_DURATION_IN_SECONDS, DESCRIPTION, HELP_TEXT,	" +
                                    "VERSION, CHANGE_DATE, CATEGORY_ID, SERVER_ID,\r\n" +
                                    "\t\t\t\t\t\t\t\t    STATUS,\tEXPECTED_COST, PRIORITY, \r\n" +
                                    "\t\t\t\t\t\t\t\t    TRANSACTIONAL, ALLOCATION_ALGORITHM, ARCHIVE_FINISHED_JOBS,\r\n" +
                                    "\t\t\t\t\t\t\t\t    STRAIGHT_THROUGH, POOLID, FINISH_TIME_VARID, SEND_EMAIL, EMAIL_TO,\r\n" +
                                    "\t\t\t \t\t\t\t\t    EMAIL_SUBJECT_VAR_ID, EMAIL_CONTENT_VAR_ID,\tEMAIL_URL_VAR_ID,\r\n" +
                                    "\t\t\t\t\t\t\t\t    USE_ASSOC_FILE, EMAIL_SUBJECT_TEXT,\tEMAIL_CONTENT_TEXT,\t\r\n" +
                                    "\t\t\t\t\t\t\t\t    EMAIL_URL_TEXT,\tDEFINITION_ID, STORE_VARIABLE_HISTORY, " +
                                    "DESIGN_TIME_SETTINGS, LATEST_VERSION,\r\n" +
                                    "\t\t\t\t\t\t\t\t    DYNAMIC_BUDGET, BUDGET, MILESTONE, MILESTONE_SCOPE, \r\n" +
                                    "\t\t\t\t\t\t\t\t    PROCESS_TYPE, ASSOCIATED_CASE_PROCESS_ID, HAS_FLOATING_ROLES, HAS_MILESTONES,\r\n" +
                                    "\t\t\t\t\t\t\t\t    PREFIX_VARIABLE_NAME, HAS_MILESTONE_ESCALATIONS, HAS_BUDGET_ESCALATIONS, " +
                                    "HAS_DURATION_ESCALATIONS, COMPLETION_EVENT_MAP_ID, ACTION_WHEN_CASE_COMPLETES, " +
                                    "FOLDER_STRUCTURE, LOCKED_BY, " +
                                    "ARCHIVE_TO_PI, FORM_SECTIONS, FORM, VALID_FROM,VALID_TO, SUPPORTS_SKINNING,\r\n" +
                                    "SLA_STATUS2_THRES_IN_SECS, SLA_STATUS3_THRES_IN_SECS, " +
                                    "SLA_STATUS4_THRES_IN_SECS, SLA_STATUS5_THRES_IN_SECS, PROCESS_OWNER_ID, SETTINGS_XML, CAPTURE_ENABLED, " +
                                    "HAS_DOCUMENT_CONTAINER, CNJ_FORM_ID, IS_CAPTURE_PROCESS, REPORTING_TAG_ID, COMMENTS, CNJ_FORM_NAME)";

                // Some placeholder names differ from their columns: @RecordHistory fills
                // ARCHIVE_FINISHED_JOBS, @StraightThrough STRAIGHT_THROUGH, @ArchivePI
                // ARCHIVE_TO_PI, and @RAGAmber/@RAGRed fill SLA_STATUS2/3. The last value and the
                // closing parenthesis are appended by the branch that follows.
                sql += " VALUES " +
                        "(@ProcessId, @ProcessName, @CreationDate, @Creator, @LastModifyResource, " +
                        "@TargetDurationInSecs, @Desc, @Help, " +
                        "@Version, @ChangeDate, @CategoryId, @ServerId,\r\n" +
                        "\t\t\t\t\t\t@Status, @ExpectedCost, @Priority,\r\n" +
                        "\t\t\t\t\t\t@Transactional, @AllocAlgorithm, @RecordHistory,\r\n" +
                        "\t\t\t\t\t\t@StraightThrough, @PoolId, @FinishTimeVarId, @SendEMail, @EMailTo, " +
                        "\t\t\t\t\t\t\r\n\t\t\t\t\t\t@EMailSubjectVarId, @EMailContentVarId, @EMailURLVarId,\r\n" +
                        "\t\t\t\t\t\t@UseAssocFile, @EMailSubjectText, @EMailContentText,\r\n" +
                        "\t\t\t\t\t\t@EMailURLText, @DefinitionId, @StoreVariableHistory,\r\n" +
                        "\t\t\t\t\t\t@DesignTimeSettings, @LatestVersion,\r\n" +
                        "\t\t\t\t\t\t@DynamicBudget, @Budget, @Milestone, @MilestoneScope,\r\n" +
                        "\t\t\t\t\t\t@ProcessType, @AssociatedCaseProcessID, @HasFloatingRoles, @HasMilestones,\r\n" +
                        "\t\t\t\t\t\t@PrefixVariableName, @HasMilestoneEsc, @HasBudgetEsc, " +
                        "@HasDurationEsc, @CompletionEventMapID, @CaseCompleteAction, " +
                        "@VirtualFolderStructure, @LockedBy, " +
                        "@ArchivePI, @FormSections, @Form, @ValidFrom, " +
                        "@ValidTo, @SupportSkins, " +
                        "@RAGAmber, @RAGRed, @Threshold4, @Threshold5, @OwnerId, @SettingsXml, @CaptureEnabled, @HasDocumentContainer, @CnjFormId, @IsCaptureProcess, @ReportingTagId, @Comments";
                // When the form name equals the localized UNSPECIFIED string, the name is copied
                // from the previous version's row instead of taken from a parameter. For example,
                // saving version 3 reads CNJ_FORM_NAME from version 2, and if that row does not
                // exist the scalar subquery yields NULL.
                if (processData.CnjFormIdentity != null && processData.CnjFormIdentity.Name == Agility.Common.Strings.GetString(Agility.Common.StringName.UNSPECIFIED))
                {
                    sql += ", (SELECT CNJ_FORM_NAME FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version-1))";
                }
                else
                {
                    // In every other case, including a null CnjFormIdentity, the value comes from
                    // @CnjFormName, which is bound near the end of the method.
                    sql += ", @CnjFormName)";
                }




                // The accessor and the command are local to this call and are shared with the
                // SetParametersFor... helpers, which add their own parameters to the same command.
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);

                DatabaseCommand command = accessor.GetSqlStringCommand(sql);

                // Identifier strings are stored as binary columns through BinaryConverter, and the
                // same conversion is used for every id parameter in this file.
                accessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                accessor.AddInParameter(command, "@ProcessName", DbType.String, processData.Identity.Name);

                // DateTime.MinValue is treated as "not set". It is replaced with the local current
                // time and written back to processData.
                if (processData.CreationDate == DateTime.MinValue)
                {
                    processData.CreationDate = DateTime.Now;
                }

                accessor.AddInParameter(command, "@CreationDate", DbType.DateTime, processData.CreationDate);

                accessor.AddInParameter(command, "@Creator", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Author.Id));
                accessor.AddInParameter(command, "@LastModifyResource", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.LastModifiedBy.Id));
                // The expected duration is stored as a whole number of seconds in
                // TARGET_DURATION_IN_SECONDS.
                accessor.AddInParameter(command, "@TargetDurationInSecs", DbType.Int32, Duration.ConvertIntoSeconds(processData.ExpectedDuration));

                // Both null and empty descriptions are stored as NULL rather than as an empty
                // string. HelpText below follows the same rule.
                if (!string.IsNullOrEmpty(processData.Description))
                {
                    accessor.AddInParameter(command, "@Desc", DbType.String, processData.Description);
                }
                else
                {
                    accessor.AddInParameter(command, "@Desc", DbType.String, DBNull.Value);
                }

                if (!string.IsNullOrEmpty(processData.HelpText))
                {
                    accessor.AddInParameter(command, "@Help", DbType.String, processData.HelpText);
                }
                else
                {
                    accessor.AddInParameter(command, "@Help", DbType.String, DBNull.Value);
                }

                // Version is bound as a double. The "@Version-1" subquery above does its
                // arithmetic on this value.
                accessor.AddInParameter(command, "@Version", DbType.Double, processData.Identity.Version);
                accessor.AddInParameter(command, "@ChangeDate", DbType.DateTime, processData.LastModifiedOn);
                accessor.AddInParameter(command, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Category.Id));
                accessor.AddInParameter(command, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.ServerId));
                // Status and ProcessType enums are cast to short to match the Int16 columns.
                accessor.AddInParameter(command, "@Status", DbType.Int16, (short)processData.Status);
                accessor.AddInParameter(command, "@ExpectedCost", DbType.Double, processData.ExpectedCost);
                accessor.AddInParameter(command, "@Priority", DbType.Int16, processData.Priority);

                // Every boolean in this method is stored as Int16 1 or 0 rather than as a bit
                // type.
                if (processData.Transactional)
                {
                    accessor.AddInParameter(command, "@Transactional", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@Transactional", DbType.Int16, 0);
                }

                accessor.AddInParameter(command, "@AllocAlgorithm", DbType.Int16, processData.AllocationAlgorithm);

                // RecordHistory is written to ARCHIVE_FINISHED_JOBS through the @RecordHistory
                // placeholder.
                if (processData.RecordHistory)
                {
                    accessor.AddInParameter(command, "@RecordHistory", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@RecordHistory", DbType.Int16, 0);
                }

                // Synchronous is written to the STRAIGHT_THROUGH column.
                if (processData.Synchronous)
                {
                    accessor.AddInParameter(command, "@StraightThrough", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@StraightThrough", DbType.Int16, 0);
                }

                accessor.AddInParameter(command, "@PoolId", DbType.Int16, processData.ThreadPool.Id);

                // The dynamic finish-time variable is stored by its string id. A missing variable
                // or an empty id gives NULL.
                if (processData.ExpectedDuration.DynamicVariable != null &&
                    !string.IsNullOrEmpty(processData.ExpectedDuration.DynamicVariable.Id))
                {
                    accessor.AddInParameter(command, "@FinishTimeVarId", DbType.String, processData.ExpectedDuration.DynamicVariable.Id);
                }
                else
                {
                    accessor.AddInParameter(command, "@FinishTimeVarId", DbType.String, DBNull.Value);
                }

                // The placeholders in the statement that this method does not bind itself are left
                // to these helper calls. These include the e-mail, @DefinitionId, milestone,
                // completion, folder and RAG ones.
                SetParametersForProcessActivityNotification(accessor, command, processData.ActivityNotification);
                SetParametersForProcessWorkQueueDefinition(accessor, command, processData.WorkQueueDefinition.Identity);

                if (processData.TrackVariableChanges)
                {
                    accessor.AddInParameter(command, "@StoreVariableHistory", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@StoreVariableHistory", DbType.Int16, 0);
                }

                // The design-time settings are serialized again on every save and stored on
                // processData before binding, so the object and the row hold the same XML.
                processData.DesignTimeSettingsXml = processData.GetDesignTimeSettingsAsXml();

                accessor.AddInParameter(command, "@DesignTimeSettings", DbType.String, processData.DesignTimeSettingsXml);

                // Only an import can store a non-latest row. For example, importing version 2
                // while it is not the highest version stores 0, and every ordinary save stores 1.
                // This statement does not touch LATEST_VERSION on existing rows.
                if (processData.IsBeingImportedFromExtendedProcessDefinitionLanguage)
                {
                    if (!processData.IsHighestVersion)
                    {
                        accessor.AddInParameter(command, "@LatestVersion", DbType.Int16, 0);
                    }
                    else
                    {
                        accessor.AddInParameter(command, "@LatestVersion", DbType.Int16, 1);
                    }
                }
                else
                {
                    accessor.AddInParameter(command, "@LatestVersion", DbType.Int16, 1);
                }

                // Only a null variable id leads to NULL here, so an empty id is stored as an empty
                // string. The finish-time variable above uses IsNullOrEmpty instead.
                if (processData.Budget.DynamicVariable != null && processData.Budget.DynamicVariable.Id != null)
                {
                    accessor.AddInParameter(command, "@DynamicBudget", DbType.String, processData.Budget.DynamicVariable.Id);
                }
                else
                {
                    accessor.AddInParameter(command, "@DynamicBudget", DbType.String, DBNull.Value);
                }

                accessor.AddInParameter(command, "@Budget", DbType.Double, processData.Budget.Value);
                // The helper supplies @Milestone and @MilestoneScope from the expected-duration
                // milestone.
                SetParametersForProcessExpectedDurationMilestone(accessor, command, processData.ExpectedDuration.Milestone);

                accessor.AddInParameter(command, "@ProcessType", DbType.Int16, (short)processData.ProcessSummary.ProcessType);

                if (processData.AssociatedCase != null && !string.IsNullOrEmpty(processData.AssociatedCase.CaseId))
                {
                    accessor.AddInParameter(command, "@AssociatedCaseProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.AssociatedCase.CaseId));
                }
                else
                {
                    accessor.AddInParameter(command, "@AssociatedCaseProcessID", DbType.Binary, DBNull.Value);
                }

                // The floating-roles and milestones flags come only from whether the collections
                // have any entries, e.g. three roles gives 1 and none gives 0.
                if (processData.Roles.Count > 0)
                {
                    accessor.AddInParameter(command, "@HasFloatingRoles", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@HasFloatingRoles", DbType.Int16, 0);
                }

                if (processData.Milestones.Count > 0)
                {
                    accessor.AddInParameter(command, "@HasMilestones", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@HasMilestones", DbType.Int16, 0);
                }

                if (processData.UseVariablePrefix)
                {
                    accessor.AddInParameter(command, "@PrefixVariableName", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@PrefixVariableName", DbType.Int16, 0);
                }

                if (processData.HasMilestoneTriggers)
                {
                    accessor.AddInParameter(command, "@HasMilestoneEsc", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@HasMilestoneEsc", DbType.Int16, 0);
                }

                if (processData.HasBudgetTriggers)
                {
                    accessor.AddInParameter(command, "@HasBudgetEsc", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@HasBudgetEsc", DbType.Int16, 0);
                }

                if (processData.HasDurationTriggers)
                {
                    accessor.AddInParameter(command, "@HasDurationEsc", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@HasDurationEsc", DbType.Int16, 0);
                }

                // Standard and MultiEntry processes fill the completion placeholders from
                // JobCompletionProcess. Every other process type uses CaseCompletion.
                if (processData.ProcessSummary.ProcessType == ProcessType.Standard || processData.ProcessSummary.ProcessType == ProcessType.MultiEntry)
                {
                    SetParametersForProcessJobCompletion(accessor, command, processData.JobCompletionProcess);
                }
                else
                {
                    SetParametersForProcessCaseCompletion(accessor, command, processData.CaseCompletion);
                }

                // The helper supplies @VirtualFolderStructure from the virtual folder.
                SetParametersForProcessVirtualFolder(accessor, command, processData.VirtualFolder);

                // An unlocked process stores NULL in LOCKED_BY. A locked one stores the locker's
                // id in binary form.
                if (processData.LockedBy != null)
                {
                    accessor.AddInParameter(command, "@LockedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.LockedBy.Id));
                }
                else
                {
                    accessor.AddInParameter(command, "@LockedBy", DbType.Binary, DBNull.Value);
                }

                // UpdateProcessIntelligence is stored in the ARCHIVE_TO_PI column.
                if (processData.UpdateProcessIntelligence)
                {
                    accessor.AddInParameter(command, "@ArchivePI", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@ArchivePI", DbType.Int16, 0);
                }

                // FORM_SECTIONS and FORM are always inserted as NULL by this method.
                accessor.AddInParameter(command, "@FormSections", DbType.String, DBNull.Value);
                accessor.AddInParameter(command, "@Form", DbType.String, DBNull.Value);

                // The nullable dates are passed as they are when set and as DBNull when empty.
                // ValidTo below follows the same pattern.
                if (processData.ValidFrom.HasValue)
                {
                    accessor.AddInParameter(command, "@ValidFrom", DbType.DateTime, processData.ValidFrom);
                }
                else
                {
                    accessor.AddInParameter(command, "@ValidFrom", DbType.DateTime, DBNull.Value);
                }

                if (processData.ValidTo.HasValue)
                {
                    accessor.AddInParameter(command, "@ValidTo", DbType.DateTime, processData.ValidTo);
                }
                else
                {
                    accessor.AddInParameter(command, "@ValidTo", DbType.DateTime, DBNull.Value);
                }

                if (processData.SupportsSkinning)
                {
                    accessor.AddInParameter(command, "@SupportSkins", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@SupportSkins", DbType.Int16, 0);
                }

                // The helper supplies @RAGAmber, @RAGRed, @Threshold4 and @Threshold5, which fill
                // SLA_STATUS2 to SLA_STATUS5_THRES_IN_SECS.
                SetParametersForProcessRagStatus(accessor, command, processData.Rag);

                // A null or empty owner id gives NULL.
                if (!string.IsNullOrEmpty(processData.ProcessSummary.OwnerId))
                {
                    accessor.AddInParameter(command, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.ProcessSummary.OwnerId));
                }
                else
                {
                    accessor.AddInParameter(command, "@OwnerId", DbType.Binary, DBNull.Value);
                }
                // The settings object is stored as XML. Null settings give NULL.
                if (processData.Settings != null)
                {

                    // Before serializing, the classification group's Version is forced to 0. This
                    // changes the caller's Settings object, so the stored XML always carries
                    // version 0 for that group.
                    if (processData.Settings.CaptureProcessSettings != null && processData.Settings.CaptureProcessSettings.ClassificationGroup != null)
                    {
                        processData.Settings.CaptureProcessSettings.ClassificationGroup.Version = 0;
                    }
                    accessor.AddInParameter(command, "@SettingsXml", DbType.Xml, XmlConverter.ConvertToXml(processData.Settings));
                }
                else
                {
                    accessor.AddInParameter(command, "@SettingsXml", DbType.Xml, DBNull.Value);
                }

                if (processData.CaptureEnabled)
                {
                    accessor.AddInParameter(command, "@CaptureEnabled", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@CaptureEnabled", DbType.Int16, 0);
                }

                if (processData.IsCaptureProcess)
                {
                    accessor.AddInParameter(command, "@IsCaptureProcess", DbType.Int16, 1);
                }
                else
                {
                    accessor.AddInParameter(command, "@IsCaptureProcess", DbType.Int16, 0);
                }

                // The reporting tag string is treated as an id and stored in binary form in
                // REPORTING_TAG_ID. An empty tag gives NULL.
                if (!string.IsNullOrEmpty(processData.ReportingTag))
                {
                    accessor.AddInParameter(command, "@ReportingTagId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.ReportingTag));
                }
                else
                {
                    accessor.AddInParameter(command, "@ReportingTagId", DbType.Binary, DBNull.Value);
                }

                // A null identity, or an id that is empty or only whitespace, gives a NULL
                // CNJ_FORM_ID.
                if (processData.CnjFormIdentity != null && !string.IsNullOrWhiteSpace(processData.CnjFormIdentity.Id))
                {
                    accessor.AddInParameter(command, "@CnjFormId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.CnjFormIdentity.Id));
                }
                else
                {
                    accessor.AddInParameter(command, "@CnjFormId", DbType.Binary, DBNull.Value);
                }

                // The name has three cases. A real name is bound as given, a blank name gives
                // NULL, and the UNSPECIFIED name binds no @CnjFormName at all, because the
                // statement built above uses the previous-version subquery instead. A null
                // identity also gives NULL.
                if (processData.CnjFormIdentity != null)
                {
                    if (!string.IsNullOrWhiteSpace(processData.CnjFormIdentity.Name) && processData.CnjFormIdentity.Name != Agility.Common.Strings.GetString(Agility.Common.StringName.UNSPECIFIED))
                    {
                        accessor.AddInParameter(command, "@CnjFormName", DbType.String, processData.CnjFormIdentity.Name);
                    }
                    else if (string.IsNullOrWhiteSpace(processData.CnjFormIdentity.Name))
                    {
                        accessor.AddInParameter(command, "@CnjFormName", DbType.String, DBNull.Value);
                    }
                }
                else
                {
                    accessor.AddInParameter(command, "@CnjFormName", DbType.String, DBNull.Value);
                }
                // The comments are passed straight through, with no empty-to-NULL conversion.
                accessor.AddInParameter(command, "@Comments", DbType.String, processData.Comments);
                // HAS_DOCUMENT_CONTAINER is always inserted as 0 by this method.
                accessor.AddInParameter(command, "@HasDocumentContainer", DbType.Int16, 0);

                // A single INSERT is executed and no result is read back.
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException e)
            {
                // A primary-key violation, meaning a row with the same key already exists, becomes
                // a user-facing PK_CREATE_ERROR.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(e, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.PK_CREATE_ERROR, e);
                }
                // A unique-constraint violation becomes a user-facing UNIQUE_CREATE_ERROR.
                if (DatabaseAccessor.IsUniqueConstraintError(e, DatabaseType.Default))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UNIQUE_CREATE_ERROR, e);
                }
                // Any other database failure becomes a system DB_EXECUTION_ERROR, with the
                // original exception kept as the inner cause.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_EXECUTION_ERROR, e);
            }
        }
        /// <summary>
        /// Returns true when PROCESS_SKIN already holds a skin with the given name under the given
        /// template process. All three arguments must be non-null.
        /// </summary>
        private bool DoesSkinNameExists(string skinId, string skinName, string templateId)
        {
            ArgumentValidator.ValidateForNotNull("skinId", skinId);
            ArgumentValidator.ValidateForNotNull("skinName", skinName);
            ArgumentValidator.ValidateForNotNull("templateId", templateId);
            bool doesSkinExists = false;
            try
            {
                // The name is matched exactly as stored, and the template id is compared in its
                // binary form.
                string sql = @"SELECT SKIN_ID 
									FROM PROCESS_SKIN
									WHERE [NAME] = @SkinName AND TEMPLATE_PROCESS_ID=@TemplateId";

                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);

                accessor.AddInParameter(command, "@SkinName", DbType.String, skinName);
                accessor.AddInParameter(command, "@TemplateId", DbType.Binary, BinaryConverter.ConvertStringToByte(templateId));

                // The loop runs at most once: the first row clears exists and sets the result to
                // true, and the loop stops there. With zero rows the result stays false.
                bool exists = true;
                using (DatabaseReader call = accessor.ExecuteReader(command))
                {
                    while (call.Read() && exists)
                    {
                        exists = false;
                        doesSkinExists = true;
                    }
                }
            }
            catch (DbException e)
            {
                // Only DbException is translated, always into DB_EXECUTION_ERROR. Reader or
                // conversion errors of other types pass through.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_EXECUTION_ERROR, e);
            }

            return doesSkinExists;
        }
        /// <summary>
        /// Clears LOCKED_BY on the highest-version row of the skin. Older versions keep their lock
        /// value.
        /// </summary>
        private void UpdateLatestVersionSkinSettings(Skin skin)
        {
            ArgumentValidator.ValidateForNotNull("skin", skin);
            try
            {
                // The subquery picks the newest version. For example, with versions 1, 2 and 3
                // only version 3 is unlocked. If the skin has no rows, nothing changes and no
                // error is raised.
                string sql = @"UPDATE PROCESS_SKIN SET LOCKED_BY = NULL   
							WHERE SKIN_ID = @SkinId AND VERSION = 
							(SELECT MAX(VERSION) FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId)";

                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);
                accessor.AddInParameter(command, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skin.SkinId));
                accessor.ExecuteNonQuery(command);
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_EXECUTION_ERROR, e);
            }
        }
        /// <summary>
        /// Inserts one BP_ESCALATIONS row per trigger of processData, keyed by the process id and
        /// version. An empty Triggers collection makes no database calls. A fresh accessor and
        /// command are built for each trigger.
        /// </summary>
        private void AddProcessTriggers(ProcessData processData)
        {
            ArgumentValidator.ValidateForNotNull("processData", processData);

            foreach (Trigger escalation in processData.Triggers)
            {
                // The statement text does not change between iterations. Only the bound values
                // differ.
                string sql = @"INSERT INTO  BP_ESCALATIONS
								(PROCESS_ID, VERSION, ESCALATION_ID, TYPE, TOLERANCE, EXCEPTION_MAP_ID, ALERT_TASK_DATA)
								VALUES
								(@ProcessId, @Version, @EscalationID, @Type, @Tolerance, @ExceptionID, @AlertTaskData)";

                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);
                DatabaseCommand command = accessor.GetSqlStringCommand(sql);

                accessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                // Here the version is bound as Decimal, whereas AddProcessDetails binds it as
                // Double.
                accessor.AddInParameter(command, "@Version", DbType.Decimal, processData.Identity.Version);
                // The trigger's own id is stored as Int16 in ESCALATION_ID.
                accessor.AddInParameter(command, "@EscalationID", DbType.Int16, escalation.Identity.Id);
                accessor.AddInParameter(command, "@Type", DbType.Int16, (short)escalation.TriggerType);

                // Time triggers store their target duration converted to seconds, with the
                // duration's Negative flag passed to the conversion. All other trigger types store
                // Tolerance as it is.
                if (escalation.TriggerType == TriggerType.Time)
                {
                    accessor.AddInParameter(command, "@Tolerance", DbType.Int32, Duration.ConvertIntoSeconds(escalation.TargetDuration, escalation.TargetDuration.Negative));
                }
                else
                {
                    accessor.AddInParameter(command, "@Tolerance", DbType.Int32, escalation.Tolerance);
                }

                // A missing exception map, or one with an empty id, gives a NULL EXCEPTION_MAP_ID.
                if (escalation.ExceptionMap != null && !string.IsNullOrEmpty(escalation.ExceptionMap.Id))
                {
                    accessor.AddInParameter(command, "@ExceptionID", DbType.Binary, BinaryConverter.ConvertStringToByte(escalation.ExceptionMap.Id));
                }
                else
                {
                    accessor.AddInParameter(command, "@ExceptionID", DbType.Binary, DBNull.Value);
                }

                // Alert task details are serialized to XML and bound as a plain string, not as
                // DbType.Xml.
                if (escalation.AlertTaskDetails != null)
                {
                    accessor.AddInParameter(command, "@AlertTaskData", DbType.String, XmlConverter.ConvertToXml(escalation.AlertTaskDetails));
                }
                else
                {
                    accessor.AddInParameter(command, "@AlertTaskData", DbType.String, DBNull.Value);
                }

                // No DbException handling in this method, so a failing insert propagates
                // untranslated. Rows inserted for earlier triggers are not removed by this method.
                accessor.ExecuteNonQuery(command);
            }
        }

        /// <summary>
        /// Gets the Role if Role ID or Role name is provided.
        /// </summary>
        /// <param name="processId">Process ID.</param>
        /// <param name="role">Role.</param>
        private bool IsValidRoleIDorRoleName(string processId, RoleIdentity role)
        {
            // An empty process id is rejected as well as a null one.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("process id", processId);
            ArgumentValidator.ValidateForNotNull("role", role);

            bool isValid = false;
            string sql = string.Empty;

            // Which query is built depends on which field of the role is filled in, so the command
            // is created inside the branches.
            DatabaseCommand command = null;

            try
            {
                DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Default);

                // The role id takes precedence. The name lookup is used only when the id is null
                // or empty.
                if (!string.IsNullOrEmpty(role.Id))
                {
                    sql = @"SELECT ROLE_ID FROM BUSINESS_PROCESS_ROLES
                        WHERE PROCESS_ID=@ProcessId AND ROLE_ID=@RoleId";

                    command = accessor.GetSqlStringCommand(sql);
                    accessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                    accessor.AddInParameter(command, "@RoleId", DbType.Binary, BinaryConverter.ConvertStringToByte(role.Id));
                }
                else if (!string.IsNullOrEmpty(role.Name))
                {
                    sql = @"SELECT ROLE_ID FROM BUSINESS_PROCESS_ROLES
                        WHERE PROCESS_ID=@ProcessId AND ROLE_NAME = @RoleName";

                    command = accessor.GetSqlStringCommand(sql);
                    accessor.AddInParameter(command, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                    accessor.AddInParameter(command, "@RoleName", DbType.String, role.Name);
                }

                // Only the first matching row is used.
                using (DatabaseReader call = accessor.ExecuteReader(command))
                {
                    if (call.Read())
                    {
                        // On a match, the ROLE_ID found is written back into role.Id, so a role
                        // looked up by name comes back carrying its id. When nothing matches, the
                        // role is left unchanged and the method returns false.
                        role.Id = BinaryConverter.ConvertByteToString((byte[])call.GetColumnValue(0));
                        isValid = true;
                    }
                }
            }
            catch (DbException e)
            {
                // Database failures become a system DB_EXECUTION_ERROR.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_EXECUTION_ERROR, e);
            }

            return isValid;
        }
    }
}
