/*
 * The tests run resource, report and reporting repositories against RecordingDatabase, which
 * answers each command with rows chosen by text in the SQL, with scalar results or with output
 * parameter values. The constructor puts default ServerSettings into the cache before each test.
 * The loan and team productivity tests combine a live duration of 1 h 50 min, built by
 * Productivity, with a 15 minute history row from History, and Durations formats the result for
 * comparison. The remaining tests check single reads: passwords, group ids, git token settings, a
 * published report, metadata field types and the reporting procedures' output values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Productivity;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// What 017 reads of resources, their loans and productivity, of a published report, of a work queue definition's
    /// metadata fields and of the reporting databases' checks, as the rows and output parameters answer.
    /// </summary>
    public class ResourceLoanAndReportTests
    {
        /// <summary>
        /// Ann is the resource's id and Team the group she belongs to or is lent to.
        /// </summary>
        private const string Ann = "0123456789ABCDEF0123456789ABCDEF";
        private const string Team = "FEDCBA9876543210FEDCBA9876543210";

        /// <summary>A loan record takes the server's id from its settings.</summary>
        public ResourceLoanAndReportTests()
        {
            // xUnit creates a new instance for each test, so this runs before every test here.
            ServerSettingsCache.UpdateItem(new ServerSettings());
        }

        [Fact]
        public void AResourceNobodyHasModifiedIsRead()
        {
            ResourceCollection resources;
            // The last two columns are DBNull, so the resource has no modifier recorded.
            using (new RecordingDatabase { Rows = c => RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Ann), "Ann", DateTime.Today, DBNull.Value, DBNull.Value) })
            {
                resources = new ResourceCommonRepository().GetResources(new System.Collections.Specialized.StringCollection { Ann });
            }

            Assert.Equal("Ann", Assert.Single(resources).Identity.Name);
        }

        /// <summary>Ann's name with her password gives her identity; with another password it is refused.</summary>
        [Fact]
        public void AResourceIsIdentifiedOnlyWithItsOwnPassword()
        {
            var repository = new ResourceCommonRepository();
            // The same row answers both calls; only the password passed in differs.
            using (new RecordingDatabase { Rows = c => RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Ann), "Ann", "spring") })
            {
                Assert.Equal(Ann, repository.GetResourceInfoAndValidatePassword("ann", "spring").Id);
                // The wrong password is refused with a UserException coded InvalidPassword, not
                // with a null result.
                Assert.Equal(ErrorCode.InvalidPassword, Assert.Throws<UserException>(() => repository.GetResourceInfoAndValidatePassword("ann", "summer")).ErrorCode);
            }
        }

        [Fact]
        public void AGroupKeepsItsEntryAmongTheExistingResourceIds()
        {
            ResourceIdentityCollection existing;
            using (new RecordingDatabase())
            {
                // The database is empty, yet the group entry must still come back with its name.
                existing = new ResourceCommonRepository().GetExistingResourceIds(new ResourceIdentityCollection { new ResourceIdentity { Id = Team, Name = "Team", ResourceType = ResourceType.Group } });
            }

            Assert.Equal("Team", Assert.Single(existing).Name);
        }

        /// <summary>Ann works for the team every Monday; over two weeks she is on loan on both Mondays.</summary>
        [Fact]
        public void AWeeklyLoanIsListedOnEachDateItFallsOn()
        {
            DateTime monday = new DateTime(2031, 3, 3);
            // The day column holds DayOfWeek.Monday + 1, that is 1 + 1 = 2, followed by 240 and
            // Ann's email.
            var weekly = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Ann), "Ann", BinaryConverter.ConvertStringToByte(Team), "Team", (short)((int)System.DayOfWeek.Monday + 1), 240L, "ann@example.invalid");
            ResourceOnLoanCollection loans;
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("FROM CALENDAR_DEBIT_CREDIT_DAY") ? weekly : new DataTable() })
            {
                // The range runs 13 days past the start, 14 days in all, so the weekly loan falls
                // on the start day and seven days later.
                loans = new ResourceCommonRepository().GetResourcesOnLoanBetweenDates(monday, monday.AddDays(13), new ResourceIdentity { Id = Team });
            }

            // The dates are sorted because the order in which the loans come back is not part of
            // the check.
            Assert.Equal(new DateTime?[] { monday, monday.AddDays(7) }, loans.Select(l => l.OnLoanDate).OrderBy(d => d).ToArray());
        }

        /// <summary>Ann, on loan to the team today, has 1 h 50 min live and 15 min in the history: 2 h 5 min.</summary>
        [Fact]
        public void ALoanedResourcesMinutesCarryIntoHours()
        {
            var loaned = new ResourceProductivityInfoCollection { Productivity(50) };
            // A one-off loan for today; the scalar query answers with the team's id bytes.
            var today = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Ann), "Ann", BinaryConverter.ConvertStringToByte(Team), "Team", DateTime.Today, 240L, "ann@example.invalid");
            using (new RecordingDatabase
            {
                Scalar = c => BinaryConverter.ConvertStringToByte(Team),
                Rows = c => c.CommandText.Contains("FROM CALENDAR_DEBIT_CREDIT_DATE") ? today
                    : c.CommandText.Contains("PI_VW_FINISHED_JOB_HISTORY") ? History() : new DataTable(),
            })
            {
                loaned = new ResourceCommonRepository().PopulateLoanedHistoryInfo(new ResourceIdentity { Id = Team }, DateTime.Now, loaned);
            }

            // 1 h 50 min + 15 min = 2 h 5 min. Actual and target must both carry the minutes into
            // the hours, so 65 minutes must not be left as 1:65.
            Assert.Equal("2:5 2:5", Durations(Assert.Single(loaned)));
        }

        /// <summary>Ann, of the team, has 1 h 50 min live and 15 min in the history: 2 h 5 min.</summary>
        [Fact]
        public void ATeamMembersMinutesCarryIntoHours()
        {
            var team = new ResourceProductivityInfoCollection { Productivity(50) };
            // Member row: Ann as a Worker of the team, with skill values 1, 10 and 1 and her
            // email.
            var member = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Ann), "Ann", (short)ResourceType.Worker, new byte[16], "ann", BinaryConverter.ConvertStringToByte(Team), 1, 10, 1, "ann@example.invalid");
            using (new RecordingDatabase
            {
                Scalar = c => BinaryConverter.ConvertStringToByte(Team),
                Rows = c => c.CommandText.Contains("GROUP_MEMBERS") ? member
                    : c.CommandText.Contains("PI_VW_FINISHED_JOB_HISTORY") ? History() : new DataTable(),
            })
            {
                // The same history as the loan test, reached through group membership instead of a
                // loan record.
                team = new ResourceCommonRepository().PopulateResourceHistoryInfo(new ResourceIdentity { Id = Team }, DateTime.Now, team);
            }

            Assert.Equal("2:5 2:5", Durations(Assert.Single(team)));
        }

        [Fact]
        public void GitSettingsTakeTheAccessTokenExpiryDateAsSuch()
        {
            var gitSettings = new GITSettings();
            DateTime expiry = DateTime.Today.AddDays(1);
            // The row's expiry column must land in AccessTokenExpiryDate; nothing supplies a
            // refresh token.
            var row = RecordingDatabase.Row(string.Empty, BinaryConverter.ConvertStringToByte(Ann), "Ann", expiry, "work", "ann@example.invalid");
            using (new RecordingDatabase { Rows = c => row })
            {
                new ResourceCommonRepository().GetGitSettings(gitSettings);
            }

            Assert.Equal(expiry, gitSettings.TokenSettings.AccessTokenExpiryDate);
            Assert.Null(gitSettings.TokenSettings.RefreshToken);
        }

        [Fact]
        public void APublishedReportCarriesItsModificationTime()
        {
            DateTime modified = new DateTime(2031, 3, 3, 9, 15, 0);
            // The fifth column is the modification time, with minutes set so that a date-only read
            // would fail.
            var row = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Team), "Claims", "Open claims", "Ann", modified, 2.0, "Audit", (short)1);
            Report report;
            using (new RecordingDatabase { Rows = c => row })
            {
                report = new ReportCommonRepository().GetPublishedReport(Ann, Team);
            }

            Assert.Equal(modified, report.DateTimeModified);
        }

        /// <summary>A yes/no metadata field of a work queue definition is not offered as a date with a calendar.</summary>
        [Fact]
        public void ABooleanMetadataFieldIsNotOfferedAsADate()
        {
            // A date-time field and a yes/no field of the same definition.
            var rows = RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(Team), (short)1, "RECEIVED", "Received", (int)PISQLDataType.sDateTime);
            // The second row is added to the same table, so one query returns both fields.
            rows.Rows.Add(BinaryConverter.ConvertStringToByte(Team), (short)2, "APPROVED", "Approved", (int)PISQLDataType.sBoolean);
            DisplayFieldCollection fields;
            using (new RecordingDatabase { Rows = c => rows })
            {
                fields = new ReportCommonRepository().GetAvailableMetadataFields(Team);
            }

            // The yes/no field must not end up with the date field's data type.
            Assert.NotEqual(fields.Single(f => f.Name == "RECEIVED").DataType, fields.Single(f => f.Name == "APPROVED").DataType);
            // It is offered as a text box instead.
            Assert.Equal((int)ReportControlType.Textbox, fields.Single(f => f.Name == "APPROVED").ControlTypeToDisplay);
        }

        /// <summary>The ETL's procedure answers 1 in @result: there is a processing issue.</summary>
        [Fact]
        public void AnEtlProcessingIssueIsReportedAsItsProcedureAnswers()
        {
            using (new RecordingDatabase { Outputs = c => new Dictionary<string, object> { { "@result", 1 } } })
            {
                // The method returns the @result output parameter unchanged.
                Assert.Equal(1, new ReportingCommonRepository().IsETLProcessingIssue());
            }
        }

        /// <summary>The staging database's procedure counts 3 old uncompleted messages in @key_count.</summary>
        [Fact]
        public void ImminentDataLossIsReportedAsItsProcedureCounts()
        {
            using (new RecordingDatabase { Outputs = c => new Dictionary<string, object> { { "@key_count", 3 } } })
            {
                // The method returns the @key_count output parameter as the count.
                Assert.Equal(3, new ReportingStagingCommonRepository().IsDataLossImminent());
            }
        }

        /// <summary>
        /// Actual and target durations both start at one hour plus the given minutes; 50 gives 1 h
        /// 50 min.
        /// </summary>
        private static ResourceProductivityInfo Productivity(int minutes) => new ResourceProductivityInfo
        {
            Resource = new ResourceIdentity { Id = Ann, Name = "Ann" },
            ActivitiesCompletedActualDuration = new TimePeriod { Hours = 1, Minutes = minutes },
            ActivitiesCompletedTargetDuration = new TimePeriod { Hours = 1, Minutes = minutes },
        };

        /// <summary>Today's history of Ann: 15 minutes spent on one activity of a 15 minute target.</summary>
        private static DataTable History() => RecordingDatabase.Row(900, 900, 1, BinaryConverter.ConvertStringToByte(Ann), "Ann");

        /// <summary>
        /// Formats hours and minutes without zero padding, so 2 h 5 min reads "2:5" and the pair
        /// reads "2:5 2:5".
        /// </summary>
        private static string Durations(ResourceProductivityInfo info) =>
            info.ActivitiesCompletedActualDuration.Hours + ":" + info.ActivitiesCompletedActualDuration.Minutes + " "
            + info.ActivitiesCompletedTargetDuration.Hours + ":" + info.ActivitiesCompletedTargetDuration.Minutes;
    }
}
