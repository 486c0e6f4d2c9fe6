/*
 * Builds and checks the job query filters used by the job service, and holds a few job-level
 * helpers. Override values are merged field by field into a JobFilter through one dispatcher,
 * which parses each value according to its standard field. A JobFilter can then be turned into a
 * grouped summary filter, with its date ranges recomputed after the copy, and a group-by choice is
 * checked against the fields of the chosen work type. The remaining helpers create documents or
 * folders for job variables, raise a mapped exception job for a failed activity, check creator and
 * owner filter kinds, and evaluate a job's document set. The methods share no instance state: they
 * work only through the objects passed to them, and they change those objects in place.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel.Activation;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.DocumentSet;
    using DalsaTix.Core.Exception;
    using DalsaTix.Core.Jobs;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.CaseProcesses;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Exception;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.JobEvaluation;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.WorkQueueDefinitions;
    using DalsaTix.Integration.Common;
    using Convert = System.Convert;
    using FieldFilterInfo = DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo;
    using WorkQueueDefinition = DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition;

    /// <summary>
    /// This is the service class responsible for implementing the jobs service,
    /// which will provide all job related, functionality required by the clients.
    /// </summary>
    public partial class JobService : DefaultServiceBehavior, IJobService
    {
        /// <summary>
        /// Merges the jobfilters.
        /// </summary>
        /// <param name="jobFilterOverride">The job filter override.</param>
        /// <param name="queryFilter">The query filter.</param>
        private void MergeJobFilters(JobFilterOverride jobFilterOverride, JobFilter queryFilter)
        {
            // Each override value that is set is wrapped as a JobFieldValue and sent through
            // UpdateJobFilter, so it is parsed and checked the same way as a single field update.
            // Unset values are skipped by their own test: a Use flag, an empty string, a version
            // of -1 or an empty list. JobStatus, JobSla and JobType are cast to short first, so
            // the filter receives them as numeric text (a short 3 becomes "3"), which
            // UpdateJobFilter parses back into the enum.
            if (jobFilterOverride.UseJobStatus)
            {
                this.UpdateJobFilter(new JobFieldValue(JobStandardField.JobStatusField, (short)jobFilterOverride.JobStatus), queryFilter);
            }

            // A creator id also switches CreatorFilter to Any and sets IsWorkerResource in
            // UpdateJobFilter.
            if (!string.IsNullOrEmpty(jobFilterOverride.Creator.Id))
            {
                this.UpdateJobFilter(new JobFieldValue(JobStandardField.CreatorResourceId, jobFilterOverride.Creator.Id), queryFilter);
            }

            if (!string.IsNullOrEmpty(jobFilterOverride.Job.Id))
            {
                this.UpdateJobFilter(new JobFieldValue(JobStandardField.JobIDField, jobFilterOverride.Job.Id), queryFilter);
            }

            if (!string.IsNullOrEmpty(jobFilterOverride.Process.Name))
            {
                this.UpdateJobFilter(new JobFieldValue(JobStandardField.JobProcessNameField, jobFilterOverride.Process.Name), queryFilter);
            }

            // The process id step runs after the name step and before the version step.
            // UpdateJobFilter applies a version only when Process already holds a non-empty Id, so
            // moving the version step above this one would drop the version.
            if (!string.IsNullOrEmpty(jobFilterOverride.Process.Id))
            {
                this.UpdateJobFilter(new JobFieldValue(JobStandardField.JobProcessIdField, jobFilterOverride.Process.Id), queryFilter);
            }

            // -1 marks an unset version. Any other value, 0 included, is passed on and parsed as a
            // double.
            if (jobFilterOverride.Process.Version != -1)
            {
                this.UpdateJobFilter(new JobFieldValue(JobStandardField.JobProcessVersionField, jobFilterOverride.Process.Version), queryFilter);
            }

            if (jobFilterOverride.UseJobPriority)
            {
                this.UpdateJobFilter(new JobFieldValue(JobStandardField.JobPriorityField, jobFilterOverride.JobPriority), queryFilter);
            }

            // The override's JobState is sent as the CurrentNodeName field, which UpdateJobFilter
            // writes back into JobState.
            if (!string.IsNullOrEmpty(jobFilterOverride.JobState))
            {
                this.UpdateJobFilter(new JobFieldValue(JobStandardField.CurrentNodeName, jobFilterOverride.JobState), queryFilter);
            }

            if (jobFilterOverride.UseJobSla)
            {
                this.UpdateJobFilter(new JobFieldValue(JobStandardField.SlaColor, (short)jobFilterOverride.JobSla), queryFilter);
            }

            if (!string.IsNullOrEmpty(jobFilterOverride.Case.CaseReference))
            {
                this.UpdateJobFilter(new JobFieldValue(JobStandardField.CaseRefField, jobFilterOverride.Case.CaseReference), queryFilter);
            }

            if (!string.IsNullOrEmpty(jobFilterOverride.JobOwner.Id))
            {
                this.UpdateJobFilter(new JobFieldValue(JobStandardField.OwnerResourceId, jobFilterOverride.JobOwner.Id), queryFilter);
            }

            if (jobFilterOverride.UseJobType)
            {
                this.UpdateJobFilter(new JobFieldValue(JobStandardField.Type, (short)jobFilterOverride.JobType), queryFilter);
            }

            // Each score is added as its own entry. UpdateJobFilter appends to ScoreFilter rather
            // than replacing it, so entries already in queryFilter stay, and a value that does not
            // parse as an int is skipped without error.
            if (jobFilterOverride.ScoreFilter.Filter.Count > 0)
            {
                jobFilterOverride.ScoreFilter.Filter.ForEach(x => { this.UpdateJobFilter(new JobFieldValue(JobStandardField.ActivityScoreField, x.Value), queryFilter); });
            }

            // The work queue step must come before the field step. When the definition id changes,
            // UpdateJobFilter replaces the definition and clears FieldFilter, so any fields added
            // before this step would be lost.
            if (!string.IsNullOrEmpty(jobFilterOverride.WorkQueueDefinition.Id))
            {
                this.UpdateJobFilter(new JobFieldValue(JobStandardField.WorkTypeName, jobFilterOverride.WorkQueueDefinition.Id), queryFilter);
            }

            // Each field filter passes its metadata field id as the third argument.
            // UpdateJobFilter throws NoWorkTypeSpecified for these when the filter holds no work
            // queue definition Id, which is the case after a work queue value that is not a GUID
            // was stored as a Name.
            if (jobFilterOverride.FieldFilter.Filter.Count > 0)
            {
                jobFilterOverride.FieldFilter.Filter.ForEach(x => { this.UpdateJobFilter(new JobFieldValue(JobStandardField.WorkTypeField, x.Value, x.Id), queryFilter); });
            }
        }

        /// <summary>
        /// Updates the job filter.
        /// </summary>
        /// <param name="jobFieldValue">The job field value.</param>
        /// <param name="jobFilter">The job filter.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
        private void UpdateJobFilter(JobFieldValue jobFieldValue, JobFilter jobFilter)
        {
            // A null field value leaves the filter untouched.
            if (jobFieldValue != null)
            {
                // A null FieldValue becomes an empty string. The priority, score and version cases
                // then fail to parse it and do nothing.
                string val = (jobFieldValue.FieldValue == null) ? string.Empty : jobFieldValue.FieldValue.ToString();
                switch (jobFieldValue.FieldType)
                {
                    case JobStandardField.JobStatusField:
                        JobStatus jobStatus;

                        // The text must parse to a defined JobStatus, which is then converted to a
                        // JobCriteriaStatus and turns UseJobStatus on. Any other text is rejected
                        // as an invalid parameter, naming JobStatusField and the value.
                        if (Enums.IsDefinedTryParse(val, out jobStatus))
                        {
                            JobCriteriaStatus jobCriteriaStatus = Enums.GetJobCriteriaStatusFromJobStatusType(jobStatus);
                            jobFilter.JobStatusFilter = jobCriteriaStatus;
                            jobFilter.UseJobStatus = true;
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputParameterValue, null, "JobStatusField", val);
                        }

                        break;
                    // A creator id sets CreatorFilter to Any and sets IsWorkerResource, whatever
                    // kind the filter held before. The id is written into the existing Creator
                    // object; no new one is created.
                    case JobStandardField.CreatorResourceId:
                        jobFilter.CreatorFilter = DynamicResourceFilterType.Any;
                        jobFilter.Creator.Id = val;
                        jobFilter.IsWorkerResource = true;
                        break;
                    case JobStandardField.JobIDField:
                        jobFilter.Id = val;
                        break;
                    case JobStandardField.JobProcessNameField:
                        jobFilter.Process = new ProcessIdentity();
                        jobFilter.Process.Name = val;
                        break;
                    // A version is set only on a Process that already has a non-empty Id, and only
                    // when the text parses as a double under the current culture. Otherwise this
                    // case does nothing and raises no error.
                    case JobStandardField.JobProcessVersionField:
                        double procversion;
                        if ((jobFilter.Process != null) && !string.IsNullOrEmpty(jobFilter.Process.Id) && double.TryParse(val, out procversion))
                        {
                            jobFilter.Process.Version = procversion;
                        }

                        break;
                    // A priority that does not parse as an int is skipped, and UseJobPriority
                    // keeps its earlier value.
                    case JobStandardField.JobPriorityField:
                        int jobpriority;
                        if (int.TryParse(val, out jobpriority))
                        {
                            jobFilter.JobPriority = jobpriority;
                            jobFilter.UseJobPriority = true;
                        }

                        break;
                    case JobStandardField.CurrentNodeName:
                        jobFilter.JobState = val;
                        break;
                    // As in the status case, an SLA value that is not defined throws rather than
                    // being skipped.
                    case JobStandardField.SlaColor:
                        SlaStatusMode slacolor;

                        if (Enums.IsDefinedTryParse(val, out slacolor))
                        {
                            jobFilter.JobSla = slacolor;
                            jobFilter.UseJobSla = true;
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputParameterValue, null, "SlaField", val);
                        }

                        break;
                    // Case and owner are each replaced by a new identity, so only the reference or
                    // id given in this step is kept.
                    case JobStandardField.CaseRefField:
                        jobFilter.Case = new CaseIdentity();
                        jobFilter.Case.CaseReference = val;
                        break;
                    case JobStandardField.OwnerResourceId:
                        jobFilter.JobOwner = new ResourceIdentity();
                        jobFilter.JobOwner.Id = val;
                        break;
                    case JobStandardField.Type:
                        JobType jobtype;
                        if (Enums.IsDefinedTryParse(val, out jobtype))
                        {
                            jobFilter.JobType = jobtype;
                            jobFilter.UseJobType = true;
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputParameterValue, null, "Type", val);
                        }

                        break;
                    // Each parsed score is appended as an exact-value entry (ValueQuery) and turns
                    // UseScoreFilter on. Earlier entries stay, so repeated calls build up a list.
                    case JobStandardField.ActivityScoreField:
                        int activityscore;
                        if (int.TryParse(val, out activityscore))
                        {
                            ScoreFilterInfo scoreFilterInfo = new ScoreFilterInfo();
                            scoreFilterInfo.Operator = DalsaTix.Core.Model.Enumerations.OperatorType.ValueQuery;
                            scoreFilterInfo.Value = activityscore;

                            jobFilter.ScoreFilter.Filter.Add(scoreFilterInfo);
                            jobFilter.UseScoreFilter = true;
                        }

                        break;
                    // Nothing happens when the filter has no definition object or already holds
                    // this exact Id. Otherwise a new definition is set: a GUID-shaped value
                    // becomes its Id and any other text becomes its Name. The field filters are
                    // cleared so that none from the previous definition remain.
                    case JobStandardField.WorkTypeName:
                        if ((jobFilter.WorkQueueDefinition != null) && jobFilter.WorkQueueDefinition.Id != val)
                        {
                            jobFilter.WorkQueueDefinition = new WorkQueueDefinition();

                            if (BinaryConverter.IsValidGuid(val))
                            {
                                jobFilter.WorkQueueDefinition.Id = val;
                            }
                            else
                            {
                                jobFilter.WorkQueueDefinition.Name = val;
                            }

                            jobFilter.FieldFilter.Filter.Clear();
                        }

                        break;
                    case JobStandardField.WorkTypeField:
                        FieldFilterInfo fieldFilter;

                        // A field value without a metadata field name is ignored. With a name, the
                        // filter must already hold a definition with a non-empty Id, or
                        // NoWorkTypeSpecified is thrown; a definition set only by Name does not
                        // qualify.
                        if (!string.IsNullOrEmpty(jobFieldValue.MetaDataFieldName))
                        {
                            if ((jobFilter.WorkQueueDefinition != null) &&
                                !string.IsNullOrEmpty(jobFilter.WorkQueueDefinition.Id))
                            {
                                fieldFilter = new FieldFilterInfo();
                                fieldFilter.OperatorValue = OperatorType.ValueQuery;
                                fieldFilter.Id = jobFieldValue.MetaDataFieldName;
                                fieldFilter.Value = val;
                                fieldFilter.IsFieldUsed = true;

                                jobFilter.FieldFilter.Filter.Add(fieldFilter);
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.NoWorkTypeSpecified);
                            }
                        }

                        break;

                    case JobStandardField.JobProcessIdField:
                        jobFilter.Process = new ProcessIdentity();
                        jobFilter.Process.Id = val.ToString();

                        break;
                    // Standard fields without a case here are rejected, naming the field type and
                    // the value.
                    default:
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputParameterValue, null, jobFieldValue.FieldType.ToString(), val);
                }
            }
        }

        /// <summary>
        /// Converts the job filter to job summary filter.
        /// </summary>
        /// <param name="groupByField">The field identifier.</param>
        /// <param name="jobFilter">The job filter.</param>
        /// <returns>Returns the summary filter.</returns>
        private JobSummaryFilter ConvertJobFilterToJobSummaryFilter(JobField groupByField, JobFilter jobFilter)
        {
            // Builds a new summary filter and copies the query's settings into its JobFilter. The
            // group-by field then fixes both the grouping and the aggregated field.
            JobSummaryFilter jobSummaryFilter = new JobSummaryFilter();

            // Update Creator resources, will ignore previous value set.
            jobSummaryFilter.JobFilter.Creator = jobFilter.Creator;
            jobSummaryFilter.JobFilter.CreatorFilter = jobFilter.CreatorFilter;
            jobSummaryFilter.JobFilter.JobOwner = jobFilter.JobOwner;
            jobSummaryFilter.JobFilter.JobOwnerFilter = jobFilter.JobOwnerFilter;
            // The three date copies must run before UpdateDatesForJobFilter. For each date kind,
            // that method overwrites both bounds whenever it computes a range from the filter
            // type; when it computes none, the copied Since or Between dates remain.
            this.UpdateJobFilterDueDates(jobSummaryFilter, jobFilter);
            this.UpdateJobFilterFinishDates(jobSummaryFilter, jobFilter);
            this.UpdateJobFilterStartDates(jobSummaryFilter, jobFilter);
            this.UpdateDatesForJobFilter(jobSummaryFilter.JobFilter);

            jobSummaryFilter.JobFilter.UseJobSla = jobFilter.UseJobSla;
            jobSummaryFilter.JobFilter.JobSla = jobFilter.JobSla;
            jobSummaryFilter.JobFilter.Id = jobFilter.Id;
            jobSummaryFilter.JobFilter.SubJobId = jobFilter.SubJobId;
            jobSummaryFilter.JobFilter.Case = jobFilter.Case;
            jobSummaryFilter.JobFilter.IsWorkerResource = jobFilter.IsWorkerResource;
            jobSummaryFilter.JobFilter.Process = jobFilter.Process;
            jobSummaryFilter.JobFilter.OriginServer = jobFilter.OriginServer;
            jobSummaryFilter.JobFilter.MaxNumberToRetrieve = jobFilter.MaxNumberToRetrieve;
            jobSummaryFilter.JobFilter.Category = jobFilter.Category;
            jobSummaryFilter.JobFilter.SearchInSubcategories = jobFilter.SearchInSubcategories;
            jobSummaryFilter.JobFilter.UseJobPriority = jobFilter.UseJobPriority;
            jobSummaryFilter.JobFilter.JobPriority = jobFilter.JobPriority;
            jobSummaryFilter.JobFilter.WorkQueueDefinition = jobFilter.WorkQueueDefinition;
            jobSummaryFilter.JobFilter.FieldFilter = jobFilter.FieldFilter;

            jobSummaryFilter.JobFilter.JobState = jobFilter.JobState;
            jobSummaryFilter.JobFilter.UseJobType = jobFilter.UseJobType;
            jobSummaryFilter.JobFilter.JobType = jobFilter.JobType;
            jobSummaryFilter.JobFilter.OnlyReturnNonArchivedJobs = jobFilter.OnlyReturnNonArchivedJobs;
            jobSummaryFilter.JobFilter.JobStatusFilter = jobFilter.JobStatusFilter;
            jobSummaryFilter.JobFilter.JobViewAccess = jobFilter.JobViewAccess;
            jobSummaryFilter.JobFilter.UseScoreFilter = jobFilter.UseScoreFilter;
            jobSummaryFilter.JobFilter.ScoreFilter = jobFilter.ScoreFilter;
            jobSummaryFilter.JobFilter.JobIdsFilter = jobFilter.JobIdsFilter;

            // Aggregation is None and the aggregate field equals the group-by field, so the
            // summary groups by that single field. TimeSeriesType is passed through unchanged.
            jobSummaryFilter.AggregateType = (short)AggregateType.None;
            jobSummaryFilter.GroupByStandardField = (short)groupByField.FieldType;
            jobSummaryFilter.AggregateStandardField = (short)groupByField.FieldType;
            jobSummaryFilter.TimeSeriesType = groupByField.TimeSeriesType;

            // Only a work type field grouping names a metadata field, and then the aggregate and
            // group-by metadata names both come from groupByField. The name used is whatever
            // ValidateWorkTypeAndWorkTypeField left there, if that method ran first.
            if (jobSummaryFilter.AggregateStandardField == (short)JobStandardField.WorkTypeField)
            {
                jobSummaryFilter.AggregateMetadataField = groupByField.MetaDataFieldName;
                jobSummaryFilter.GroupByMetadataField = groupByField.MetaDataFieldName;
            }

            return jobSummaryFilter;
        }

        /// <summary>
        /// Updates the job filter due dates.
        /// </summary>
        /// <param name="jobSummaryFilter">The job summary filter.</param>
        /// <param name="jobFilter">The job filter.</param>
        private void UpdateJobFilterDueDates(JobSummaryFilter jobSummaryFilter, JobFilter jobFilter)
        {
            jobSummaryFilter.JobFilter.DueDateFilterType = jobFilter.DueDateFilterType;
            switch (jobFilter.DueDateFilterType)
            {
                case DueDateFilter.Since:
                    // Since keeps only the lower bound and clears the upper one. Filter
                    // types other than these two copy neither date and leave the summary's
                    // defaults until UpdateDatesForJobFilter runs.
                    jobSummaryFilter.JobFilter.DueDateFrom = jobFilter.DueDateFrom;
                    jobSummaryFilter.JobFilter.DueDateTo = null;
                    break;
                case DueDateFilter.Between:
                    jobSummaryFilter.JobFilter.DueDateFrom = jobFilter.DueDateFrom;
                    jobSummaryFilter.JobFilter.DueDateTo = jobFilter.DueDateTo;
                    break;
            }
        }

        /// <summary>
        /// Updates the job filter finish dates.
        /// </summary>
        /// <param name="jobSummaryFilter">The job summary filter.</param>
        /// <param name="jobFilter">The job filter.</param>
        private void UpdateJobFilterFinishDates(JobSummaryFilter jobSummaryFilter, JobFilter jobFilter)
        {
            // Follows the same rule as the due dates, applied to finish times: Since keeps
            // FinishTimeFrom and nulls FinishTimeTo, Between copies both, and other types copy
            // neither. This type is also switched on DueDateFilter values.
            jobSummaryFilter.JobFilter.FinishTimeType = jobFilter.FinishTimeType;
            switch (jobFilter.FinishTimeType)
            {
                case DueDateFilter.Since:
                    jobSummaryFilter.JobFilter.FinishTimeFrom = jobFilter.FinishTimeFrom;
                    jobSummaryFilter.JobFilter.FinishTimeTo = null;
                    break;
                case DueDateFilter.Between:
                    jobSummaryFilter.JobFilter.FinishTimeFrom = jobFilter.FinishTimeFrom;
                    jobSummaryFilter.JobFilter.FinishTimeTo = jobFilter.FinishTimeTo;
                    break;
            }
        }

        /// <summary>
        /// Updates the job filter start dates
        /// </summary>
        /// <param name="jobSummaryFilter">The job summary filter.</param>
        /// <param name="jobFilter">The job filter.</param>
        private void UpdateJobFilterStartDates(JobSummaryFilter jobSummaryFilter, JobFilter jobFilter)
        {
            // Follows the same rule for start times: Since keeps StartTimeFrom and nulls
            // StartTimeTo, Between copies both, and other types copy neither.
            jobSummaryFilter.JobFilter.StartTimeType = jobFilter.StartTimeType;
            switch (jobFilter.StartTimeType)
            {
                case DueDateFilter.Since:
                    jobSummaryFilter.JobFilter.StartTimeFrom = jobFilter.StartTimeFrom;
                    jobSummaryFilter.JobFilter.StartTimeTo = null;
                    break;
                case DueDateFilter.Between:
                    jobSummaryFilter.JobFilter.StartTimeFrom = jobFilter.StartTimeFrom;
                    jobSummaryFilter.JobFilter.StartTimeTo = jobFilter.StartTimeTo;
                    break;
            }
        }

        /// <summary>
        /// Validates the query group by field.
        /// </summary>
        /// <param name="groupByField">The group by field.</param>
        /// <param name="jobFilter">The job filter.</param>
        private void ValidateQueryGroupByField(JobField groupByField, JobFilter jobFilter)
        {
            // Grouping by job id is refused whatever the filter holds. Every other field goes on
            // to the work type check.
            if (groupByField.FieldType == JobStandardField.JobIDField)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.FilterByIDAndDontAllowAggregOnId);
            }

            this.ValidateWorkTypeAndWorkTypeField(groupByField, jobFilter);
        }

        /// <summary>
        /// Validates the worktype and worktype field.
        /// </summary>
        /// <param name="groupByField">The group by field.</param>
        /// <param name="jobFilter">The job filter.</param>
        private void ValidateWorkTypeAndWorkTypeField(JobField groupByField, JobFilter jobFilter)
        {
            // Grouping by a work type field requires a work queue definition identity with an Id
            // in the filter, because the field list below is read for that definition.
            if (groupByField.FieldType == JobStandardField.WorkTypeField)
            {
                if ((jobFilter.WorkQueueDefinition.Identity == null) ||
                    string.IsNullOrEmpty(jobFilter.WorkQueueDefinition.Identity.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FilterByWorkTypeAndAllowAggregOnFields);
                }
            }

            if (groupByField.FieldType == JobStandardField.WorkTypeField)
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("groupByField.MetaDataFieldName", groupByField.MetaDataFieldName);
                // Upper-casing the name makes the lookups below ignore case: "invoiceno" becomes
                // "INVOICENO" and matches a field named "InvoiceNo". groupByField is changed in
                // place, so the caller sees the rewritten name.
                groupByField.MetaDataFieldName = groupByField.MetaDataFieldName.ToUpperInvariant();
                WorkQueueDefinitionFieldCollection fields = new WorkQueueDefinitionReader().GetFieldDetailsForDefinition(jobFilter.WorkQueueDefinition.Identity);
                // Both lookups compare upper-cased input ordinally. The first compares against
                // the upper-cased Name. The fallback
                // compares against the upper-cased DisplayName.
                WorkQueueDefinitionField findResult = fields.Find(item => item.Name.ToUpperInvariant().Equals(groupByField.MetaDataFieldName, StringComparison.Ordinal));
                if (findResult != null)
                {
                    // The summary looks the field up by its Name as stored.
                    groupByField.MetaDataFieldName = findResult.Name;
                }

                if (findResult == null)
                {
                    // The fallback matches on the display name and stores the upper-cased Name.
                    // For example, "invoice no" matches the display name "Invoice No", and if that
                    // field's Name is "InvoiceNo" the stored name becomes "INVOICENO".
                    findResult = fields.Find(item => item.DisplayName.ToUpperInvariant().Equals(groupByField.MetaDataFieldName, StringComparison.Ordinal));
                    if (findResult != null)
                    {
                        groupByField.MetaDataFieldName = findResult.Name.ToUpperInvariant();
                    }
                }

                // If neither the name nor the display name matches, the group-by field is
                // rejected.
                if (findResult == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.JobFiledNameNotFoundForWorkType);
                }
            }
        }

        /// <summary>
        /// Update the due dates for job filter the due date type is beyond timestamp values.
        /// </summary>
        /// <param name="jobFilter">The job filter.</param>
        private void UpdateDatesForJobFilter(JobFilter jobFilter)
        {
            // A null filter is ignored. For the due, start and finish dates in turn, a range is
            // computed from the filter type. When a range is returned it overwrites both bounds;
            // otherwise the dates already present stay. The due date lookup passes true and the
            // other two pass false.
            if (jobFilter != null)
            {
                DateTimeHelper dateTimehelper = DateTimeHelper.GetDateRangeForDateFilter(jobFilter.DueDateFilterType, true);
                if (dateTimehelper != null)
                {
                    jobFilter.DueDateFrom = dateTimehelper.DateFrom;
                    jobFilter.DueDateTo = dateTimehelper.DateTo;
                }

                dateTimehelper = DateTimeHelper.GetDateRangeForDateFilter(jobFilter.StartTimeType, false);
                if (dateTimehelper != null)
                {
                    jobFilter.StartTimeFrom = dateTimehelper.DateFrom;
                    jobFilter.StartTimeTo = dateTimehelper.DateTo;
                }

                dateTimehelper = DateTimeHelper.GetDateRangeForDateFilter(jobFilter.FinishTimeType, false);
                if (dateTimehelper != null)
                {
                    jobFilter.FinishTimeFrom = dateTimehelper.DateFrom;
                    jobFilter.FinishTimeTo = dateTimehelper.DateTo;
                }
            }
        }

        /// <summary>
        /// Create a document or folder for the job variable.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="initVariables">The init variables.</param>
        /// <param name="jobVariable">The job variable.</param>
        /// <param name="documents">The documents.</param>
        private void CreateDocumentAndFolder(string sessionId, JobVariableCollection initVariables, ref JobVariable jobVariable, RuntimeDocumentCollection documents)
        {
            // This initialization object carries only the documents and the input variables, and
            // it is used only to choose the thin-client activity type passed to the capture
            // helper.
            ProcessWithDocumentsInitialization processWithDocumentsInitialization = new ProcessWithDocumentsInitialization();
            processWithDocumentsInitialization.Documents = documents;
            processWithDocumentsInitialization.InputVariables = initVariables;
            // A document variable creates one document and a folder variable creates a collection.
            // A variable of any other type creates nothing.
            if (jobVariable.VariableType == VariableType.Document)
            {
                CaptureDocumentServiceHelper.CreateDocument(sessionId, documents, null, jobVariable, this.GetThinClientActivityTypeForDocumentServices(processWithDocumentsInitialization), null, false);
            }
            else if (jobVariable.VariableType == VariableType.Folder)
            {
                // The folder branch builds its own initialization object with the same contents as
                // the first one.
                ProcessWithDocumentsInitialization processWithDocumentsInitialization2 = new ProcessWithDocumentsInitialization();
                processWithDocumentsInitialization2.Documents = documents;
                processWithDocumentsInitialization2.InputVariables = initVariables;
                CaptureDocumentServiceHelper.CreateDocuments(sessionId, documents, null, jobVariable, this.GetThinClientActivityTypeForDocumentServices(processWithDocumentsInitialization2), null, false);
            }
        }

        /// <summary>
        /// Raises the mapped exception for a failed activity.
        /// </summary>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="exceptionCode">The exception code.</param>
        private void ProcessExecptionForFailedActivity(JobActivityIdentity jobActivityIdentity, JobIdentity jobIdentity, string exceptionCode)
        {
            JobReader jobReader = new JobReader();

            CustomExceptionProcessor cep = new CustomExceptionProcessor();

            // The server-level mapping is looked up first for the given code. If it has no map id,
            // the fixed code "EXP0038" is tried instead, unless that was already the code, which
            // avoids repeating the same lookup.
            CustomExceptionSummary exceptionInfoServer = cep.GetServerLevelExceptionMapDetails(exceptionCode);
            if (exceptionInfoServer == null || string.IsNullOrEmpty(exceptionInfoServer.MapId))
            {
                if (exceptionCode != "EXP0038")
                {
                    exceptionInfoServer = cep.GetServerLevelExceptionMapDetails("EXP0038");
                }
            }

            JobProcess processJob = new JobProcess();
            // The process is read from the sub-job when one is named, and from the job otherwise,
            // so a sub-job's own process supplies the process-level mapping.
            if (!string.IsNullOrEmpty(jobIdentity.SubJobId))
            {
                JobIdentity subJobIdentity = new JobIdentity();
                subJobIdentity.Id = jobIdentity.SubJobId;
                processJob = jobReader.GetJobProcess(subJobIdentity);
            }
            else
            {
                processJob = jobReader.GetJobProcess(jobIdentity);
            }

            CustomExceptionSummary exceptionInfo = null;
            if (processJob != null && processJob.ProcessIdentity != null)
            {
                //Get process level exceptions
                exceptionInfo = cep.GetProcessLevelExceptionMapId(processJob.ProcessIdentity, exceptionCode);
                // The same "EXP0038" fallback applies at process level. A process-level result
                // records the id of the process it came from.
                if (exceptionInfo == null && exceptionCode != "EXP0038")
                {
                    exceptionInfo = cep.GetProcessLevelExceptionMapId(processJob.ProcessIdentity, "EXP0038");
                }

                if (exceptionInfo != null)
                {
                    exceptionInfo.OwnerProcessId = processJob.ProcessIdentity.Id;
                }
            }

            // A process-level result takes precedence over the server-level one even when it has
            // no map id, and it is marked as not server level. In that case no exception job is
            // raised below.
            if (exceptionInfo == null)
            {
                exceptionInfo = exceptionInfoServer;
            }
            else
            {
                exceptionInfo.ServerLevel = false;
            }

            // Exception parameters are added unnamed in a fixed order: embedded process count,
            // node id, job id, sub-job id, then node name. Their position is the only thing that
            // tells them apart, so this order must be kept. The exception job is created only when
            // there is a map id and a job identity.
            if (exceptionInfo != null && !string.IsNullOrEmpty(exceptionInfo.MapId))
            {
                if (jobActivityIdentity != null)
                {
                    exceptionInfo.ExceptionParameters.AddVariable(string.Empty, jobActivityIdentity.EmbeddedProcessCount);
                    exceptionInfo.ExceptionParameters.AddVariable(string.Empty, jobActivityIdentity.NodeId);
                }

                if (jobIdentity != null)
                {
                    exceptionInfo.ExceptionParameters.AddVariable(string.Empty, jobIdentity.Id);
                    exceptionInfo.ExceptionParameters.AddVariable(string.Empty, jobIdentity.SubJobId);
                }

                if (jobActivityIdentity != null)
                {
                    exceptionInfo.ExceptionParameters.AddVariable(string.Empty, jobActivityIdentity.NodeName);
                }

                if (jobIdentity != null)
                {
                    cep.CreateExceptionJob(jobIdentity, exceptionInfo);
                }
            }
        }

        /// <summary>
        /// Validates the creator or owner filter.
        /// </summary>
        /// <param name="jobFilter">The job filter.</param>
        private void ValidateCreatorOrOwnerFilter(JobFilter jobFilter)
        {
            // Both the creator and the owner filter kinds must be defined
            // DynamicResourceFilterType values; a value cast from an out-of-range number fails
            // this check. The creator is checked first, so when both are invalid only the creator
            // error is reported.
            if (!Enum.IsDefined(typeof(DynamicResourceFilterType), jobFilter.CreatorFilter))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.Err_DynamicResourceFilterType_EnterpriseWideCheckSkipped);
            }

            if (!Enum.IsDefined(typeof(DynamicResourceFilterType), jobFilter.JobOwnerFilter))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.Err_Onwership_EnterpriseWideCheckSkipped);
            }
        }

        /// <summary>
        /// Evaluates the document set.
        /// </summary>
        /// <param name="evaluationInput">The evaluation input.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "The exception is correct.")]
        private void EvaluateDocumentSet(JobEvaluationInput evaluationInput)
        {
            // The document set is evaluated only for processes whose settings report a document
            // set.
            ProcessData mapSTAndTXSettings = new ProcessReader().GetMapSTAndTXSettings(evaluationInput.Job.ProcessIdentity, false);
            if (mapSTAndTXSettings.HasDocumentSet)
            {
                try
                {
                    new DocumentSetProcessor().EvaluateJobDocumentSet(evaluationInput.Job.JobIdentity);
                }
                catch (Exception ex)
                {
                    // Incase it fails just write a comment in the job.
                    JobNote comment = new JobNote();
                    comment.JobId = evaluationInput.Job.JobIdentity.Id;
                    comment.ResourceId = evaluationInput.Job.ResourceIdentity.Id;
                    // The note text is the localized failure message followed directly by the
                    // exception message, with no separator, and is attributed to the job's
                    // resource. The exception is not rethrown, so the caller carries on.
                    comment.JobNoteText = Agility.Common.Strings.GetString(Agility.Common.StringName.MsgDocumentSetFailedInSmartClientInterface) + ex.Message;
                    new JobWriter().AddNote(comment);
                }
            }
        }
    }
}
