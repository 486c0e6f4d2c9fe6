using System.Linq;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Users;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    [Collection("Repositories")]
    public class ActivityProcessorTests
    {
        /// <summary>A locked user and an inactive one, neither excluded from the activity, are no usable resources for it when no error is asked for.</summary>
        [Fact]
        public void ALockedOrInactiveUserIsNoUsableResourceForAnActivity()
        {
            var users = new[] { new UserSummary { IsLockedOut = true, IsActive = true }, new UserSummary { IsActive = false } };
            Repositories.Register<IActivityRepository>().On("IsExcludedFromActivity", a => false);

            Assert.Equal(new[] { false, false }, users.Select(user =>
            {
                Repositories.Register<IResourceRepository>().On("GetUserSummaryForResource", a => user);
                return new ActivityProcessor().ValidateUsableUserResource(new ResourceIdentity { Id = "A1B2C3D4E5F60718293A4B5C6D7E8F90" }, new JobActivityIdentity { JobId = "C1000000000000000000000000000001", NodeId = 2 }, false);
            }));
        }
    }
}
