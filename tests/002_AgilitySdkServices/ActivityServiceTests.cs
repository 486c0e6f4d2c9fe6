using System;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Server;
using Tests.Common;
using Xunit;
using Sdk = Agility.Sdk.Model;

namespace Tests.AgilitySdkServices
{
    /// <summary>
    /// The SDK's (002) activity service as its clients call it, handing on to the core activity service at the listener.
    /// </summary>
    [Collection("Repositories")]
    public sealed class ActivityServiceTests : IDisposable
    {
        private const string Job = "A1A2A3A4A5A6A7A8A9AAABACADAEAFB0";

        public ActivityServiceTests() => DependencyInjector.Uninitialize();

        public void Dispose() => DependencyInjector.Uninitialize();

        /// <summary>
        /// An activity completed with output that has a cost but no document list (as a message without Documents arrives)
        /// reaches the core with that cost.
        /// </summary>
        [Fact]
        public void OutputWithoutADocumentListIsCompletedWithItsData()
        {
            using (var core = new CoreServiceListener().Host<IActivityService>("ActivityService")
                .On("CompleteActivityWithDocumentsAndProgress", a => new JobProgressOutput { JobIdentity = new JobIdentity { Id = Job } }))
            {
                var output = new Sdk.Activities.JobActivityWithDocumentsOutput { Cost = 12.5, Documents = null };
                new Agility.Sdk.Services.ActivityService().CompleteActivityWithDocumentsAndProgress("S", new Sdk.Activities.JobActivityIdentity { JobId = Job, NodeId = 2 }, output);

                var sent = (JobActivityWithDocumentsOutput)Assert.Single(core.CallsOf("CompleteActivityWithDocumentsAndProgress"))[2];
                Assert.Equal(12.5, sent.Cost);
            }
        }

        /// <summary>
        /// The activities of a job with a given status are listed, one of them without a resource list (a live activity reads
        /// its server's machine when it is made).
        /// </summary>
        [Fact]
        public void ActivitiesWithoutAResourceListAreListed()
        {
            using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" })
                .Host<IActivityService>("ActivityService")
                .On("GetActivitiesInJobWithStatus", a => new LiveActivityCollection { new LiveActivity { NodeName = "Check", ActivityResources = null }, new LiveActivity { NodeName = "Approve" } }))
            {
                var listed = new Agility.Sdk.Services.ActivityService().GetActivitiesInJobWithStatus("S", new Sdk.Jobs.JobIdentity { Id = Job }, 0);

                Assert.Equal(new[] { "Check", "Approve" }, listed.Select(a => a.NodeName));
            }
        }
    }
}
