using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.Kapow;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// A Kapow site saved with its settings (its INTEGRATION_SITE row in <see cref="JobLifecycleTests.Store"/>), whose
    /// projects 007's KapowIntegrationService asks for: the service reads the site through the core's integration service and
    /// checks the session through the core's user service, both at their addresses here.
    /// </summary>
    [Collection("Repositories")]
    public sealed class KapowIntegrationTests : IDisposable
    {
        private const string Session = "7DF43CCDF24611D2804B00104B71BD10";
        private const string Site = "5E4D3C2B1A0948F7E6D5C4B3A2F1E093";
        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store("INTEGRATION_SITE");

        public KapowIntegrationTests()
        {
            DependencyInjector.Uninitialize();
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = Session });
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = Session, ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975" });
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void AKapowRestSitesProjectsAreListedWithoutEndingTheHost()
        {
            var settings = new IntegrationSiteSettingCollection { new IntegrationSiteSetting { Name = "Kapow Communication Type", Value = "Rest" } };
            this.store["INTEGRATION_SITE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["UNIQUE_ID"] = BinaryConverter.ConvertStringToByte(Site), ["ADD_IN"] = BinaryConverter.ConvertStringToByte("C455AF48D8DC4B7C834437ACEE38C092"), ["NAME"] = "Robots", ["WEBSERVICE_URL"] = "http://localhost:18487/kapow", ["LOCATION"] = string.Empty, ["LAST_MODIFIED_DATE"] = DateTime.Now, ["LAST_MODIFIED_RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Session), ["SETTINGS_XML"] = XmlConverter.ConvertToXml(settings), ["CATEGORY_ID"] = new byte[16] });
            KapowProjectIdentityCollection projects = null;
            Exception failure = null;
            using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? this.store.Read(c) : new DataTable(), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            using (new CoreServiceListener().Host<IUserService>("UserService").On("ValidateSession", a => new UserService().ValidateSession((string)a[0]))
                .Host<IIntegrationService>("IntegrationService").On("GetIntegrationSite", a => new IntegrationService().GetIntegrationSite((string)a[0], (IntegrationSiteIdentity)a[1], (bool)a[2])))
            {
                // On a thread of a small stack of its own, so that a call that never ends shows soon.
                var call = new Thread(() => { try { projects = new KapowIntegrationService().GetProjects(Session, new IntegrationSiteIdentity { Id = Site }); } catch (Exception e) { failure = e; } }, 1 << 20);
                call.Start();
                Assert.True(call.Join(TimeSpan.FromMinutes(1)));
            }

            // The robot server's client (a stand-in here) lists no project.
            Assert.Null(failure);
            Assert.Empty(projects);
        }
    }
}
