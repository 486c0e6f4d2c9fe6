using System;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Services;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// The user's completed work queue through 007's ActivityService on 017's repositories (the main database's JOB_HISTORY,
    /// then the archive's, which holds nothing): a job of <see cref="JobLifecycleTests"/>' "Flow" whose activity "Review"
    /// the user completed, its JOB_HISTORY rows kept by the store as written.
    /// </summary>
    [Collection("Repositories")]
    public sealed class CompletedWorkQueueTests : IDisposable
    {
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        private const string User = "7DF43CCDF24611D2804B00104B71BD10";
        private readonly JobLifecycleTests flow = new JobLifecycleTests();

        public void Dispose() => this.flow.Dispose();

        [Fact]
        public void TheCompletedWorkQueueListsTheActivityTheUserCompleted()
        {
            ServerSettingsCache.GetItem<ServerSettings>().WQSettings.MaxWorkQueueRows = 10;
            JobActivities completed = null;
            this.flow.Run(() =>
            {
                this.flow.CreateJob();
                this.flow.CompleteActivity();
                // Each JOB_HISTORY row beside its performer's AW_RESOURCE row (the system user).
                this.flow.Database.Joined["RESOURCE_NAME"] = "System";
                this.flow.Database.Joined["RESOURCE_TYPE"] = (short)ResourceType.User;
                completed = new ActivityService().GetActivities(Session, new JobActivityFilter { MaxActivitiesCount = 10, StatusFilter = ActivityStatusFilters.Completed, CompletedWork = true, UseResourceId = true, ResourceId = new ResourceIdentity { Id = User } });
            });

            var listed = Assert.Single(completed.JobActivitySummaryCollection);
            Assert.Equal("Review " + LiveActivityStatus.Completed, listed.NodeName + " " + listed.LiveActivityStatus);
        }
    }
}
