/*
 * The constructor clears the dependency registrations and registers a session stub that echoes the
 * session id as its resource id. It also caches server settings; Dispose removes both. Each test
 * seeds an access-control row giving Ann full administration control. It then runs the service
 * over a recording database whose three resource tables live in a store, while other reads are
 * empty and other writes count one row. A known group name resolves to its id and a count of one,
 * and an unknown name faults with the invalid-resource-id code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ServiceModel;
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// A dynamic resource list built through 007's DynamicResourceService on 017's repositories over the recording database,
    /// whose AW_RESOURCE, NT_RESOURCE and ACCESS_CONTROL_ENTRY rows JobLifecycleTests' store keeps. A session's id is its
    /// resource's id here.
    /// </summary>
    [Collection("Repositories")]
    public sealed class DynamicResourceTests : IDisposable
    {
        /// <summary>
        /// Because of the stub, Ann serves as both the session id and the resource id of the
        /// caller.
        /// </summary>
        private const string Ann = "1A1B2C3D4E5F60718293A4B5C6D7E887";
        private const string Clerks = "3A1B2C3D4E5F60718293A4B5C6D7E887";

        public DynamicResourceTests()
        {
            DependencyInjector.Uninitialize();
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = ((SessionSummary)a[0]).SessionId, ResourceId = ((SessionSummary)a[0]).SessionId });
            // The cached settings give the system session id and server id; Dispose removes them
            // again.
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = "7DF43CCDF24611D2804B00104B71BD10", ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975" });
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void AGroupGivenByItsNameIsAddedAndCounted()
        {
            var store = new JobLifecycleTests.Store("AW_RESOURCE", "NT_RESOURCE", "ACCESS_CONTROL_ENTRY");
            // Ann administers the resources; the group Clerks has no NT name.
            store["ACCESS_CONTROL_ENTRY"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Ann), ["ACL_TYPE"] = (short)AclType.Administration, ["ACCESS_PERMISSION"] = (short)PermissionType.FullControl });
            // Clerks has an AW_RESOURCE row but no NT_RESOURCE row, so it can be found only by its
            // RESOURCE_NAME.
            store["AW_RESOURCE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Clerks), ["RESOURCE_NAME"] = "Clerks", ["RESOURCE_TYPE"] = (short)ResourceType.GroupOfWorkers });
            string xml;
            int count;
            using (new RecordingDatabase { Rows = c => store.TableOf(c) != null ? store.Read(c) : new DataTable(), Changed = c => store.TableOf(c) != null ? store.Write(c) : 1 })
            {
                // The returned XML is the list itself and is handed straight back to the count
                // call.
                xml = new DynamicResourceService().AddResources(Ann, new ResourceIdentityCollection { new ResourceIdentity { Name = "Clerks" } }, null);
                count = new DynamicResourceService().GetNumberOfResources(Ann, xml);
            }

            // The group is resolved from its name to its resource id.
            Assert.Contains(Clerks, xml);
            Assert.Equal(1, count);
        }

        [Fact]
        public void ANameNoResourceHasIsRefusedAsAnInvalidResourceId()
        {
            var store = new JobLifecycleTests.Store("AW_RESOURCE", "NT_RESOURCE", "ACCESS_CONTROL_ENTRY");
            // Only the access row is seeded, so no resource is named "nobody".
            store["ACCESS_CONTROL_ENTRY"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Ann), ["ACL_TYPE"] = (short)AclType.Administration, ["ACCESS_PERMISSION"] = (short)PermissionType.FullControl });
            using (new RecordingDatabase { Rows = c => store.TableOf(c) != null ? store.Read(c) : new DataTable(), Changed = c => store.TableOf(c) != null ? store.Write(c) : 1 })
            {
                var fault = Assert.ThrowsAny<FaultException>(() => new DynamicResourceService().AddResources(Ann, new ResourceIdentityCollection { new ResourceIdentity { Name = "nobody" } }, null));
                // The fault code's name carries the numeric error code as text.
                Assert.Equal(((int)ErrorCode.InvalidResourceId).ToString(), fault.Code.Name);
            }
        }
    }
}
