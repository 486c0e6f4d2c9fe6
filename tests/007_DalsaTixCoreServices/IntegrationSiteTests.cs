/*
 * Checks that integration sites saved through the SDK come back with their settings, and that
 * sensitive settings are masked when listed. The constructor clears dependency injection, makes
 * every session validate to a resource with the same id, and caches server settings holding the
 * security key. Dispose undoes both and deletes the temporary folder and any clone. The Git test
 * seeds server and resource rows, runs an SDK client through two listeners over a recording
 * database that routes this class's tables to `store`, and then lists the working folders of the
 * cloned repository. The masking test replaces the integration repository with one that answers a
 * single site holding a password.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Services;
using LibGit2Sharp;
using Tests.Common;
using Xunit;
using Sdk = Agility.Sdk.Model.Integration;

namespace Tests.CoreServices
{
    /// <summary>
    /// Integration sites saved and read by an SDK client (084 -> 002 -> 007 over the tests' listeners) on 017's integration
    /// repository over the recording database, whose INTEGRATION_SITE, AW_RESOURCE and SERVER_DATA rows <see cref="JobLifecycleTests.Store"/>
    /// keeps as SQL Server does (with the server's stored settings, which hold its security key); the site is a Git site whose repository is a local bare one, and the session's resource holds
    /// its Git token as the program stores it.
    /// </summary>
    [Collection("Repositories")]
    public sealed class IntegrationSiteTests : IDisposable
    {
        /// <summary>
        /// Serves as both the session id and the resource id answered by ValidateSession. It is
        /// also the first input when encrypting the Git token.
        /// </summary>
        private const string Session = "7DF43CCDF24611D2804B00104B71BD10";
        /// <summary>
        /// The add-in id the site is saved under. Sites are listed by it again, so the lookup only
        /// finds sites saved with the same id.
        /// </summary>
        private const string Git = "CF209CF8EFCB458491D3535AB640CE30";
        /// <summary>
        /// The same security key goes into three places: the cached server settings, the
        /// SERVER_DATA row's settings XML and the token's encryption.
        /// </summary>
        private const string Key = "00112233445566778899AABBCCDDEEFF00112233445566778899AABBCCDDEEFF";
        /// <summary>
        /// Only commands on these three tables reach this store. The recording database answers any
        /// other read with an empty table and any other change with one affected row.
        /// </summary>
        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store("INTEGRATION_SITE", "AW_RESOURCE", "SERVER_DATA");
        /// <summary>
        /// A fresh name per instance, since xUnit builds the class anew for each test, so two tests
        /// never share a repository folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "git-" + Guid.NewGuid().ToString("N"));

        public IntegrationSiteTests()
        {
            // Cleared first so that registrations left by an earlier test in the same collection
            // cannot answer this one.
            DependencyInjector.Uninitialize();
            // Each session validates with ResourceId equal to Session, which makes the AW_RESOURCE
            // row keyed by Session the caller's resource.
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = Session });
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = Session, ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975", ServerEntity = new ServerSettingsServerEntity { SecurityKey = Key } });
        }

        public void Dispose()
        {
            // Removed before dependency injection is reset, undoing the constructor's setup in
            // reverse.
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
            // Deleted without checking, so each test must leave the folder existing; the masking
            // test creates it for that reason.
            Directory.Delete(this.folder, true);
            // The clone the source control service made in the program's output folder.
            string clones = Path.Combine(FileAccessor.GetOutputFolder, "GIT");
            // Only the Git test makes a clone, so the folder may be absent.
            if (Directory.Exists(clones))
            {
                Directory.Delete(clones, true);
            }
        }

        [Fact]
        public void AGitSiteSavedByAnSdkClientIsListedWithItsSettingsAndItsRepositorysFoldersAreListed()
        {
            // Yields a bare repository with two top-level folders, each holding one package.xml.
            // These are the folders expected back at the end.
            string repository = this.BareRepository("Invoices", "Orders");
            // The stored server settings carry the same key as the cache.
            this.store["SERVER_DATA"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["BAM_SYSTEM_SESSION_ID"] = new byte[16], ["SERVER_SETTINGS"] = "<ServerSettingsServerEntity><ServerSettingsServerEntity><SecurityKey>" + Key + "</SecurityKey></ServerSettingsServerEntity></ServerSettingsServerEntity>" });
            var settings = new ResourceExtraSettings { SourceControlSettings = new SourceControlSettings { GITSettings = new GITSettings() } };
            // The token is stored encrypted with Session and Key, the same pair the server holds
            // for this session.
            settings.SourceControlSettings.GITSettings.TokenSettings.AccessToken = CryptoHelper.Encrypt("token", Session, Key);
            // Serialized with XmlConverter in the form the resource's SETTINGS_XML column holds.
            // The missing email is a database null, not an empty string.
            this.store["AW_RESOURCE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte(Session), ["RESOURCE_NAME"] = "admin", ["EMAIL_ADDRESS"] = DBNull.Value, ["SETTINGS_XML"] = XmlConverter.ConvertToXml(settings) });
            var site = new Sdk.IntegrationSite { Name = "Solutions", WebServiceUrl = "https://localhost/Solutions.git" };
            site.Identity.AddInId.Id = Git;
            site.Identity.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
            // The Repository setting holds the bare repository's local path, and the first
            // assertion compares it back.
            site.IntegrationSiteSettings.Add(new Sdk.IntegrationSiteSetting { Name = "Repository", Value = repository });

            Sdk.IntegrationSiteCollection listed;
            DalsaTix.Core.Model.StringCollection folders;
            // Commands on the store's tables are read from or written to it. Any other query gets
            // an empty table and any other change reports one row.
            using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? this.store.Read(c) : new DataTable(), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            using (new CoreServiceListener("http://localhost:18484/sdk/").Host<Agility.Sdk.Model.Interfaces.Services.IIntegrationService>("IntegrationService")
                .On("AddIntegrationSite", a => new Agility.Sdk.Services.IntegrationService().AddIntegrationSite((string)a[0], (Sdk.IntegrationSite)a[1]))
                .On("GetIntegrationSites", a => new Agility.Sdk.Services.IntegrationService().GetIntegrationSites((string)a[0], (Sdk.IntegrationAddInIdentity)a[1])))
            using (new CoreServiceListener().Host<IIntegrationService>("IntegrationService")
                .On("AddIntegrationSite", a => new IntegrationService().AddIntegrationSite((string)a[0], (IntegrationSite)a[1]))
                .On("GetIntegrationSites", a => new IntegrationService().GetIntegrationSites((string)a[0], (IntegrationAddInIdentity)a[1], (bool)a[2])))
            {
                var client = new TaldeRo.Sdk.IntegrationService(new BasicHttpBinding());
                client.AddIntegrationSite(Session, site);
                listed = client.GetIntegrationSites(Session, new Sdk.IntegrationAddInIdentity { Id = Git });
                // Runs inside the using block so that the recording database still answers the
                // settings and resource reads.
                folders = new SourceControlService().GetWorkingFolders(Session);
            }

            // Joining every listed site into one string fails if more than one site, or a
            // different path, is listed.
            Assert.Equal("Solutions " + repository, string.Join(" ", listed.Select(s => s.Name + " " + s.IntegrationSiteSettings.First(x => x.Name == "Repository").Value)));
            // Sorted because the order in which folders are enumerated is not guaranteed.
            Assert.Equal(new[] { "Invoices", "Orders" }, folders.Cast<string>().OrderBy(f => f));
        }

        /// <summary>A SharePoint site's password is masked when its add-in's sites are listed with masking, plainly and by category.</summary>
        [Fact]
        public void ASharePointSitesPasswordIsMaskedWhenItsAddInsSitesAreListedWithMasking()
        {
            // Created only so that Dispose's unconditional Directory.Delete does not throw
            // DirectoryNotFoundException.
            Directory.CreateDirectory(this.folder);
            var addIn = new IntegrationAddInIdentity { Id = "31F6C9E4B1624B77983D8D3C136667E3" };
            // Builds a new site on every call, so masking applied to the first listing cannot
            // change the second one's input.
            Func<IntegrationSiteCollection> sites = () =>
            {
                var site = new IntegrationSite { Name = "Intranet" };
                site.Identity.AddInId = addIn;
                site.IntegrationSiteSettings.Add(new IntegrationSiteSetting { Name = "Password", Value = "secret" });
                return new IntegrationSiteCollection { site };
            };
            // The service reads its sites from this stub, so no database is involved here.
            Repositories.Register<IIntegrationRepository>().On("GetIntegrationSites", a => sites());

            // Fifteen asterisks are expected whatever the length of the six-character password.
            Assert.Equal("***************", new IntegrationService().GetIntegrationSites(Session, addIn, true).Single().IntegrationSiteSettings.Single().Value);
            // The category-based overload with a null category still masks.
            Assert.Equal("***************", new IntegrationService().GetIntegrationSites2(Session, addIn, null, true).Single().IntegrationSiteSettings.Single().Value);
        }

        /// <summary>A bare repository whose one commit holds a file in each of the folders named.</summary>
        private string BareRepository(params string[] folders)
        {
            // A working repository is committed to first, because a bare repository has no working
            // tree to stage files in.
            string work = Path.Combine(this.folder, "work");
            Repository.Init(work);
            using (var repository = new Repository(work))
            {
                foreach (string name in folders)
                {
                    Directory.CreateDirectory(Path.Combine(work, name));
                    File.WriteAllText(Path.Combine(work, name, "package.xml"), "<package/>");
                    // Staged by path relative to the working tree, so each file sits under its
                    // folder in the commit.
                    Commands.Stage(repository, Path.Combine(name, "package.xml"));
                }

                // Used as both author and committer of the single commit.
                var author = new Signature("tests", "tests@localhost", DateTimeOffset.Now);
                repository.Commit("Solutions", author, author);
            }

            string bare = Path.Combine(this.folder, "Solutions.git");
            // Cloning as bare yields a repository with the commit but no working files, which is
            // what the site's Repository setting points to.
            Repository.Clone(work, bare, new CloneOptions { IsBare = true });
            return bare;
        }
    }
}
