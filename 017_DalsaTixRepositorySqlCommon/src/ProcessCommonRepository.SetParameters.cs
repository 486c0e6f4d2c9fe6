/*
 * Writes process-map settings to SQL Server: the form linked to a process, the files linked to
 * activities, process reference names, the latest-version flag and lock of a process, and
 * per-process and per-resource sampling and checking counters. The public update methods and the
 * private update helpers open their own DatabaseAccessor on MainDBConnectionString and turn a
 * DbException into an UnableToSave system exception. The counter helpers instead use an accessor
 * passed in by the caller and let other exceptions reach that caller. The SetParametersFor helpers
 * only bind parameters onto a command the caller has already built. Each of them binds the same
 * parameter names whether or not its input is present, using DBNull or zero in place of missing
 * values, so the caller's SQL can always reference those names. For counters, inserting the first
 * row comes before incrementing, and a primary key clash on that insert turns it into an increment
 * of the row that already exists.
 */
using System;
using System.Data.Common;
using System.Data;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.References.Processes;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.VirtualFolders;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Common.Utilities;

#pragma warning disable CA1303
namespace DalsaTix.Repository.SqlCommon
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region IProcessRepository Members

        /// <summary>
        /// Updates the associated form of the process.
        /// </summary>
        /// <param name="processAssociatedForm">The process associated form.</param>
        public void UpdateAssociatedFileForProcess(ProcessAssociatedForm processAssociatedForm)
        {
            // This check runs before any database work, and the catch below translates only
            // DbException into an UnableToSave system exception.
            ArgumentValidator.ValidateForNotNull("processAssociatedForm", processAssociatedForm);

            try
            {
                FormIdentity formIdentity = new FormIdentity();
                // ValidateFormAndProcess throws when the process is missing or its version is not
                // found, and throws when a form object is given but cannot be found. It returns
                // null when only a form name is supplied, and that null selects the name-only
                // branch below.
                formIdentity = ValidateFormAndProcess(processAssociatedForm.ProcessIdentity, processAssociatedForm.FormIdentity, processAssociatedForm.AssociatedFormName);

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // VERSION >= @Version updates the given version and every later version of the
                // process. For example, with versions 1.0, 2.0 and 3.0 stored and 2.0 passed in,
                // rows 2.0 and 3.0 both receive the form name, form id and a fresh CHANGE_DATE.
                string sqlQuery = @"UPDATE BUSINESS_PROCESS SET CNJ_FORM_NAME = @CnjFormName, CNJ_FORM_ID = @CnjFormId, CHANGE_DATE = @CurrentDate WHERE PROCESS_ID = @ProcessId AND VERSION >= @Version";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                // A null identity means only AssociatedFormName was given: that name is stored as
                // supplied, with a NULL form id. Otherwise the name and id returned by the form
                // lookup are stored, so the stored name replaces whatever name the caller sent.
                if (formIdentity == null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@CnjFormName", DbType.String, processAssociatedForm.AssociatedFormName);
                    databaseAccessor.AddInParameter(databaseCommand, "@CnjFormId", DbType.Binary, DBNull.Value);
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@CnjFormName", DbType.String, formIdentity.Name);
                    // The form id string is turned into bytes because CNJ_FORM_ID is bound as
                    // Binary, in the same way as the process id below.
                    databaseAccessor.AddInParameter(databaseCommand, "@CnjFormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                }
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processAssociatedForm.ProcessIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processAssociatedForm.ProcessIdentity.Version);
                // DateTime.Now is the server's local time, not UTC, so CHANGE_DATE follows the
                // server's time zone.
                databaseAccessor.AddInParameter(databaseCommand, "@CurrentDate", DbType.DateTime, DateTime.Now);
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToSave, ex);
            }
        }

        /// <summary>
        /// Updates the entire activities
        /// </summary>
        /// <param name="activityDetails"></param>
        public void UpdateAssociatedFileForActivities(LiveActivityCollection activityDetails)
        {
            // A null collection is rejected here, while an empty collection simply runs no
            // updates.
            ArgumentValidator.ValidateForNotNull("activityDetails", activityDetails);

            try
            {
                foreach (LiveActivity activity in activityDetails)
                {
                    // The activity's current associated file is written against its own process
                    // id, version and node id.
                    UpdateAssociatedFile(activity.AssociatedFile, activity.ProcessId,
                        activity.Version, activity.Identity.NodeId);

                    // When the activity carries an earlier process activity, that earlier node is
                    // also updated, with an empty string passed in place of a file name.
                    if (activity.OldProcessActivity != null)
                    {
                        UpdateAssociatedFile(string.Empty, activity.OldProcessActivity.ProcessId,
                            activity.OldProcessActivity.Version, activity.OldProcessActivity.NodeId);
                    }

                }
            }
            catch (DbException ex)
            {
                // A DbException from any activity ends the loop at that point. Activities already
                // handled keep their updates, because no transaction spans the loop in this
                // method, and later activities are not processed.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToSave, ex);
            }
        }

        #endregion IProcessRepository Members

        #region Private Methods

        /// <summary>
        /// Updates the process reference.
        /// </summary>
        /// <param name="processReference">The process reference.</param>
        private void UpdateProcessReference(ProcessReference processReference)
        {
            ArgumentValidator.ValidateForNotNull("processReference", processReference);
            // The name must be non-empty because it is the only value this update writes.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("name", processReference.Name);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // All four key columns must match, and VERSION uses = rather than >=, so only the
                // reference of that one process version and that reference type is renamed.
                string sqlQuery = @"UPDATE PROCESS_REFERENCE SET REFERENCE_NAME = @ReferenceName
                               WHERE PROCESS_ID = @ProcessId AND VERSION = @Version 
                               AND REFERENCE_ID = @ReferenceId  AND REFERENCE_TYPE = @ReferenceType";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processReference.ProcessIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processReference.ProcessIdentity.Version);
                databaseAccessor.AddInParameter(databaseCommand, "@ReferenceId", DbType.Binary, BinaryConverter.ConvertStringToByte(processReference.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@ReferenceType", DbType.Int16, processReference.ReferenceType);
                databaseAccessor.AddInParameter(databaseCommand, "@ReferenceName", DbType.String, processReference.Name);


                // Zero affected rows means no reference matched the process id, version, reference
                // id and type. This is reported as an UpdateProcessReferenceFailed user error
                // instead of being ignored.
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.UpdateProcessReferenceFailed);
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToSave, ex);
            }
        }

        /// <summary>
        /// Sets the parameters for process case completion.
        /// </summary>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="databaseCommand">The database command.</param>
        /// <param name="caseCompletion">The case completion.</param>
        private void SetParametersForProcessCaseCompletion(DatabaseAccessor databaseAccessor, 
            DatabaseCommand databaseCommand, CaseCompletion caseCompletion)
        {
            // A missing event map and a map with an empty id both store NULL in the column, rather
            // than an empty byte array.
            if (caseCompletion.CompletionEventMap != null && !string.IsNullOrEmpty(caseCompletion.CompletionEventMap.Id))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@CompletionEventMapID", DbType.Binary, BinaryConverter.ConvertStringToByte(caseCompletion.CompletionEventMap.Id));
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@CompletionEventMapID", DbType.Binary, DBNull.Value);
            }
            // The CompleteAction enum is stored by its numeric value, cast to Int16.
            databaseAccessor.AddInParameter(databaseCommand, "@CaseCompleteAction", DbType.Int16, (short)caseCompletion.CompleteAction);
        }

        /// <summary>
        /// Sets the parameters for process job completion.
        /// </summary>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="databaseCommand">The database command.</param>
        /// <param name="jobCompletionProcess">The job completion process.</param>
        private void SetParametersForProcessJobCompletion(DatabaseAccessor databaseAccessor, 
            DatabaseCommand databaseCommand, ProcessIdentity jobCompletionProcess)
        {
            // This binds the same two parameter names as the case completion helper, so a command
            // is filled by one helper or the other. Here the event map column receives the id of
            // the job completion process.
            if (jobCompletionProcess!=null && !string.IsNullOrEmpty(jobCompletionProcess.Id))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@CompletionEventMapID", DbType.Binary, 
                    BinaryConverter.ConvertStringToByte(jobCompletionProcess.Id));
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@CompletionEventMapID", DbType.Binary, DBNull.Value);
            }
            // For job completion the action column is always 0, whatever the process holds.
            databaseAccessor.AddInParameter(databaseCommand, "@CaseCompleteAction", DbType.Int16, 0);
        }

        /// <summary>
        /// Sets the parameters for process work queue definition.
        /// </summary>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="databaseCommand">The database command.</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition.</param>
        private void SetParametersForProcessWorkQueueDefinition(DatabaseAccessor databaseAccessor,
            DatabaseCommand databaseCommand, WorkQueueDefinitionIdentity workQueueDefinitionIdentity)
        {
            // IsNullOrWhiteSpace is used here, unlike in the neighbouring helpers, so an id made
            // only of spaces becomes NULL instead of being passed to ConvertStringToByte.
            if (workQueueDefinitionIdentity != null && !string.IsNullOrWhiteSpace(workQueueDefinitionIdentity.Id))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@DefinitionId", DbType.Binary,
                    BinaryConverter.ConvertStringToByte(workQueueDefinitionIdentity.Id));
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@DefinitionId", DbType.Binary, DBNull.Value);
            }
        }

        /// <summary>
        /// Sets the parameters for process virtual folder.
        /// </summary>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="databaseCommand">The database command.</param>
        /// <param name="virtualFolder">The virtual folder.</param>
        private void SetParametersForProcessVirtualFolder(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand, VirtualFolder virtualFolder)
        {
            // An empty structure string is stored as NULL, so this path never writes an empty
            // string to the column.
            if (virtualFolder != null && !string.IsNullOrEmpty(virtualFolder.VirtualFolders))
            {
                databaseAccessor.AddInParameter(databaseCommand, "@VirtualFolderStructure", DbType.String, virtualFolder.VirtualFolders);
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@VirtualFolderStructure", DbType.String, DBNull.Value);
            }
        }

        /// <summary>
        /// Sets the parameters for process expected duration milestone.
        /// </summary>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="databaseCommand">The database command.</param>
        /// <param name="milestone">The milestone.</param>
        private void SetParametersForProcessExpectedDurationMilestone(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand, MilestoneSummary milestone)
        {
            // The milestone is stored by its name, not an id, together with its scope. A null
            // milestone sets both columns to NULL.
            if (milestone != null)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@Milestone", DbType.String, milestone.Identity.Name);
                databaseAccessor.AddInParameter(databaseCommand, "@MilestoneScope", DbType.Int16, milestone.Scope);
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@Milestone", DbType.String, DBNull.Value);
                databaseAccessor.AddInParameter(databaseCommand, "@MilestoneScope", DbType.Int16, DBNull.Value);
            }
        }

        /// <summary>
        /// Sets the parameters for process rag status.
        /// </summary>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="databaseCommand">The database command.</param>
        /// <param name="rag">The rag.</param>
        private void SetParametersForProcessRagStatus(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand, RagStatus rag)
        {
            // Each threshold is converted to seconds on its own, and 0 is written when that
            // threshold or the whole RagStatus is missing. So 0 is the stored value for an absent
            // threshold, and these four columns never get NULL from this helper.
            if (rag != null)
            {

                if (rag.SlaStatus2Threshold != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@RAGAmber", DbType.Int32, Duration.ConvertIntoSeconds(rag.SlaStatus2Threshold, true));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@RAGAmber", DbType.Int32, 0);
                }

                if (rag.SlaStatus3Threshold != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@RAGRed", DbType.Int32, Duration.ConvertIntoSeconds(rag.SlaStatus3Threshold, true));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@RAGRed", DbType.Int32, 0);
                }

                if (rag.SlaStatus4Threshold != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Threshold4", DbType.Int32, Duration.ConvertIntoSeconds(rag.SlaStatus4Threshold, true));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Threshold4", DbType.Int32, 0);
                }

                if (rag.SlaStatus5Threshold != null)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Threshold5", DbType.Int32, Duration.ConvertIntoSeconds(rag.SlaStatus5Threshold, true));
                }
                else
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Threshold5", DbType.Int32, 0);
                }
            }
            else
            {
                databaseAccessor.AddInParameter(databaseCommand, "@RAGAmber", DbType.Int32, 0);
                databaseAccessor.AddInParameter(databaseCommand, "@RAGRed", DbType.Int32, 0);
                databaseAccessor.AddInParameter(databaseCommand, "@Threshold4", DbType.Int32, 0);
                databaseAccessor.AddInParameter(databaseCommand, "@Threshold5", DbType.Int32, 0);
            }
        }

        /// <summary>
        /// Sets the parameters for process activity notification.
        /// </summary>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="databaseCommand">The database command.</param>
        /// <param name="activityNotification">The activity notification.</param>
        private void SetParametersForProcessActivityNotification(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand, ActivityNotification activityNotification)
        {
            // Both branches bind the same nine parameters, so the caller's SQL can reference all
            // of them whether or not a notification exists.
            if (activityNotification != null)
            {
                // The boolean flags are stored as Int16 values of 1 or 0.
                if (activityNotification.SendEmail)
                    databaseAccessor.AddInParameter(databaseCommand, "@SendEMail", DbType.Int16, 1);
                else
                    databaseAccessor.AddInParameter(databaseCommand, "@SendEMail", DbType.Int16, 0);
                // SendTo is cast to short and reduced to a flag: any positive value stores 1, and
                // zero or a negative value stores 0. For example, a SendTo of 2 is saved as 1, so
                // the exact value is not kept.
                if ((short)activityNotification.SendTo > 0)
                    databaseAccessor.AddInParameter(databaseCommand, "@EMailTo", DbType.Int16, 1);
                else
                    databaseAccessor.AddInParameter(databaseCommand, "@EMailTo", DbType.Int16, 0);

                // Subject, content and URL variables are stored by their Id as a string, and a
                // missing variable stores NULL.
                if (activityNotification.SubjectVariable != null)
                    databaseAccessor.AddInParameter(databaseCommand, "@EMailSubjectVarId", DbType.String,
                        activityNotification.SubjectVariable.Id);
                else
                    databaseAccessor.AddInParameter(databaseCommand, "@EMailSubjectVarId", DbType.String,
                        DBNull.Value);

                if (activityNotification.ContentVariable != null)
                    databaseAccessor.AddInParameter(databaseCommand, "@EMailContentVarId", DbType.String,
                        activityNotification.ContentVariable.Id);
                else
                    databaseAccessor.AddInParameter(databaseCommand, "@EMailContentVarId", DbType.String,
                        DBNull.Value);

                if (activityNotification.UrlVariable != null)
                    databaseAccessor.AddInParameter(databaseCommand, "@EMailURLVarId", DbType.String,
                        activityNotification.UrlVariable.Id);
                else
                    databaseAccessor.AddInParameter(databaseCommand, "@EMailURLVarId", DbType.String, DBNull.Value);

                if (activityNotification.AppendAssociatedFile)
                    databaseAccessor.AddInParameter(databaseCommand, "@UseAssocFile", DbType.Int16, 1);
                else
                    databaseAccessor.AddInParameter(databaseCommand, "@UseAssocFile", DbType.Int16, 0);

                // Only null text becomes NULL; an empty string is stored as an empty string.
                if (activityNotification.SubjectText != null)
                    databaseAccessor.AddInParameter(databaseCommand, "@EMailSubjectText", DbType.String,
                        activityNotification.SubjectText);
                else
                    databaseAccessor.AddInParameter(databaseCommand, "@EMailSubjectText", DbType.String,
                        DBNull.Value);

                if (activityNotification.ContentText != null)
                    databaseAccessor.AddInParameter(databaseCommand, "@EMailContentText", DbType.String,
                        activityNotification.ContentText);
                else
                    databaseAccessor.AddInParameter(databaseCommand, "@EMailContentText", DbType.String,
                        DBNull.Value);

                if (activityNotification.UrlText != null)
                    databaseAccessor.AddInParameter(databaseCommand, "@EMailURLText", DbType.String,
                        activityNotification.UrlText);
                else
                    databaseAccessor.AddInParameter(databaseCommand, "@EMailURLText", DbType.String,
                        DBNull.Value);

            }
            else
            {
                // Without a notification both flags are 0, use of the associated file is 0, and
                // every variable and text column is NULL.
                databaseAccessor.AddInParameter(databaseCommand, "@SendEMail", DbType.Int16, 0);
                databaseAccessor.AddInParameter(databaseCommand, "@EMailTo", DbType.Int16, 0);

                databaseAccessor.AddInParameter(databaseCommand, "@EMailSubjectVarId", DbType.String, DBNull.Value);
                databaseAccessor.AddInParameter(databaseCommand, "@EMailContentVarId", DbType.String, DBNull.Value);
                databaseAccessor.AddInParameter(databaseCommand, "@EMailURLVarId", DbType.String, DBNull.Value);

                databaseAccessor.AddInParameter(databaseCommand, "@UseAssocFile", DbType.Int16, 0);

                databaseAccessor.AddInParameter(databaseCommand, "@EMailSubjectText", DbType.String, DBNull.Value);
                databaseAccessor.AddInParameter(databaseCommand, "@EMailContentText", DbType.String, DBNull.Value);
                databaseAccessor.AddInParameter(databaseCommand, "@EMailURLText", DbType.String, DBNull.Value);
            }
        }

        /// <summary>
        /// Updates the process latest version settings.
        /// </summary>
        /// <param name="processData">The process data.</param>
        private void UpdateProcessLatestVersionSettings(ProcessData processData)
        {
            ArgumentValidator.ValidateForNotNull("processData", processData);
            try
            {
                // Clears the latest flag and the lock only when the given version is flagged
                // latest and is also the highest stored version. For example, with versions 1.0 to
                // 3.0 and CurrentVersion 2.0, the subquery yields 3.0, no row changes, and the
                // zero-row handling below runs.
                string sqlQuery = @" UPDATE BUSINESS_PROCESS 
                                SET LATEST_VERSION = 0, LOCKED_BY = NULL  
							    WHERE PROCESS_ID = @ProcessId AND VERSION = @Version AND LATEST_VERSION = 1 
							    AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId)";

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);

                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processData.CurrentVersion);

                if (!processData.Overwrite)
                {
                    sqlQuery += " AND LOCKED_BY = @ResourceID";
                    databaseAccessor.AddInParameter(databaseCommand, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.LastModifiedBy.Id));

                }

                // Zero rows means the given version was not the latest and highest one. What
                // happens next depends on whether the process data comes from an import.
                if (databaseAccessor.ExecuteNonQuery(databaseCommand) == 0)
                {
                    //There is one  possibility for error:
                    //1. Process is locked and UnLock request by different user then locked.

                    if (processData.IsBeingImportedFromExtendedProcessDefinitionLanguage)
                    {
                        // For an import of the highest version, the flag and the lock are cleared
                        // on whichever row is currently flagged latest, without matching on
                        // version. An import that is not the highest version ends with no change
                        // and no error.
                        if (processData.IsHighestVersion)
                        {
                            //when we want to revert the highest process, we just need to make LatestVersion = 0 and LOCKED_BY = null.
                            sqlQuery = @"UPDATE BUSINESS_PROCESS SET LATEST_VERSION = 0, LOCKED_BY = NULL  
							WHERE PROCESS_ID = @ProcessId AND LATEST_VERSION = 1";

                            databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
                            databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                            databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processData.CurrentVersion);
                            databaseAccessor.ExecuteNonQuery(databaseCommand);
                        }
                    }
                    else
                    {
                        // Outside an import, a concurrency error is assembled, starting with the
                        // highest version stored for the process.
                        string sqlQueryMaxVersion = @"SELECT MAX(VERSION) 
										FROM BUSINESS_PROCESS
										WHERE PROCESS_ID = @ProcessID";
                        databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQueryMaxVersion);
                        databaseAccessor.AddInParameter(databaseCommand, "@ProcessId",
                            DbType.Binary,
                            BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                        double maximumProcessVersion = 0;
                        using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                        {
                            if (reader.Read())
                            {
                                // MAX over no rows returns a single NULL value. So when the
                                // process has no saved versions, the method returns quietly
                                // instead of throwing.
                                if (reader.IsDBNull(0))
                                {
                                    //If no process map saved... 
                                    return;
                                }


                                // The version goes through double with the invariant culture, so a
                                // version such as 2.5 keeps its fraction whatever the thread
                                // culture is.
                                maximumProcessVersion = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            }
                        }


                        // Reads when the requested version last changed, the name of the resource
                        // that changed it and the id of the lock holder. The left join keeps the
                        // row when no matching resource exists and gives NULL for the name.
                        string sqlQueryModifiedResource = @"SELECT BUSINESS_PROCESS.CHANGE_DATE, 
									AW_RESOURCE_LAST_MODIFY.RESOURCE_NAME,
									BUSINESS_PROCESS.LOCKED_BY 
									FROM BUSINESS_PROCESS LEFT OUTER JOIN AW_RESOURCE AW_RESOURCE_LAST_MODIFY ON 
										BUSINESS_PROCESS.LAST_MODIFY_RESOURCE = AW_RESOURCE_LAST_MODIFY.RESOURCE_ID
									WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";

                        databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQueryModifiedResource);
                        databaseAccessor.AddInParameter(databaseCommand, "@ProcessId",
                            DbType.Binary,
                            BinaryConverter.ConvertStringToByte(processData.Identity.Id));
                        databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal,processData.CurrentVersion);


                        // These defaults are used when the row or a column is missing: an empty
                        // modifier name, an empty lock holder and the current time as the change
                        // time.
                        string modifiedBy = string.Empty;
                        string lockedByUser = string.Empty;
                        DateTime modifiedAt = DateTime.Now;

                        using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                        {
                            if (reader.Read())
                            {
                                if (!reader.IsDBNull(0))
                                {
                                    modifiedAt = Convert.ToDateTime(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                                }

                                if (!reader.IsDBNull(1))
                                {
                                    modifiedBy = Convert.ToString(reader.GetColumnValue(1),
                                                                  CultureInfo.InvariantCulture).Trim();
                                }

                                if (!reader.IsDBNull(2))
                                {
                                    // The lock holder is read as binary and turned back into its
                                    // string id form.
                                    lockedByUser =
                                        BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                                }
                            }
                        }

                        UserException userException = new UserException();
                        // The error carries, by position, the highest version, the change time and
                        // the lock holder id, while the modifier name goes in as a message
                        // argument.
                        userException.CustomData = new object[] {
                            maximumProcessVersion, 
                            modifiedAt, 
                            lockedByUser };
                        throw ExceptionHandler.CreateUserException(ErrorCode.DatabaseUpdateConcurrencyErrorWithModifiedAtAndBy,userException,
                            new object[] { modifiedBy });
                    }
                }
            }
            catch (DbException ex)
            {
                // A DbException from any of the statements or readers above becomes an
                // UnableToSave system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UnableToSave, ex);
            }
        }

        /// <summary>
        /// Validate the process identity and form uniqueness.
        /// </summary>
        private FormIdentity ValidateFormAndProcess(ProcessIdentity processIdentity, FormIdentity form, string formName)
        {
            // This stays null when no form object is given, and the caller takes that to mean the
            // form name is used on its own.
            FormIdentity newFormIdentity = null;

            // A missing process is rejected first, before the form repository is created or any
            // version check runs.
            if (processIdentity == null)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.NoProcessInformationProvided);
                
            }

            IFormRepository formRepository = RepositoryFactory.CreateFormRepository();

            // If the process version check fails, the submit error is raised before any form
            // lookup takes place.
            bool processVersionIsValid = DoesProcessMapVersionExists(processIdentity);

            if (!processVersionIsValid)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.NoSuitableVersionFoundForProcessSubmit);
            }
 
            //Validate the Form
            if (form != null)
            {
                // A new identity copying only Id and Name is what gets passed to the lookup.
                newFormIdentity = new FormIdentity();
                newFormIdentity.Id = form.Id;
                newFormIdentity.Name = form.Name;
                
                // A null result means the form repository found no match, which becomes a
                // FormDoesNotExists error below.
                newFormIdentity = formRepository.GetFormIdentity(newFormIdentity);

                if (newFormIdentity != null)
                {
                    return newFormIdentity;
                }                

                throw ExceptionHandler.CreateUserException(ErrorCode.FormDoesNotExists);
            }
            else if (string.IsNullOrEmpty(formName))
            {
                // With neither a form object nor a form name there is nothing to associate. When a
                // name alone is present, null is returned.
                throw ExceptionHandler.CreateUserException(ErrorCode.NoFormInformationProvided);
            }

            return newFormIdentity;
        }

        /// <summary>
        /// Internals the increment process sampling count.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="assessed">if set to <c>true</c> [assessed].</param>
        private int InternalIncrementProcessSamplingCount(ProcessIdentity processIdentity, DatabaseAccessor databaseAccessor, bool assessed)
        {
            // The assessed flag picks the column: true adds one to NUMBER_ASSESSED and false adds
            // one to NUMBER_SELECTED. For example, a stored 4 becomes 5.
            string sqlQuery = string.Empty;

            if (assessed)
            {
                sqlQuery = @"UPDATE PROCESS_SAMPLING SET NUMBER_ASSESSED = NUMBER_ASSESSED + 1 WHERE PROCESS_ID = @Process_Id";
            }
            else
            {
                sqlQuery = @"UPDATE PROCESS_SAMPLING SET NUMBER_SELECTED = NUMBER_SELECTED + 1 WHERE PROCESS_ID = @Process_Id";
            }

            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            databaseAccessor.AddInParameter(databaseCommand, "@Process_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

            // Returns the affected row count, which is 0 when no counter row exists for the
            // process yet. The insert helper below is where such a row is created.
            return databaseAccessor.ExecuteNonQuery(databaseCommand);
        }

        /// <summary>
        /// Internals the increment process checking count.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="assessed">if set to <c>true</c> [assessed].</param>
        private int InternalIncrementProcessCheckingCount(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity, DatabaseAccessor databaseAccessor, bool assessed)
        {
            // Works like the sampling counter, but the row is keyed by both process and resource,
            // so each resource keeps its own counts for a process.
            string sqlQuery = string.Empty;

            if (assessed)
            {
                sqlQuery = @"UPDATE PROCESS_CHECKING SET NUMBER_ASSESSED = NUMBER_ASSESSED + 1 WHERE PROCESS_ID = @Process_Id AND RESOURCE_ID = @Resource_Id";
            }
            else
            {
                sqlQuery = @"UPDATE PROCESS_CHECKING SET NUMBER_SELECTED = NUMBER_SELECTED + 1 WHERE PROCESS_ID = @Process_Id AND RESOURCE_ID = @Resource_Id";
            }

            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            databaseAccessor.AddInParameter(databaseCommand, "@Process_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            databaseAccessor.AddInParameter(databaseCommand, "@Resource_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

            return databaseAccessor.ExecuteNonQuery(databaseCommand);
        }

        /// <summary>
        /// Internals the add process sampling count.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="assessed">if set to <c>true</c> [assessed].</param>
        private void InternalAddProcessSamplingCount(ProcessIdentity processIdentity, DatabaseAccessor databaseAccessor, bool assessed)
        {
            // Inserts the first sampling counter row for the process, and the catch below handles
            // a row that already exists.
            const string sqlQuery = @"INSERT INTO PROCESS_SAMPLING(PROCESS_ID,NUMBER_ASSESSED,NUMBER_SELECTED)
                            VALUES (@Process_Id,@Number_Assessed,@Number_Selected)";

            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            databaseAccessor.AddInParameter(databaseCommand, "@Process_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            databaseAccessor.AddInParameter(databaseCommand, "@Number_Assessed", DbType.Int32, 1);
            databaseAccessor.AddInParameter(databaseCommand, "@Number_Selected", DbType.Int32, !assessed);

            try
            {
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                //Primary Key constraint error in case of multiple resource sessions. Ignore this error.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                {
                    InternalIncrementProcessSamplingCount(processIdentity, databaseAccessor, assessed);
                }
                else
                {
                    // Any other DbException is rethrown with throw, which keeps the original stack
                    // trace for the caller.
                    throw;
                }
            }
        }

        /// <summary>
        /// Internals the add process checking count.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="assessed">if set to <c>true</c> [assessed].</param>
        private void InternalAddProcessCheckingCount(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity, DatabaseAccessor databaseAccessor, bool assessed)
        {
            // Inserts the first checking counter row for the process and resource pair, using the
            // same insert-then-increment fallback as the sampling counter.
            const string sqlQuery = @"INSERT INTO PROCESS_CHECKING(PROCESS_ID,RESOURCE_ID,NUMBER_ASSESSED,NUMBER_SELECTED)
                            VALUES (@Process_Id,@Resource_Id,@Number_Assessed,@Number_Selected)";

            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlQuery);
            databaseAccessor.AddInParameter(databaseCommand, "@Process_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            databaseAccessor.AddInParameter(databaseCommand, "@Resource_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
            databaseAccessor.AddInParameter(databaseCommand, "@Number_Assessed", DbType.Int32, 1);
            databaseAccessor.AddInParameter(databaseCommand, "@Number_Selected", DbType.Int32, !assessed);
            try
            {
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException ex)
            {
                //Primary Key constraint error in case of multiple resource sessions. Ignore this error.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                {
                    // On a primary key clash the existing row for this process and resource is
                    // incremented instead. The count returned by the increment is ignored.
                    InternalIncrementProcessCheckingCount(processIdentity, resourceIdentity, databaseAccessor, assessed);
                }
                else
                {
                    // Any other DbException is rethrown unchanged to the caller, which owns the
                    // accessor.
                    throw;
                }
            }
        }

        #endregion Private Methods
    }
}
