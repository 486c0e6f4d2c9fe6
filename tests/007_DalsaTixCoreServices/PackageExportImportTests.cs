/*
 * Exports a package of two processes, reads it back, imports it and reads the imported processes
 * through the core's package, process and server services, all against an in-memory store. Map
 * builds a process's nodes and Release links and saves it released; Exported does this once in a
 * separate empty store and caches the bytes in a static field that all tests of the class share.
 * Each test starts from EmptyStore and runs its calls through Run. Run opens a server-service
 * listener and a RecordingDatabase that sends commands on store tables to the store and every
 * other query to Answer, which returns fixed rows by matching the SQL text. Session validation
 * maps the designer's session to the designer and every other session to the system user.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.ServiceModel;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Server;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;
using Rule = DalsaTix.Core.Model.Rules.Rule;

namespace Tests.CoreServices
{
    /// <summary>
    /// A package of two processes that the designer saved and released through 007 (on 017 over JobLifecycleTests' store,
    /// which keeps the rows as SQL Server does): "Flow", start -> activity 2 -> end 3, and "Branch", start -> decision 2 ->
    /// end 3 or end 4. 007's PackageService exports it, reads it back and imports it into an empty store (which holds the
    /// default category and the designer's access to both processes), and ProcessService reads the processes back.
    /// </summary>
    [Collection("Repositories")]
    public sealed class PackageExportImportTests : IDisposable
    {
        /// <summary>
        /// Validates as SystemUser, because the registered answer maps every session except
        /// DesignerSession to that resource.
        /// </summary>
        internal const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        internal const string SystemUser = "7DF43CCDF24611D2804B00104B71BD10";
        private const string DesignerSession = "8E2F3A4B5C6D47E8A9B0C1D2E3F40516";
        private const string Designer = "9F3A4B5C6D7E48F9B0C1D2E3F4A50627";
        /// <summary>
        /// The same id appears in EmptyStore's CATEGORY row and in Answer's CATEGORY_ACCESS row, so
        /// the category the designer may use exists in the store.
        /// </summary>
        private const string DefaultCategory = "201F370CA5164F76ADDD8EEEFF666AF7";
        internal const string PackageId = "2B1C0D9E8F7A46B5A4C3D2E1F0A9B801";
        internal const string Flow = "3C2D1E0F9A8B47C6B5D4E3F2A1B0C902";
        private const string Branch = "4D3E2F1A0B9C48D7C6E5F4A3B2C1D003";
        /// <summary>
        /// Static because xUnit builds a new instance for each test, so the export is built once
        /// and reused by every test that calls Exported.
        /// </summary>
        private static byte[] exported;
        /// <summary>
        /// Not readonly: Exported and the theory swap it for a fresh store while they export, then
        /// put it back.
        /// </summary>
        private JobLifecycleTests.Store store = EmptyStore();

        public PackageExportImportTests()
        {
            DependencyInjector.Uninitialize();
            // The first argument is a SessionSummary; only DesignerSession maps to Designer, the
            // resource that holds access tokens in EmptyStore.
            Repositories.Register<IUserRepository>().On("ValidateSession", a => ((SessionSummary)a[0]).SessionId == DesignerSession
                ? new Session { SessionId = DesignerSession, ResourceId = Designer } : new Session { SessionId = Session, ResourceId = SystemUser });
            // This system session id differs from Session, so the code under test does not treat
            // Session as the system session through this cache entry.
            ServerSettingsCache.AddItem(new ServerSettings { SystemSessionId = "5A0B1C2D3E4F40516273849506A7B8C9", ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975" });
        }

        public void Dispose()
        {
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void APackageJustExportedIsReadBackWithItsNameAndVersionAndADamagedOneIsRefused()
        {
            byte[] package = Exported(this);
            SpaPackageImportExportData read = null;
            this.Run(() => read = new PackageService().GetPackageDataFromStream(new MemoryStream(package)));

            // The name "Pkg" comes from Answer's SPA_PACKAGE row, and the process names follow in
            // export order, giving "Pkg 1 Flow Branch".
            Assert.Equal("Pkg 1 Flow Branch", $"{read.PackageSummary.SpaPackageIdentity.Name} {read.PackageSummary.SpaPackageIdentity.Version} {string.Join(" ", read.Processes.Select(p => p.Identity.Name))}");
            // Dropping the last 30 bytes must make the read fail with a FaultException; ThrowsAny
            // also accepts its subclasses.
            Assert.ThrowsAny<FaultException>(() => this.Run(() => new PackageService().GetPackageDataFromStream(new MemoryStream(package, 0, package.Length - 30))));
        }

        [Fact]
        public void TheExportFilesEachProcessWhereTheImportReadsProcesses()
        {
            // Each process is filed under "<process id>_V1.xml", in export order: Flow, then
            // Branch.
            Assert.Equal(new[] { Flow + "_V1.xml", Branch + "_V1.xml" }, new ServerReader().GetProcessMapsFromPackage(new MemoryStream(Exported(this))).Keys);
        }

        [Fact]
        public void AnImportIntoAnEmptyStoreWritesBothProcesses()
        {
            SpaPackageImportResult result = this.Import();

            // BUSINESS_PROCESS rows stay in write order, so Flow must be written before Branch.
            Assert.Equal(new[] { "Flow", "Branch" }, this.store["BUSINESS_PROCESS"].Select(r => (string)r["PROCESS_NAME"]));
            // Every process's import result must carry no error.
            Assert.All(result.Processes, p => Assert.Null(p.Error));
        }

        [Fact]
        public void TheImportedProcessesAreReadBackWithTheirNodesAndLinks()
        {
            this.Import();
            var read = new List<string>();
            this.Run(() =>
            {
                foreach (string id in new[] { Flow, Branch })
                {
                    // Read as the designer, whose access tokens for both process ids are set up in
                    // EmptyStore.
                    Process process = new ProcessService().GetProcess(DesignerSession, new ProcessIdentity { Id = id, Version = 1 });
                    // Each node other than the start node becomes "[start>]id Type>dest>dest". For
                    // example, Branch's decision becomes "start>2 DecisionNode>3>4", and an end
                    // node with no destinations leaves a trailing ">".
                    read.Add(process.ProcessIdentity.Name + ": " + string.Join(", ", process.Nodes.Cast<Node>().Where(n => !(n is StartNode))
                        .Select(n => $"{(n.IsAfterStartNode ? "start>" : string.Empty)}{n.Identity.Id} {n.GetType().Name}>{string.Join(">", n.Destinations.Select(d => d.Identity.Id))}")));
                }
            });

            Assert.Equal(new[] { "Flow: start>2 OrdinaryActivity>3, 3 EndNode>", "Branch: start>2 DecisionNode>3>4, 3 EndNode>, 4 EndNode>" }, read);
        }

        /// <summary>The package's processes, imported through 007's process service as the package reader gives them, are written.</summary>
        [Fact]
        public void ThePackagesProcessesImportedThroughTheProcessServiceAreWritten()
        {
            // Rebuilds the import input from the package's file names and XML, the same pairs that
            // GetProcessMapsFromPackage returns.
            var data = new ExportedProcessData();
            foreach (KeyValuePair<string, string> map in new ServerReader().GetProcessMapsFromPackage(new MemoryStream(Exported(this))))
            {
                data.ExportedProcessCollection.Add(new ExportedProcess { FileName = map.Key, Xml = map.Value });
            }

            // Imported in the system session with default options, without the package service.
            this.Run(() => new ProcessService().ImportProcesses(Session, data, new ProcessImportOptions()));

            Assert.Equal(new[] { "Flow", "Branch" }, this.store["BUSINESS_PROCESS"].Select(r => (string)r["PROCESS_NAME"]));
        }

        [Fact]
        public void ImportOptionsReadInAnotherLocaleLeaveTheThreadsCulture()
        {
            // Saved so that the test can compare against it and put it back afterwards.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            string after = null;
            this.Run(() =>
            {
                // The locale is chosen to differ from the thread's own: fr-FR, or de-DE when the
                // thread already uses fr-FR.
                new PackageService().GetPackageImportOptions(Session, PackageId, culture.Name == "fr-FR" ? "de-DE" : "fr-FR");
                // Read straight after the call, before the line below puts the original culture
                // back for the tests that follow.
                after = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            });

            Assert.Equal(culture.Name, after);
        }

        /// <summary>A form template listed for a package is its item's one associated item.</summary>
        [Fact]
        public void AFormTemplateListedForAPackageIsItsItemsOneAssociatedItem()
        {
            const string Template = "5E4F3A2B1C0D49E8D7F6A5B4C3D2E104";
            // Any GetFormTemplate call answers a template with id Template and name "Letter".
            Repositories.Register<IFormRepository>().On("GetFormTemplate", a => new DalsaTix.Core.Model.Forms.FormTemplate { Identity = new DalsaTix.Core.Model.Forms.FormTemplateIdentity { Id = Template, Name = "Letter" }, FormData = new DalsaTix.Core.Model.Forms.Form() });
            var items = new SpaPackageItemCollection { new SpaPackageItem { ItemType = SpaPackageItemType.FormTemplate, ItemIds = new DalsaTix.Core.Model.StringCollection { Template } } };
            SpaPackageData data = null;
            this.Run(() => data = new PackageService().GetPackageDataForAssociations(Session, items, new ItemAssociationsOptions()));

            // Single fails unless there is exactly one association, and that association must list
            // just "Letter".
            Assert.Equal(new[] { "Letter" }, data.PackageItemAssociations.Single().AssociatedItems.Select(i => i.Name));
        }

        /// <summary>
        /// A package of "Parent", whose sub-job node names "Flow", exported through the designer's server service with and
        /// without "Flow" (listed first), imports each map once.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void APackageOfAMapWithASubProcessImportsEachMapOnce(bool withSubProcess)
        {
            byte[] package = null;
            // Keeps the test's empty store as the import target and exports from a fresh one; it
            // is put back on the line after the export.
            JobLifecycleTests.Store target = this.store;
            this.store = EmptyStore();
            this.Run(() =>
            {
                // Flow is released first so that Parent's sub-job node has a saved process to
                // name.
                ReleaseFlow(Session);
                // Parent reuses Branch's id, so exporting the id Branch exports the map named
                // "Parent".
                Process parent = Map(Branch, "Parent", NodeType.StartPoint, NodeType.CreateSubJobActivity, NodeType.EndPoint);
                ((DalsaTix.Core.Model.Activities.CreateSubJobActivity)parent.Nodes[1]).CreateSubJobProcess = new ProcessIdentity { Id = Flow, Version = 1, Name = "Flow" };
                // Links start 1 to the sub-job node 2, and 2 to end 3.
                Release(Session, parent, 1, 2, 2, 3);
                var processes = new ProcessIdentityCollection();
                // With the flag set, Flow is listed before Parent; without it, only Parent is
                // listed.
                processes.AddRange((withSubProcess ? new[] { Flow, Branch } : new[] { Branch }).Select(id => new ProcessIdentity { Id = id, Version = 1 }));
                package = new ServerService().ExportPackage(Session, new DalsaTix.Core.Model.Package.PackageExportOptions { Processes = processes, ProcessExportOption = new ProcessExportOptions() });
            });
            this.store = target;

            this.Run(() => new ServerService().ImportPackage2(Session, package, new DalsaTix.Core.Model.Package.PackageImportOptions()));

            // Either way the target store must end with one Flow row and one Parent row, in that
            // order.
            Assert.Equal(new[] { "Flow", "Parent" }, this.store["BUSINESS_PROCESS"].Select(r => (string)r["PROCESS_NAME"]));
        }

        /// <summary>The package, exported once from a store of its own where the designer saved and released both processes.</summary>
        private static byte[] Exported(PackageExportImportTests test)
        {
            // Built on the first call only; later calls return the cached bytes without touching
            // any store.
            if (exported == null)
            {
                // The export runs against a store of its own, so the calling test's store stays
                // empty for what the test checks next.
                JobLifecycleTests.Store target = test.store;
                test.store = EmptyStore();
                test.Run(() =>
                {
                    ReleaseBoth();
                    exported = new PackageService().ExportPackage(Session, new SpaPackageIdentity { Id = PackageId, Version = 1 }, null);
                });
                test.store = target;
            }

            return exported;
        }

        private SpaPackageImportResult Import()
        {
            byte[] package = Exported(this);
            SpaPackageImportResult result = null;
            // Imports the cached package into the test's store with default
            // SpaPackageImportOptions3.
            this.Run(() => result = new PackageService().ImportPackageFromBytes(Session, package, new SpaPackageImportOptions3()));
            return result;
        }

        /// <summary>Saves both processes of the package released through 007 in the system's session, as the designer does.</summary>
        internal static void ReleaseBoth()
        {
            // Flow is released first, then Branch, which fixes their order in BUSINESS_PROCESS.
            ReleaseFlow(Session);
            Process branch = Map(Branch, "Branch", NodeType.StartPoint, NodeType.Decision, NodeType.EndPoint, NodeType.EndPoint);
            ((DecisionNode)branch.Nodes[1]).DecisionText = new Rule { Script = "1 = 1" }.ConvertToXml();
            ((DecisionNode)branch.Nodes[1]).TruePath = branch.Nodes[2].Identity;
            // Links start 1 to decision 2, then 2 to end 3 and 2 to end 4; the decision's rule "1
            // = 1" sends its true path to node 3.
            Release(Session, branch, 1, 2, 2, 3, 2, 4);
        }

        /// <summary>Saves "Flow" released through 007 in the session given, as the designer does.</summary>
        internal static void ReleaseFlow(string session) => Release(session, Map(Flow, "Flow", NodeType.StartPoint, NodeType.OrdinaryActivity, NodeType.EndPoint), 1, 2, 2, 3);

        /// <summary>A new map (version 0.01) of nodes 1, 2, ... of the given types, by the designer's hand.</summary>
        internal static Process Map(string id, string name, params NodeType[] types)
        {
            // Every map starts at version 0.01 with status New and SystemUser as its author.
            var process = new Process();
            process.Data.Identity.Id = id;
            process.Data.Identity.Name = name;
            process.Data.Identity.Version = 0.01;
            process.Data.Status = ProcessStatusType.New;
            process.Data.Author.Id = SystemUser;
            // Node ids run from 1, and names are the type plus the id, for example "Decision2" for
            // the second node.
            for (int i = 0; i < types.Length; i++)
            {
                Node node = NodeFactory.CreateNode(types[i], process.ProcessSummary, null);
                node.Identity.Id = (short)(i + 1);
                node.Identity.Name = types[i].ToString() + (i + 1);
                // Only activity nodes get an AdvancedWorkflowRules object, set on their Resources.
                if (node is ActivityNode activity)
                {
                    activity.Resources.AdvanceWorkflowRules = new AdvancedWorkflowRules();
                }

                process.Nodes.Add(node);
            }

            return process;
        }

        /// <summary>Links the map's nodes (from, to, ...; a node after the start is marked so) and saves it released through 007, as the designer does.</summary>
        internal static void Release(string session, Process process, params short[] links)
        {
            // Links come in (from, to) pairs of 1-based node ids; an odd count would read past the
            // end of the array.
            Node[] nodes = process.Nodes.Cast<Node>().ToArray();
            for (int i = 0; i < links.Length; i += 2)
            {
                // Each link is recorded both ways: a destination on the source node and an origin
                // on the target node.
                nodes[links[i] - 1].Destinations.Add(new NodeSummary { Identity = nodes[links[i + 1] - 1].Identity });
                nodes[links[i + 1] - 1].Origins.Add(new NodeSummary { Identity = nodes[links[i] - 1].Identity });
                // The `|=` keeps the mark once set, so a node after the start stays marked even if
                // later links reach it from other nodes.
                nodes[links[i + 1] - 1].IsAfterStartNode |= nodes[links[i] - 1] is StartNode;
            }

            // Saved with Release set, so the process is written as released.
            new ProcessService().SaveProcess(session, process, new SaveProcessOptions { Release = true }, false);
        }

        /// <summary>A store of a new installation: its default category, to which (and to both processes) the designer has access.</summary>
        internal static JobLifecycleTests.Store EmptyStore()
        {
            // Only these tables are routed to the store; every other query goes to Answer.
            var store = new JobLifecycleTests.Store("BUSINESS_PROCESS", "BP_NODE", "ACTIVITY", "ACTIVITY_INFO", "DESTINATION", "DECISION", "ACCESS_TOKEN", "CATEGORY", "ACTIVITY_NEW_JOB");
            // The default category row that the processes are saved into.
            store["CATEGORY"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "CATEGORY_ID", BinaryConverter.ConvertStringToByte(DefaultCategory) }, { "NAME", "Default" } });
            foreach (string id in new[] { Flow, Branch })
            {
                // Grants the designer update access with full control at version 1.0 on each
                // process id, so reading either process as the designer is allowed.
                store["ACCESS_TOKEN"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "RESOURCE_ID", BinaryConverter.ConvertStringToByte(Designer) }, { "OWNER_ID", BinaryConverter.ConvertStringToByte(id) }, { "ACCESS_TYPE", (short)AccessType.Update }, { "PERMISSION_TYPE", (short)PermissionType.FullControl }, { "VERSION", 1.0m } });
            }

            return store;
        }

        /// <summary>Runs the action on 017's repositories over the store, with the core's server service at hand.</summary>
        private void Run(Action action)
        {
            // The listener opens before the database routing and is closed after it.
            using (ServerService())
            using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? this.store.Read(c) : Answer(c), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            {
                action();
            }
        }

        /// <summary>The core's server service, which a process's validation asks for the page renditions.</summary>
        internal static CoreServiceListener ServerService() => new CoreServiceListener().Host<IServerService>("ServerService").On("GetPageRenditions", a => new DalsaTix.Core.Model.Capture.PageRenditionCollection());

        /// <summary>The package (both processes), the database version, the server's settings and the designer's category access.</summary>
        internal static DataTable Answer(DbCommand command)
        {
            // Matches on the command's SQL with its parameters bound, as Store.Bound returns it.
            string sql = JobLifecycleTests.Store.Bound(command);
            // The package data lists both processes at version 1; it is serialized into the
            // package row below.
            var data = new SpaPackageData();
            data.Processes.Add(new ProcessIdentity { Id = Flow, Version = 1, Name = "Flow" });
            data.Processes.Add(new ProcessIdentity { Id = Branch, Version = 1, Name = "Branch" });
            // Queries are told apart by SQL text: a SPA_PACKAGE query that selects PACKAGE_DATA
            // gets the package "Pkg" at version 1.0, DB_VERSION gets one version row, and
            // CATEGORY_ACCESS gets the default category. A query mentioning RES_SKILL_LEVEL_USAGE
            // gets one 38-column row whose values are fixed by position, with the server settings
            // XML at index 34. Any other query gets an empty table.
            return sql.Contains("PACKAGE_DATA") && sql.Contains("FROM SPA_PACKAGE") ? RecordingDatabase.Row(1.0, "Pkg", "", "", new byte[16], "Packages", XmlConverter.ConvertToXml(data), BinaryConverter.ConvertStringToByte(SystemUser), DateTime.Now, BinaryConverter.ConvertStringToByte(PackageId), DBNull.Value, (short)0)
                : sql.Contains("FROM DB_VERSION") ? RecordingDatabase.Row("8.1.0.12")
                : sql.Contains("FROM CATEGORY_ACCESS") ? RecordingDatabase.Row(BinaryConverter.ConvertStringToByte(DefaultCategory))
                : sql.Contains("RES_SKILL_LEVEL_USAGE") ? RecordingDatabase.Row(Enumerable.Range(0, 38).Select(i => i == 5 ? DateTime.Now : i == 9 || i == 14 || i == 25 || i == 27 ? new byte[16] : i == 24 || i == 28 || i == 35 ? string.Empty
                    : i == 34 ? "<ServerSettingsServerEntity><ServerSettingsServerEntity><CaptureProfiles /></ServerSettingsServerEntity></ServerSettingsServerEntity>" : i > 35 ? DBNull.Value : (object)(short)0).ToArray())
                : new DataTable();
        }
    }
}
