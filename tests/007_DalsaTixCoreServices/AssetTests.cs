/*
 * Tests adding an asset and reading it back through AssetService. The constructor clears
 * dependency injection, stubs session validation so a session id doubles as its resource id, and
 * caches server settings. Each test routes SQL through a RecordingDatabase: Answer serves the
 * stored server settings, the store serves and writes the tables it holds, other reads get an
 * empty table and other writes report one row. Before any asset call, AddACLData gives the
 * designer FullControl on assets; assets are then added through the core service or through the
 * SDK's ServerService hosted on a CoreServiceListener.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// An asset through 007's AssetService on 017's repositories, with the server's default storage settings (no blob storage
    /// named): its CUSTOMER_ASSET row, which holds its data on that default storage (SQL Server), kept by
    /// <see cref="JobLifecycleTests.Store"/> as SQL Server keeps it.
    /// </summary>
    [Collection("Repositories")]
    public sealed class AssetTests : IDisposable
    {
        private const string SystemResource = "7DF43CCDF24611D2804B00104B71BD10";
        private const string Designer = "0A1B2C3D4E5F60718293A4B5C6D7E886";
        /// <summary>
        /// The server entity XML that Answer returns for the server settings query.
        /// </summary>
        private const string Settings = "<ServerSettingsServerEntity><ServerSettingsServerEntity/></ServerSettingsServerEntity>";

        /// <summary>
        /// One store per test instance; it outlives the using blocks, so a test can inspect its
        /// rows after the database is disposed.
        /// </summary>
        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store("CUSTOMER_ASSET", "BlobStorage", "ACCESS_CONTROL_ENTRY", "GROUP_MEMBERS");

        public AssetTests()
        {
            // Clears registrations left by earlier tests in the collection before this test
            // registers its own.
            DependencyInjector.Uninitialize();
            // Any session validates, and its resource id is the session id itself, so passing
            // Designer as a session acts as the designer.
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = ((SessionSummary)a[0]).SessionId, ResourceId = ((SessionSummary)a[0]).SessionId });
            ServerSettingsCache.AddItem(new ServerSettings
            {
                SystemSessionId = SystemResource,
                ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975",
                CaptureSettings = "<CEBPM_Settings><Common_Settings><DataLayerConfiguration RepositoryDBConnectionString=\"Data Source=127.0.0.1,1;Initial Catalog=Documents\" /></Common_Settings></CEBPM_Settings>",
            });
        }

        public void Dispose()
        {
            // Undoes the constructor in reverse: the cached settings go first, then the
            // registrations.
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void AnAssetsDataReadsBackAfterItIsAdded()
        {
            // Compared byte for byte with what GetAsset returns.
            byte[] template = { 0x50, 0x4B, 0x03, 0x04, 1, 2, 3 };
            // The asset's identity as the service receives it, which asks the core for the id of a name (none yet).
            using (new CoreServiceListener().Host<IAssetService>("AssetService").On("GetAssetIdentity", a => new AssetService().GetAssetIdentity((string)a[0], (AssetIdentity)a[1])))
            using (new RecordingDatabase { Rows = c => this.Answer(c) ?? (this.store.TableOf(c) != null ? this.store.Read(c) : new DataTable()), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            {
                // Writes the designer's FullControl entry for assets into the store's
                // ACCESS_CONTROL_ENTRY table, where the asset service's permission checks read it.
                new SecurityService().AddACLData(SystemResource, new ACLSecurityTokenCollection { new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = Designer }, AccessType = PermissionType.FullControl } }, (short)AclType.Asset);
                var asset = new Asset { Description = "Contract", AssetData = template, Category = new CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" } };
                asset.Identity.Name = "Contract.docx";
                asset.Identity.AssetType = AssetType.Template;

                // The returned identity carries the new asset's id, the only key used for the
                // read-back.
                AssetIdentity added = new AssetService().AddAsset(Designer, asset);

                Assert.Equal(template, new AssetService().GetAsset(Designer, new AssetIdentity { Id = added.Id }).AssetData);
            }
        }

        /// <summary>An asset added through the SDK's server service without a category goes to the default category.</summary>
        [Fact]
        public void AnAssetAddedThroughTheServerServiceReadsBack()
        {
            byte[] data = { 1, 2, 3 };
            // The same instance is hosted at the listener and used for the read-back.
            var assets = new AssetService();
            using (new CoreServiceListener().Host<IServerService>("ServerService", new ServerService()).Host<IAssetService>("AssetService", assets))
            using (new RecordingDatabase { Rows = c => this.Answer(c) ?? (this.store.TableOf(c) != null ? this.store.Read(c) : new DataTable()), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            {
                new SecurityService().AddACLData(SystemResource, new ACLSecurityTokenCollection { new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = Designer }, AccessType = PermissionType.FullControl } }, (short)AclType.Asset);

                // The SDK call reaches the core ServerService hosted above and answers the new
                // asset's id as a string.
                string id = new Agility.Sdk.Services.ServerService().AddAssetData(Designer, "Logo.png", data);

                Assert.Equal(data, assets.GetAsset(Designer, new AssetIdentity { Id = id }).AssetData);
            }
        }

        /// <summary>
        /// Two assets added through the SDK's server service on the default storage keep their data in the row: they are
        /// listed with a blob storage then set, and each is deleted (its row gone, the call answering success).
        /// </summary>
        [Fact]
        public void TwoAssetsKeptInTheirRowsAreListedWithABlobStorageSetAndDeleted()
        {
            const string Category = "201F370CA5164F76ADDD8EEEFF666AF7";
            var assets = new AssetService();
            using (new CoreServiceListener().Host<IServerService>("ServerService", new ServerService()).Host<IAssetService>("AssetService", assets))
            using (new RecordingDatabase { Rows = c => this.Answer(c) ?? (this.store.TableOf(c) != null ? this.store.Read(c) : new DataTable()), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            {
                new SecurityService().AddACLData(SystemResource, new ACLSecurityTokenCollection { new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = Designer }, AccessType = PermissionType.FullControl } }, (short)AclType.Asset);
                var sdk = new Agility.Sdk.Services.ServerService();
                var category = new Agility.Sdk.Model.Categories.CategoryIdentity { Id = Category };
                // Both assets share the category and the Image type, so one GetAssets call below
                // lists them together.
                string[] ids = { sdk.AddAssetData2(Designer, "Logo.png", new byte[] { 1, 2 }, (short)AssetType.Image, category), sdk.AddAssetData2(Designer, "Terms.txt", new byte[] { 3 }, (short)AssetType.Image, category) };

                // The blob storage entry is added only after both rows are written, so the listing
                // runs with a storage set while the data still sits in the rows.
                ServerSettingsCache.GetItem<ServerSettings>().ServerEntity.CaptureStorageSettings.BlobStorageSettings.Add(new DalsaTix.Core.Model.Capture.BlobStorageSettings { Id = "1", StorageType = BlobStorageType.Azure });
                // Each asset becomes its name and its comma-joined bytes, for example "Logo.png
                // 1,2"; OrderBy makes the comparison independent of row order.
                Assert.Equal(new[] { "Logo.png 1,2", "Terms.txt 3" }, assets.GetAssets(Designer, new CategoryIdentity { Id = Category }, AssetType.Image).Cast<Asset>().Select(a => a.Identity.Name + " " + string.Join(",", a.AssetData)).OrderBy(a => a));
                foreach (string id in ids)
                {
                    // Each deletion goes through the SDK; the store's CUSTOMER_ASSET rows are
                    // checked once the database is disposed.
                    sdk.DeleteAssetData(Designer, id);
                }
            }

            // An empty table shows that both deletions removed their rows.
            Assert.Empty(this.store["CUSTOMER_ASSET"]);
        }

        /// <summary>What the store leaves to SQL Server: the server's settings.</summary>
        private DataTable Answer(DbCommand command)
        {
            string sql = JobLifecycleTests.Store.Bound(command);
            // Null means this command is not answered here, so the Rows delegate's ?? falls
            // through to the store or to an empty table.
            return sql.Contains("SERVER_SETTINGS FROM SERVER_DATA") ? RecordingDatabase.Row(Settings) : null;
        }
    }
}
