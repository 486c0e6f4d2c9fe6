/*
 * Hosts fake core services, each answering one operation with a canned result. Every operation is
 * then called through a client channel, and the test checks the replies and the number of calls
 * the listener recorded. The listener is disposed at the end of the using block.
 */
using System.ServiceModel;
using DalsaTix.Core.Model.ActiveDirectory;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using Tests.Common;
using Xunit;

namespace Tests.CoreModel
{
    [Collection("Repositories")]
    public class CoreServiceOperationTests
    {
        private const string Session = "0A1B2C3D4E5F60718293A4B5C6D7E8F9";

        /// <summary>
        /// Each call opens a new channel over basic HTTP, with the address built from the same
        /// service name the listener hosts.
        /// </summary>
        private static T Channel<T>(string service)
        {
            return new ChannelFactory<T>(new BasicHttpBinding(), "http://localhost:18441/core/" + service + ".svc").CreateChannel();
        }

        [Fact]
        public void TheCallsThatTheWorkerAndTheSdkMakeOnCoreChannelsReachTheServices()
        {
            // The worker's alert and folder type steps, the directory sync, the import worker and the SDK's user list.
            using (var listener = new CoreServiceListener()
                .Host<IBusinessEventService>("BusinessEventService").On("ProcessAlerts", a => null)
                .Host<ICaptureConfigurationService>("CaptureConfigurationService").On("GetFolderTypeToDelete", a => a[1])
                .Host<ICategoryService>("CategoryService").On("UpdateInvalidParentCategories", a => new UpdateInvalidParentCategoryResult())
                .Host<ITenantService>("TenantService").On("GetLatestMessageConnectorPoolsInfo", a => new LatestImportConnections())
                .Host<IUserService>("UserService").On("GetLoggedOnUsers2", a => new LoggedOnUser2Collection()))
            {
                Channel<IBusinessEventService>("BusinessEventService").ProcessAlerts(Session, new AlertDefinitionIdentity());
                // The fake returns a[1], the argument after the session, so the identity sent with
                // Id F1 comes back.
                Assert.Equal("F1", Channel<ICaptureConfigurationService>("CaptureConfigurationService").GetFolderTypeToDelete(Session, new FolderTypeIdentity { Id = "F1" }).Id);
                Assert.NotNull(Channel<ICategoryService>("CategoryService").UpdateInvalidParentCategories(Session));
                Assert.NotNull(Channel<ITenantService>("TenantService").GetLatestMessageConnectorPoolsInfo(Session));
                Assert.Empty(Channel<IUserService>("UserService").GetLoggedOnUsers2(Session));
                // Five operations were called once each, so the listener holds exactly five calls.
                Assert.Equal(5, listener.Calls.Count);
            }
        }
    }
}
