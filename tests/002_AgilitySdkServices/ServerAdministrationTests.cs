/*
 * Drives the SDK's server, process and form services as a client would, against core services
 * hosted for each test over the in-memory table store that the AccessCheckTests instance owns.
 * Each test seeds rows with Add or AddServerData, then calls Run, which logs the administrator on
 * and passes the session to the test body while the core services are hosted. Assertions read
 * results back through the SDK or straight from the store's rows. Everything that needs a session
 * must happen inside Run, because the hosted services and the logon exist only for that call.
 */
using System;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Services;
using Tests.Common;
using Tests.CoreServices;
using Xunit;
using Sdk = Agility.Sdk.Model;

namespace Tests.AgilitySdkServices
{
    /// <summary>
    /// Server administration through the SDK's (002) server and process services as their clients call them, handing on to
    /// 007's at their address, on 025 and 017 over the recording database: the built-in administrator of
    /// <see cref="AccessCheckTests"/> (added through 007 and logged on through its UserService), whose store keeps the
    /// further tables named here as SQL Server keeps them.
    /// </summary>
    [Collection("Repositories")]
    public sealed class ServerAdministrationTests : IDisposable
    {
        /// <summary>
        /// Ids are 32-character hex strings, turned into bytes by BinaryConverter wherever they go
        /// into a row. This one is expected back as the lock owner and as the last-modified
        /// resource.
        /// </summary>
        private const string Administrator = "7DF43CCDF24611D2804B00104B71BD10";
        private const string DefaultCategory = "201F370CA5164F76ADDD8EEEFF666AF7";
        /// <summary>
        /// Owner id for server-level entities, variables and data models. AddServerData writes the
        /// same literal as SERVER_ID.
        /// </summary>
        private const string Server = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975";
        /// <summary>
        /// The names given are the further tables the store holds for this class. Add, Clear and
        /// every store[...] lookup below index this dictionary by these names.
        /// </summary>
        private readonly AccessCheckTests users = new AccessCheckTests("NAVIGATION", "CATEGORY", "UI_LOCALISATION", "TEXT_CODE", "SESSION_VARIABLE", "JOB_CREATION_SCHEDULE", "WORK_ALLOCATION_RULE", "SERVER_DATA", "BP_NODE", "ACTIVITY", "ACTIVITY_INFO", "DESTINATION", "VARIABLE", "DB_VERSION", "ENTITY", "WEBSERVICE", "DATA_MODEL", "LIVE_ACTIVITY", "EMBEDDED_PROCESS");
        /// <summary>
        /// A single SDK client serves every call in one test. xUnit builds a new instance for each
        /// test, so nothing carries over between tests.
        /// </summary>
        private readonly Agility.Sdk.Services.ServerService sdk = new Agility.Sdk.Services.ServerService();

        /// <summary>
        /// Passes disposal on to the AccessCheckTests instance, which owns the store and the rows
        /// each test added.
        /// </summary>
        public void Dispose() => this.users.Dispose();

        /// <summary>The lists that hand a search filter to 017 answer the administrator, who named no resource in them.</summary>
        [Fact]
        public void ListsWithASearchFilterAnswerTheAdministrator()
        {
            // Only the Id is set, so every filter below matches by category id alone.
            var category = new Sdk.Categories.CategoryIdentity { Id = DefaultCategory };
            // The navigation row's CATEGORY_ID equals the filter's id, so exactly one menu comes
            // back.
            this.Add("NAVIGATION", "NAV_ID", BinaryConverter.ConvertStringToByte("C1C2C3D4E5F60718293A4B5C6D7E8F90"), "NAME", "Main", "CATEGORY_ID", BinaryConverter.ConvertStringToByte(DefaultCategory));
            this.Add("SESSION_VARIABLE", "ID", "COMPANY", "DESCRIPTION", "Company", "DEFAULT_VALUE", "Acme", "UNIQUE_ID", BinaryConverter.ConvertStringToByte("D1C2C3D4E5F60718293A4B5C6D7E8F90"), "ISLOCALIZABLE", false, "CATEGORY_ID", BinaryConverter.ConvertStringToByte(DefaultCategory), "LAST_MODIFIED_DATE", DateTime.Now, "IS_SECURE", false);
            this.Run(session =>
            {
                // Assert.Single fails on zero rows or on more than one, so each of these lines
                // checks both the filter and the count.
                Assert.Equal("Main", Assert.Single(this.sdk.GetNavigationMenus(session, new Sdk.Forms.NavigationMenuFilter { CategoryIdentity = category })).Name);
                Assert.Equal("COMPANY", Assert.Single(this.sdk.GetSessionVariables(session, new Sdk.Variables.SessionVariableFilter { Category = category })).Identity.Name);
                // No rows were seeded for .NET references, web services, process templates or
                // sites, so these lists must come back empty rather than fail.
                Assert.Empty(this.sdk.GetDotNetReferences(session, new Sdk.References.DotNet.DotNetReferenceFilter { Category = category }));
                Assert.Empty(this.sdk.GetWebServiceReferences(session, new Sdk.References.WebServices.WebServiceReferenceFilter { CategoryIdentity = category }));
                Assert.Empty(new Agility.Sdk.Services.ProcessService().GetProcessTemplates(session, new Sdk.Processes.ProcessTemplateFilter { Category = category }));
                Assert.Empty(new Agility.Sdk.Services.FormService().GetSites(session, new Sdk.Forms.SiteFilter { Category = category }));
            });
        }

        /// <summary>A navigation menu is added, read back and renamed, and its node's string exported and imported back as a French translation, read back beside the base one.</summary>
        [Fact]
        public void ANavigationMenuIsAddedReadBackChangedAndItsStringsExportedAndImported()
        {
            // The menu is added without a category, so only this CATEGORY row exists for the add
            // to work with.
            this.Add("CATEGORY", "CATEGORY_ID", BinaryConverter.ConvertStringToByte(DefaultCategory), "NAME", "Default");
            this.Run(session =>
            {
                // A single tree node named Home is the one string the export below is expected to
                // carry.
                var menu = new Sdk.Navigation.NavigationMenu2 { Identity = new Sdk.Navigation.NavigationMenuIdentity { Name = "Main" } };
                menu.NavigationData.TreeNode.Add(new Sdk.Navigation.TreeNode2 { Id = "N1", Name = "Home" });
                // The identity returned by the add carries the Id that every later read, export
                // and translation lookup uses.
                Sdk.Navigation.NavigationMenuIdentity added = this.sdk.AddNavigationMenu2(session, menu);
                Sdk.Navigation.NavigationMenu2 read = this.sdk.GetNavigationMenu2(session, added);
                read.Identity.Name = "Start";
                // The second argument is passed as null.
                this.sdk.UpdateNavigationMenu2(session, read, null);
                Assert.Equal("Start", this.sdk.GetNavigationMenu2(session, added).Identity.Name);
                // The export asks for the menu's strings in the language "base" and is expected to
                // return one file whose XML holds the node's value.
                Sdk.Server.ExportedLocalisationStringsCollection exported = this.sdk.ExportLocalisationStrings(session, new Sdk.Server.LocalisationIdentityCollection { new Sdk.Server.LocalisationIdentity { Id = added.Id, Language = "base" } });
                Assert.Contains("<value>Home</value>", Assert.Single(exported).Xml);

                // The file is relabelled from _base. to _fr. and its value is replaced, so the
                // import sees a French translation of the same menu.
                exported[0].FileName = exported[0].FileName.Replace("_base.", "_fr.");
                exported[0].Xml = exported[0].Xml.Replace("<value>Home</value>", "<value>Accueil</value>");
                // A null result from the import counts as success here.
                Assert.Null(this.sdk.ImportLocalisationStrings(session, exported));
                // Importing strings must leave the menu's own name, changed earlier to Start, as
                // it was.
                Assert.Equal("Start", this.sdk.GetNavigationMenu2(session, added).Identity.Name);
                // Ordering by language puts "base" before "fr", which gives the expected "base
                // Home, fr Accueil". Each language must hold exactly one string.
                Assert.Equal("base Home, fr Accueil", string.Join(", ", this.sdk.GetLocalisationStrings(session, new Sdk.Server.LocalisationIdentity { Id = added.Id }).OrderBy(l => l.Language).Select(l => l.Language + " " + Assert.Single(l.LocalisedStrings).Value)));
            });
        }

        /// <summary>A text code just added is read back by its id.</summary>
        [Fact]
        public void ATextCodeIsReadBackByItsId()
        {
            this.Run(session =>
            {
                // The return value of the add is not read, so the stored row supplies the id.
                this.sdk.AddTextCode(session, new Sdk.Server.TextCodes.TextCode { ID = "E100", Name = "Late", Description = "Paid late" });

                // Reads the single TEXT_CODE row's UNIQUE_ID bytes back into the hex string that
                // GetTextCode takes.
                string id = BinaryConverter.ConvertByteToString((byte[])Assert.Single(this.users.store["TEXT_CODE"])["UNIQUE_ID"]);
                Assert.Equal("Late", this.sdk.GetTextCode(session, id).Name);
            });
        }

        /// <summary>A text code updated through the SDK with overwrite asks the core to overwrite it.</summary>
        [Fact]
        public void ATextCodeUpdatedWithOverwriteIsOverwritten()
        {
            // Hosting the interface without an implementation lets the listener record the calls
            // that reach it, and CallsOf returns their argument arrays.
            using (var core = new CoreServiceListener().Host<IServerService>("ServerService"))
            {
                // Runs outside Run, so there is no logon. The first argument is passed to the core
                // as the session.
                this.sdk.UpdateTextCode("0F990EDB3DFB4DA61846ACE75EA20F85", new Sdk.Server.TextCodes.TextCode { ID = "E100", Name = "Late" }, true);

                // Argument index 2 of the recorded core call is the overwrite flag, which must
                // arrive as true.
                Assert.True((bool)Assert.Single(core.CallsOf("UpdateTextCode"))[2]);
            }
        }

        /// <summary>A separation and a barcode profile added through the SDK are saved with the server's settings in the caller's name, read back, changed and deleted, and PDF, conversion and scan VRS profiles saved through the server settings read back beside them.</summary>
        [Fact]
        public void ASeparationProfileIsAddedAndReadBack()
        {
            // Server settings are read from and written to the SERVER_DATA row, so the row must
            // exist before GetServerSettings is called.
            this.AddServerData();
            this.Run(session =>
            {
                this.sdk.AddSeparationProfile(session, new Sdk.Capture.Separation.SeparationProfile { Identity = new Sdk.Capture.Separation.SeparationProfileIdentity { Name = "Patch code" } });
                // The settings are read, changed and written back whole, so the three profile
                // collections set below replace whatever the row held.
                Sdk.Server.ServerSettings settings = this.sdk.GetServerSettings(session);
                // The enum value is cast to short because the SDK profile holds the PDF version as
                // a short. The paper size below is cast the same way.
                settings.ServerEntity.CaptureProfiles.PdfGenerationProfiles = new Sdk.Capture.PdfGeneration.PdfGenerationProfileCollection { new Sdk.Capture.PdfGeneration.PdfGenerationProfile { Identity = new Sdk.Capture.PdfGeneration.PdfGenerationProfileIdentity { Id = "A1B2C3D4E5F60718293A4B5C6D7E8F90", Name = "Searchable" }, PdfVersion = (short)DalsaTix.Core.Model.Enumerations.CapturePdfVersion.Auto } };
                settings.ServerEntity.CaptureProfiles.DocConversionProfiles = new Sdk.Capture.Import.DocConversionProfileCollection { new Sdk.Capture.Import.DocumentConversionProfile { Identity = new Sdk.Capture.Import.DocumentConversionProfileIdentity { Id = "C1B2C3D4E5F60718293A4B5C6D7E8F90", Name = "To TIFF" } } };
                settings.ServerEntity.CaptureProfiles.ScanVrsProfiles = new Sdk.Capture.Scanning.ScanVrsProfileCollection { new Sdk.Capture.Scanning.ScanVrsProfile { Identity = new Sdk.Capture.Scanning.ScanVrsProfileIdentity { Id = "D1B2C3D4E5F60718293A4B5C6D7E8F90", Name = "Colour" }, PaperSize = (short)DalsaTix.Core.Model.Enumerations.CapturePaperSize.Inches85X11 } };
                this.sdk.UpdateServerSettings(session, settings);
                // The same object is added and then renamed, so the update sends the identity the
                // add used, with the new name.
                var codes = new Sdk.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile { Identity = new Sdk.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity { Id = "B1B2C3D4E5F60718293A4B5C6D7E8F90", Name = "Codes" } };
                this.sdk.AddBarcodePatchcodeProfile(session, codes);
                codes.Identity.Name = "Patch codes";
                this.sdk.UpdateBarcodePatchcodeProfile(session, codes);

                // A separation profile added with only a name must come back as the single profile
                // listed.
                Sdk.Capture.Separation.SeparationProfileIdentity separation = Assert.Single(this.sdk.GetSeparationProfiles(session));
                Assert.Equal("Patch code", separation.Name);
                separation.Name = "Patch sheet";
                // The update is sent with the identity just read, so it changes that stored
                // profile instead of adding a second one.
                this.sdk.UpdateSeparationProfile(session, new Sdk.Capture.Separation.SeparationProfile { Identity = separation });
                Assert.Equal("Patch sheet", Assert.Single(this.sdk.GetSeparationProfiles(session)).Name);
                Assert.Equal("Patch codes", Assert.Single(this.sdk.GetBarcodePatchcodeProfileSummaries(session)).Identity.Name);
                // The PDF profile is read back through the settings, while the conversion and scan
                // profiles are read through their own list calls.
                Assert.Equal("Searchable", Assert.Single(this.sdk.GetServerSettings(session).ServerEntity.CaptureProfiles.PdfGenerationProfiles).Identity.Name);
                Assert.Equal("To TIFF", Assert.Single(this.sdk.GetDocConversionProfiles(session)).Name);
                Assert.Equal("Colour", Assert.Single(this.sdk.GetScanVrsProfiles(session)).Name);
                // Deletes go through the identities read or built above, and each list must then
                // be empty.
                this.sdk.DeleteBarcodePatchcodeProfile(session, codes.Identity);
                Assert.Empty(this.sdk.GetBarcodePatchcodeProfileSummaries(session));
                this.sdk.DeleteSeparationProfile(session, separation);
                Assert.Empty(this.sdk.GetSeparationProfiles(session));
            });

            // Reads the single SERVER_DATA row after Run returns and expects its LAST_MODIFIED_BY
            // to hold the administrator's id.
            Assert.Equal(Administrator, BinaryConverter.ConvertByteToString((byte[])Assert.Single(this.users.store["SERVER_DATA"])["LAST_MODIFIED_BY"]));
        }

        /// <summary>A job schedule locked by the administrator reads as locked by him, and is unlocked.</summary>
        [Fact]
        public void AJobScheduleIsLockedAndUnlocked()
        {
            var schedule = new Sdk.JobSchedulers.JobScheduleIdentity { ScheduleId = "E1C2C3D4E5F60718293A4B5C6D7E8F90" };
            // The row starts with LOCKED_BY set to DBNull, so the schedule begins unlocked.
            this.Add("JOB_CREATION_SCHEDULE", "UNIQUE_ID", BinaryConverter.ConvertStringToByte(schedule.ScheduleId), "SCHEDULE_ID", 1, "SCHEDULE_NAME", "Nightly", "LOCKED_BY", DBNull.Value);
            this.Run(session =>
            {
                this.sdk.LockJobSchedule(session, schedule);
                // IsJobScheduleLocked returns the locking resource, or null when unlocked, so ?.Id
                // gives null in the unlocked case and the administrator's id here.
                Assert.Equal(Administrator, this.sdk.IsJobScheduleLocked(session, schedule)?.Id);

                // The third argument is passed as false.
                this.sdk.UnlockJobSchedule(session, schedule, false);
                Assert.Null(this.sdk.IsJobScheduleLocked(session, schedule));
            });
        }

        /// <summary>A category's work allocation rules are listed, exported, deleted and imported back from their export.</summary>
        [Fact]
        public void WorkAllocationRulesAreListedExportedDeletedAndImportedBack()
        {
            // RULE_DATA holds the XML of an empty rule data collection. LAST_MODIFIED_RESOURCE
            // points at the administrator, whose name the summary must resolve.
            this.Add("WORK_ALLOCATION_RULE", "RULE_ID", BinaryConverter.ConvertStringToByte("F1C2C3D4E5F60718293A4B5C6D7E8F90"), "RULE_NAME", "Round robin", "CATEGORY_ID", BinaryConverter.ConvertStringToByte(DefaultCategory), "RULE_DESCRIPTION", "Each in turn", "RULE_DATA", DalsaTix.Common.Xml.XmlConverter.ConvertToXml(new DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleDataCollection()), "LAST_MODIFIED_DATE", new DateTime(2031, 1, 2), "LAST_MODIFIED_RESOURCE", BinaryConverter.ConvertStringToByte(Administrator));
            this.Run(session =>
            {
                Sdk.WorkAllocation.WorkAllocationRuleSummary rule = Assert.Single(this.sdk.GetWorkAllocationRules(session, new Sdk.WorkAllocation.WorkAllocationRuleFilter { CategoryIdentity = new Sdk.Categories.CategoryIdentity { Id = DefaultCategory } }));
                // Joins the rule name and the resolved resource name, for example "Round robin"
                // and "administrator", into one string so that both are checked at once.
                Assert.Equal("Round robin administrator", rule.Identity.Name + " " + rule.LastModifiedResource.Name);
                // The export is taken before the delete, and it is the only copy of the rule left
                // to import from.
                var exported = this.sdk.ExportWorkAllocationRules(session, new Sdk.WorkAllocation.WorkAllocationRuleIdentityCollection { rule.Identity });
                this.sdk.DeleteWorkAllocationRule(session, rule.Identity);
                // The delete has to remove the row from the store itself, not only hide it from
                // the list.
                Assert.Empty(this.users.store["WORK_ALLOCATION_RULE"]);

                // A null result from the import counts as success. The final check runs after Run,
                // against the stored row.
                Assert.Null(this.sdk.ImportWorkAllocationRules(session, exported, false));
            });

            // `is var r` binds the single remaining row, which then gives its RULE_ID as hex and
            // its RULE_NAME. The re-imported rule must keep its original id.
            Assert.Equal("F1C2C3D4E5F60718293A4B5C6D7E8F90 Round robin", Assert.Single(this.users.store["WORK_ALLOCATION_RULE"]) is var r ? BinaryConverter.ConvertByteToString((byte[])r["RULE_ID"]) + " " + r["RULE_NAME"] : null);
        }

        /// <summary>A condition on a variable given is valid, one on a variable not given is refused.</summary>
        [Fact]
        public void AConditionOnAGivenVariableIsCheckedWithIt()
        {
            // Only AMOUNT is supplied, with the value 1500.
            var variables = new Sdk.Variables.InputVariableCollection { new Sdk.Variables.InputVariable("AMOUNT", 1500) };
            this.Run(session =>
            {
                // Variables in condition text are written between ¬ marks. With AMOUNT at 1500, ">
                // 1000" must parse as valid, and ErrorMessage is shown if it does not.
                Sdk.Variables.ConditionValidationResult valid = this.sdk.ValidateConditionText(session, "¬AMOUNT¬ > 1000", variables);
                Assert.True(valid.IsValid, valid.ErrorMessage);
                // LIMIT is not among the supplied variables, so this condition must be reported
                // invalid.
                Assert.False(this.sdk.ValidateConditionText(session, "¬AMOUNT¬ > ¬LIMIT¬", variables).IsValid);
            });
        }

        /// <summary>A package of a released process with a variable, exported through the SDK, is imported through ImportPackage2 and ImportPackage3 with its nodes and variable, each into a store without it.</summary>
        [Fact]
        public void APackageOfAReleasedProcessImportsItWithItsNodesAndVariables()
        {
            const string Flow = "3C2D1E0F9A8B47C6B5D4E3F2A1B0C902";
            // The tables compared before and after each import. BUSINESS_PROCESS is read from the
            // store by name together with the others.
            string[] tables = { "BUSINESS_PROCESS", "BP_NODE", "ACTIVITY", "ACTIVITY_INFO", "DESTINATION", "VARIABLE" };
            this.Add("CATEGORY", "CATEGORY_ID", BinaryConverter.ConvertStringToByte(DefaultCategory), "NAME", "Default");
            // A DB_VERSION row is seeded before the export and import calls.
            this.Add("DB_VERSION", "VERSION", "8.1.0.12");
            this.AddServerData();
            // Summarises each table as "TABLE: values". Each row shows its PROCESS_NAME if it has
            // one, else VAR_ID, else NODE_ID, else the word "row", so tables of different shapes
            // fit in one string.
            Func<string> written = () => string.Join(", ", tables.Select(t => t + ": " + string.Join(" ", this.users.store[t].Select(r => r.TryGetValue("PROCESS_NAME", out object name) ? name : r.TryGetValue("VAR_ID", out object variable) ? variable : r.TryGetValue("NODE_ID", out object node) ? node : "row"))));
            var imported = new System.Collections.Generic.List<string>();
            this.Run(session =>
            {
                // Builds a map with a start point, an ordinary activity and an end point, then
                // adds a string variable to it before release.
                var process = PackageExportImportTests.Map(Flow, "Flow", DalsaTix.Core.Model.Enumerations.NodeType.StartPoint, DalsaTix.Core.Model.Enumerations.NodeType.OrdinaryActivity, DalsaTix.Core.Model.Enumerations.NodeType.EndPoint);
                process.Variables.Add(new DalsaTix.Core.Model.Variables.Variable { Identity = new DalsaTix.Core.Model.Variables.VariableIdentity { Id = "CUSTOMER" }, VariableType = DalsaTix.Core.Model.Enumerations.VariableType.String, Value = "Acme" });
                PackageExportImportTests.Release(session, process, 1, 2, 2, 3);
                // The snapshot taken right after release is the baseline that every import must
                // reproduce.
                imported.Add(written());
                // Exports version 1 of the released process with default process export options.
                byte[] package = this.sdk.ExportPackage(session, new Sdk.Package.PackageExportOptions { ProcessExportOption = new Sdk.Processes.ProcessExportOptions(), Processes = new Sdk.Processes.ProcessIdentityCollection { new Sdk.Processes.ProcessIdentity { Id = Flow, Version = 1 } } });
                // Both import entry points run against the same package bytes, one after the
                // other.
                foreach (Func<Sdk.Package.ImportPackageResult> import in new Func<Sdk.Package.ImportPackageResult>[] { () => this.sdk.ImportPackage2(session, package, new Sdk.Package.PackageImportOptions2()), () => this.sdk.ImportPackage3(session, package, new Sdk.Package.PackageImportOptions3(), (short)DalsaTix.Core.Model.Enumerations.PackageImportType.Process) })
                {
                    // Each import starts from empty tables, so its rows are counted alone and the
                    // second import does not find the first one's process already present.
                    Array.ForEach(tables, t => this.users.store[t].Clear());
                    // The result must hold exactly one process entry, named Flow, with no errors.
                    // The assertion message lists the name and any failure reasons.
                    Sdk.Processes.ProcessImportError result = Assert.Single(import().ProcessImportErrors);
                    Assert.True(result.ProcessIdentity.Name == "Flow" && result.Errors.Count == 0, result.ProcessIdentity.Name + string.Join(" ", result.Errors.Select(e => e.FailedReason)));
                    imported.Add(written());
                }
            });

            // The baseline expects the process row, node ids 2 and 3, one activity, activity info
            // and destination row for node 2, and the CUSTOMER variable.
            Assert.Equal("BUSINESS_PROCESS: Flow, BP_NODE: 2 3, ACTIVITY: 2, ACTIVITY_INFO: 2, DESTINATION: 2, VARIABLE: CUSTOMER", imported[0]);
            // Both imports must write the same rows the release wrote.
            Assert.Equal(new[] { imported[0], imported[0] }, imported.Skip(1));
        }

        /// <summary>A package of "Parent" and "Parent2" (each start, embedded process node on "Child" v1, activity, end), all released, exported with and without "Child" (the SDK's default, all fragments) and imported through ImportPackage2 and ImportPackage3 into a store without them, writes each process's rows once.</summary>
        [Fact]
        public void APackageOfAMapWithASubProcessIsExportedWithAndWithoutItAndImportsEachProcessOnce()
        {
            // The three ids differ only in their last character (3, 4 and 5), which written and
            // ran use as short labels.
            const string Parent = "3C2D1E0F9A8B47C6B5D4E3F2A1B0C903", Child = "3C2D1E0F9A8B47C6B5D4E3F2A1B0C904", Parent2 = "3C2D1E0F9A8B47C6B5D4E3F2A1B0C905";
            string[] tables = { "BUSINESS_PROCESS", "BP_NODE", "ACTIVITY", "DESTINATION" };
            this.Add("CATEGORY", "CATEGORY_ID", BinaryConverter.ConvertStringToByte(DefaultCategory), "NAME", "Default");
            this.Add("DB_VERSION", "VERSION", "8.1.0.12");
            this.AddServerData();
            // Labels each row by the last character of its PROCESS_ID, plus "." and NODE_ID when
            // there is one, and sorts the labels. A BP_NODE row of node 2 in Parent, for example,
            // becomes "3.2".
            Func<string> written = () => string.Join(", ", tables.Select(t => t + ": " + string.Join(" ", this.users.store[t].Select(r => BinaryConverter.ConvertByteToString((byte[])r["PROCESS_ID"]).Substring(31) + (r.TryGetValue("NODE_ID", out object node) ? "." + node : string.Empty)).OrderBy(n => n))));
            var imported = new System.Collections.Generic.List<string>();
            // Collects the live activities of the jobs created after each import.
            var ran = new System.Collections.Generic.List<string>();
            this.Run(session =>
            {
                // Child is a start, activity, end map, and its activity node at index 1 gets
                // priority 1 before release.
                var child = PackageExportImportTests.Map(Child, "Child", DalsaTix.Core.Model.Enumerations.NodeType.StartPoint, DalsaTix.Core.Model.Enumerations.NodeType.OrdinaryActivity, DalsaTix.Core.Model.Enumerations.NodeType.EndPoint);
                ((DalsaTix.Core.Model.Nodes.ActivityNode)child.Nodes[1]).Priority = 1;
                PackageExportImportTests.Release(session, child, 1, 2, 2, 3);
                // Both parents are released after Child, since their embedded process node refers
                // to Child version 1.
                foreach (string id in new[] { Parent, Parent2 })
                {
                    // Each parent has a start point, an embedded process node at index 1 that is
                    // pointed at Child version 1, an ordinary activity and an end point.
                    var parent = PackageExportImportTests.Map(id, id == Parent ? "Parent" : "Parent2", DalsaTix.Core.Model.Enumerations.NodeType.StartPoint, DalsaTix.Core.Model.Enumerations.NodeType.EmbeddedProcess, DalsaTix.Core.Model.Enumerations.NodeType.OrdinaryActivity, DalsaTix.Core.Model.Enumerations.NodeType.EndPoint);
                    ((DalsaTix.Core.Model.Nodes.EmbeddedProcessNode)parent.Nodes[1]).ProcessIdentity = new DalsaTix.Core.Model.Processes.ProcessIdentity { Id = Child, Name = "Child", Version = 1 };
                    PackageExportImportTests.Release(session, parent, 1, 2, 2, 3, 3, 4);
                }

                imported.Add(written());
                // The first export names only the parents and the second names Child as well. With
                // two import calls each, this makes four imports in all.
                foreach (string[] processes in new[] { new[] { Parent, Parent2 }, new[] { Child, Parent, Parent2 } })
                {
                    var identities = new Sdk.Processes.ProcessIdentityCollection();
                    Array.ForEach(processes, p => identities.Add(new Sdk.Processes.ProcessIdentity { Id = p, Version = 1 }));
                    byte[] package = this.sdk.ExportPackage(session, new Sdk.Package.PackageExportOptions { ProcessExportOption = new Sdk.Processes.ProcessExportOptions(), Processes = identities });
                    foreach (Func<Sdk.Package.ImportPackageResult> import in new Func<Sdk.Package.ImportPackageResult>[] { () => this.sdk.ImportPackage2(session, package, new Sdk.Package.PackageImportOptions2()), () => this.sdk.ImportPackage3(session, package, new Sdk.Package.PackageImportOptions3(), (short)DalsaTix.Core.Model.Enumerations.PackageImportType.Process) })
                    {
                        // LIVE_ACTIVITY is cleared as well, so ran records only the jobs created
                        // after this import.
                        Array.ForEach(tables.Append("LIVE_ACTIVITY").ToArray(), t => this.users.store[t].Clear());
                        Sdk.Package.ImportPackageResult result = import();
                        // Any process entry may be listed, but none may carry errors. The message
                        // gathers every failure reason.
                        Assert.True(result.ProcessImportErrors.All(e => e.Errors.Count == 0), string.Join(" ", result.ProcessImportErrors.SelectMany(e => e.Errors).Select(e => e.FailedReason)));
                        imported.Add(written());
                        // Creates a job on version 1 of each parent, through the core job service
                        // and the same session.
                        Array.ForEach(new[] { Parent, Parent2 }, p => new JobService().CreateJob(session, new DalsaTix.Core.Model.Processes.ProcessIdentity { Id = p, Version = 1 }, new DalsaTix.Core.Model.Processes.ProcessInitialization(), DalsaTix.Core.Model.Enumerations.DataFormat.Default));
                        // Records each live activity as the process label, the process name and
                        // the node id.
                        ran.Add(string.Join(", ", this.users.store["LIVE_ACTIVITY"].Select(a => BinaryConverter.ConvertByteToString((byte[])a["DATA_PROCESS_ID"]).Substring(31) + " " + a["PROCESS_NAME"] + "." + a["NODE_ID"])));
                    }
                }
            });

            // The baseline expects each of the three processes once. BP_NODE lists nodes 2 to 4
            // for each parent and 2 and 3 for Child.
            Assert.Equal("BUSINESS_PROCESS: 3 4 5, BP_NODE: 3.2 3.3 3.4 4.2 4.3 5.2 5.3 5.4, ACTIVITY: 3.3 4.2 5.3, DESTINATION: 3.2 3.3 4.2 5.2 5.3", imported[0]);
            // All four imports must write exactly the baseline rows, with each process once.
            Assert.Equal(Enumerable.Repeat(imported[0], 4), imported.Skip(1));
            // After every import, the jobs on Parent (3) and Parent2 (5) each list a live activity
            // on Child's node 2.
            Assert.Equal(Enumerable.Repeat("3 Child.2, 5 Child.2", 4), ran);
        }

        /// <summary>The server's groups are listed for a category given by name and for one given by neither name nor id: its stored group, and its ungrouped variables' group under the default category.</summary>
        [Fact]
        public void ServerGroupsAreListedForACategoryGivenByNameOrWithoutAnId()
        {
            this.Add("CATEGORY", "CATEGORY_ID", BinaryConverter.ConvertStringToByte(DefaultCategory), "NAME", "Default");
            // The entity row is owned by the server id and filed under the default category.
            this.Add("ENTITY", "ENTITY_ID", BinaryConverter.ConvertStringToByte("E3C2C3D4E5F60718293A4B5C6D7E8F90"), "NAME", "Customer", "DESCRIPTION", "Who orders", "CATEGORY_ID", BinaryConverter.ConvertStringToByte(DefaultCategory), "OWNER_ID", BinaryConverter.ConvertStringToByte(Server), "VERSION", 0m);
            this.Run(session =>
            {
                // The category is given first by name only, then as an empty identity with neither
                // name nor id.
                foreach (var category in new[] { new DalsaTix.Core.Model.Categories.CategoryIdentity { Name = "Default" }, new DalsaTix.Core.Model.Categories.CategoryIdentity() })
                {
                    var server = new DalsaTix.Core.Model.Server.ServerIdentity { Id = Server, CategoryIdentity = category };
                    // `??` binds looser than `+`, so a group with a name shows only that name, and
                    // an unnamed one shows its id, a space and its category id. Both category
                    // forms must give the same two groups.
                    Assert.Equal("Customer, 4FEE4E069417475DAC5D2C2E5C95CA49 " + DefaultCategory, string.Join(", ", new ServerService().GetServerEntities(session, server).Select(g => g.Identity.Name ?? g.Identity.Id + " " + g.Category.Id)));
                }
            });
        }

        /// <summary>A stored web service is found by its name and its category, and not under another category.</summary>
        [Fact]
        public void AStoredWebServiceIsFoundByItsNameAndCategory()
        {
            const string Quotes = "E4C2C3D4E5F60718293A4B5C6D7E8F90";
            // The web service row is filed under the default category.
            this.Add("WEBSERVICE", "WEBSERVICE_ID", BinaryConverter.ConvertStringToByte(Quotes), "NAME", "Quotes", "URL", "http://quotes.example/quotes.asmx", "LATEST_PROXY_DLL", "Quotes.dll", "CATEGORY_ID", BinaryConverter.ConvertStringToByte(DefaultCategory));
            this.Run(session =>
            {
                DalsaTix.Core.Model.References.WebServices.WebService found = new ServerService().GetWebServiceDetailsUsingNameAndCategory(session, "Quotes", DefaultCategory);
                // With ?. a missing result gives " ", so the comparison fails and shows what was
                // found.
                Assert.Equal(Quotes + " Quotes.dll", found?.WebServiceIdentity.Id + " " + found?.ProxyDllName);
                // The same name under a category id that has no web services must give null.
                Assert.Null(new ServerService().GetWebServiceDetailsUsingNameAndCategory(session, "Quotes", "E5C2C3D4E5F60718293A4B5C6D7E8F90"));
            });
        }

        /// <summary>Two new server variables are saved beside a changed one, and each is read back with its value.</summary>
        [Fact]
        public void TwoNewServerVariablesAreSavedBesideAChangedOneAndReadBack()
        {
            // SV_RATE is stored with the value 7 before the save.
            this.Add("VARIABLE", "VAR_ID", "SV_RATE", "OWNER_ID", BinaryConverter.ConvertStringToByte(Server), "VERSION", 0m, "VAR_TYPE", (short)DalsaTix.Core.Model.Enumerations.VariableType.String, "VAR_VALUE", "7", "IS_SECURE", false, "DISPLAY_NAME", "SV_RATE", "CATEGORY_ID", BinaryConverter.ConvertStringToByte(DefaultCategory));
            // Builds a changed variable owned by the server in the default category, with
            // ValueChanged set to true and an empty grouping.
            Func<string, string, DalsaTix.Core.Model.Variables.VariableSummary> variable = (id, value) => new DalsaTix.Core.Model.Variables.VariableSummary { Identity = new DalsaTix.Core.Model.Variables.VariableIdentity { Id = id, DisplayName = id, OwnerId = Server }, VariableType = DalsaTix.Core.Model.Enumerations.VariableType.String, SimpleVariableType = DalsaTix.Core.Model.Enumerations.SimpleVariableType.String, Value = value, ValueChanged = true, Category = new DalsaTix.Core.Model.Categories.CategoryIdentity { Id = DefaultCategory }, Grouping = new DalsaTix.Core.Model.Groupings.Grouping() };
            this.Run(session =>
            {
                var service = new ServerService();
                // One save carries SV_RATE, now 8, together with the new SV_TAX and SV_MAX.
                service.SaveServerVariables(session, new DalsaTix.Core.Model.Variables.VariableSummaryCollection { variable("SV_RATE", "8"), variable("SV_TAX", "20"), variable("SV_MAX", "100") });
                // Each value is read back one variable at a time, in the order the save listed
                // them.
                Assert.Equal("SV_RATE 8, SV_TAX 20, SV_MAX 100", string.Join(", ", new[] { "SV_RATE", "SV_TAX", "SV_MAX" }.Select(id => id + " " + service.GetServerVariableValue(session, id).Value)));
            });
        }

        /// <summary>A map's data models (the Claim map's own, no form) are read beside the server's, not another map's.</summary>
        [Fact]
        public void AMapsDataModelsAreReadBesideTheServers()
        {
            // Policy is owned by the server id and Invoice by another owner id.
            foreach (var model in new[] { Tuple.Create("Policy", Server), Tuple.Create("Invoice", "E6C2C3D4E5F60718293A4B5C6D7E8F90") })
            {
                // The unique id is the first 31 characters of the owner id followed by the name's
                // length, which ends "6" for Policy and "7" for Invoice, so the two rows get
                // different ids.
                this.Add("DATA_MODEL", "UNIQUE_ID", BinaryConverter.ConvertStringToByte(model.Item2.Substring(0, 31) + model.Item1.Length), "VERSION", 1.0m, "CATEGORY_ID", BinaryConverter.ConvertStringToByte(DefaultCategory), "NAME", model.Item1, "LAST_MODIFIED_DATE", new DateTime(2031, 1, 2), "LAST_MODIFIED_RESOURCE_ID", BinaryConverter.ConvertStringToByte(Administrator), "LOCKED_BY", DBNull.Value, "DESCRIPTION", model.Item1,
                    "CONVERT(NVARCHAR(MAX), DATA_XML, 1)", DalsaTix.Common.Xml.XmlConverter.ConvertToXml(new DalsaTix.Core.Model.Server.DataModelData()), "OWNER_ID", BinaryConverter.ConvertStringToByte(model.Item2), "STATUS", (short)0);
            }

            // The Claim process is built in memory, not stored, and carries one local data model
            // named Claimant.
            var claim = new DalsaTix.Core.Model.Processes.Process(new DalsaTix.Core.Model.Processes.ProcessIdentity { Id = "E7C2C3D4E5F60718293A4B5C6D7E8F90", Name = "Claim", Version = 1 });
            claim.Data.ProcessDataModels = new DalsaTix.Core.Model.Server.DataModelCollection { new DalsaTix.Core.Model.Server.DataModel { Identity = new DalsaTix.Core.Model.Server.DataModelIdentity { Name = "Claimant" } } };
            // The second argument is null. The expected names are the map's own Claimant and then
            // the server-owned Policy, while Invoice, owned elsewhere, must not appear.
            this.Run(session => Assert.Equal("Claimant, Policy", string.Join(", ", new ClientService().GetLocalAndServerDataModels(claim, null).Select(m => m.Identity.Name))));
        }

        /// <summary>The administrator logged on, the calls at the core's address answered by 007's server, process, asset, form and category services.</summary>
        private void Run(Action<string> action)
        {
            // The action runs inside AccessCheckTests.Run, which supplies the repositories around
            // the store.
            this.users.Run(() =>
            {
                // Users are added before the logon, since LogOn needs the administrator's account.
                this.users.AddUsers();
                string session = this.users.LogOn("administrator");
                // Hosts the core server, process, asset, form, category and job services at the
                // core's address. The using block keeps them hosted only while the action runs.
                using (new CoreServiceListener().Host<IServerService>("ServerService", new ServerService()).Host<IProcessService>("ProcessService", new ProcessService()).Host<IAssetService>("AssetService", new AssetService()).Host<IFormService>("FormService", new FormService()).Host<ICategoryService>("CategoryService", new CategoryService()).Host<IJobService>("JobService", new JobService()))
                {
                    // The session id from the logon is the only thing handed to each test body.
                    action(session);
                }
            });
        }

        /// <summary>The server's SERVER_DATA row, as the server is installed with it.</summary>
        private void AddServerData()
        {
            // The same literal as Server, so the server row's SERVER_ID matches the owner id used
            // elsewhere.
            byte[] server = BinaryConverter.ConvertStringToByte("4B2D1C0E9F8A47B6A5C4D3E2F1A0B975");
            // SYSTEM_SESSION_ID is the same literal passed as the session in the text code
            // overwrite test. LAST_MODIFIED_BY starts as the administrator.
            this.Add("SERVER_DATA", "RES_SKILL_LEVEL_USAGE", (short)0, "DATABASE_RETRY_COUNT", (short)3, "JOB_THREADPOOL_SIZE", (short)1, "PROC_ACTS_THRDPOOL_SIZE", (short)1, "PUSH_ACTS_THRDPOOL_SIZE", (short)1, "LAST_MODIFIED_DATE", new DateTime(2031, 1, 2), "ARCHIVE_FINISHED_JOBS", false, "APPLY_REPORT_DATA_ACL", (short)0, "REPORT_AUDIT_LOG_FLAG", false, "SERVER_ID", server,
                "WORK_ALLOCATION_PROTOCOL", (short)0, "ALLOCATION_ALGORITHM", (short)0, "RES_IDLE_TIME", 0, "RES_IDLE_PERIOD", 0, "BAM_SYSTEM_SESSION_ID", new byte[16], "AUTO_ACTIVITY_RETRY_COUNT", (short)0, "DOWNLOAD_INTERVAL_IN_MINUTES", (short)0, "AUTO_UPDATE_INTERVAL", (short)0, "SESSION_TIMEOUT_INTERVAL", (short)0, "PUSH_FLAG", false, "PUSH_ASSIGN_FLAG", false,
                "REQUIRED_RESOURCES_FLAG", false, "AUDIT_LOG_FLAG", false, "USE_BUSINESS_CALENDAR", false, "PASSWORD_ENC_VAL_PROGID", string.Empty, "SYSTEM_SESSION_ID", BinaryConverter.ConvertStringToByte("0F990EDB3DFB4DA61846ACE75EA20F85"), "MAX_ACTIVITY_ROWS_TO_RETRIEVE", (short)100, "LAST_MODIFIED_BY", BinaryConverter.ConvertStringToByte(Administrator),
                "DEFAULT_SCRIPT_ENGINE_NAME", string.Empty, "USE_DEFAULT_PRELOAD_SCRIPT", false, "REPORT_DATA_ACL_SUBORDINATE", (short)0, "PI_JOB_CATEGORY_USAGE", (short)0, "JOB_ACCESS_FLAG", false, "MULTIPLE_LOGON", false, "SERVER_SETTINGS", "<ServerSettingsServerEntity><ServerSettingsServerEntity/></ServerSettingsServerEntity>", "SERVER_NAME", "Server", "CEBPM_SETTINGS", DBNull.Value, "USE_FEDERATED_AUTHENTICATION", false, "MONITOR_PRIORITY_TIMEFRAME", (short)0, "MONITOR_LAST_RUN_TIME", new DateTime(2031, 1, 2), "DUEDATE_INTERVAL_IN_HOURS", (short)0, "MAX_DUEDATE_INTERVAL_IN_HOURS", (short)0);
        }

        /// <summary>
        /// Columns are given as alternating name and value, for example ("NAME", "Main") making one
        /// entry.
        /// </summary>
        private void Add(string table, params object[] columns)
        {
            // Integer division drops a trailing unpaired value. Keys ignore case, and a repeated
            // column name makes ToDictionary throw.
            this.users.store[table].Add(Enumerable.Range(0, columns.Length / 2).ToDictionary(i => (string)columns[2 * i], i => columns[2 * i + 1], StringComparer.OrdinalIgnoreCase));
        }
    }
}
