using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// Import connections through 007's ImportIntegrationService for the system session, which asks the core's user
    /// service for the session and the core's server service to store the connection (both hosted here, answering
    /// through 007), on 017's server repository over the recording database, whose IMPORT_CONNECTION rows the store keeps.
    /// </summary>
    [Collection("Repositories")]
    public sealed class ImportConnectionTests : IDisposable
    {
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        private const string User = "7DF43CCDF24611D2804B00104B71BD10";
        private const string Key = "00112233445566778899AABBCCDDEEFF00112233445566778899AABBCCDDEEFF";
        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store("IMPORT_CONNECTION", "IMPORT_SOURCE");

        public ImportConnectionTests()
        {
            DependencyInjector.Uninitialize();
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = User });
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = Session });
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void ANewImportConnectionsIdIsReturned()
        {
            ImportConnectionIdentity added;
            // The server's stored settings hold the security key that the connection's passwords are stored with.
            Func<DbCommand, DataTable> server = c => c.CommandText.Contains("SERVER_SETTINGS FROM SERVER_DATA") ? RecordingDatabase.Row(new byte[16], "<ServerSettingsServerEntity><ServerSettingsServerEntity><SecurityKey>" + Key + "</SecurityKey></ServerSettingsServerEntity></ServerSettingsServerEntity>") : new DataTable();
            using (new CoreServiceListener().Host<IUserService>("UserService").Host<IServerService>("ServerService")
                .On("ValidateSession", a => new UserService().ValidateSession((string)a[0], (bool)a[1], (AclType)a[2], (PermissionType)a[3], (LogOnProtocol)a[4]))
                .On("AddImportConnection", a => new ServerService().AddImportConnection((string)a[0], (ImportConnection)a[1])))
            using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? this.store.Read(c) : server(c), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            {
                added = new ImportIntegrationService().AddImportConnection(Session, new ImportConnection { Identity = new ImportConnectionIdentity { Name = "Mail" }, LastModifiedResource = new ResourceIdentity { Id = User } });
            }

            Assert.Equal(BinaryConverter.ConvertByteToString((byte[])Assert.Single(this.store["IMPORT_CONNECTION"])["ID"]), added?.Id);
        }

        /// <summary>A connection with a file source, added through the SDK's (002) server service without a last modifier, is stored in the caller's name and read back through it with the source's settings.</summary>
        [Fact]
        public void AnImportConnectionWithAFileSourceIsReadBack()
        {
            this.Run(() =>
            {
                var sdk = new Agility.Sdk.Services.ServerService();
                sdk.AddImportConnection(Session, Connection("Scans", new Agility.Sdk.Model.Capture.Import.FileSourceSettings { WatchedFolder = "/scans" }));
                var source = Assert.Single(Assert.Single(sdk.GetImportConnections2(Session)).ImportSources);

                Assert.Equal("/scans", Assert.IsType<Agility.Sdk.Model.Capture.Import.FileSourceSettings>(source.Settings).WatchedFolder);
            });

            Assert.Equal(User, BinaryConverter.ConvertByteToString((byte[])Assert.Single(this.store["IMPORT_CONNECTION"])["LAST_MODIFIED_RESOURCE_ID"]));
        }

        /// <summary>A connection whose source has no settings (stored as '') is read back without settings, in the list and alone.</summary>
        [Fact]
        public void AnImportConnectionWithASourceWithoutSettingsIsReadBack()
        {
            this.Run(() =>
            {
                var sdk = new Agility.Sdk.Services.ServerService();
                var added = sdk.AddImportConnection(Session, Connection("Mail", null));

                Assert.Null(Assert.Single(Assert.Single(sdk.GetImportConnections2(Session)).ImportSources).Settings);
                Assert.Null(Assert.Single(sdk.GetImportConnection(Session, added).ImportSources).Settings);
            });
        }

        /// <summary>The SDK's client (084) over WCF adds a Mailroom connection with a file source polling 10 subfolder levels and reads it back with its settings.</summary>
        [Fact]
        public void AnImportConnectionWithAFileSourceCrossesTheWireFromTheSdksClient()
        {
            this.OverTheWire(client =>
            {
                var added = client.AddImportConnection(Session, Connection("Mailroom", new Agility.Sdk.Model.Capture.Import.FileSourceSettings { WatchedFolder = "/mailroom", ProcessSubfolders = true, MaximumSubfolderLevelToPoll = 10 }));
                var settings = Assert.IsType<Agility.Sdk.Model.Capture.Import.FileSourceSettings>(Assert.Single(client.GetImportConnection(Session, added).ImportSources).Settings);

                Assert.Equal("/mailroom True 10", settings.WatchedFolder + " " + settings.ProcessSubfolders + " " + settings.MaximumSubfolderLevelToPoll);
            });
        }

        /// <summary>The SDK's client (084) over WCF adds a connection with a cloud source (Azure, 4 subfolder levels) beside a file source and reads both back with every setting.</summary>
        [Fact]
        public void AnImportConnectionWithACloudSourceBesideAFileSourceCrossesTheWire()
        {
            this.OverTheWire(client =>
            {
                var connection = Connection("Claims", new Agility.Sdk.Model.Capture.Import.FileSourceSettings { WatchedFolder = "/scans" });
                connection.ImportSources.Add(new Agility.Sdk.Model.Capture.Import.ImportSource { Identity = new Agility.Sdk.Model.Capture.Import.ImportSourceIdentity { Name = "Cloud" }, ImportSourceType = (short)ImportSourceType.CloudFile, Settings = new Agility.Sdk.Model.Capture.Import.CloudFileImportSourceSettings { StorageType = (short)CloudFileStorageType.MicrosoftAzureBlobStorage, CloudFolderUrl = "https://claims.example/inbox", StorageAccount = "claims", WatchedFolder = "inbox", MaximumSubfolderLevelToPoll = 4 } });
                var sources = client.GetImportConnection(Session, client.AddImportConnection(Session, connection)).ImportSources;
                var cloud = Assert.IsType<Agility.Sdk.Model.Capture.Import.CloudFileImportSourceSettings>(sources.Single(s => s.Identity.Name == "Cloud").Settings);

                Assert.Equal("/scans", Assert.IsType<Agility.Sdk.Model.Capture.Import.FileSourceSettings>(sources.Single(s => s.Identity.Name == "Folder").Settings).WatchedFolder);
                Assert.Equal("MicrosoftAzureBlobStorage https://claims.example/inbox claims inbox 4", (CloudFileStorageType)cloud.StorageType + " " + cloud.CloudFolderUrl + " " + cloud.StorageAccount + " " + cloud.WatchedFolder + " " + cloud.MaximumSubfolderLevelToPoll);
            });
        }

        /// <summary>A message connector whose address is outside the server's URL whitelist is refused when it is tested.</summary>
        [Fact]
        public void AMessageConnectorOutsideTheUrlWhitelistIsRefusedWhenTested()
        {
            var whitelists = ServerSettingsCache.GetItem<ServerSettings>().ServerEntity.Whitelists;
            whitelists.AllowAll = false;
            whitelists.Urls.Add("http://localhost:18480/TotalAgility/");
            this.Run(() =>
            {
                var connector = new ImportMessageConnector { MessageConnectionUrl = "http://localhost:18479/TotalAgility/Services/Core/MessageConnector.svc" };
                var refused = Assert.ThrowsAny<System.ServiceModel.FaultException>(() => new ImportIntegrationService().TestMessageConnector(Session, connector, ImportConnectorConnectionMode.DirectMode));

                Assert.Equal(DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.CSWhitelistInvalidWebService), refused.Message);
            });
        }

        /// <summary>An SDK connection of one file source with the settings given.</summary>
        private static Agility.Sdk.Model.Capture.Import.ImportConnection Connection(string name, Agility.Sdk.Model.Capture.Import.ImportSourceSettings settings)
        {
            var connection = new Agility.Sdk.Model.Capture.Import.ImportConnection { Identity = new Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity { Name = name } };
            connection.ImportSources.Add(new Agility.Sdk.Model.Capture.Import.ImportSource { Identity = new Agility.Sdk.Model.Capture.Import.ImportSourceIdentity { Name = "Folder" }, ImportSourceType = (short)ImportSourceType.File, Settings = settings });
            return connection;
        }

        /// <summary>Runs <paramref name="job"/> with the SDK's client (084) over WCF, the SDK's server service (002) answering it.</summary>
        private void OverTheWire(Action<TaldeRo.Sdk.ServerService> job)
        {
            this.Run(() =>
            {
                var sdk = new Agility.Sdk.Services.ServerService();
                using (new CoreServiceListener("http://localhost:18484/sdk/").Host<Agility.Sdk.Model.Interfaces.Services.IServerService>("ServerService")
                    .On("AddImportConnection", a => sdk.AddImportConnection((string)a[0], (Agility.Sdk.Model.Capture.Import.ImportConnection)a[1]))
                    .On("GetImportConnection", a => sdk.GetImportConnection((string)a[0], (Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity)a[1])))
                {
                    job(new TaldeRo.Sdk.ServerService(new System.ServiceModel.BasicHttpBinding()));
                }
            });
        }

        /// <summary>
        /// Runs <paramref name="job"/> with the core's services at the listener: the SDK's Add/GetImportConnection answered by
        /// 007's import integration service, and its own call of the server service's operation of the same name by 007's
        /// server service.
        /// </summary>
        private void Run(Action job)
        {
            Func<DbCommand, DataTable> server = c => c.CommandText.Contains("SERVER_SETTINGS FROM SERVER_DATA") ? RecordingDatabase.Row(new byte[16], "<ServerSettingsServerEntity><ServerSettingsServerEntity><SecurityKey>" + Key + "</SecurityKey></ServerSettingsServerEntity></ServerSettingsServerEntity>") : new DataTable();
            bool add = false, get = false;
            using (new CoreServiceListener().Host<IUserService>("UserService").Host<IServerService>("ServerService", new ServerService()).Host<IImportIntegrationService>("ImportIntegrationService")
                .On("ValidateSession", a => new UserService().ValidateSession((string)a[0], (bool)a[1], (AclType)a[2], (PermissionType)a[3], (LogOnProtocol)a[4]))
                .On("AddImportConnection", a => (add = !add) ? new ImportIntegrationService().AddImportConnection((string)a[0], (ImportConnection)a[1]) : new ServerService().AddImportConnection((string)a[0], (ImportConnection)a[1]))
                .On("GetImportConnection", a => (get = !get) ? new ImportIntegrationService().GetImportConnection((string)a[0], (ImportConnectionIdentity)a[1], (bool)a[2]) : new ServerService().GetImportConnection((string)a[0], (ImportConnectionIdentity)a[1], (bool)a[2])))
            using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? this.store.Read(c) : server(c), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            {
                job();
            }
        }
    }
}
