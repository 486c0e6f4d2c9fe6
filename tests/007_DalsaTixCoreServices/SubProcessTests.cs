using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// A job of <see cref="JobLifecycleTests"/>' "Flow" whose node 2 runs the process "Sub" (start 1, activity "Review" 2,
    /// end 3), through 007 on 017 over the recording database: node 2 is an embedded process node, or an activity that
    /// creates a sub-job, stored as the designer stores it (an ordinary activity in BP_NODE whose ACTIVITY row is of type
    /// CreateSubJobActivity and whose ACTIVITY_NEW_JOB row names "Sub"). The job's EMBEDDED_PROCESS rows are kept as SQL
    /// Server keeps them, beside its JOB, LIVE_ACTIVITY and JOB_HISTORY rows.
    /// </summary>
    [Collection("Repositories")]
    public sealed class SubProcessTests : IDisposable
    {
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        private const string User = "7DF43CCDF24611D2804B00104B71BD10";
        private readonly JobLifecycleTests flow = new JobLifecycleTests();
        private readonly JobLifecycleTests sub = new JobLifecycleTests();
        private readonly JobLifecycleTests.Store embedded = new JobLifecycleTests.Store("EMBEDDED_PROCESS");
        private bool subJob;

        public void Dispose()
        {
            this.sub.Dispose();
            this.flow.Dispose();
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AJobRunsTheProcessItsNodeStartsToItsEndAndThenEnds(bool subJob)
        {
            this.subJob = subJob;
            this.flow.nodes[2] = subJob ? NodeType.OrdinaryActivity : NodeType.EmbeddedProcess;
            string started = null;
            this.flow.Run(() =>
            {
                var rows = this.flow.Recording.Rows;
                var changed = this.flow.Recording.Changed;
                this.flow.Recording.Rows = c => this.Answer(c, rows);
                this.flow.Recording.Changed = c => this.embedded.TableOf(c) != null ? this.embedded.Write(c) : changed(c);
                this.flow.CreateJob();
                var process = Assert.Single(this.embedded["EMBEDDED_PROCESS"]);
                var activity = Assert.Single(this.flow.Database["LIVE_ACTIVITY"]);
                started = string.Join(" ", process["EMBEDDED_PROCESS_COUNT"], process["NODE_ID"], Id(process["PROCESS_ID"]) == this.sub.processId, process["SUB_JOB_ID"] is byte[], activity["EMBEDDED_PROCESS_COUNT"], activity["NODE_ID"]);

                // The user takes and completes "Review" of "Sub", which evaluates the job.
                var identity = new JobActivityIdentity { JobId = Id(activity["JOB_ID"]), EmbeddedProcessCount = Convert.ToInt16(activity["EMBEDDED_PROCESS_COUNT"]), NodeId = 2, NodeName = "Review", ProcessId = this.sub.processId, ProcessVersion = 1, ProcessName = "Sub" };
                var service = new ActivityService();
                service.AllocateActivity(Session, new ResourceIdentity { Id = User }, identity);
                service.TakePendingActivity(Session, identity, DataFormat.Default);
                service.CompleteActivity(Session, identity, new JobActivityOutput(), DataFormat.Default);
            });

            // The child's row (count 1 at node 2, of "Sub", with a sub-job id for a sub-job) and its activity at count 1.
            Assert.Equal($"1 2 True {subJob} 1 2", started);
            Assert.Equal(JobStatus.Completed, (JobStatus)Convert.ToInt16(Assert.Single(this.flow.Database["JOB"])["JOB_STATUS"]));
            Assert.Empty(this.flow.Database["LIVE_ACTIVITY"]);
            Assert.Empty(this.embedded["EMBEDDED_PROCESS"]);
            Assert.Equal(new[] { "1 Sub Review", "0 Flow End", "0 Flow End" }, this.flow.Database["JOB_HISTORY"].Select(h => h["EMBEDDED_PROCESS_COUNT"] + " " + (Id(h["PROCESS_ID"]) == this.sub.processId ? "Sub" : "Flow") + " " + h["NODE_NAME"]));
        }

        private static string Id(object value) => BinaryConverter.ConvertByteToString((byte[])value);

        /// <summary>The rows of the job's embedded processes, of "Sub" (answered as "Flow" is) and of node 2 of "Flow".</summary>
        private DataTable Answer(DbCommand c, Func<DbCommand, DataTable> rows)
        {
            string sql = JobLifecycleTests.Store.Bound(c);
            bool ofSub = c.Parameters.Cast<DbParameter>().Any(p => p.Value is byte[] b && BinaryConverter.ConvertByteToString(b) == this.sub.processId);
            bool node2 = c.Parameters.Cast<DbParameter>().Any(p => p.ParameterName.ToUpperInvariant().Contains("NODE") && Convert.ToInt16(p.Value) == 2);
            var settings = new BusinessProcessSettings().ConvertToXml();
            return sql.Contains("FROM EMBEDDED_PROCESS EP") ? this.Joined(c)
                : this.embedded.TableOf(c) != null ? this.embedded.Read(c)
                : sql.StartsWith("SELECT PROCESS_TYPE, ASSOCIATED_CASE_PROCESS_ID FROM BUSINESS_PROCESS") ? RecordingDatabase.Row((short)ProcessType.BusinessProcess, DBNull.Value)
                : sql.StartsWith("SELECT VERSION, SETTINGS_XML, PROCESS_TYPE FROM BUSINESS_PROCESS") ? RecordingDatabase.Row(1.0, settings, (short)ProcessType.BusinessProcess)
                : sql.StartsWith("SELECT TRANSACTIONAL, STRAIGHT_THROUGH, ARCHIVE_FINISHED_JOBS, POOLID, TARGET_DURATION_IN_SECONDS") ? RecordingDatabase.Row(false, false, false, (short)0, 0, 0, 0, DBNull.Value, (short)1, (short)2, false, false, false, false, false, 0.0, DBNull.Value, (short)ProcessType.BusinessProcess, "Sub", 0.0, DBNull.Value, 0, 0, DBNull.Value, DBNull.Value, DBNull.Value, settings)
                : ofSub ? (sql.StartsWith("SELECT PROCESS_NAME, VERSION FROM BUSINESS_PROCESS") ? RecordingDatabase.Row("Sub", 1.0) : this.sub.Answer(c))
                : sql.Contains("SELECT BP.EMBEDDED_ITEM") ? RecordingDatabase.Row(this.sub.processId, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value)
                : sql.StartsWith("SELECT PROCESS_TO_BASE_JOB_ON,VAR_ID,JOB_TYPE") ? RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(this.sub.processId), DBNull.Value, (short)0, DBNull.Value, DBNull.Value, DBNull.Value)
                : this.subJob && node2 && sql.StartsWith("SELECT ACTIVITY_TYPE FROM ACTIVITY") ? RecordingDatabase.Row((short)ActivityType.CreateSubJobActivity)
                : this.subJob && node2 && sql.StartsWith("Select ACTIVITY_NAME,ACTIVITY_TYPE,CREATION_DATE") ? CreateSubJob(rows(c))
                : rows(c);
        }

        private static DataTable CreateSubJob(DataTable activity)
        {
            activity.Rows[0][1] = activity.Rows[0][35] = (short)ActivityType.CreateSubJobActivity;
            return activity;
        }

        /// <summary>017's reads of an embedded process with its job (EP, J1; BP the process's): the EMBEDDED_PROCESS rows of the job and count asked, each beside its JOB row.</summary>
        private DataTable Joined(DbCommand c)
        {
            string count = Regex.Match(c.CommandText, @"EP\.EMBEDDED_PROCESS_COUNT = (@\w+|\d+)").Groups[1].Value;
            string job = Id(c.Parameters["@JobId"].Value);
            string[] columns = Regex.Match(c.CommandText, @"SELECT\s+(.*?)\s+FROM\s", RegexOptions.Singleline).Groups[1].Value.Split(',').Select(x => x.Trim()).ToArray();
            return JobLifecycleTests.Rows(this.embedded["EMBEDDED_PROCESS"]
                .Where(r => Id(r["JOB_ID"]) == job && Convert.ToInt16(r["EMBEDDED_PROCESS_COUNT"]) == Convert.ToInt16(count.StartsWith("@") ? c.Parameters[count].Value : count))
                .Select(r => columns.Select(column => (column.StartsWith("EP.") ? r : column.StartsWith("J1.") ? this.flow.Database["JOB"].First(j => Id(j["JOB_ID"]) == job) : this.flow.Database.Joined)
                    .TryGetValue(column.Substring(3), out object value) ? value : DBNull.Value).ToArray()));
        }
    }
}
