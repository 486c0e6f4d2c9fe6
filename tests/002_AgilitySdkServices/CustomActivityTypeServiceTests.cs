using System;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using Tests.Common;
using Xunit;
using Sdk = Agility.Sdk.Model.Activities;

namespace Tests.AgilitySdkServices
{
    /// <summary>The SDK's (002) custom activity type service as its clients call it, handing on to the core's at the listener.</summary>
    [Collection("Repositories")]
    public sealed class CustomActivityTypeServiceTests : IDisposable
    {
        /// <summary>The server's system session, as its settings hold it.</summary>
        public CustomActivityTypeServiceTests()
        {
            DependencyInjector.Uninitialize();
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = "7DF43CCDF24611D2804B00104B71BD10", ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975" });
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        /// <summary>A custom service run through both operations with an empty session id reaches the core with that session id, for the core to check.</summary>
        [Fact]
        public void TheCallersSessionIdReachesTheCoreAsGiven()
        {
            using (var core = new CoreServiceListener().Host<ICustomActivityTypeService>("CustomActivityTypeService")
                .On("ExecuteCustomService", a => new CustomServiceOutputCollection()))
            {
                var sdk = new Agility.Sdk.Services.CustomActivityTypeService();
                var identity = new Sdk.CustomServiceIdentity { Id = "C1C2C3D4E5F60718293A4B5C6D7E8F91" };
                sdk.ExecuteCustomService(string.Empty, identity, null);
                sdk.ExecuteCustomService2(string.Empty, new Sdk.CustomServiceExecutionData { CustomServiceIdentity = identity, OrderOfOutputs = new Agility.Sdk.Model.Variables.VariableIdentityCollection() });

                Assert.Equal(new[] { string.Empty, string.Empty }, core.CallsOf("ExecuteCustomService").Select(call => (string)call[0] ?? string.Empty));
            }
        }
    }
}
