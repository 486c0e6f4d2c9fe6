/*
 * Checks how SimulationCommonRepository turns aggregate rows of a simulation run into averages and
 * counts, and that it passes a run's name through as a parameter. It also checks that
 * SpaPackageCommonRepository refuses a package name that matches two rows. Each test answers only
 * the query it is about, recognised by a fragment of its SQL, and every other query returns an
 * empty table.
 */
using System;
using System.Data;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Simulation.Results;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// What 017 reads and writes of a simulation run's results, and how it finds a package by name, as the rows answer.
    /// </summary>
    public class SimulationResultTests
    {
        private const string Simulation = "0123456789ABCDEF0123456789ABCDEF";
        private const string Process = "FEDCBA9876543210FEDCBA9876543210";

        [Fact]
        public void AnActivitysAverageTimeIsRoundedFromItsExactMeanAndNoPendingTimeAveragesZero()
        {
            var activities = new SimulationActivityResultCollection();
            var resourceActivities = new SimulationResourceActivityResultCollection();
            var resourceJobs = new SimulationResourceJobResultCollection();
            using (var database = new RecordingDatabase())
            {
                // Two jobs worked 5 seconds in all; none recorded a pending time (SUM NULL, COUNT 0).
                var row = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Process), 1.0, (short)3, "Review", 2, 10.0, 5, 2, DBNull.Value, 0);
                database.Rows = command => command.CommandText.Contains("SUM(WORKING_TIME_SPENT_IN_SECONDS)") ? row : new DataTable();
                // The three collections are passed by ref and filled in place; only the activity
                // results are checked.
                new SimulationCommonRepository().CalculateActivityResourceResults(Simulation, ref activities, ref resourceActivities, ref resourceJobs);
            }

            SimulationActivityResult activity = Assert.Single(activities);
            Assert.Equal(3, activity.AverageDurationInMins);
            // A NULL pending sum over a count of 0 must average to 0 rather than divide by zero or
            // fail on the NULL.
            Assert.Equal(0, activity.AverageLagTimeInMins);
        }

        [Fact]
        public void ABranchTakenByMoreThan32767JobsKeepsItsPendingCount()
        {
            // Both pending counts start at 0, so 40000 can only come from the rows.
            short probability1 = 50, probability2 = 50;
            long pending1 = 0, pending2 = 0;
            using (var database = new RecordingDatabase())
            {
                // Each COUNT(JOB_ID) query answers 40000, beyond Int16's 32767, so the counts must
                // reach the long refs without being narrowed.
                database.Rows = command => command.CommandText.Contains("COUNT(JOB_ID)") ? RecordingDatabase.Row(40000) : new DataTable();
                new SimulationCommonRepository().GetActivationProbs(Simulation, Process, 1.0, 2, 3, 4, ref probability1, ref probability2, ref pending1, ref pending2);
            }

            Assert.Equal(40000, pending1);
            Assert.Equal(40000, pending2);
        }

        [Fact]
        public void ARunsNameIsStoredAsTyped()
        {
            using (var database = new RecordingDatabase())
            {
                new SimulationCommonRepository().SaveSimResultsSummary(Simulation, new SimulationResultSummary { SimulationName = "O'Neil's run", CategoryName = "Claims" });
                // The apostrophes must reach @SimName unchanged.
                Assert.Equal("O'Neil's run", database.Parameter("INSERT INTO SIM_RESULTS_SUMMARY", "@SimName"));
            }
        }

        [Fact]
        public void APackageNameSharedByTwoPackagesIsReportedAmbiguous()
        {
            using (var database = new RecordingDatabase())
            {
                // The two packages share a name and version but differ in id, so a lookup by name
                // cannot choose between them.
                var rows = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Simulation), "Claims", 1.0);
                rows.Rows.Add(BinaryConverter.ConvertStringToByte(Process), "Claims", 1.0);
                database.Rows = command => rows;
                var error = Assert.Throws<UserException>(() => new SpaPackageCommonRepository().GetPackageIdentity(new SpaPackageIdentity { Name = "Claims" }));
                // The lookup must fail with PackageAmbiguous instead of settling on one of the
                // rows.
                Assert.Equal(ErrorCode.PackageAmbiguous, error.ErrorCode);
            }
        }
    }
}
