/*
 * Checks that DashboardReader, reading a table control for a JobActivities view, turns the view's
 * static JobSla and ActivitySla filters into the job and activity RAG-status fields of the
 * JobActivityFilter it passes to the activity repository. The dependency injector is reset before
 * and after each test, so no repository registration leaks between tests in the Repositories
 * collection.
 */
using System;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Dashboard;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Dashboards;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>The activities a dashboard table control reads through 025's DashboardReader for an activity view's static filters.</summary>
    [Collection("Repositories")]
    public sealed class DashboardReaderTests : IDisposable
    {
        public DashboardReaderTests()
        {
            // Starts from an uninitialized injector, so registrations made by other tests are not
            // seen.
            DependencyInjector.Uninitialize();
        }

        public void Dispose()
        {
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void AnActivityViewFiltersTheJobSlaOnTheJobAndTheActivitySlaOnTheActivity()
        {
            Repositories.Register<IDashboardRepository>().On("GetDashboardControl", args => new DashboardControlEntity { ControlType = ControlType.Table });
            var activities = Repositories.Register<IActivityRepository>()
                .On("GetActivities", args => new JobActivities { JobActivitySummaryCollection = new JobActivitySummaryCollection() });
            var view = new DashboardViewEntity { DataType = DataType.JobActivities };
            // The filter values are SlaStatusMode members cast to short, and the reader must map
            // them back to the same enum values on the filter.
            view.StaticFilterData.Add(new FilterConfig { FieldId = (short)ActivityFilterData.JobSla, Value = (short)SlaStatusMode.SlaStatus2 });
            view.StaticFilterData.Add(new FilterConfig { FieldId = (short)ActivityFilterData.ActivitySla, Value = (short)SlaStatusMode.SlaStatus3 });

            new DashboardReader().GetDashboardControlTableDataUsingFilter(new ResourceIdentity(), new DashboardControlRefEntity(), view);

            // Argument 1 of the single recorded GetActivities call is the filter the reader built.
            var filter = (JobActivityFilter)Assert.Single(activities.CallsOf("GetActivities"))[1];
            Assert.True(filter.UseJobRagStatus);
            Assert.Equal(SlaStatusMode.SlaStatus2, filter.JobRagStatus);
            Assert.True(filter.UseActivityRagStatus);
            Assert.Equal(SlaStatusMode.SlaStatus3, filter.ActivityRagStatus);
        }
    }
}
