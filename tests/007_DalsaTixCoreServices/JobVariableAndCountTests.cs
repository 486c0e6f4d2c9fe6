/*
 * xUnit tests that drive a job's counts, status summaries, status listings, table variable and
 * variable reset through the SDK's JobService and the core JobService, over the recorded database
 * of a JobLifecycleTests instance. Each test creates jobs inside Run. Those jobs come from the
 * flow's CreateJob or from Job, which clones the first JOB row with a new id, type and status.
 * Before calling an SDK method, a test registers a handler under the operation's name on the
 * flow's Listener, which casts the arguments and forwards them to the core service. Run also sends
 * commands on variable and query tables to a separate store and relabels grouped-status summary
 * rows. Results are gathered as strings inside the action and asserted once Run returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;
using Sdk = Agility.Sdk.Model;

namespace Tests.CoreServices
{
    /// <summary>
    /// A job's counts, summaries and variables through the SDK's (002) JobService as its clients call it, handing on to 007's
    /// JobService, 025 and 017 over the recording database: the jobs of <see cref="JobLifecycleTests"/>' "Flow", created
    /// through 007, their rows kept as SQL Server keeps them.
    /// </summary>
    [Collection("Repositories")]
    public sealed class JobVariableAndCountTests : IDisposable
    {
        /// <summary>
        /// Passed as the session argument to every SDK and core call in these tests.
        /// </summary>
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        /// <summary>
        /// Owns the recorded database, the listener, the recording hooks, CreateJob and processId;
        /// each test gets a fresh one through its own class instance and releases it in Dispose.
        /// </summary>
        private readonly JobLifecycleTests flow = new JobLifecycleTests();
        /// <summary>
        /// Holds the variable, variable member, note, query and query access tables apart from the
        /// flow's database; Run sends any command whose table this store recognises here instead of
        /// to the recording.
        /// </summary>
        private readonly JobLifecycleTests.Store variables = new JobLifecycleTests.Store("VARIABLE", "VARIABLE_MEMBERS", "JOB_NOTE", "QUERY", "QUERY_ACCESS");

        /// <summary>
        /// Only the flow is disposed; the variables store has no disposal here.
        /// </summary>
        public void Dispose() => this.flow.Dispose();

        [Fact]
        public void JobsAreCountedByStatusAndType()
        {
            var counts = new List<string>();
            this.Run(() =>
            {
                // Two "Flow" jobs, then four cloned rows: active case, associated and sub jobs and
                // a completed normal job, six jobs in all.
                this.flow.CreateJob();
                this.flow.CreateJob();
                this.Job(JobType.CaseInstance, JobStatus.Active);
                this.Job(JobType.AssociatedJob, JobStatus.Active);
                this.Job(JobType.SubJob, JobStatus.Active);
                this.Job(JobType.NormalJob, JobStatus.Completed);
                // The SDK call arrives here with its arguments already as core types, so they are
                // cast back by position.
                this.flow.Listener.On("GetJobCountsUsingFilterCriteria", a => new JobService().GetJobCountsUsingFilterCriteria((string)a[0], (JobCountFilter)a[1]));
                var sdk = new Agility.Sdk.Services.JobService();
                // Active jobs (criterion 0) of each type (normal, case, associated, all but sub jobs); every job of those types.
                foreach (var filter in new[] { Tuple.Create(0, 0), Tuple.Create(0, 1), Tuple.Create(0, 2), Tuple.Create(0, 3), Tuple.Create(1, 3) })
                {
                    // Each filter's result is ordered by status and written as "status:count"
                    // pairs joined by spaces, so a filter that matches two statuses yields two
                    // pairs.
                    counts.Add(string.Join(" ", sdk.GetJobCount(Session, new Sdk.Jobs.JobCountFilter { JobStatusFilter = (short)filter.Item1, JobTypeFilter = (short)filter.Item2 }).OrderBy(c => c.Status).Select(c => c.Status + ":" + c.Count)));
                }
            });

            // Prefixes are built from the enum values so the expected strings follow whatever
            // numbers the statuses have.
            string active = (short)JobStatus.Active + ":", completed = " " + (short)JobStatus.Completed + ":";
            // Traced: active normal gives the two Flow jobs; active case and active associated
            // give one each; active of all but sub jobs gives 2+1+1 = 4; every job of those types
            // adds the completed one as a second pair.
            Assert.Equal(new[] { active + 2, active + 1, active + 1, active + 4, active + 4 + completed + 1 }, counts);
        }

        [Fact]
        public void AJobsSummaryAggregatesTheJobsOfEachStatus()
        {
            Sdk.Jobs.JobsSummaryCollection summary = null;
            this.Run(() =>
            {
                this.flow.CreateJob();
                this.flow.CreateJob();
                // Two active jobs and one completed, so the grouped counts expected are 2 and 1.
                this.Job(JobType.NormalJob, JobStatus.Completed);
                this.flow.Listener.On("GetJobsSummary", a => new JobService().GetJobsSummary((string)a[0], (JobSummaryFilter)a[1]));
                // Of every job, live or finished (criterion 1): the count of each status's jobs.
                var filter = new Sdk.Jobs.JobSummaryFilter { GroupByStandardField = (short)JobStandardField.JobStatusField, AggregateStandardField = (short)JobStandardField.JobStatusField, AggregateType = (short)AggregateType.CountAggregate };
                // JobFilter is already present on a new summary filter, and only its status
                // criterion is set.
                filter.JobFilter.JobStatusFilter = 1;
                summary = new Agility.Sdk.Services.JobService().GetJobsSummary(Session, filter);
            });

            // Each summary row gives its group's status value and its count; only the active and
            // completed groups appear because no other status exists in the store.
            Assert.Equal(new[] { $"{(short)JobStatus.Active} 2", $"{(short)JobStatus.Completed} 1" }, summary.Select(s => s.GroupByHiddenValue + " " + s.AggregateValue));
        }

        [Fact]
        public void TheJobsAResourceCreatedAreCountedWhenNoDueDateIsGiven()
        {
            JobCountCollection counts = null;
            this.Run(() =>
            {
                this.flow.CreateJob();
                // The creator is read from the single created job's CREATOR column and turned from
                // bytes to its string id.
                var creator = new DalsaTix.Core.Model.Resources.ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])this.flow.Database["JOB"][0]["CREATOR"]) };
                // Called straight on the core service, so no listener handler is needed.
                counts = new JobService().GetJobCountsUsingFilterCriteria(Session, new JobCountFilter { GetJobsCreated = true, Resource = creator });
            });

            // The created-jobs filter yields exactly one count entry, and that entry counts the
            // one job.
            Assert.Equal(1, Assert.Single(counts).Count);
        }

        [Fact]
        public void JobsAreListedByTheirStatusThroughAFilterAMergedFilterAndASavedQuery()
        {
            var listed = new List<string>();
            this.Run(() =>
            {
                // Four active jobs, followed by one cloned terminated job.
                for (int i = 0; i < 4; i++)
                {
                    this.flow.CreateJob();
                }

                this.Job(JobType.NormalJob, JobStatus.Terminated);
                var service = new JobService();
                // Four active jobs of "Flow" and a terminated one, listed by each status as a status filter and as a merged filter.
                foreach (JobStatus status in new[] { JobStatus.Active, JobStatus.Terminated })
                {
                    // Each line reads "status filterCount mergedCount", so both routes must agree
                    // on the same count.
                    listed.Add((short)status + " " + service.GetJobsWithQueryAndFilter(Session, null, new JobFieldValue(JobStandardField.JobStatusField, (short)status)).JobDetails.Count
                        + " " + service.GetJobsWithQueryAndMergedFilter(Session, null, new JobFilterOverride { UseJobStatus = true, JobStatus = status }).JobDetails.Count);
                }

                // A saved query of terminated jobs.
                var query = new DalsaTix.Core.Model.Queries.Query { QueryType = QueryType.JobList, Category = new DalsaTix.Core.Model.Categories.CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" } };
                // The query's name and status criterion are set before AddQuery, whose QUERY rows
                // land in the variables store.
                query.Identity.Name = "Terminated";
                query.Data.JobFilter = new JobFilter { JobStatusFilter = JobCriteriaStatus.JobCriteriaTerminated };
                new QueryService().AddQuery(Session, query, false);
                // A null filter lists the jobs of the saved query alone.
                listed.Add("query " + service.GetJobsWithQueryAndFilter(Session, query.Identity, null).JobDetails.Count);
            });

            // Four active and one terminated job by both routes, and the saved terminated query
            // finds the one terminated job.
            Assert.Equal(new[] { $"{(short)JobStatus.Active} 4 4", $"{(short)JobStatus.Terminated} 1 1", "query 1" }, listed);
        }

        [Fact]
        public void HeldReadyPendingAwaitingAndFailedJobsAreListedByTheirStatus()
        {
            var listed = new List<string>();
            // The first status, OnHold, is reached by holding the Flow job; the other four are
            // cloned rows, so each status has exactly one job.
            JobStatus[] statuses = { JobStatus.OnHold, JobStatus.ReadyForEvaluation, JobStatus.PendingCompletion, JobStatus.AwaitingCompletion, JobStatus.EvaluationFailed };
            this.Run(() =>
            {
                // An active job of "Flow" that is then held through 007, and a job of each other status.
                this.flow.CreateJob();
                foreach (JobStatus status in statuses.Skip(1))
                {
                    this.Job(JobType.NormalJob, status);
                }

                var service = new JobService();
                // The hold targets the first JOB row, the one CreateJob wrote, for a one-day
                // activation period.
                service.PlaceJobOnHold(Session, new JobIdentity { Id = BinaryConverter.ConvertByteToString((byte[])this.flow.Database["JOB"][0]["JOB_ID"]) }, new OnHoldOptions { HoldType = HoldType.ActivationPeriod, ActivationPeriodDays = 1 });
                // Each status as a status filter, a merged filter, the job list's filter and a saved query's.
                foreach (JobStatus status in statuses)
                {
                    var query = new DalsaTix.Core.Model.Queries.Query { QueryType = QueryType.JobList, Category = new DalsaTix.Core.Model.Categories.CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" } };
                    query.Identity.Name = status.ToString();
                    // The saved query's criterion is derived from the status by the Enums helper,
                    // and the job list's filter reuses that same criterion.
                    query.Data.JobFilter = new JobFilter { JobStatusFilter = Enums.GetJobCriteriaStatusFromJobStatusType(status) };
                    new QueryService().AddQuery(Session, query, false);
                    // After the first string, each count is appended as text with no separator, so
                    // "1111" means all four listings found one job.
                    listed.Add((short)status + " " + service.GetJobsWithQueryAndFilter(Session, null, new JobFieldValue(JobStandardField.JobStatusField, (short)status)).JobDetails.Count
                        + service.GetJobsWithQueryAndMergedFilter(Session, null, new JobFilterOverride { UseJobStatus = true, JobStatus = status }).JobDetails.Count
                        + service.GetJobs(Session, new JobFilter { JobStatusFilter = query.Data.JobFilter.JobStatusFilter }).JobDetails.Count
                        + service.GetJobsWithQueryAndFilter(Session, query.Identity, null).JobDetails.Count);
                }
            });

            // Every status must give one job by each of the four routes.
            Assert.Equal(statuses.Select(s => (short)s + " 1111"), listed);
        }

        [Fact]
        public void AJobsTableVariableIsReadChangedFromATableAndARowUpdated()
        {
            var read = new List<string>();
            this.Run(() =>
            {
                // The released "Flow"'s dynamic table TBL, its columns a String and a Long, holding (bolt, 5), (nut, 7).
                byte[] process = BinaryConverter.ConvertStringToByte(this.flow.processId);
                // The table variable belongs to the process, version 1, so jobs created afterwards
                // carry it as a dynamic complex variable.
                this.variables["VARIABLE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["OWNER_ID"] = process, ["VERSION"] = 1m, ["VAR_ID"] = "TBL", ["VAR_TYPE"] = (short)VariableType.Complex, ["DYNAMIC"] = true, ["DISPLAY_NAME"] = "TBL", ["IS_SECURE"] = false });
                foreach (var cell in new[] { Tuple.Create(0, 0, "bolt"), Tuple.Create(0, 1, "5"), Tuple.Create(1, 0, "nut"), Tuple.Create(1, 1, "7") })
                {
                    // Column 0 of each row is a String named Part and column 1 a Long named Count,
                    // one member row per cell.
                    this.variables["VARIABLE_MEMBERS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["OWNER_ID"] = process, ["VERSION"] = 1m, ["VAR_ID"] = "TBL", ["ROW_POSITION"] = cell.Item1, ["COLUMN_POSITION"] = cell.Item2, ["MEM_VAR_VALUE"] = cell.Item3, ["MEMBER_TYPE"] = (short)(cell.Item2 == 0 ? VariableType.String : VariableType.Long), ["DISPLAY_NAME"] = cell.Item2 == 0 ? "Part" : "Count" });
                }

                // The variable rows exist before the job is created.
                this.flow.CreateJob();
                // Assert.Single also checks that this test made only one job.
                var job = new Sdk.Jobs.JobIdentity { Id = BinaryConverter.ConvertByteToString((byte[])Assert.Single(this.flow.Database["JOB"])["JOB_ID"]) };
                var table = new Sdk.Variables.VariableIdentity { Id = "TBL" };
                // Two handlers are chained; the update returns null because the core method
                // returns nothing.
                this.flow.Listener.On("GetJobComplexVariableForTable", a => new JobService().GetJobComplexVariableForTable((string)a[0], (JobIdentity)a[1], (DalsaTix.Core.Model.Variables.VariableIdentity)a[2]))
                    .On("UpdateJobComplexVariableFromTable", a => { new JobService().UpdateJobComplexVariableFromTable((string)a[0], (JobIdentity)a[1], (DalsaTix.Core.Model.Variables.VariableIdentity)a[2], (DalsaTix.Core.Model.Variables.ComplexVariableValueRowCollection)a[3], (DataFormat)a[4]); return null; });
                var sdk = new Agility.Sdk.Services.JobService();
                // Each call re-reads the table through the SDK, keeping the first two column
                // values of each row.
                Func<IEnumerable<object[]>> readTable = () => sdk.GetJobComplexVariableForTable(Session, job, table).Select(r => new[] { r.Column1Value, r.Column2Value }).ToList();
                // The first read is kept so its rows can seed the update action.
                var rows = readTable();
                read.Add(string.Join(" ", rows.Select(r => string.Join(",", r))));

                // The second row's count set to 8 by 007's row update (the core operation that the SDK's UpdateJobComplexVariable
                // hands the table on to; Mono's WCF client reads no reply of an operation's known types, object[][] here), the
                // table then set from those rows and read back.
                var action = new Sdk.Variables.UpdateComplexVariableAction { Action = (short)UpdateComplexVariableActionType.UpdateCellValues, VariableId = "TBL", RowIndex = 2, ComplexVariableValue = rows.ToArray(), CurrentProcessIdentity = new Sdk.Processes.ProcessIdentity { Id = this.flow.processId, Version = 1 } };
                action.ColumnData.Add(new Sdk.Variables.ComplexVarColumn { ColumnIndex = 1, Value = "8" });
                // The core update is called directly and its reply is cast to jagged rows.
                var updated = (object[][])new JobService().UpdateJobComplexVariable(Session, action.ConvertToCoreModel(), DataFormat.Binary);
                var changed = new Sdk.Variables.ComplexVariableValueRowCollection();
                // The updated rows are rebuilt as SDK rows, taking columns 0 and 1.
                changed.AddRange(updated.Select(r => new Sdk.Variables.ComplexVariableValueRow { Column1Value = r[0], Column2Value = r[1] }));
                // Writing the table back through the SDK reaches the core handler registered
                // above, and the following read shows the stored result.
                sdk.UpdateJobComplexVariableFromTable(Session, job, table, changed);
                read.Add(string.Join(" ", readTable().Select(r => string.Join(",", r))));
            });

            // Only the second row's count changes, from 7 to 8.
            Assert.Equal(new[] { "bolt,5 nut,7", "bolt,5 nut,8" }, read);
        }

        [Fact]
        public void AJobsVariablesAreResetToTheirValuesAtAHistoryRow()
        {
            // The history row and the reset call share this instant, and 250 is also stored apart
            // as SET_TIME_MILLISECS.
            DateTime set = new DateTime(2031, 5, 6, 7, 8, 9, 250, DateTimeKind.Local);
            this.Run(() =>
            {
                this.flow.CreateJob();
                // Assert.Single confirms one job and yields its id bytes, which own both the
                // variable and its history.
                byte[] job = (byte[])Assert.Single(this.flow.Database["JOB"])["JOB_ID"];
                // NAME, "Original" when node 2 was submitted at that time, has since been set to "Changed".
                this.variables["VARIABLE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["OWNER_ID"] = job, ["VERSION"] = 0m, ["VAR_ID"] = "NAME", ["VAR_TYPE"] = (short)VariableType.String, ["DYNAMIC"] = false, ["DISPLAY_NAME"] = "NAME", ["VAR_VALUE"] = "Changed", ["IS_SECURE"] = false });
                // The history records the change at node 2, from "Original" to "Changed", at the
                // same time and milliseconds the reset is given.
                this.flow.Database["JOB_VARIABLE_HISTORY"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["JOB_ID"] = job, ["EMBEDDED_PROCESS_COUNT"] = (short)0, ["NODE_ID"] = (short)2, ["SET_TIME"] = set, ["SET_TIME_MILLISECS"] = (short)250, ["VAR_ID"] = "NAME", ["VAR_TYPE"] = (int)VariableType.String, ["VAR_VALUE_BEFORE"] = "Original", ["VAR_VALUE_AFTER"] = "Changed" });
                // Arguments are cast by position, including the milliseconds as a short in
                // position 5, and the void reset returns null.
                this.flow.Listener.On("ResetJobVariables", a => { new JobService().ResetJobVariables((string)a[0], (DalsaTix.Core.Model.Activities.JobActivity)a[1], (JobIdentity)a[2], (bool)a[3], (DateTime)a[4], (short)a[5]); return null; });
                // The activity names the job and node 2, matching the history row's JOB_ID and
                // NODE_ID.
                new Agility.Sdk.Services.JobService().ResetJobVariables(Session, new Sdk.Activities.JobActivityIdentity { JobId = BinaryConverter.ConvertByteToString(job), NodeId = 2, ActivityName = "Review" }, new Sdk.Jobs.JobIdentity { Id = string.Empty }, false, set);
            });

            // The reset writes the history's before-value back into the one variable row.
            Assert.Equal("Original", Assert.Single(this.variables["VARIABLE"])["VAR_VALUE"]);
        }

        [Fact]
        public void CaseAwaitingTerminatedArchivingAndTerminatingJobsAreListedByTheirCriterion()
        {
            var listed = new List<string>();
            // Each status is paired with the criterion meant to list it.
            var criteria = new Dictionary<JobStatus, JobCriteriaStatus>
            {
                [JobStatus.AwaitingCaseCompletion] = JobCriteriaStatus.JobCriteriaAwaitingCaseCompletion,
                [JobStatus.AwaitingCompletionTerminated] = JobCriteriaStatus.JobCriteriaTerminatedAwaitingCompletion,
                [JobStatus.AwaitingCaseCompletionTerminated] = JobCriteriaStatus.JobCriteriaTerminatedAwaitingCaseCompletion,
                [JobStatus.Archiving] = JobCriteriaStatus.JobCriteriaArchiving,
                [JobStatus.Terminating] = JobCriteriaStatus.JobCriteriaTerminating,
            };
            this.Run(() =>
            {
                // An active job of "Flow" and a job of each status, listed by its criterion as the job list's filter and a saved query's.
                this.flow.CreateJob();
                // One cloned job per status, besides the active Flow job, which no criterion here
                // may match.
                foreach (JobStatus status in criteria.Keys)
                {
                    this.Job(JobType.NormalJob, status);
                }

                var service = new JobService();
                foreach (var criterion in criteria)
                {
                    var query = new DalsaTix.Core.Model.Queries.Query { QueryType = QueryType.JobList, Category = new DalsaTix.Core.Model.Categories.CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" } };
                    query.Identity.Name = criterion.Value.ToString();
                    query.Data.JobFilter = new JobFilter { JobStatusFilter = criterion.Value };
                    new QueryService().AddQuery(Session, query, false);
                    // Each listing is written as the comma-joined statuses of the jobs it
                    // returned, so a stray match would add a second value.
                    listed.Add((short)criterion.Key + " " + string.Join(",", service.GetJobs(Session, new JobFilter { JobStatusFilter = criterion.Value }).JobDetails.Select(j => (short)j.JobStatus))
                        + " " + string.Join(",", service.GetJobsWithQueryAndFilter(Session, query.Identity, null).JobDetails.Select(j => (short)j.JobStatus)));
                }
            });

            // Each criterion must list exactly its own status's job, both as a filter and through
            // its saved query.
            Assert.Equal(criteria.Keys.Select(s => (short)s + " " + (short)s + " " + (short)s), listed);
        }

        [Fact]
        public void TheSdksJobListAnswersTheJobsAFilterMatches()
        {
            var listed = new List<string>();
            this.Run(() =>
            {
                // Four active jobs of "Flow".
                for (int i = 0; i < 4; i++)
                {
                    this.flow.CreateJob();
                }

                // A server whose SLA indicators are all left out, so that 017 gives the jobs no SLA status.
                DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.SLA[0].IsIncluded = false;
                // The SDK's GetJobs is forwarded to the core GetJobs with a core filter.
                this.flow.Listener.On("GetJobs", a => new JobService().GetJobs((string)a[0], (JobFilter)a[1]));
                // The four active jobs (criterion 0) of "Flow", through the SDK and through 007.
                listed.AddRange(new Agility.Sdk.Services.JobService().GetJobs(Session, new Sdk.Jobs.JobFilter { JobStatusFilter = 0 }).Jobs.Select(j => j.Identity.Id).OrderBy(i => i));
                // A marker between the two listings, so the count shows where each begins.
                listed.Add("007");
                listed.AddRange(new JobService().GetJobs(Session, new JobFilter { JobStatusFilter = 0 }).JobDetails.Select(j => j.Id).OrderBy(i => i));
            });

            // Four ids by each route plus the marker make nine entries.
            Assert.Equal(9, listed.Count);
            // The SDK's four ids must equal the core's four, in the same order.
            Assert.Equal(listed.Take(4), listed.Skip(5));
        }

        /// <summary>A job's row as job creation writes it (the first job's, the process's), of the type and status given.</summary>
        private void Job(JobType type, JobStatus status)
        {
            // The first JOB row is copied with case-insensitive keys, so creator, process and
            // every other column carry over; a job must already exist or index 0 fails.
            var row = new Dictionary<string, object>(this.flow.Database["JOB"][0], StringComparer.OrdinalIgnoreCase);
            // A fresh 32-digit hex Guid, stored as bytes like the other job ids.
            row["JOB_ID"] = BinaryConverter.ConvertStringToByte(Guid.NewGuid().ToString("N"));
            row["TYPE"] = (short)type;
            row["JOB_STATUS"] = (short)status;
            this.flow.Database["JOB"].Add(row);
        }

        /// <summary>
        /// Runs the action as <see cref="JobLifecycleTests.Run"/> does; 017's summary of jobs grouped by status answered as
        /// SQL Server answers it: the store's groups, each labelled by the first WHEN of the query's CASE that holds for it.
        /// </summary>
        private void Run(Action action)
        {
            this.flow.Run(() =>
            {
                // The flow's existing read and write hooks are captured so that commands outside
                // the store still reach them.
                var rows = this.flow.Recording.Rows;
                var changed = this.flow.Recording.Changed;
                // Writes are sent to the store when it recognises the command's table; otherwise
                // they go to the captured handler.
                this.flow.Recording.Changed = c => this.variables.TableOf(c) != null ? this.variables.Write(c) : changed(c);
                this.flow.Recording.Rows = c =>
                {
                    // Reads are chosen in the same way, so queries on variable or query tables
                    // read the store.
                    DataTable table = this.variables.TableOf(c) != null ? this.variables.Read(c) : rows(c);
                    // Only the grouped-status query is relabelled, and only when the answer has
                    // columns, since an empty table has nothing to index.
                    if (c.CommandText.StartsWith("SELECT CASE WHEN  JOB.JOB_STATUS") && table.Columns.Count > 0)
                    {
                        foreach (DataRow row in table.Rows)
                        {
                            // For each row, the pattern holds the row's third-column status; the
                            // first WHEN comparing JOB.JOB_STATUS to it gives its THEN label,
                            // which becomes the row's first column.
                            row[0] = Regex.Match(c.CommandText, @"WHEN\s+JOB\.JOB_STATUS = " + row[2] + @" THEN N'([^']*)'").Groups[1].Value;
                        }
                    }

                    return table;
                };
                // The action runs with both hooks in place, inside the flow's own Run.
                action();
            });
        }
    }
}
