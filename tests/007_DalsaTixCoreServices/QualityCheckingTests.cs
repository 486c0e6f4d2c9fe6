using System;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// 007's quality checking of a finished job for the worker who did it, whose skill level on the job's process has a
    /// checking ratio, on 006's repositories as the job's sampling and checking rows and the ratio answer them.
    /// </summary>
    [Collection("Repositories")]
    public sealed class QualityCheckingTests : IDisposable
    {
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";

        public QualityCheckingTests()
        {
            DependencyInjector.Uninitialize();
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = "7DF43CCDF24611D2804B00104B71BD10" });
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = Session });
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        /// <summary>A job that sampling selected goes to checking without a look at the ratio.</summary>
        [Fact]
        public void AJobSelectedForSamplingIsSelectedForChecking()
        {
            var jobs = Repositories.Register<IJobRepository>().On("GetJobSamplingAndChecklingInfo", a => new JobSamplingAndChecking { SelectedForSampling = (short)Flag.Yes });
            Repositories.Register<IResourceRepository>()
                .On("GetSkillLevelOfResourceForProcess", a => new SkillLevel { Level = 1 })
                .On("GetSkillLevelProcessRatioForLevelAndType", a => new SkillLevelProcessRatio { Value = 10 });
            Repositories.Register<IProcessRepository>();

            Assert.True(new ProcessService().PerformChecking(Session, new JobIdentity { Id = "C1B2C3D4E5F60718293A4B5C6D7E8F90" }, new ResourceIdentity { Id = "A1B2C3D4E5F60718293A4B5C6D7E8F90" }));
            Assert.Equal((short)Flag.Yes, Assert.Single(jobs.CallsOf("SetJobSelectedForChecking"))[1]);
        }
    }
}
