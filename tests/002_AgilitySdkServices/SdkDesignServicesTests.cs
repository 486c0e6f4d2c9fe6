/*
 * Drives the SDK's design-time services end to end over the recording database: assets, historical
 * workloads, deployment servers, queries, loops, process notes, AI providers, document sets,
 * packages, document templates and skins. Each test seeds rows into the store of an
 * AccessCheckTests instance and does its work inside users.Run, where it adds the users and logs
 * one on. Most tests then host a core service on a CoreServiceListener for the length of a using
 * block, and an SDK client service calls it there. The constructor's Answers hook supplies the
 * server settings; tests that need further answers keep the previous hook and fall back to it.
 * Pkg17 builds the package, users and ACLs that the package tests share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Services;
using Tests.Common;
using Tests.CoreServices;
using Xunit;
using Sdk = Agility.Sdk.Model;

namespace Tests.AgilitySdkServices
{
    /// <summary>
    /// Assets, historical workloads, deployment servers, shared queries, loops, process notes, AI providers, document sets and packages
    /// through the SDK's (002) services as their clients call them, handing on to 007's at their address, on 025 and 017 over
    /// the recording database: the users of <see cref="AccessCheckTests"/> (Ann, Bob and the built-in administrator, logged on
    /// through 007's UserService), whose store keeps the further tables named here as SQL Server keeps them.
    /// </summary>
    [Collection("Repositories")]
    public sealed class SdkDesignServicesTests : IDisposable
    {
        /// <summary>
        /// Id of the "Default" category row that the constructor adds; the tests file their assets,
        /// queries, packages, templates and skins under it.
        /// </summary>
        private const string Category = "201F370CA5164F76ADDD8EEEFF666AF7";
        /// <summary>
        /// Process id that the workload tests and process-note tests store their rows under and ask
        /// by.
        /// </summary>
        private const string Claim = "C1C2C3D4E5F60718293A4B5C6D7E8F90";
        /// <summary>
        /// Ann's resource id, used in the permissions, tokens and seeded rows that the tests build
        /// for the user ann.
        /// </summary>
        private const string Ann = "A1B2C3D4E5F60718293A4B5C6D7E8F90";
        /// <summary>
        /// Bob's resource id, used the same way as Ann's for the user bob.
        /// </summary>
        private const string Bob = "B1B2C3D4E5F60718293A4B5C6D7E8F90";
        /// <summary>
        /// The constructor writes this security key into both the cached settings and the
        /// SERVER_DATA answer, so both sources give the same key.
        /// </summary>
        private const string Key = "00112233445566778899AABBCCDDEEFF00112233445566778899AABBCCDDEEFF";
        /// <summary>
        /// The fixture that owns the store, the users and the Answers hook, created with the extra
        /// tables these tests write to and read from.
        /// </summary>
        private readonly AccessCheckTests users = new AccessCheckTests("CUSTOMER_ASSET", "FINISHED_JOB", "KNOWN_SERVERS", "BUSINESS_PROCESS_NOTE", "CATEGORY", "AI_PROVIDER", "JOB_DOCUMENT_SET", "SPA_PACKAGE", "DB_VERSION", "PROCESS_SKIN");

        public SdkDesignServicesTests()
        {
            // The server's security key, in its cached settings and in SERVER_DATA, as the installer leaves it.
            DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.SecurityKey = Key;
            // Gives lookups of the Category id a stored row, named Default and with an empty
            // description.
            this.users.store["CATEGORY"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["CATEGORY_ID"] = BinaryConverter.ConvertStringToByte(Category), ["NAME"] = "Default", ["DESCRIPTION"] = string.Empty });
            // Answers only the server-settings query, with one row: a binary id and settings XML
            // that carries Key. Every other command gets null, which leaves it to the store.
            this.users.Answers = c => c.CommandText.StartsWith("SELECT BAM_SYSTEM_SESSION_ID, SERVER_SETTINGS FROM SERVER_DATA")
                ? RecordingDatabase.Row(BinaryConverter.ConvertStringToByte("0123456789ABCDEF0123456789ABCDEF"), "<ServerSettingsServerEntity><ServerSettingsServerEntity><SecurityKey>" + Key + "</SecurityKey></ServerSettingsServerEntity></ServerSettingsServerEntity>") : null;
        }

        /// <summary>
        /// Hands clean-up to the fixture.
        /// </summary>
        public void Dispose() => this.users.Dispose();

        /// <summary>Two assets added on a server whose storage is the default (no capture configuration) read back with their data.</summary>
        [Fact]
        public void TwoAssetsAddedOnTheDefaultStorageAreReadBackWithTheirData()
        {
            // The first asset's content, decoded from base64 so that its length and bytes can be
            // compared after the round trip.
            byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAACCAIAAAD91JpzAAAAEklEQVR4nGP4z8DAwMDAwMAAAAwHAQHmXw0xAAAAAElFTkSuQmCC");
            byte[] text = System.Text.Encoding.UTF8.GetBytes("terms");
            Sdk.Assets.AssetCollection read = null;
            // The work runs inside the fixture's Run; the results are kept in outer variables and
            // asserted only after Run returns.
            this.users.Run(() =>
            {
                this.users.AddUsers();
                string session = this.users.LogOn("administrator");
                // The listener hosts the core AssetService only while this block runs; the SDK
                // AssetService reaches it through the listener.
                using (new CoreServiceListener().Host<IAssetService>("AssetService", new AssetService()))
                {
                    var sdk = new Agility.Sdk.Services.AssetService();
                    // Both assets go in one call, each built by the Asset helper with asset type 1
                    // and the Default category.
                    sdk.AddAssets(session, new Sdk.Assets.AssetCollection { Asset("logo.png", png), Asset("terms.txt", text) });
                    read = sdk.GetAssets(session, new Sdk.Categories.CategoryIdentity { Id = Category }, 1);
                }
            });

            // Each asset is compared as its name and its data length, sorted so that the order in
            // which they come back doesn't matter. The null-conditional turns missing data into
            // "name " so the assertion fails instead of throwing.
            Assert.Equal(new[] { "logo.png " + png.Length, "terms.txt " + text.Length }, read.Select(a => a.Identity.Name + " " + a.AssetData?.Length).OrderBy(n => n));
            // Checks the PNG byte for byte, not only by its length.
            Assert.Equal(png, read.Single(a => a.Identity.Name == "logo.png").AssetData);
        }

        /// <summary>The historical workloads of a process's version: its jobs started in the period, in the archive and running.</summary>
        [Fact]
        public void TheHistoricalWorkloadsOfAProcessAndVersionAreRead()
        {
            // The start of the asked period, which runs for one day from here.
            DateTime start = new DateTime(2031, 3, 3, 9, 0, 0);
            // An archived job of Claim at version 0, started an hour into the period, so it should
            // count.
            this.users.store["FINISHED_JOB"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Claim), ["PROCESS_VERSION"] = 0.0, ["START_TIME"] = start.AddHours(1) });
            // The same as the row above but at version 1; asking for version 0 must leave it out.
            this.users.store["FINISHED_JOB"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Claim), ["PROCESS_VERSION"] = 1.0, ["START_TIME"] = start.AddHours(1) });
            // A running (Active) job of version 0, two hours into the period, with a fresh random
            // id; the workload must count it along with the archived one.
            this.users.store["JOB"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["JOB_ID"] = BinaryConverter.ConvertStringToByte(Guid.NewGuid().ToString("N")), ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Claim), ["PROCESS_VERSION"] = 0.0, ["START_TIME"] = start.AddHours(2), ["JOB_STATUS"] = (short)DalsaTix.Core.Model.Enumerations.JobStatus.Active });
            Sdk.Simulation.SimulationProcessWorkloadCollection workloads = null;
            this.users.Run(() =>
            {
                this.users.AddUsers();
                string session = this.users.LogOn("ann");
                using (new CoreServiceListener().Host<ISimulationService>("SimulationService", new SimulationService()))
                {
                    // Asks as Ann for version 0 of Claim, with a one-day timeframe (60 * 24 = 1440
                    // minutes) over the same day as the stored jobs.
                    workloads = new Agility.Sdk.Services.SimulationService().GetHistoricalWorkloads(session, new Sdk.Simulation.SimulationTimeframe { DurationInMins = 60 * 24 }, new Sdk.Processes.ProcessIdentity { Id = Claim, Name = "Claim", Version = 0 }, start, start.AddDays(1), 100);
                }
            });

            // The version's archived job of 10:00 and running one of 11:00, not the other version's.
            Assert.Equal(2, workloads.Sum(w => w.NumberOfJobsToCreate));
        }

        /// <summary>A deployment server added with its user name and password, its address and user changed, and read back.</summary>
        [Fact]
        public void ADeploymentServerIsAddedUpdatedAndReadBack()
        {
            Sdk.SpaPackages.DeploymentServer read = null;
            this.users.Run(() =>
            {
                this.users.AddUsers();
                string session = this.users.LogOn("administrator");
                using (new CoreServiceListener().Host<IPackageService>("PackageService", new PackageService()))
                {
                    var sdk = new Agility.Sdk.Services.PackageService();
                    // The first credentials are deployer/secret; the update below replaces both
                    // values.
                    var server = new Sdk.SpaPackages.DeploymentServer { ServerIdentity = new Sdk.SpaPackages.DeploymentServerIdentity { Name = "Live" }, URL = "http://live:8080", DeployServerSettings = Settings("deployer", "secret") };
                    // The identity that Add returns replaces the one sent, so the update and the
                    // read address the stored server.
                    server.ServerIdentity = sdk.AddDeploymentServer(session, server);
                    // Changes the address and the credentials together, so the read back shows
                    // whether the update kept both.
                    server.URL = "http://live:9090";
                    server.DeployServerSettings = Settings("release", "secret2");
                    sdk.UpdateDeploymentServer(session, server);
                    read = sdk.GetDeploymentServer(session, server.ServerIdentity);
                }
            });

            // The settings come back as Username, holding the updated user, and EncryptedPassword,
            // holding fifteen asterisks in place of the clear password.
            Assert.Equal("Live http://live:9090 Username=release EncryptedPassword=***************", read.ServerIdentity.Name + " " + read.URL + " " + string.Join(" ", read.DeployServerSettings.Select(s => s.Name + "=" + s.Value)));
        }

        /// <summary>A query that its owner (Ann, no administrator) shares with Bob, renamed by her twice through the SDK: it stays shared with him.</summary>
        [Fact]
        public void ASharedQueryUpdatedByItsOwnerStaysSharedWithItsUsers()
        {
            this.users.Run(() =>
            {
                this.users.AddUsers();
                string session = this.users.LogOn("ann");
                // The query as the designer saves it: Ann's, Bob may read it.
                var query = new DalsaTix.Core.Model.Queries.Query { QueryType = DalsaTix.Core.Model.Enumerations.QueryType.JobList, Category = new DalsaTix.Core.Model.Categories.CategoryIdentity { Id = Category } };
                query.Identity.Name = "Claims";
                // Ann holds full control over her own query.
                query.ResourcePermissions.Add(new DalsaTix.Core.Model.Resources.ResourcePermission { ResourceIdentity = new DalsaTix.Core.Model.Resources.ResourceIdentity { Id = Ann }, PermissionType = DalsaTix.Core.Model.Enumerations.PermissionType.FullControl });
                // Bob may only read it; this second permission is what makes the query count as
                // shared.
                query.ResourcePermissions.Add(new DalsaTix.Core.Model.Resources.ResourcePermission { ResourceIdentity = new DalsaTix.Core.Model.Resources.ResourceIdentity { Id = Bob }, PermissionType = DalsaTix.Core.Model.Enumerations.PermissionType.ReadOnly });
                // Added directly through the core QueryService in the test's own process, before
                // the listener starts.
                new QueryService().AddQuery(session, query, false);
                using (new CoreServiceListener().Host<IQueryService>("QueryService", new QueryService()))
                {
                    var sdk = new Agility.Sdk.Services.QueryService();
                    // Each rename first reads the query back through the SDK, so the second update
                    // starts from what the first one stored, permissions included.
                    foreach (string name in new[] { "Open claims", "My claims" })
                    {
                        // The query's id is the one that AddQuery filled in on the query object.
                        Sdk.Queries.Query read = sdk.GetQuery(session, new Sdk.Queries.QueryIdentity { Id = query.Identity.Id });
                        read.Identity.Name = name;
                        sdk.UpdateQuery(session, read);
                    }
                }
            });

            // Exactly one QUERY row must remain, with the last name and IS_SHARED still true after
            // two updates. The `is var` pattern always matches, so the row is never null.
            Assert.Equal("My claims True", Assert.Single(this.users.store["QUERY"]) is var row ? row["NAME"] + " " + row["IS_SHARED"] : null);
            // Both access rows survive the updates, with the PERMISSION_TYPE values that the test
            // expects: 0 for Ann and 2 for Bob. Sorting works because Ann's id sorts before Bob's.
            Assert.Equal(new[] { Ann + " 0", Bob + " 2" }, this.users.store["QUERY_ACCESS"].Select(r => BinaryConverter.ConvertByteToString((byte[])r["RESOURCE_ID"]) + " " + Convert.ToInt16(r["PERMISSION_TYPE"])).OrderBy(r => r));
        }

        /// <summary>
        /// A loop over a table of three rows (NAME, AMOUNT) gives each row in turn, and no row past the last: 007's ExecuteLoop,
        /// the core operation that the SDK's hands the table on to (Mono's WCF client sends no value of an operation's known
        /// types, object[][] here).
        /// </summary>
        [Fact]
        public void ALoopOverAThreeRowTableGivesEachRowInTurn()
        {
            var rows = new List<string>();
            this.users.Run(() =>
            {
                this.users.AddUsers();
                string session = this.users.LogOn("administrator");
                // Three rows, with the name in column 0 and the amount in column 1, matching the
                // column indexes of the mappings below.
                var table = new object[][] { new object[] { "ACME", 10 }, new object[] { "Other", 20 }, new object[] { "Third", 30 } };
                // Each mapping copies one column of the current row into a variable: column 0 into
                // NAME and column 1 into AMOUNT.
                var members = new Sdk.Variables.ComplexVarColumnMappingCollection { new Sdk.Variables.ComplexVarColumnMapping { ColumnIndex = 0, VariableId = "NAME" }, new Sdk.Variables.ComplexVarColumnMapping { ColumnIndex = 1, VariableId = "AMOUNT" } };
                // The start index runs from 0 to 3, one past the last row, so the final call must
                // report that no row was found.
                for (int start = 0; start <= 3; start++)
                {
                    // Called directly on the core ServerService with the SDK mappings converted to
                    // the core model. Each call is independent: the test passes the start index
                    // itself rather than feeding back UpdatedIndex.
                    var output = new ServerService().ExecuteLoop(session, table, 2, start, members.ConvertToCoreModel<DalsaTix.Core.Model.Variables.ComplexVarColumnMappingCollection>());
                    // Records the mapped values and the next index, or "none". For example, start
                    // 1 gives "NAME=Other AMOUNT=20 next 2".
                    rows.Add(output.RowFound ? string.Join(" ", output.VariableMappings.Select(m => m.VariableId + "=" + m.Value)) + " next " + output.UpdatedIndex : "none");
                }
            });

            Assert.Equal(new[] { "NAME=ACME AMOUNT=10 next 1", "NAME=Other AMOUNT=20 next 2", "NAME=Third AMOUNT=30 next 3", "none" }, rows);
        }

        /// <summary>A process note, as the notes are read, marked actioned without a date, and a note added as actioned with no date: they read back actioned, with their dates.</summary>
        [Fact]
        public void AProcessNoteMarkedActionedReadsBackWithItsDate()
        {
            // One note by Bob on Claim, created today and not yet actioned, with every ACTIONED_
            // column empty.
            this.users.store["BUSINESS_PROCESS_NOTE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(Claim), ["UNIQUE_ID"] = BinaryConverter.ConvertStringToByte("D1D2C3D4E5F60718293A4B5C6D7E8F90"), ["CREATOR_ID"] = BinaryConverter.ConvertStringToByte(Bob), ["CREATION_DATE"] = DateTime.Today, ["CREATION_DATE_MILLISECS"] = 0, ["PROCESS_NOTE"] = "check the limits", ["ACTIONED"] = (short)0, ["ACTIONED_BY"] = DBNull.Value, ["ACTIONED_DATE"] = DBNull.Value, ["ACTIONED_TEXT"] = DBNull.Value });
            Sdk.Processes.ProcessNote note = null;
            Sdk.Processes.ProcessNoteCollection notes = null;
            this.users.Run(() =>
            {
                this.users.AddUsers();
                string session = this.users.LogOn("administrator");
                using (new CoreServiceListener().Host<IProcessService>("ProcessService", new ProcessService()))
                {
                    var sdk = new Agility.Sdk.Services.ProcessService();
                    // The same process id as the stored note, at version 1.
                    var flow = new Sdk.Processes.ProcessIdentity { Id = Claim, Version = 1 };
                    // The store must hold exactly this one note, and the update below reuses the
                    // object as it was read.
                    note = Assert.Single(sdk.GetProcessNotes(session, flow));
                    // Marks the note actioned but leaves ActionedDate as it was read, which is
                    // empty, so the service has to supply the date.
                    note.Actioned = 1;
                    note.ActionedText = "done";
                    sdk.UpdateProcessNote(session, flow, note);
                    // A new note that is already actioned, with an explicit null date and an
                    // actioning resource given by id.
                    sdk.AddProcessNote(session, flow, new Sdk.Processes.ProcessNote { Notes = "raise them", Actioned = 1, ActionedText = "raised", ActionedByResource = new Sdk.Resources.ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD10" }, ActionedDate = null });
                    notes = sdk.GetProcessNotes(session, flow);
                }
            });

            // Both notes read back as actioned by the administrator. The second named that
            // resource by id; the first named none and is credited to the administrator, the
            // caller.
            Assert.Equal(new[] { "1 done administrator", "1 raised administrator" }, notes.Select(n => n.Actioned + " " + n.ActionedText + " " + n.ActionedByResource.Name).OrderBy(n => n));
            // Both dates are later than the start of today, so the services fill them in during
            // the calls rather than leaving them empty.
            Assert.All(notes, n => Assert.True(n.ActionedDate > DateTime.Today));
        }

        /// <summary>A ChatGPT provider added with its key and address, read back with its key masked, renamed and deleted.</summary>
        [Fact]
        public void AnAIProviderIsAddedReadBackWithItsKeyMaskedUpdatedAndDeleted()
        {
            var read = new List<string>();
            this.users.Run(() =>
            {
                this.users.AddUsers();
                string session = this.users.LogOn("administrator");
                using (new CoreServiceListener().Host<IAIService>("AIService", new AIService()))
                {
                    var sdk = new Agility.Sdk.Services.AIService();
                    // The core enum value is cast to short because the SDK summary carries the
                    // provider type as a short.
                    var provider = new Sdk.Integration.GenerativeAI.AIProvider
                    {
                        Summary = new Sdk.Integration.GenerativeAI.AIProviderSummary { Identity = new Sdk.Integration.GenerativeAI.AIProviderIdentity { Name = "Gpt" }, DisplayName = "Gpt", AIProviderType = (short)DalsaTix.Core.Model.Enumerations.AIProviderType.ChatGPT },
                        Settings = new Sdk.Integration.GenerativeAI.ChatGPTOpenAIProviderSettings { ApiUrl = "https://api.openai.example/v1", ApiKey = "sk-0123456789abcdef", ApiKeyChanged = true, Model = "gpt" },
                    };
                    // The returned identity is stored on the provider, so the get, the update and
                    // the delete all address the stored row.
                    provider.Summary.Identity = sdk.AddAIProvider(session, provider);
                    // Reads the provider back through the SDK and renders its display name with
                    // the key exactly as it is returned.
                    Func<string> get = () => sdk.GetAIProvider(session, provider.Summary.Identity) is var p ? p.Summary.DisplayName + " " + ((Sdk.Integration.GenerativeAI.ChatGPTOpenAIProviderSettings)p.Settings).ApiKey : null;
                    read.Add(get());
                    provider.Summary.DisplayName = "GPT";
                    ((Sdk.Integration.GenerativeAI.ChatGPTOpenAIProviderSettings)provider.Settings).ApiKeyChanged = false;
                    sdk.UpdateAIProvider(session, provider);
                    read.Add(get());
                    sdk.DeleteAIProvider(session, provider.Summary.Identity);
                }
            });

            // Both reads mask the key to fifteen asterisks followed by its last five characters
            // ("bcdef"); the second read also shows the rename.
            Assert.Equal(new[] { "Gpt ***************bcdef", "GPT ***************bcdef" }, read);
            // The delete removes the provider's row from the store.
            Assert.Empty(this.users.store["AI_PROVIDER"]);
        }

        /// <summary>
        /// The document set of a job of DocFlow, whose map has a document set (DOCSET_ data model: type Invoice with field Amount),
        /// takes two invoices (Amount 100 and 7), is read back and evaluated, has the second's amount changed and loses the first.
        /// </summary>
        [Fact]
        public void AJobsDocumentSetTakesTwoDocumentsIsReadEvaluatedUpdatedAndLosesOne()
        {
            const string DocFlow = "F1D2C3D4E5F60718293A4B5C6D7E8F90";
            const string Job = "E1D2C3D4E5F60718293A4B5C6D7E8F90";
            const string Invoice = "0A1B2C3D4E5F60718293A4B5C6D7E8F9";
            // The job's row as job creation writes it: a normal job in process, its own root and case.
            byte[] job = BinaryConverter.ConvertStringToByte(Job);
            // Every column that the job reader needs is filled; the job is its own root job and
            // its own case, and DOCUMENT_SET_RULES is empty.
            this.users.store["JOB"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["JOB_ID"] = job, ["PROCESS_ID"] = BinaryConverter.ConvertStringToByte(DocFlow), ["PROCESS_NAME"] = "DocFlow", ["VERSION"] = 1.0m, ["JOB_STATUS"] = (short)DalsaTix.Core.Model.Enumerations.JobStatus.InProcess, ["TYPE"] = (short)DalsaTix.Core.Model.Enumerations.JobType.NormalJob, ["SKIN_ID"] = DBNull.Value, ["EMBEDDED_PROCESS_COUNT"] = (short)0, ["TEST_DEBUG_MODE"] = DBNull.Value, ["CREATION_TIME"] = DateTime.Today, ["START_TIME"] = DateTime.Today, ["FINISH_TIME"] = DateTime.Today, ["EXPECTED_FINISH_TIME"] = DateTime.Today.AddDays(1), ["ROOT_JOB_ID"] = job, ["ASSOCIATED_CASE_ID"] = job, ["WORK_QUEUE_DEFINITION_ID"] = DBNull.Value, ["SPEND_SO_FAR"] = 0.0, ["EXPECTED_COST"] = 0.0, ["COST_OVERRUN"] = (short)0, ["DURATION_OVERRUN"] = (short)0, ["DOCUMENT_SET_RULES"] = DBNull.Value });
            // Invoice is the document type: a LocalGroup field whose sub-fields describe it.
            var invoice = new DalsaTix.Core.Model.Server.DataModelField { Scope = DalsaTix.Core.Model.Enumerations.DataModelScope.LocalGroup };
            invoice.Identity.Name = invoice.Identity.DisplayName = "Invoice";
            // DOCTYPEID carries the type's id as its default and DESCRIPTION its text, both Local;
            // Amount is LocalGroup with no default, so it is the per-document field.
            foreach (var sub in new[] { Tuple.Create("DOCTYPEID", DalsaTix.Core.Model.Enumerations.DataModelScope.Local, (object)Invoice), Tuple.Create("DESCRIPTION", DalsaTix.Core.Model.Enumerations.DataModelScope.Local, (object)"Invoices"), Tuple.Create("Amount", DalsaTix.Core.Model.Enumerations.DataModelScope.LocalGroup, (object)null) })
            {
                var field = new DalsaTix.Core.Model.Server.DataModelField { Scope = sub.Item2, DefaultValue = sub.Item3, Type = DalsaTix.Core.Model.Enumerations.DataModelFieldType.Number };
                field.Identity.Name = field.Identity.DisplayName = sub.Item1;
                invoice.SubFields.Add(field);
            }

            // The data model that holds only Invoice, serialized to XML for the answer below.
            var model = new DalsaTix.Core.Model.Server.DataModelData();
            model.Fields.Add(invoice);
            string xml = DalsaTix.Common.Xml.XmlConverter.ConvertToXml(model);
            // Keeps the previous hook so that the new one can hand every other command back to it.
            var answers = this.users.Answers;
            // Answers the data-model query with one row whose name is DOCSET_ followed by the
            // process id and whose XML is the model above. This is how the job's process is found
            // to have a document set.
            this.users.Answers = c => c.CommandText.Contains("FROM DATA_MODEL DM") ? RecordingDatabase.Row(BinaryConverter.ConvertStringToByte("D0D2C3D4E5F60718293A4B5C6D7E8F90"), 1.0m, BinaryConverter.ConvertStringToByte(Category), "DOCSET_" + DocFlow, DateTime.Today, BinaryConverter.ConvertStringToByte(Ann), DBNull.Value, string.Empty, xml, BinaryConverter.ConvertStringToByte(DocFlow), "ann", DBNull.Value, (short)0) : answers(c);
            var read = new List<string>();
            this.users.Run(() =>
            {
                this.users.AddUsers();
                string session = this.users.LogOn("ann");
                using (new CoreServiceListener().Host<IDocumentSetService>("DocumentSetService", new DocumentSetService()))
                {
                    var sdk = new Agility.Sdk.Services.DocumentSetService();
                    var job = new Sdk.Jobs.JobIdentity { Id = Job };
                    // Renders each document of the set as its type name followed by name=value
                    // pairs of its fields.
                    Func<string> get = () => string.Join(" ", sdk.GetJobDocumentSet(session, job).JobDocuments.Select(d => d.JobDocumentIdentity.DocumentSetDocTypeIdentity.Name + ":" + string.Join(",", d.Fields.Select(f => f.Name + "=" + f.Value))));
                    // The SDK names a type and its fields by their names in the map (its Id), and their display names.
                    foreach (int amount in new[] { 100, 7 })
                    {
                        // The type and the field are named by their names in the model, Invoice
                        // and Amount, as both the Id and the Name.
                        sdk.AddDocumentToDocumentSet(session, job, new Sdk.DocumentSet.DocumentSetDocument { DocumentSetDocumentIdentity = new Sdk.DocumentSet.DocumentSetDocumentIdentity { DocumentSetDocumentTypeIdentity = new Sdk.DocumentSet.DocumentSetDocumentTypeIdentity { Id = "Invoice", Name = "Invoice" } }, Fields = new Sdk.DocumentSet.DocumentSetDocumentFieldCollection { new Sdk.DocumentSet.DocumentSetDocumentField { Id = "Amount", Name = "Amount", Value = amount } } });
                    }

                    // Both documents, in the order they were added.
                    read.Add(get());
                    sdk.EvaluateJobDocumentSet(session, job);
                    // Ordered by the Amount value so the choices below don't depend on the order
                    // returned. The document at index 1 gets the amount 70 and the one at index 0
                    // is removed.
                    var documents = sdk.GetJobDocumentSet(session, job).JobDocuments.OrderBy(d => d.Fields.Single().Value).ToList();
                    sdk.UpdateJobDocumentFields(session, job, documents[1].JobDocumentIdentity, new Sdk.DocumentSet.DocumentSetDocTypeFieldCollection { new Sdk.DocumentSet.DocumentSetDocTypeField { Name = "Amount", Value = "70" } });
                    sdk.RemoveJobDocument(session, job, documents[0].JobDocumentIdentity);
                    read.Add(get());
                }
            });

            // The second read must show only the remaining document, with its amount changed to
            // 70.
            Assert.Equal(new[] { "Invoice:Amount=100 Invoice:Amount=7", "Invoice:Amount=70" }, read);
        }

        /// <summary>
        /// Pkg17, saved by Bob (read-write): Bob and Ann (his read-only token) open it through 007 and 002; Carol, who holds no
        /// token on it, is refused it and its copy.
        /// </summary>
        [Fact]
        public void AUserWithoutATokenOnAPackageIsRefusedItWhichReadWriteAndReadOnlyUsersOpen()
        {
            this.users.Run(() =>
            {
                // Builds the package and its users, ACLs and tokens before the listener starts.
                var pkg17 = this.Pkg17();
                var sdk = new Agility.Sdk.Services.PackageService();
                using (new CoreServiceListener().Host<IPackageService>("PackageService", new PackageService()))
                {
                    // Bob, who holds read-write, and Ann, who holds read-only, each open the
                    // package through the core service and through the SDK.
                    foreach (string session in new[] { this.users.LogOn("bob"), this.users.LogOn("ann") })
                    {
                        Assert.Equal("Pkg17 Pkg17", new PackageService().GetPackage(session, pkg17).SpaPackageIdentity.Name + " " + sdk.GetPackage(session, Sdk17(pkg17)).SpaPackageIdentity.Name);
                    }

                    string carol = this.users.LogOn("carol");
                    // Carol's three calls are opening the package directly, copying it and opening
                    // it through the SDK.
                    var calls = new Action[] { () => new PackageService().GetPackage(carol, pkg17), () => new PackageService().CopyPackage(carol, pkg17), () => sdk.GetPackage(carol, Sdk17(pkg17)) };
                    // Each call must throw, and each message must begin with the package-access
                    // error code.
                    Assert.All(calls, call => Assert.StartsWith("ERR_PACKAGE_ACCESS_DENIED", Assert.ThrowsAny<Exception>(call).Message));
                }
            });
        }

        /// <summary>
        /// Pkg17 exported through 007 and 002 and compared with the system through 002's client service by Bob (read-write) and
        /// Ann (read-only); Carol, who lacks the Read ACL, is refused its export.
        /// </summary>
        [Fact]
        public void AReadOnlyUserExportsAndComparesAPackageAndAUserWithoutTheReadAclIsRefused()
        {
            this.users.Run(() =>
            {
                var pkg17 = this.Pkg17();
                var sdk = new Agility.Sdk.Services.PackageService();
                // Both services are hosted on one listener, because the SDK's comparison goes
                // through the client service.
                using (new CoreServiceListener().Host<IPackageService>("PackageService", new PackageService()).Host<IClientService>("ClientService", new ClientService()))
                {
                    foreach (string session in new[] { this.users.LogOn("bob"), this.users.LogOn("ann") })
                    {
                        Assert.NotEmpty(new PackageService().ExportPackage(session, pkg17, null));
                        Assert.NotEmpty(sdk.ExportPackage(session, Sdk17(pkg17)));
                        // The comparison only has to return a result; its content isn't checked.
                        Assert.NotNull(new Agility.Sdk.Services.ClientService().CompareDeploymentWithSystem(session, new Sdk.SpaPackages.DesignerDeployment { PackageIdentity = Sdk17(pkg17) }));
                    }

                    // Carol is refused with a different code: she holds the package ACL but not
                    // the Read ACL, and export needs the Read ACL.
                    Assert.StartsWith("AccessDeniedExceptionCode6", Assert.ThrowsAny<Exception>(() => sdk.ExportPackage(this.users.LogOn("carol"), Sdk17(pkg17))).Message);
                }
            });
        }

        /// <summary>
        /// Pkg17, saved through 007 by Bob (read-write on the package and Read ACLs) with his full token and Ann's read-only one;
        /// Ann holds both ACLs read-only; Carol, added by the administrator, holds the package ACL read-write, no Read ACL and no token.
        /// </summary>
        private SpaPackageIdentity Pkg17()
        {
            // Carol's resource id; the later package-listing test repeats the same literal.
            const string Carol = "CAB2C3D4E5F60718293A4B5C6D7E8F90";
            // Seeds a DB_VERSION row holding both a version and a product version.
            this.users.store["DB_VERSION"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "VERSION", "8.1.0.12" }, { "PRODUCT_VERSION", "8.1.0.12" } });
            this.users.AddUsers();
            string administrator = this.users.LogOn("administrator");
            // The administrator adds Carol as a worker in the Default category, with an empty
            // group collection.
            new ResourceService().AddWorkerResource(administrator, new WorkerResource(new ResourceIdentity { Id = Carol, Name = "carol" }) { NTName = "carol", Category = new CategoryIdentity { Id = Category } }, new ResourceIdentityCollection());
            // The same holders are written for each of two ACL types, except that Carol is left
            // out of the Read ACL.
            foreach (AclType acl in new[] { AclType.ProcessLibraryAdmin, AclType.Read })
            {
                var tokens = new ACLSecurityTokenCollection();
                // For the Read ACL, Carol's entry gets a null id, which the Where below drops;
                // that ACL therefore holds Bob (read-write) and Ann (read-only) only.
                tokens.AddRange(new[] { Tuple.Create(Bob, PermissionType.ReadWrite), Tuple.Create(Ann, PermissionType.ReadOnly), Tuple.Create(acl == AclType.Read ? null : Carol, PermissionType.ReadWrite) }
                    .Where(holder => holder.Item1 != null).Select(holder => new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = holder.Item1 }, AccessType = holder.Item2 }));
                // The ACL type is passed as its short value.
                new SecurityService().AddACLData(administrator, tokens, (short)acl);
            }

            // Bob's full-control token and Ann's read-only token are the only tokens on the
            // package; Carol has none.
            var package = new SpaPackage { SpaPackageIdentity = new SpaPackageIdentity { Name = "Pkg17" }, CategoryIdentity = new CategoryIdentity { Id = Category } };
            package.ResourceAccessTokens.Add(new ResourceAccess { ResourceIdentity = new ResourceIdentity { Id = Bob }, AccessType = AccessType.General, PermissionType = PermissionType.FullControl });
            package.ResourceAccessTokens.Add(new ResourceAccess { ResourceIdentity = new ResourceIdentity { Id = Ann }, AccessType = AccessType.General, PermissionType = PermissionType.ReadOnly });
            // Saved through Bob's session; the returned identity carries the id and version that
            // the tests address.
            return new PackageService().SavePackage(this.users.LogOn("bob"), package);
        }

        /// <summary>
        /// Only the id and the version are carried into the SDK identity, not the name; the Pkg18
        /// tests reuse this helper.
        /// </summary>
        private static Sdk.SpaPackages.SpaPackageIdentity Sdk17(SpaPackageIdentity package) => new Sdk.SpaPackages.SpaPackageIdentity { Id = package.Id, Version = package.Version };

        /// <summary>
        /// Two Word templates added through 007 (Contract with two signature lines, Memo with none) read through the SDK's signing
        /// service without a site: each answers its name and a signer per signature line.
        /// </summary>
        [Fact]
        public void GeneratedDocumentTemplatesReadWithoutASiteAnswerTheirSigners()
        {
            var read = new List<string>();
            this.users.Run(() =>
            {
                this.users.AddUsers();
                string session = this.users.LogOn("administrator");
                // One AssetService instance is both hosted and called directly to add the
                // templates.
                var assets = new AssetService();
                // UserService is hosted beside the asset and signing services on the same
                // listener.
                using (new CoreServiceListener().Host<IUserService>("UserService", new UserService()).Host<IAssetService>("AssetService", assets).Host<ISigningService>("SigningService", new SigningService()))
                {
                    // Contract has two signers and Memo none, so the test covers both a list and
                    // an empty list of recipients.
                    foreach (var template in new[] { Tuple.Create("Contract", new[] { "Buyer", "Seller" }), Tuple.Create("Memo", new string[0]) })
                    {
                        var asset = new DalsaTix.Core.Model.Assets.Asset { Description = template.Item1, AssetData = Word(template.Item2), Category = new DalsaTix.Core.Model.Categories.CategoryIdentity { Id = Category } };
                        asset.Identity.Name = template.Item1;
                        // The asset type marks the asset as a document template, which the signing
                        // service then looks up by name.
                        asset.Identity.AssetType = DalsaTix.Core.Model.Enumerations.AssetType.WordTemplate;
                        assets.AddAsset(session, asset);
                        // The site argument is null, and the template is named by its asset name.
                        var settings = new Agility.Sdk.Services.SigningService().GetGeneratedDocumentTemplate2(session, null, template.Item1);
                        // An empty recipient list gives "Memo:", with nothing after the colon.
                        read.Add(settings.DocumentTemplateName + ":" + string.Join(",", settings.Recipients.Select(r => r.Name)));
                    }
                }
            });

            Assert.Equal(new[] { "Contract:Buyer,Seller", "Memo:" }, read);
        }

        /// <summary>A Word document as Word saves it, with a signature line (o:signatureline) for each signer.</summary>
        private static byte[] Word(string[] signers)
        {
            // The zip archive leaves this stream open (the true argument below), so ToArray still
            // works after the archive is disposed.
            var stream = new System.IO.MemoryStream();
            // Disposing the archive at the end of the block writes the zip's central directory
            // into the stream.
            using (var zip = new System.IO.Compression.ZipArchive(stream, System.IO.Compression.ZipArchiveMode.Create, true))
            {
                // The three parts form the smallest WordprocessingML package: the content types,
                // the root relationship to word/document.xml, and the document body.
                foreach (var part in new Dictionary<string, string>
                {
                    ["[Content_Types].xml"] = "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/word/document.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml\"/></Types>",
                    ["_rels/.rels"] = "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"word/document.xml\"/></Relationships>",
                    ["word/document.xml"] = "<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" xmlns:v=\"urn:schemas-microsoft-com:vml\" xmlns:o=\"urn:schemas-microsoft-com:office:office\"><w:body>"
                        + string.Concat(signers.Select((s, i) => "<w:p><w:r><w:pict><v:shape><o:signatureline v:ext=\"edit\" id=\"{0000000" + i + "-0000-0000-0000-000000000000}\" o:suggestedsigner=\"" + s + "\"/></v:shape></w:pict></w:r></w:p>")) + "</w:body></w:document>",
                })
                {
                    // Each writer is disposed before the next entry is created; a zip archive in
                    // Create mode lets only one entry be open at a time.
                    using (var writer = new System.IO.StreamWriter(zip.CreateEntry(part.Key).Open()))
                    {
                        writer.Write(part.Value);
                    }
                }
            }

            // Returns the whole archive once it has been completed.
            return stream.ToArray();
        }

        /// <summary>
        /// Builds the Username and Password settings that a deployment server is added and updated
        /// with.
        /// </summary>
        private static Sdk.SpaPackages.DeployServerSettingCollection Settings(string user, string password) => new Sdk.SpaPackages.DeployServerSettingCollection { new Sdk.SpaPackages.DeployServerSetting { Name = "Username", Value = user }, new Sdk.SpaPackages.DeployServerSetting { Name = "Password", Value = password } };

        /// <summary>
        /// Builds an SDK asset of type 1 in the Default category, with its name used as its
        /// description too.
        /// </summary>
        private static Sdk.Assets.Asset Asset(string name, byte[] data) => new Sdk.Assets.Asset { Identity = new Sdk.Assets.AssetIdentity { Name = name, AssetType = 1 }, Description = name, AssetData = data, Category = new Sdk.Categories.CategoryIdentity { Id = Category } };

        /// <summary>A template's skins through the SDK: Blue, locked by the administrator and last changed by Ann, and Green, changed by Bob, show who locked and changed each and when.</summary>
        [Fact]
        public void ATemplatesSkinSummariesShowWhoLockedAndLastChangedEachSkinAndWhen()
        {
            // The template that both skins belong to, and the built-in administrator's resource
            // id.
            const string Template = "E1B2C3D4E5F60718293A4B5C6D7E8F90", Administrator = "7DF43CCDF24611D2804B00104B71BD10";
            // Turns an id into its bytes, or a null id into DBNull, so that Green's lock can be
            // stored as empty.
            Func<string, object> id = value => value == null ? (object)DBNull.Value : BinaryConverter.ConvertStringToByte(value);
            Sdk.Skins.SkinSummary2Collection skins = null;
            this.users.Run(() =>
            {
                this.users.AddUsers();
                // Blue is locked by the administrator and was last changed by Ann; Green is not
                // locked and was last changed by Bob.
                foreach (var skin in new[] { Tuple.Create("5B000000000000000000000000000001", "Blue", Administrator, Ann), Tuple.Create("5C000000000000000000000000000002", "Green", (string)null, Bob) })
                {
                    // Both skins are at version 2.0, with the same last-modified date.
                    this.users.store["PROCESS_SKIN"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["SKIN_ID"] = id(skin.Item1), ["VERSION"] = 2.0m, ["NAME"] = skin.Item2, ["CATEGORY_ID"] = id(Category), ["TEMPLATE_PROCESS_ID"] = id(Template), ["LOCKED_BY"] = id(skin.Item3), ["LAST_MODIFIED_BY_USER"] = id(skin.Item4), ["LAST_MODIFIED_DATE"] = new DateTime(2031, 1, 2) });
                }

                string session = this.users.LogOn("administrator");
                using (new CoreServiceListener().Host<IProcessService>("ProcessService", new ProcessService()))
                {
                    // Asked by the template id alone.
                    skins = new Agility.Sdk.Services.ProcessService().GetSkinsSummaryByTemplate(session, new Sdk.Processes.ProcessIdentity { Id = Template });
                }
            });

            // Green's LockedBy comes back with an empty name rather than null, which gives the
            // double space in its line.
            Assert.Equal(new[] { "Blue 2 administrator ann 2031-01-02", "Green 2  bob 2031-01-02" }, skins.Select(s => s.SkinIdentity.Name + " " + s.SkinIdentity.Version + " " + s.LockedBy.Name + " " + s.LastModified.Name + " " + s.LastModifiedDate.ToString("yyyy-MM-dd")));
        }

        /// <summary>
        /// Pkg18, saved by the administrator without tokens (the users and ACLs of Pkg17), exported and imported by him into a
        /// store without it: it gets the Everyone group's token, so he, Bob, Ann and Carol (all of Everyone) open and copy it
        /// through 007 and 002, and Bob and Ann (with the Read ACL) export it.
        /// </summary>
        [Fact]
        public void APackageImportedWithoutTokensIsOpenedCopiedAndExportedByTheImporterAndEveryone()
        {
            // Pkg17 sets up the users, ACLs and tokens; Pkg17 itself isn't used further here.
            this.users.Run(() =>
            {
                this.Pkg17();
                string administrator = this.users.LogOn("administrator");
                // Pkg18 is saved with no tokens at all.
                var pkg18 = new PackageService().SavePackage(administrator, new SpaPackage { SpaPackageIdentity = new SpaPackageIdentity { Name = "Pkg18" }, CategoryIdentity = new CategoryIdentity { Id = Category } });
                byte[] file = new PackageService().ExportPackage(administrator, pkg18, null);
                // Removing Pkg18's row means the import finds no existing package with that id.
                this.users.store["SPA_PACKAGE"].RemoveAll(r => BinaryConverter.ConvertByteToString((byte[])r["PACKAGE_ID"]) == pkg18.Id);
                // Imported with default options; the checks below expect the import to give it the
                // Everyone group's token.
                new PackageService().ImportPackageFromBytes(administrator, file, new SpaPackageImportOptions3());
                var sdk = new Agility.Sdk.Services.PackageService();
                using (new CoreServiceListener().Host<IPackageService>("PackageService", new PackageService()))
                {
                    // Every user, including Carol, who holds no token on Pkg17, must be able to
                    // open Pkg18 and copy it.
                    foreach (string user in new[] { "administrator", "bob", "ann", "carol" })
                    {
                        string session = this.users.LogOn(user);
                        // Fresh is called for each use because CopyPackage changes the identity it
                        // is given.
                        Assert.Equal("Pkg18 Pkg18", new PackageService().GetPackage(session, Fresh(pkg18)).SpaPackageIdentity.Name + " " + sdk.GetPackage(session, Sdk17(pkg18)).SpaPackageIdentity.Name);
                        Assert.NotNull(new PackageService().CopyPackage(session, Fresh(pkg18)));
                        // Only Bob and Ann hold the Read ACL, so only they export.
                        if (user == "bob" || user == "ann")
                        {
                            Assert.NotEmpty(new PackageService().ExportPackage(session, Fresh(pkg18), null));
                            Assert.NotEmpty(sdk.ExportPackage(session, Sdk17(pkg18)));
                        }
                    }
                }
            });
        }

        /// <summary>A new identity of the package (007's CopyPackage, called in the process, turns the one given into the copy's).</summary>
        private static SpaPackageIdentity Fresh(SpaPackageIdentity package) => new SpaPackageIdentity { Id = package.Id, Version = package.Version };

        /// <summary>
        /// Pkg17, Pkg18 (imported as above) and Pkg19, saved by Bob with his full token and Ann's read-write one, listed through 007
        /// and 002 by each user (Bob, Ann and Carol may use the category and read the Packages ACL): each with the permission 007's
        /// GetPackage opens it with (NoAccess where refused); the category's packages through 007's CategoryService are those the
        /// user's tokens (or his groups') give him.
        /// </summary>
        [Fact]
        public void PackagesAreListedWithThePermissionTheyOpenWithAndTheCategoryListsThoseAUsersTokensGiveHim()
        {
            var read = new List<string>();
            // Maps a permission to the label used in the expected lines; any other value prints
            // its enum name, such as ReadOnly.
            Func<PermissionType, string> name = p => p == PermissionType.FullControl ? "Full" : p == PermissionType.ReadWrite ? "ReadWrite" : p == PermissionType.View ? "View" : p.ToString();
            this.users.Run(() =>
            {
                this.Pkg17();
                string administrator = this.users.LogOn("administrator");
                var pkg18 = new PackageService().SavePackage(administrator, new SpaPackage { SpaPackageIdentity = new SpaPackageIdentity { Name = "Pkg18" }, CategoryIdentity = new CategoryIdentity { Id = Category } });
                byte[] file = new PackageService().ExportPackage(administrator, pkg18, null);
                this.users.store["SPA_PACKAGE"].RemoveAll(r => BinaryConverter.ConvertByteToString((byte[])r["PACKAGE_ID"]) == pkg18.Id);
                new PackageService().ImportPackageFromBytes(administrator, file, new SpaPackageImportOptions3());
                // All three users get read-only access to the Packages ACL.
                var packages = new ACLSecurityTokenCollection();
                packages.AddRange(new[] { Bob, Ann, "CAB2C3D4E5F60718293A4B5C6D7E8F90" }.Select(id => new ACLSecurityToken { ResourceIdentity = new ResourceIdentity { Id = id }, AccessType = PermissionType.ReadOnly }));
                new SecurityService().AddACLData(administrator, packages, (short)AclType.Packages);
                // Lets Carol use the Default category through a CATEGORY_ACCESS row.
                this.users.store["CATEGORY_ACCESS"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["CATEGORY_ID"] = BinaryConverter.ConvertStringToByte(Category), ["RESOURCE_ID"] = BinaryConverter.ConvertStringToByte("CAB2C3D4E5F60718293A4B5C6D7E8F90") });
                // Pkg19 holds tokens for Bob (full) and Ann (read-write) only, so Carol can't open
                // it.
                var pkg19 = new SpaPackage { SpaPackageIdentity = new SpaPackageIdentity { Name = "Pkg19" }, CategoryIdentity = new CategoryIdentity { Id = Category } };
                pkg19.ResourceAccessTokens.Add(new ResourceAccess { ResourceIdentity = new ResourceIdentity { Id = Bob }, AccessType = AccessType.General, PermissionType = PermissionType.FullControl });
                pkg19.ResourceAccessTokens.Add(new ResourceAccess { ResourceIdentity = new ResourceIdentity { Id = Ann }, AccessType = AccessType.General, PermissionType = PermissionType.ReadWrite });
                new PackageService().SavePackage(this.users.LogOn("bob"), pkg19);

                // As SQL Server answers them: the category's packages (017) the user or a group of his holds a token of the type
                // asked on; the other artifacts of the category, of tables this store lacks, none.
                var answers = this.users.Answers;
                // The earlier hook answers first. The token query is answered by
                // SecurityTests.OfGroups. A query on a table the store lacks, or a CAPTURE_OBJECT
                // query without @ResourceID, gets an empty table (the && binds before the ||).
                // Anything else falls to the store.
                this.users.Answers = c => answers(c) ?? (c.CommandText.Contains("FROM SPA_PACKAGE P, ACCESS_TOKEN") ? SecurityTests.OfGroups(this.users.store, c, false)
                    : this.users.store.TableOf(c) == null || c.CommandText.Contains("FROM CAPTURE_OBJECT CO") && !c.Parameters.Contains("@ResourceID") ? new System.Data.DataTable() : null);
                using (new CoreServiceListener().Host<IPackageService>("PackageService", new PackageService()))
                {
                    foreach (string user in new[] { "administrator", "bob", "ann", "carol" })
                    {
                        string session = this.users.LogOn(user);
                        // The core list for the category, sorted by name so that it lines up with
                        // the expected text.
                        var listed = new PackageService().GetPackages(session, new PackageFilter { CategoryIdentity = new CategoryIdentity { Id = Category } }).OrderBy(p => p.SpaPackageIdentity.Name).ToList();
                        // A refusal that carries the package-access code becomes "NoAccess"; any
                        // other exception still fails the test.
                        Func<SpaPackageIdentity, string> opened = p => { try { return name(new PackageService().GetPackage(session, p).PermissionType); } catch (Exception e) when (e.Message.StartsWith("ERR_PACKAGE_ACCESS_DENIED")) { return "NoAccess"; } };
                        // For each user, four lines are added in a fixed order: the permissions
                        // that GetPackage gives, then those of the core list, then those of the
                        // SDK list, then the category's packages.
                        read.Add(user + ": " + string.Join(" ", listed.Select(p => p.SpaPackageIdentity.Name + "=" + opened(p.SpaPackageIdentity))));
                        read.Add(user + ": " + string.Join(" ", listed.Select(p => p.SpaPackageIdentity.Name + "=" + name(p.PermissionType))));
                        // The SDK carries the permission as a number, which is cast back to the
                        // core enum for the label.
                        read.Add(user + ": " + string.Join(" ", new Agility.Sdk.Services.PackageService().GetPackages(session, new Sdk.SpaPackages.PackageFilter { CategoryIdentity = new Sdk.Categories.CategoryIdentity { Id = Category } }).OrderBy(p => p.SpaPackageIdentity.Name).Select(p => p.SpaPackageIdentity.Name + "=" + name((PermissionType)p.PermissionType))));
                        // The packages that CategoryService associates with the category, by name.
                        read.Add(user + ": " + string.Join(" ", new CategoryService().GetCategoryAssociations(session, new CategoryIdentity { Id = Category }).Packages.Select(p => p.Name).OrderBy(n => n)));
                    }
                }
            });

            // Each user's permissions as GetPackage gives them, then as 007's and 002's lists give them, then his category's packages.
            var expected = new[] { "administrator: Pkg17=Full Pkg18=View Pkg19=Full|Pkg18", "bob: Pkg17=Full Pkg18=View Pkg19=Full|Pkg17 Pkg18 Pkg19", "ann: Pkg17=View Pkg18=View Pkg19=ReadWrite|Pkg17 Pkg18 Pkg19", "carol: Pkg17=NoAccess Pkg18=View Pkg19=NoAccess|Pkg18" };
            // Each expected line is split at "|". Its first part stands for the three permission
            // lines, and the user prefix joined to its second part gives the category line. For
            // example, carol's fourth line is "carol: Pkg18".
            Assert.Equal(expected.Select(e => e.Split('|')).SelectMany(l => new[] { l[0], l[0], l[0], l[0].Substring(0, l[0].IndexOf(' ') + 1) + l[1] }), read);
        }
    }
}
