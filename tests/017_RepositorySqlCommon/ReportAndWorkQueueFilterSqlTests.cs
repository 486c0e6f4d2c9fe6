/*
 * Each test builds a report or filter, runs one repository method against a RecordingDatabase, and
 * inspects the SQL text or bound parameters it recorded rather than any result. EntityReport and
 * Filter build text-typed report fields, and PivotColumns pulls the column list out of the
 * generated pivot. Tests that reach job or activity code first put a default ServerSettings into
 * ServerSettingsCache. Fake repositories registered through Repositories stand in for the resource
 * lookups that the own-groups work list needs.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// The SQL that 017 writes from the filters a user gives: an entity report's display, saved and
    /// runtime filter fields (ReportCommonRepository.GenerateTextReportSQLScript, which 025's
    /// ReportReader and 007's ReportService ask), a job list's due date, a list of completed work,
    /// a work list of one's own groups, a summary of the work of given jobs and a search for
    /// tagged items.
    /// </summary>
    public class ReportAndWorkQueueFilterSqlTests
    {
        /// <summary>
        /// A fixed definition id, used both as the display fields' table name and as the resource
        /// id the repositories are asked about.
        /// </summary>
        private const string Definition = "00112233445566778899AABBCCDDEEFF";

        /// <summary>
        /// Builds a tabular entity report with one text display field per id, labelled "Field "
        /// plus the id.
        /// </summary>
        private static Report EntityReport(params string[] displayIds)
        {
            var report = new Report { ReportFlavour = (short)ReportFlavour.EntityReport, TypeOfReport = "TABULAR", DisplayFields = new DisplayFieldCollection() };
            foreach (string id in displayIds)
            {
                report.DisplayFields.Add(new DisplayField { ID = id, DisplayName = "Field " + id, TableName = Definition, DataType = (int)DataType.Text });
            }

            return report;
        }

        /// <summary>
        /// Every filter is text-typed and joined with AND, so only id, operator and value vary
        /// between tests.
        /// </summary>
        private static FilterField Filter(string id, string op, string value) =>
            new FilterField { ID = id, Operator = op, Value = value, DataType = (int)DataType.Text, LogicalOperator = "AND" };

        /// <summary>The columns the pivot of the entity view gives (its FOR FIELDID IN list).</summary>
        private static string[] PivotColumns(string sql) =>
            Regex.Match(sql, @"FOR FIELDID IN \((.*?)\) \)").Groups[1].Value.Split(',').Select(c => c.Trim().Trim('[', ']')).ToArray();

        [Fact]
        public void ARuntimeFilterLeftUnsetIsSkippedAndTheOthersApply()
        {
            Report report = EntityReport("12");
            // The first runtime filter has neither operator nor value and must add nothing; the
            // second must appear in the SQL as [fld_12] = 'Open'.
            report.RuntimeFilterFields = new FilterFieldCollection { Filter("12", null, null), Filter("12", "=", "Open") };

            string sql = new ReportCommonRepository().GenerateTextReportSQLScript(null, report, 0, false, 0);

            Assert.Contains("[fld_12] = 'Open'", sql);
        }

        [Fact]
        public void AFilterOnAFieldWhoseIdIsPartOfADisplayedOnesGetsItsOwnPivotColumn()
        {
            Report report = EntityReport("12");
            // The ids "1" and "2" each occur inside "12", so a substring test would treat them as
            // already displayed.
            report.FilterFields = new FilterFieldCollection { Filter("1", "=", "Open") };
            report.RuntimeFilterFields = new FilterFieldCollection { Filter("2", "=", "High") };

            string sql = new ReportCommonRepository().GenerateTextReportSQLScript(null, report, 0, false, 0);

            Assert.Contains("[fld_1] = 'Open'", sql);
            Assert.Contains("[fld_2] = 'High'", sql);
            // Each filter field needs its own column after the displayed one: the display field
            // comes first, then the saved filter, then the runtime filter.
            Assert.Equal(new[] { "fld_12", "fld_1", "fld_2" }, PivotColumns(sql));
        }
    
        [Fact]
        public void AJobListDueFromTodayWrittenInLowerCaseAsksAsForTheToken()
        {
            ServerSettingsCache.UpdateItem(new ServerSettings());
            // Each side joins every recorded command's text, so the two spellings must produce
            // identical SQL, not just similar SQL.
            Assert.Equal(JobQueries("@Today"), JobQueries("@today"));
        }

        /// <summary>The queries a job list due from the given day runs.</summary>
        private static string JobQueries(string dueFrom)
        {
            using (var database = new RecordingDatabase())
            {
                new JobCommonRepository().GetJobs(new ResourceIdentity { Id = Definition }, new JobFilter { DueDateFromExpression = dueFrom });
                // Requiring the due-date comparison stops the equality above from passing on two
                // empty or unrelated query sets.
                Assert.Contains(database.Commands, c => c.CommandText.Contains("EXPECTED_FINISH_TIME) >="));
                return string.Join("\n", database.Commands.Select(c => c.CommandText));
            }
        }

        [Fact]
        public void CompletedCoreWorkerWorkWithNoFurtherFilterIsListed()
        {
            ServerSettingsCache.UpdateItem(new ServerSettings());
            // Completed work with the core worker service as the assigned-resource filter and no
            // other condition.
            var filter = new JobActivityFilter { CompletedWork = true, AssignedResourceFilter = DynamicResourceFilterType.CoreWorkerService, MaxActivitiesCount = 10 };
            using (var database = new RecordingDatabase())
            {
                // The recording database holds no rows, so the list is empty; what the test checks
                // is that the history table was queried.
                Assert.Empty(new ActivityCommonRepository().GetActivities(new ResourceIdentity { Id = Definition }, filter).JobActivitySummaryCollection);
                Assert.Contains(database.Commands, c => c.CommandText.Contains("FROM JOB_HISTORY"));
            }
        }

        [Fact]
        public void AnOwnGroupsWorkListOfAUserInAGroupAndEveryoneAsksForTheUserAndTheGroup()
        {
            const string Group = "FFEEDDCCBBAA99887766554433221100";
            ServerSettingsCache.UpdateItem(new ServerSettings());
            // The fake resource repository says the filter's resource is a Person and belongs to
            // two groups.
            Repositories.Register<IResourceRepository>()
                .On("GetResourceSummary", a => new ResourceSummary { Identity = new ResourceIdentity { Id = Definition, ResourceType = ResourceType.Person } })
                .On("GetRuntimeAssociatedGroups", a => new ResourceSummaryCollection
                {
                    new ResourceSummary { Identity = new ResourceIdentity { Id = Group } },
                    new ResourceSummary { Identity = new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD15" } },
                });
            var filter = new JobActivityFilter { StatusFilter = ActivityStatusFilters.Pending, AssignedResourceFilter = DynamicResourceFilterType.OwnGroups, UseResourceId = true, ResourceId = new ResourceIdentity { Id = Definition }, MaxActivitiesCount = 10 };
            using (var database = new RecordingDatabase())
            {
                new ActivityCommonRepository().GetActivities(new ResourceIdentity { Id = Definition }, filter);
                // Single also proves that exactly one command ran.
                var command = database.Commands.Single();
                // The trailing space is part of the expected text, so the IN list must end right
                // after the second parameter.
                Assert.Contains("LIVE_ACTIVITY_RESOURCE.RESOURCE_ID IN (@DBParam0@, @DBParam1@) ", command.CommandText);
                // The bound values, read back as hex, must be the user then the first group; the
                // second group returned by the fake is absent from the bindings.
                Assert.Equal(new[] { Definition, Group }, new[] { "@DBParam0@", "@DBParam1@" }.Select(p => BitConverter.ToString((byte[])command.Parameters[p].Value).Replace("-", string.Empty)));
            }
        }

        [Fact]
        public void CompletedWorkWithAScoreFilterAsksTheArchiveForTheScoreOfItsFinishedJobs()
        {
            ServerSettingsCache.UpdateItem(new ServerSettings());
            var score = new ScoreFilter();
            // One condition: score greater than 5.
            score.Filter.Add(new ScoreFilterInfo { Operator = OperatorType.GreaterThan, Value = 5 });
            var filter = new JobActivityFilter { CompletedWork = true, UseScoreFilter = true, ScoreFilter = score, MaxActivitiesCount = 10 };
            using (var database = new RecordingDatabase())
            {
                new ActivityCommonRepository().GetActivities(new ResourceIdentity { Id = Definition }, filter);
                string archived = database.Commands.Single(c => c.CommandText.Contains("FROM FINISHED_JOB")).CommandText;
                // The two spaces before > are part of the expected text.
                Assert.Contains("FINISHED_JOB.SCORE  > 5", archived);
                // The leading space matters: " JOB.SCORE" cannot match inside
                // "FINISHED_JOB.SCORE", where "_" comes before "JOB", so this only catches an
                // unqualified JOB table.
                Assert.DoesNotContain(" JOB.SCORE", archived);
            }
        }

        [Fact]
        public void ASummaryOfTheWorkOfTwoJobsListsBothJobs()
        {
            ServerSettingsCache.UpdateItem(new ServerSettings());
            // Runs once for live work (false) and once for completed work (true), each with a
            // fresh recording database.
            foreach (bool completed in new[] { false, true })
            {
                var filter = new JobActivitySummaryFilter { StatusFilter = ActivityStatusFilters.Pending, CompletedWork = completed, GroupByStandardField = (short)ActivityStandardField.Priority };
                filter.JobIdsFilter.Add(new JobIdentity { Id = Definition });
                filter.JobIdsFilter.Add(new JobIdentity { Id = "FFEEDDCCBBAA99887766554433221100" });
                using (var database = new RecordingDatabase())
                {
                    new ActivityCommonRepository().GetActivitiesSummary(new ResourceIdentity { Id = Definition }, filter);
                    Assert.NotEmpty(database.Commands);
                    // Every command from both runs must restrict to both job ids through the two
                    // named parameters.
                    Assert.All(database.Commands, c => Assert.Contains("JOB_ID IN ( @ActivitiesSummaryFilter0,@ActivitiesSummaryFilter1) ", c.CommandText));
                }
            }
        }

        [Fact]
        public void ASearchForItemsWithNoTagsRunsNoQueryAndFindsNothing()
        {
            using (var database = new RecordingDatabase())
            {
                // A filter with no tags must return empty without any command reaching the
                // database.
                Assert.Empty(new TagCommonRepository().GetTaggedItems(new TaggedItemFilter()));
                Assert.Empty(database.Commands);
            }
        }
    }
}
