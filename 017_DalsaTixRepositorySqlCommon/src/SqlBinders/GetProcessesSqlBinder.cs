/*
 * Runs a caller-supplied SQL query for process summaries and turns each result row into a
 * ProcessSummary. BindGetProcesses validates its inputs, adds named parameters chosen from the
 * ProcessFilter and the caller's resource id, executes the command, and drops some rows when
 * filtering task processes. GetProcessType turns the filter's open-process mode into the numeric
 * @ProcessType value. BindColumns reads every column by fixed ordinal, so the query's select list
 * must keep that column order. The returnResourceNames field is set at the start of each
 * BindGetProcesses call and read by BindColumns for every row of that call.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Categories;

namespace DalsaTix.Repository.SqlCommon.SqlBinders
{

    #region GetProcessesSqlBinder
    public class GetProcessesSqlBinder
    { //class_start

        /// <summary>
        /// Set once by the constructor; builds, parameterizes and executes the command in every
        /// call.
        /// </summary>
        DatabaseAccessor mainDatabaseAccessor;
        /// <summary>
        /// Copied from the filter per call; decides whether BindColumns reads the resource name
        /// columns 28 and 29.
        /// </summary>
        bool returnResourceNames;

        #region Constructor
        /// <summary>
        /// Stores the accessor as given, with no check here.
        /// </summary>
        public GetProcessesSqlBinder(DatabaseAccessor databaseAccessor)
        {
            mainDatabaseAccessor = databaseAccessor;
        }
        #endregion

        #region BindGetProcesses method
        /// <summary>
        /// Returns the rows that survive the task filter below, or an empty collection when none
        /// do. A DbException raised while building, running or reading the command is rethrown as a
        /// system exception with ErrorCode.SQLError. Validation failures happen before the try
        /// block and are not wrapped.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid Cyclomatic complexity", Scope="method", Justification="No need to avoid excessive class coupling")]
        public ProcessSummaryCollection BindGetProcesses(string sql, ResourceIdentity lastModifiedResource, ProcessFilter processFilter, DatabaseParameterCollection databaseParameterCollection)
        {
            // Because processFilter is validated first, it is non-null for the rest of the method.
            ArgumentValidator.ValidateForNotNull("processFilter", processFilter);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sql", sql);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            ArgumentValidator.ValidateForNotNull("databaseParameterCollection", databaseParameterCollection);

            // Stored before the reader loop because BindColumns runs once per row and needs it
            // each time.
            this.returnResourceNames = processFilter.ReturnResourceNames;

            ProcessSummaryCollection processSummaries = new ProcessSummaryCollection();

            try
            {
                string lmrid = lastModifiedResource.Id;
                // Stays 0 when UseProcessType is true, because the filter's own ProcessType is
                // sent instead.
                int processType = 0;

                // Only the open-process mode needs mapping. For example, GlobalProcessesOnly
                // yields the GlobalProcedure code, while a mode GetProcessType does not list
                // yields 0.
                if (!processFilter.UseProcessType)
                {
                    processType = GetProcessType(processFilter.OpenProcessFilter);
                }

                // A category with a non-empty Id on its own turns on readSecurity, so @ResourceID
                // is added even when UseAccessToken is false.
                bool useCategoryId = (processFilter != null && processFilter.Category != null && !string.IsNullOrEmpty(processFilter.Category.Id));
                bool readSecurity = ((processFilter != null && processFilter.UseAccessToken) || useCategoryId);

                DatabaseCommand cmd = mainDatabaseAccessor.GetSqlStringCommand(sql);
                // These four type parameters are added on every call, whatever the filter, each as
                // the enum value converted to Int16.
                mainDatabaseAccessor.AddInParameter(cmd, "@BusinessRuleType", DbType.Int16, Convert.ToInt16(ProcessType.BusinessRule, CultureInfo.InvariantCulture));
                mainDatabaseAccessor.AddInParameter(cmd, "@DecisionTreeType", DbType.Int16, Convert.ToInt16(ProcessType.DecisionTree, CultureInfo.InvariantCulture));
                mainDatabaseAccessor.AddInParameter(cmd, "@DecisionTableType", DbType.Int16, Convert.ToInt16(ProcessType.DecisionTable, CultureInfo.InvariantCulture));
                mainDatabaseAccessor.AddInParameter(cmd, "@DigitalAssistantType", DbType.Int16, Convert.ToInt16(ProcessType.DigitalAssistant, CultureInfo.InvariantCulture));

                if (processFilter != null)
                {
                    // @CustomServiceType is present only when custom services are excluded; when
                    // IncludeCustomServices is true the command carries no such parameter.
                    if (processFilter.IncludeCustomServices == false)
                    {
                        mainDatabaseAccessor.AddInParameter(cmd, "@CustomServiceType", DbType.Int16, Convert.ToInt16(ProcessType.CustomService, CultureInfo.InvariantCulture));
                    }

                    if (processFilter.UseAccessToken)
                    {
                        // AccessType is passed through as it is, without the Int16 conversion used
                        // for the other values.
                        mainDatabaseAccessor.AddInParameter(cmd, "@AccessType", DbType.Int16, processFilter.AccessType);
                    }
                }

                if (readSecurity)
                {
                    // The caller's resource id string is converted to bytes for a binary
                    // parameter, and only when the token or category condition above holds.
                    mainDatabaseAccessor.AddInParameter(cmd, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(lmrid));
                }

                if (processFilter != null)
                {
                    if (processFilter.UseStatus)
                    {
                        // Added only when UseStatus is set; the status enum is converted to Int16
                        // with the invariant culture.
                        mainDatabaseAccessor.AddInParameter(cmd, "@Status", DbType.Int16, Convert.ToInt16(processFilter.Status, CultureInfo.InvariantCulture));
                    }
                }

                // Exactly one type-related branch runs. A non-empty associated case id in
                // TaskProcessesByAssociatedCaseId mode sends @AssocCaseID. ProcedureByProcessPhase
                // sends the fixed codes 2 and 1. Anything else sends the mapped processType. For
                // example, TaskProcessesByAssociatedCaseId with an empty case id falls to the last
                // branch and sends 0, since GetProcessType does not list that mode.
                if (!processFilter.UseProcessType)
                {
                    // If we get filter by associated case Id, use it
                    if (processFilter != null && processFilter.AssociatedCase != null && !string.IsNullOrEmpty(processFilter.AssociatedCase.Id) && processFilter.OpenProcessFilter == OpenProcessFilter.TaskProcessesByAssociatedCaseId)
                    {
                        mainDatabaseAccessor.AddInParameter(cmd, "@AssocCaseID", DbType.Binary, BinaryConverter.ConvertStringToByte(processFilter.AssociatedCase.Id));
                    }
                    else if (processFilter != null && processFilter.OpenProcessFilter == OpenProcessFilter.ProcedureByProcessPhase)
                    {
                        mainDatabaseAccessor.AddInParameter(cmd, "@CaseProcessType", DbType.Int16, (short)2);
                        mainDatabaseAccessor.AddInParameter(cmd, "@CaseDefinitionType", DbType.Int16, (short)1);
                    }
                    else
                    {
                        mainDatabaseAccessor.AddInParameter(cmd, "@ProcessType", DbType.Int16, processType);
                    }
                }
                else
                {
                    // With UseProcessType, the filter's enum is cast to short and sent directly,
                    // and GetProcessType is skipped.
                    mainDatabaseAccessor.AddInParameter(cmd, "@ProcessType", DbType.Int16, (short)processFilter.ProcessType);
                }

                // The owner parameter is added only for an owner with a non-empty Id.
                if (processFilter != null && processFilter.ProcessOwner != null && !string.IsNullOrEmpty(processFilter.ProcessOwner.Id))
                {
                    mainDatabaseAccessor.AddInParameter(cmd, "@ProcessOwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(processFilter.ProcessOwner.Id));
                }

                if (processFilter != null)
                {
                    if (processFilter.UseSkinning)
                    {
                        // The boolean SupportSkinning becomes 1 for true and 0 for false.
                        mainDatabaseAccessor.AddInParameter(cmd, "@SupportsSkinning", DbType.Int16, Convert.ToInt16(processFilter.SupportSkinning));
                    }
                }

                if (processFilter != null)
                {
                    if (processFilter.UseCaptureEnabled)
                    {
                        // The value converted is UseCaptureEnabled itself, which is true inside
                        // this branch, so @CaptureEnabled is 1 whenever it is present.
                        mainDatabaseAccessor.AddInParameter(cmd, "@CaptureEnabled", DbType.Int16, Convert.ToInt16(processFilter.UseCaptureEnabled));
                    }
                }

                // Caller-supplied parameters are appended after all filter parameters; an empty
                // collection adds nothing.
                if (databaseParameterCollection != null && databaseParameterCollection.Count > 0)
                {
                    mainDatabaseAccessor.AddInParameters(cmd, databaseParameterCollection);
                }

                // The using block disposes the reader whether the loop finishes or throws.
                using (DatabaseReader databaseReader = mainDatabaseAccessor.ExecuteReader(cmd))
                {
                    while (databaseReader.Read())
                    {
                        // Every row is mapped in full before it is decided whether to keep it.
                        ProcessSummary processSummary = BindColumns(databaseReader);

                        // Rows are dropped only in PendingTasksAssignedToProcess or
                        // TaskProcessesByProcessId mode without UseProcessType. If both the row
                        // and the filter have an associated case, the row is dropped when its
                        // CaseId differs from the filter's case Id. If either lacks one,
                        // PendingTasksAssignedToProcess drops rows whose ProcessType is not None,
                        // and TaskProcessesByProcessId keeps them. For example, in
                        // PendingTasksAssignedToProcess mode with no filter case, a
                        // GlobalProcedure row is dropped and a None row is kept.
                        bool isTaskForProcess = false;
                        if (processFilter != null)
                        {
                            if (!processFilter.UseProcessType)
                            {
                                if (processFilter != null)
                                {
                                    // Tasks are assigned to the task id, not the process id.
                                    if (processFilter.OpenProcessFilter == OpenProcessFilter.PendingTasksAssignedToProcess
                                        || processFilter.OpenProcessFilter == OpenProcessFilter.TaskProcessesByProcessId)
                                    {
                                        if (processSummary.AssociatedCase != null && processFilter.AssociatedCase != null)
                                        {
                                            if (processSummary.AssociatedCase.CaseId != processFilter.AssociatedCase.Id)
                                            {
                                                isTaskForProcess = true;
                                            }
                                        }
                                        else if (processSummary.ProcessType != ProcessType.None && processFilter.OpenProcessFilter != OpenProcessFilter.TaskProcessesByProcessId)
                                        {
                                            //Not a task and we did not ask for a process
                                            isTaskForProcess = true;
                                        }
                                    }
                                }
                            }
                        }
                        if (!isTaskForProcess)
                        {
                            processSummaries.Add(processSummary);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // The original DbException is passed to the handler together with the SQLError
                // code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQLError, dbException);
            }

            return processSummaries;
        }
        #endregion

        #region private method GetProcessType
        /// <summary>
        /// Returns an Int16 code widened to int. PendingTasks and PendingTasksAssignedToProcess
        /// both map to GlobalProcedure, and every mode not listed here returns 0.
        /// </summary>
        private int GetProcessType(OpenProcessFilter openProcessFilter)
        {
            int processType = 0;

            if (openProcessFilter == OpenProcessFilter.AllProcessesGlobalAndLocal)
            {
                processType = Convert.ToInt16(ProcessType.None, CultureInfo.InvariantCulture);
            }
            else if (openProcessFilter == OpenProcessFilter.GlobalProcessesOnly)
            {
                processType = Convert.ToInt16(ProcessType.GlobalProcedure, CultureInfo.InvariantCulture);
            }
            else if (openProcessFilter == OpenProcessFilter.LocalProcessesOnly)
            {
                processType = Convert.ToInt16(ProcessType.LocalProcedure, CultureInfo.InvariantCulture);
            }
            else if (openProcessFilter == OpenProcessFilter.PendingTasks || openProcessFilter == OpenProcessFilter.PendingTasksAssignedToProcess)
            {
                processType = Convert.ToInt16(ProcessType.GlobalProcedure, CultureInfo.InvariantCulture);
            }
            else if (openProcessFilter == OpenProcessFilter.CustomServicesOnly)
            {
                processType = Convert.ToInt16(ProcessType.CustomService, CultureInfo.InvariantCulture);
            }

            return processType;
        }
        #endregion

        #region BindColumns method
        /// <summary>
        /// Builds one summary from the current row by column ordinal. Columns read without an
        /// IsDBNull check are expected to hold values; a DBNull there makes the byte[] casts and
        /// numeric or date conversions throw. Columns 7 to 9, 14 to 16, 21 to 23 and 26 to 29 are
        /// optional.
        /// </summary>
        private ProcessSummary BindColumns(DatabaseReader databaseReader)
        {
            ProcessSummary processSummary = new ProcessSummary();
            // Column 0 holds the id as bytes, converted back to the string form used elsewhere.
            processSummary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
            processSummary.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
            // Description and category name are trimmed; the process name in column 1 is not.
            processSummary.Description = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
            processSummary.Identity.Version = Convert.ToDouble(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
            processSummary.Category = new CategoryIdentity();
            processSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(4));
            processSummary.Status = (ProcessStatusType)(Convert.ToInt16(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture));
            processSummary.ProcessType = (ProcessType)(Convert.ToInt16(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture));

            // When column 7 holds a case id, the case name comes from column 25, read out of
            // sequence. That column is not null-checked, and Convert.ToString returns an empty
            // string for DBNull.
            if (!databaseReader.IsDBNull(7))
            {
                processSummary.AssociatedCase = new CaseIdentity();
                processSummary.AssociatedCase.CaseId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(7));
                processSummary.AssociatedCase.Name = Convert.ToString(databaseReader.GetColumnValue(25), CultureInfo.InvariantCulture);
            }

            // A lock holder is created only for a non-null column 8. A missing name in column 9
            // falls back to the localized unknown-name string.
            if (!databaseReader.IsDBNull(8))
            {
                processSummary.LockedBy = new ResourceIdentity();
                processSummary.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(8));

                if (!databaseReader.IsDBNull(9))
                {
                    processSummary.LockedBy.Name = Convert.ToString(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture);
                }
                else
                {
                    processSummary.LockedBy.Name = Strings.GetString(StringName.BukUnKnownN);
                }
            }

            // Only the value 1 sets the flag; any other number leaves SupportsSkinning at its
            // default. Column 12 follows the same rule for CaptureEnabled.
            if (Convert.ToInt16(databaseReader.GetColumnValue(10), CultureInfo.InvariantCulture) == 1)
            {
                processSummary.SupportsSkinning = true;
            }

            processSummary.Category.Name = Convert.ToString(databaseReader.GetColumnValue(11), CultureInfo.InvariantCulture).Trim();

            if (Convert.ToInt16(databaseReader.GetColumnValue(12), CultureInfo.InvariantCulture) == 1)
            {
                processSummary.CaptureEnabled = true;
            }

            processSummary.CreationDate = Convert.ToDateTime(databaseReader.GetColumnValue(13), CultureInfo.InvariantCulture);

            // Only the Id is set on Author and LastModified, and only when the column is non-null;
            // names are filled later, depending on returnResourceNames.
            if (!databaseReader.IsDBNull(14))
            {
                processSummary.Author.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(14));
            }

            if (!databaseReader.IsDBNull(15))
            {
                processSummary.LastModified.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(15));
            }

            if (!databaseReader.IsDBNull(16))
            {
                // The whole-number value in column 16 is passed straight to the Duration
                // constructor.
                processSummary.ExpectedDuration = new Duration(Convert.ToInt32(databaseReader.GetColumnValue(16), CultureInfo.InvariantCulture));
            }

            processSummary.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(17), CultureInfo.InvariantCulture);
            processSummary.ServerId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(18));
            processSummary.ExpectedCost = Convert.ToDouble(databaseReader.GetColumnValue(19), CultureInfo.InvariantCulture);
            processSummary.Synchronous = Convert.ToBoolean(databaseReader.GetColumnValue(20), CultureInfo.InvariantCulture);

            if (!databaseReader.IsDBNull(21))
            {
                processSummary.WorkQueueDefinition = new WorkQueueDefinitionIdentity();
                processSummary.WorkQueueDefinition.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(21));
            }

            if (!databaseReader.IsDBNull(22))
            {
                processSummary.JobCreationForm = Convert.ToString(databaseReader.GetColumnValue(22), CultureInfo.InvariantCulture).Trim();
            }

            // Column 23 is only tested for null and its value is never read. When it is non-null,
            // ".form" is appended to whatever JobCreationForm holds. For example, " Intake " in
            // column 22 is trimmed to "Intake" and becomes "Intake.form".
            if (!databaseReader.IsDBNull(23))
            {
                processSummary.JobCreationForm += ".form";
            }

            processSummary.HasDocumentContainer = Convert.ToBoolean(databaseReader.GetColumnValue(24), CultureInfo.InvariantCulture);

            // HasDocumentSet and SourceControlStatus keep their defaults when their columns are
            // null.
            if (!databaseReader.IsDBNull(26))
            {
                processSummary.HasDocumentSet = Convert.ToBoolean(databaseReader.GetColumnValue(26), CultureInfo.InvariantCulture);
            }

            if (!databaseReader.IsDBNull(27))
            {
                processSummary.SourceControlStatus = (SourceControlItemStatus)(Convert.ToInt16(databaseReader.GetColumnValue(27), CultureInfo.InvariantCulture));
            }

            // Columns 28 and 29 are touched only when names were requested. A null author name
            // leaves Author.Name unset, while a null last-modifier name gets the localized
            // unknown-name string.
            if (this.returnResourceNames)
            {
                if (!databaseReader.IsDBNull(28))
                {
                    processSummary.Author.Name = Convert.ToString(databaseReader.GetColumnValue(28), CultureInfo.InvariantCulture).Trim();
                }

                if (!databaseReader.IsDBNull(29))
                {
                    processSummary.LastModified.Name = Convert.ToString(databaseReader.GetColumnValue(29), CultureInfo.InvariantCulture).Trim();
                }
                else
                {
                    processSummary.LastModified.Name = Strings.GetString(StringName.BukUnKnownN);
                }
            }

            return processSummary;
        }
        #endregion

    } //class_end
    #endregion
}
