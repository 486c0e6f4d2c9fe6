/*
 * Feeds JobCommonRepository hand-made rows from RecordingDatabase, with NULL in the nullable
 * columns, and checks that each reader still builds its result. Two tests instead inspect the
 * parameters the repository sends. Job and process ids are 32-character hex strings, turned by
 * BinaryConverter into the bytes their columns hold.
 */
using System;
using System.Data;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// The job readers on rows of the live JOB table, whose case, skin and hold time columns may be NULL.
    /// </summary>
    public class JobRepositoryTests
    {
        private const string Job = "0123456789ABCDEF0123456789ABCDEF";
        private const string Process = "FEDCBA9876543210FEDCBA9876543210";

        [Fact]
        public void ALiveJobWithoutACaseIsReadAsLive()
        {
            // Every command answers the same row: active status, normal job type, then three NULL
            // columns.
            using (new RecordingDatabase { Rows = c => RecordingDatabase.Row((short)JobStatus.Active, (short)JobType.NormalJob, DBNull.Value, DBNull.Value, DBNull.Value) })
            {
                Assert.True(new JobCommonRepository().GetJobInfo(Job).IsLive);
            }
        }

        [Fact]
        public void AnOnHoldJobWithoutHoldTimesIsListed()
        {
            // A row of the job id bytes, two NULL hold time columns and today's date. The id is
            // expected back as the same hex string.
            using (new RecordingDatabase { Rows = c => RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Job), DBNull.Value, DBNull.Value, DateTime.Today) })
            {
                Assert.Equal(Job, Assert.Single(new JobCommonRepository().GetHoldJobsList(Job, false, DateTime.Today)).Id);
            }
        }

        [Fact]
        public void TheSamplingInfoOfAJobWithASkinNamesItsProcess()
        {
            // Four zero shorts, then the process and job ids as bytes. The process id must come
            // back converted to hex.
            var row = RecordingDatabase.Row((short)0, (short)0, (short)0, (short)0, BinaryConverter.ConvertStringToByte(Process), BinaryConverter.ConvertStringToByte(Job));
            using (new RecordingDatabase { Rows = c => row })
            {
                Assert.Equal(Process, new JobCommonRepository().GetJobSamplingAndChecklingInfo(new DalsaTix.Core.Model.Jobs.JobIdentity { Id = Job }).ProcessIdentity.Id);
            }
        }

        [Fact]
        public void TheLiveUsableResourcesOfAJobNodeAreLookedUpForThatNode()
        {
            using (var database = new RecordingDatabase())
            {
                new JobCommonRepository().GetLiveUsableResources(new DalsaTix.Core.Model.Nodes.JobNodeIdentity { JobId = Job, NodeId = 3, EmbeddedProcessCount = 1 }, new DalsaTix.Core.Model.Resources.ResourceIdentityCollection());

                // JobId, NodeId and EmbeddedProcessCount of the node identity are expected as
                // bytes and shorts in @JobId, @NodeId and @EPC.
                Assert.Equal(BinaryConverter.ConvertStringToByte(Job), database.Parameter("LIVE_ACTIVITY_RESOURCE", "@JobId"));
                Assert.Equal((short)3, database.Parameter("LIVE_ACTIVITY_RESOURCE", "@NodeId"));
                Assert.Equal((short)1, database.Parameter("LIVE_ACTIVITY_RESOURCE", "@EPC"));
            }
        }

        [Fact]
        public void AnUpgradedRuleAndTheActivitiesThatEvaluateItGetTheSameNewUniqueId()
        {
            const string Xml = "<parameters><param direction=\"in\" source=\"inline\" field=\"\" datatype=\"System.Int32\" value=\"7\" /></parameters>";
            var activity = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Process), 1.0, (short)3, Xml);
            // The BUSINESS_RULE lookup answers rule 7. DOTNET_ACTIVITY_DETAIL answers one activity
            // whose mapping passes the inline Int32 value 7.
            using (var database = new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM BUSINESS_RULE") ? RecordingDatabase.Row(7) : c.CommandText.Contains("FROM DOTNET_ACTIVITY_DETAIL") ? activity : new DataTable() })
            {
                new JobCommonRepository().UpgradeRule(7);

                string uniqueId = (string)database.Parameter("UPDATE BUSINESS_RULE", "@UniqueId");
                // The new id must be non-empty, and the same value must replace the rule number in
                // the activity mapping, now typed System.String.
                Assert.NotEqual(string.Empty, uniqueId);
                Assert.Contains("datatype=\"System.String\" value=\"" + uniqueId + "\"", (string)database.Parameter("UPDATE DOTNET_ACTIVITY_DETAIL", "@ParamsMappingXml"));
            }
        }
    }
}
