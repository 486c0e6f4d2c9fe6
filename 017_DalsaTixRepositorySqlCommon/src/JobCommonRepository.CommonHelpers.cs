/*
 * Assembles job data from the SQL Server job store. It merges archived job summaries into live
 * ones, turns variable-change rows into history entries, lists sub-job ids, adjusts a job filter
 * for custom sorting, checks whether a process version still has jobs, and loads job variables
 * from live or historical storage. The summary merge changes the caller's JobFilter, switching it
 * to Archive and rewriting its status criteria, before querying again through
 * InternalGetJobsSummary. The filter therefore no longer holds its original values afterwards. The
 * methods that build their own queries open a DatabaseAccessor on the main connection string, bind
 * named parameters and rethrow DbException as a system exception with ErrorCode.DatabaseError.
 */
namespace DalsaTix.Repository.SqlCommon
{
#region "Using Directives"

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Globalization;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Model;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

#endregion

    /// <summary>
    /// Job Sql Repository
    /// </summary>
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region "Common"

		#region "GetJobsSummary"

        #region GetArchiveDataForGetJobsSummary

        /// <summary>
        /// Gets the Arcive Data For Get Process Jobs Summary.
        /// </summary>
        /// <param name="jobSummaryFilter">summaryFilter</param>
        /// <param name="jobFilter">The job filter.</param>
        /// <param name="resource">The resource</param>
        /// <param name="jobSummarySqlGenerator">Job Summary Sql Generator</param>
        /// <param name="jobsSummary">Job Summary</param>
        private void GetArchiveDataForGetJobsSummary(JobSummaryFilter jobSummaryFilter, JobFilter jobFilter, ResourceIdentity resource, JobsSummarySqlGenerator jobSummarySqlGenerator, JobsSummaryCollection jobsSummary)
        {
            // The merge runs only when live and archive data were both requested and non-archived
            // jobs were not the only ones wanted. Otherwise jobsSummary keeps just the live result
            // it came in with.
            if (jobFilter != null && jobFilter.DatabaseConnectionType == DatabaseConnectionType.LiveAndArchive && !jobFilter.OnlyReturnNonArchivedJobs)
            {
                // The connection type is switched before the early return below. Even the
                // resource-name case leaves the caller's filter set to Archive, and the later
                // InternalGetJobsSummary call receives the archive setting.
                jobFilter.DatabaseConnectionType = DatabaseConnectionType.Archive;
                // Grouping by resource name skips the archive merge, so the live summary is
                // returned unchanged.
                if (jobSummaryFilter.GroupByStandardField == (short)JobStandardField.ResourceName)
                {
                    return;
                }
                // The status criteria must be rewritten for the archive query before it runs,
                // because the live criteria may name statuses that the archive mapping below does
                // not keep.
                this.SetArchiveJobStatusForGetJobsSummary(jobFilter);
                JobsSummaryCollection archivedJobsSummary = this.InternalGetJobsSummary(resource, jobFilter, jobSummarySqlGenerator);
                if (archivedJobsSummary.Count > 0)
                {
                    foreach (JobsSummary summary in archivedJobsSummary)
                    {
                        JobsSummary foundSummary = null;
                        // Process and deployment package names are compared as trimmed
                        // invariant-culture strings, ignoring case, so live "Orders " and archived
                        // "orders" fall into one group. Every other grouping uses object Equals on
                        // the raw value.
                        if (jobSummaryFilter.GroupByStandardField == (short)JobStandardField.JobProcessNameField || jobSummaryFilter.GroupByStandardField == (short)JobStandardField.DeploymentPackageName)
                        {
                            foundSummary = jobsSummary.Find(x => Convert.ToString(x.GroupByValue, CultureInfo.InvariantCulture).Trim().Equals(Convert.ToString(summary.GroupByValue, CultureInfo.InvariantCulture).Trim(), StringComparison.OrdinalIgnoreCase));
                        }
                        else
                        {
                            // A live group with a null key never matches here, so an archived
                            // group whose key is null is appended as a separate entry.
                            foundSummary = jobsSummary.Find(x => x.GroupByValue != null && x.GroupByValue.Equals(summary.GroupByValue));
                        }

                        if (foundSummary != null)
                        {
                            // Count and sum add the two values, so 7 live and 5 archived give 12.
                            // Both values are unboxed with direct int casts, so they must already
                            // be boxed ints.
                            if (jobSummaryFilter.AggregateType == (short)AggregateType.CountAggregate || jobSummaryFilter.AggregateType == (short)AggregateType.SumAggregate)
                            {
                                foundSummary.AggregateValue = (int)foundSummary.AggregateValue + (int)summary.AggregateValue;
                            }
                            else if (jobSummaryFilter.AggregateType == (short)AggregateType.MaxAggregate)
                            {
                                // Max keeps the larger of the two as an int, so 40 live and 55
                                // archived give 55.
                                foundSummary.AggregateValue = (Convert.ToInt32(foundSummary.AggregateValue, CultureInfo.InvariantCulture) > Convert.ToInt32(summary.AggregateValue, CultureInfo.InvariantCulture)) ? Convert.ToInt32(foundSummary.AggregateValue, CultureInfo.InvariantCulture) : Convert.ToInt32(summary.AggregateValue, CultureInfo.InvariantCulture);
                            }
                            else if (jobSummaryFilter.AggregateType == (short)AggregateType.MinAggregate)
                            {
                                // Min keeps the smaller of the two as an int, so 40 live and 55
                                // archived give 40.
                                foundSummary.AggregateValue = (Convert.ToInt32(foundSummary.AggregateValue, CultureInfo.InvariantCulture) < Convert.ToInt32(summary.AggregateValue, CultureInfo.InvariantCulture)) ? Convert.ToInt32(foundSummary.AggregateValue, CultureInfo.InvariantCulture) : Convert.ToInt32(summary.AggregateValue, CultureInfo.InvariantCulture);
                            }
                            else if (jobSummaryFilter.AggregateType == (short)AggregateType.AverageAggregate)
                            {
                                // Average takes the integer mean of the two stored values with
                                // equal weight, so 10 and 15 give 12 because of integer division.
                                foundSummary.AggregateValue = ((int)foundSummary.AggregateValue + (int)summary.AggregateValue) / 2;
                            }
                        }
                        else
                        {
                            // An archived group with no live counterpart is appended, so the
                            // caller's collection grows in place.
                            jobsSummary.Add(summary);
                        }
                    }
                }
            }
        }

        #endregion

        #region SetArchiveJobStatusForGetJobsSummary
        /// <summary>
        /// Sets the job status property of given job filter on basis of job status filter criteria
        /// </summary>
        /// <param name="jobFilter">The Job Filter.</param>
        private void SetArchiveJobStatusForGetJobsSummary(JobFilter jobFilter)
        {
            // The default is Completed with status filtering off. Any criterion other than
            // Completed or Terminated then queries the archive without restricting status.
            jobFilter.JobStatus = JobStatus.Completed;
            jobFilter.UseJobStatus = false;
            if (jobFilter.JobStatusFilter == JobCriteriaStatus.JobCriteriaCompleted)
            {
                // The Completed criterion turns filtering on and keeps the Completed status set
                // just above.
                jobFilter.UseJobStatus = true;
            }
            else if (jobFilter.JobStatusFilter == JobCriteriaStatus.JobCriteriaTerminated)
            {
                // The Terminated criterion replaces the status and turns filtering on.
                jobFilter.JobStatus = JobStatus.Terminated;
                jobFilter.UseJobStatus = true;
            }
        }

        #endregion

        #endregion

        #region GetJobVariableHistoryInternal

        /// <summary>
        /// Internal Implementation of GetJobVariableHistory
        /// </summary>
        /// <param name="jobNodeIdentity">The job node identity.</param>
        /// <param name="jobVariableHistoryFilter">The job variable history filter.</param>
        /// <param name="jobFilter">The job filter.</param>
        /// <param name="databaseCommand">The database command.</param>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <returns>
        /// The collection of object type JobVariableHistoryCollection
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "jobVariableHistoryFilter", Justification = "databaseCommand and databaseAccessor are being used")]
        private JobVariableHistoryCollection GetJobVariableHistoryInternal(JobNodeIdentity jobNodeIdentity, JobVariableHistoryFilter jobVariableHistoryFilter, JobFilter jobFilter, DatabaseCommand databaseCommand, DatabaseAccessor databaseAccessor)
        {
            // Runs the command the caller prepared, and each row becomes one entry. Columns are
            // read by position: 0 id, 1 type, 2 set time, 3 seconds, 4 value before, 5 value
            // after, 6 display name. The query must return them in that order.
            JobVariableHistoryCollection jobVariableHistoryCollection = new JobVariableHistoryCollection();
            // The using block disposes the reader even when a conversion in the loop throws.
            using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                while (reader.Read())
                {
                    JobVariableHistory jobVariableHistory = new JobVariableHistory();
                    jobVariableHistory.VariableIdentity = new VariableIdentity();
                    jobVariableHistory.VariableIdentity.Id = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    jobVariableHistory.VariableIdentity.DisplayName = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                    jobVariableHistory.VariableType = Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    jobVariableHistory.SetTime = Convert.ToDateTime(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    // The seconds part is stored as its own Int16, separate from the SetTime date.
                    jobVariableHistory.SetTimeSeconds = Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                    // When the before value is null in the database, VariableValueBefore stays at
                    // its default.
                    if (!reader.IsDBNull(4))
                    {
                        // The format is fixed at Json here, so only the variable type decides
                        // which branch runs.
                        DataFormat variableDataFormat = DataFormat.Json;
                        if (jobVariableHistory.VariableType == (short)VariableType.CustomVariable && variableDataFormat == DataFormat.Json)
                        {
                            string tempValue = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);

                            // A custom variable's value is read as text and turned into JSON by
                            // JsonConverter.
                            jobVariableHistory.VariableValueBefore = JsonConverter.ConvertToJson(tempValue);
                        }
                        else
                        {
                            // Any other type keeps the raw column value and then converts it by
                            // variable type. This path reads jobFilter.Process.Name, so jobFilter
                            // and its Process must be set.
                            jobVariableHistory.VariableValueBefore = reader.GetColumnValue(4);
                            jobVariableHistory.VariableValueBefore = VariableConverter.ConvertVariableValue(jobVariableHistory.VariableValueBefore, (VariableType)jobVariableHistory.VariableType, jobFilter.Process.Name, jobVariableHistory.VariableIdentity.DisplayName);
                        }
                    }

                    // The after value follows the same null check and conversion rules as the
                    // before value.
                    if (!reader.IsDBNull(5))
                    {
                        DataFormat variableDataFormat = DataFormat.Json;
                        if (jobVariableHistory.VariableType == (short)VariableType.CustomVariable && variableDataFormat == DataFormat.Json)
                        {
                            string tempValue = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);

                            jobVariableHistory.VariableValueAfter = JsonConverter.ConvertToJson(tempValue);
                        }
                        else
                        {
                            jobVariableHistory.VariableValueAfter = reader.GetColumnValue(5);
                            jobVariableHistory.VariableValueAfter = VariableConverter.ConvertVariableValue(jobVariableHistory.VariableValueAfter, (VariableType)jobVariableHistory.VariableType, jobFilter.Process.Name, jobVariableHistory.VariableIdentity.DisplayName);
                        }
                    }

                    // Job and node identities come from the argument, not from the row, so every
                    // entry in the result carries the same job and node.
                    jobVariableHistory.JobIdentity = new JobIdentity { Id = jobNodeIdentity.JobId };
                    jobVariableHistory.NodeIdentity = new NodeIdentity();
                    jobVariableHistory.NodeIdentity.Id = jobNodeIdentity.NodeId;
                    jobVariableHistory.NodeIdentity.Name = jobNodeIdentity.NodeName;

                    jobVariableHistoryCollection.Add(jobVariableHistory);
                }
            }

            return jobVariableHistoryCollection;
        }
        #endregion

        #region GetSubJobIdentityCollectionForLiveDB(JobIdentity jobIdentity, bool ignoreBusinessRuleJobs)

        /// <summary>
        /// Get the JobIdentity of all the sub job from live database
        /// </summary>
        /// <param name="jobIdentity">The Job identity </param>
        /// <param name="ignoreBusinessRuleJobs">The ignore business rule jobs.</param>
        /// <returns>JobIdentityCollection of all the sub job.</returns>
        private JobIdentityCollection GetSubJobIdentityCollectionForLiveDB(JobIdentity jobIdentity, bool ignoreBusinessRuleJobs)
        {
            // Validation throws before any connection is opened if the identity or its id is
            // missing.
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobIdentity id", jobIdentity.Id);

            JobIdentityCollection jobIdentityCollection = new JobIdentityCollection();
            try
            {
                // This always queries the main database, never the archive.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Matches on ROOT_JOB_ID, so the result holds every job recorded under this root,
                // not only its direct children.
                string commandText = "SELECT JOB_ID FROM JOB WHERE ROOT_JOB_ID = @JobId";
                // With true, only sub-jobs are returned. With false, business-rule jobs are
                // returned as well.
                if (ignoreBusinessRuleJobs)
                {
                    commandText += " AND TYPE = @SubJobType";
                }
                else
                {
                    commandText += " AND TYPE IN (@SubJobType, @BusinessRuleType)";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
                // The string id is converted to bytes to match the binary JOB_ID and ROOT_JOB_ID
                // columns.
                databaseAccessor.AddInParameter(databaseCommand, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@SubJobType", DbType.Int16, (short)DalsaTix.Core.Model.Enumerations.JobType.SubJob);
                // @BusinessRuleType is bound in both cases, even when the command text does not
                // use it.
                databaseAccessor.AddInParameter(databaseCommand, "@BusinessRuleType", DbType.Int16, (short)DalsaTix.Core.Model.Enumerations.JobType.BusinessRuleJob);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        JobIdentity jobId = new JobIdentity();
                        // A null JOB_ID still adds an identity, but one with no Id.
                        if (!reader.IsDBNull(0))
                        {
                            jobId.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        }

                        jobIdentityCollection.Add(jobId);
                    }
                }
            }
            catch (DbException exception)
            {
                // Only DbException is wrapped. Validation and other exceptions pass through
                // unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }

            // An empty collection comes back when no rows match.
            return jobIdentityCollection;
        }
        #endregion

        #region IsSortingEnabledAndUpdateReturnFieldsBasedOnSortOptions(JobFilter jobFilter)
        /// <summary>
        /// Is Sorting Enabled And Update Return Fields Based On Sort Options
        /// </summary>
        /// <param name="jobFilter">Job Filter</param>
        /// <returns>
        /// True/False
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private bool IsSortingEnabledAndUpdateReturnFieldsBasedOnSortOptions(JobFilter jobFilter)
        {
            // Custom sorting applies only when the server setting is on and the first sort option
            // names a real field. A later option without a JobField matches none of the fields
            // below.
            if (ServerSettings.ServerEntity.CustomSorting.EnableJobListCustomSorting && jobFilter.SortOptions != null && jobFilter.SortOptions.Count > 0 && jobFilter.SortOptions[0].JobField != null && jobFilter.SortOptions[0].JobField.FieldType != JobStandardField.JobFieldNotUsed)
            {
                // Each Return flag is set to true if any sort option uses the matching field. The
                // OR keeps a flag that was already true, so sorting can turn flags on but never
                // off. Sorting by owner name with ReturnOwnerDetails false makes it true.
                jobFilter.ReturnAdvancedJobDetails = jobFilter.SortOptions.Exists(x => x.JobField != null && x.JobField.FieldType == JobStandardField.ActiveUserName) || jobFilter.ReturnAdvancedJobDetails;
                jobFilter.ReturnOwnerDetails = jobFilter.SortOptions.Exists(x => x.JobField != null && x.JobField.FieldType == JobStandardField.OwnerUserName) || jobFilter.ReturnOwnerDetails;
                jobFilter.ReturnPriority = jobFilter.SortOptions.Exists(x => x.JobField != null && x.JobField.FieldType == JobStandardField.JobPriorityField) || jobFilter.ReturnPriority;
                jobFilter.ReturnScore = jobFilter.SortOptions.Exists(x => x.JobField != null && x.JobField.FieldType == JobStandardField.Score) || jobFilter.ReturnScore;
                jobFilter.ReturnStatePercentage = jobFilter.SortOptions.Exists(x => x.JobField != null && x.JobField.FieldType == JobStandardField.ProcessCompletionPercentage) || jobFilter.ReturnStatePercentage;

                // Gathers every option that sorts by a work-queue metadata field, so each one can
                // be checked below.
                List<JobSortOptions> workQueueSortOptions = jobFilter.SortOptions.FindAll(x => x.JobField != null && x.JobField.FieldType == JobStandardField.WorkQueue);

                if (workQueueSortOptions != null)
                {
                    foreach (JobSortOptions workQueueSortOption in workQueueSortOptions)
                    {
                        // A metadata field named in a sort option but missing from the work-queue
                        // definition is added by name. Names are compared with ordinal ==, and
                        // nothing is added when the filter has no WorkQueueDefinition.
                        if (jobFilter.WorkQueueDefinition != null && !jobFilter.WorkQueueDefinition.Fields.Exists(x => x.Name == workQueueSortOption.JobField.MetaDataFieldName))
                        {
                            WorkQueueDefinitionField workQueueDefinitionField = new WorkQueueDefinitionField();
                            workQueueDefinitionField.Name = workQueueSortOption.JobField.MetaDataFieldName;
                            jobFilter.WorkQueueDefinition.Fields.Add(workQueueDefinitionField);
                        }
                    }
                }

                // True tells the caller custom sorting applies, and the filter has already been
                // updated.
                return true;
            }

            // When false, the filter has not been changed.
            return false;
        }
        #endregion

        #region IsMapInvolvedInLiveJobs

        /// <summary>
        /// Determines whether the map is participating in any live jobs which are in different state or version
        /// </summary>
        /// <param name="processIdentity">process object whose live process instances are being fetched</param>
        /// <param name="isSolutionRollback">True when called during solution rollback</param>
        /// <returns>True if the process is participating in any live jobs</returns>
        private bool IsMapInvolvedInLiveJobs(ProcessIdentity processIdentity, bool isSolutionRollback)
        {
            // Both the identity and its id must be present, or validation throws before the query.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            bool isMapInvolvedInLiveJobs = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // TOP 1 makes this an existence check. Jobs in Intermittent test/debug mode are
                // left out.
                string query = "SELECT TOP 1 JOB_ID FROM JOB WHERE PROCESS_ID = @ProcessId AND TEST_DEBUG_MODE <> @Mode";
                // In a normal check any version up to and including the given one counts, so
                // version 3 matches jobs on versions 1, 2 and 3. During solution rollback only
                // version 3 itself matches.
                if (!isSolutionRollback)
                {
                    query += " AND VERSION <= @Version";
                }
                else
                {
                    query += " AND VERSION = @Version";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                // The version is bound as a decimal, compared to the VERSION column with the
                // operator chosen above.
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
                databaseAccessor.AddInParameter(databaseCommand, "@Mode", DbType.Int16, (short)TestDebugMode.Intermittent);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // One row is enough to return true, and the selected value is never read.
                    if (reader.Read())
                    {
                        isMapInvolvedInLiveJobs = true;
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }

            return isMapInvolvedInLiveJobs;
        }
        #endregion

        #region IsMapInvolvedInJobsWithEmbeddedItems

        /// <summary>
        /// Determines whether the map is participating in any live jobs with embedded items
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="isSolutionRollback">True when called during solution rollback</param>
        /// <returns>
        /// True if the process is participating in any live jobs with embedded items else false.
        /// </returns>
        private bool IsMapInvolvedInJobsWithEmbeddedItems(ProcessIdentity processIdentity, bool isSolutionRollback)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            bool isMapInvolvedInJobsWithEmbeddedItems = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Joins embedded-process rows to their jobs and leaves out completed, terminated,
                // terminating, archiving and de-archiving jobs. Six columns are selected, but only
                // whether any row exists is used.
                string query = @"SELECT
						EMBEDDED_PROCESS.JOB_ID,
						EMBEDDED_PROCESS.PARENT_IDENTIFIER,
						EMBEDDED_PROCESS.EMBEDDED_PROCESS_COUNT,
						EMBEDDED_PROCESS.NODE_ID,
						EMBEDDED_PROCESS.PROCESS_ID,
						EMBEDDED_PROCESS.VERSION
						FROM EMBEDDED_PROCESS, JOB WHERE EMBEDDED_PROCESS.PROCESS_ID = @ProcessId AND EMBEDDED_PROCESS.JOB_ID = JOB.JOB_ID AND
						JOB.JOB_STATUS NOT IN (@Completed, @Terminated, @Terminating, @Archiving, @DeArchiving)";

                // The version rule matches the live-jobs check, applied to the embedded process
                // version: up to and including the given version normally, exactly equal during
                // rollback.
                if (!isSolutionRollback)
                {
                    query += " AND EMBEDDED_PROCESS.VERSION <= @Version";
                }
                else
                {
                    query += " AND EMBEDDED_PROCESS.VERSION = @Version";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // The status enums are bound as Int16 parameters so they compare against the
                // numeric JOB_STATUS column.
                databaseAccessor.AddInParameter(databaseCommand, "@Completed", DbType.Int16, JobStatus.Completed);
                databaseAccessor.AddInParameter(databaseCommand, "@Terminated", DbType.Int16, JobStatus.Terminated);
                databaseAccessor.AddInParameter(databaseCommand, "@Terminating", DbType.Int16, JobStatus.Terminating);
                databaseAccessor.AddInParameter(databaseCommand, "@Archiving", DbType.Int16, JobStatus.Archiving);
                databaseAccessor.AddInParameter(databaseCommand, "@DeArchiving", DbType.Int16, JobStatus.DeArchiving);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // The first matching row is enough to return true.
                    if (reader.Read())
                    {
                        isMapInvolvedInJobsWithEmbeddedItems = true;
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, exception);
            }

            return isMapInvolvedInJobsWithEmbeddedItems;
        }

        #endregion

        #region InternalGetVariables

        /// <summary>
        /// Internal Method to Get Job Variables
        /// Considering JobVariableHistory as well
        /// </summary>
        /// <param name="jobIdentity">JobIdentity</param>
        /// <param name="jobProcessIdentity">JobProcessIdentity</param>
        /// <param name="jobFilter">JobFilter</param>
        /// <returns>Collection of Variables</returns>
        private VariableCollection InternalGetVariables(JobIdentity jobIdentity, JobProcessIdentity jobProcessIdentity, JobFilter jobFilter)
        {
            VariableCollection variableCollection = new VariableCollection();
            VariableIdentityCollection variableIdentityCollection = new VariableIdentityCollection();

            VariableIdentity variableIdentity = new VariableIdentity();

            // When a job has embedded processes but no sub-job id yet, the id is looked up. The
            // result is written back into the caller's jobIdentity, so later calls with the same
            // object skip the lookup.
            if (jobIdentity.EmbeddedProcessCount > 0 && string.IsNullOrEmpty(jobIdentity.SubJobId))
            {
                jobIdentity.SubJobId = this.GetSubJobId(new JobIdentity { EmbeddedProcessCount = jobIdentity.EmbeddedProcessCount, Id = jobIdentity.Id });
                // Falls back to the job's own id when the lookup finds no sub-job, so OwnerId is
                // never left empty here.
                variableIdentity.OwnerId = !string.IsNullOrEmpty(jobIdentity.SubJobId) ? jobIdentity.SubJobId : jobIdentity.Id;
            }
            else
            {
                variableIdentity.OwnerId = jobIdentity.Id;
            }

            // Version is set to 0 on the single identity that is looked up.
            variableIdentity.Version = 0;

            variableIdentityCollection.Add(variableIdentity);

            // UseLiveDB picks the live lookup, keyed by owner id and a process identity built from
            // jobProcessIdentity. Otherwise the historical lookup is driven only by jobFilter.
            if (jobFilter.UseLiveDB)
            {
                variableCollection = JobCommonRepository.variableRepository.GetVariables(variableIdentityCollection, new ProcessIdentity { Id = jobProcessIdentity.Id, Name = jobProcessIdentity.Name, Version = jobProcessIdentity.Version }, null, false);
            }
            else
            {
                variableCollection = JobCommonRepository.variableRepository.GetHistoricalVariables(jobFilter);
            }

            return variableCollection;
        }

        #endregion

        #endregion // #region Common
    }
}
