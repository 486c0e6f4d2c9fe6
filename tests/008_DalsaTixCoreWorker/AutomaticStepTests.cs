/*
 * Runs released processes with one automatic step each from job creation to the end point. Each
 * test builds a map with PackageExportImportTests.Map, configures its step, and releases the
 * process. It then creates jobs through JobService and calls PerformAutomaticSteps, which locks
 * the pending automatic steps through the SDK activity service and runs each on an
 * AutoActivityThread. Run hosts the core and SDK services that the worker calls and points a
 * RecordingDatabase at the shared store, with Answer covering other queries. The assertions read
 * the store afterwards: each job's status, the node names in its history and, for some steps, a
 * job variable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Services;
using DalsaTix.Core.Worker;
using DalsaTix.Core.Worker.ThreadPools;
using DalsaTix.Core.Worker.WorkerThreads;
using Tests.Common;
using Tests.CoreServices;
using Xunit;
using Rule = DalsaTix.Core.Model.Rules.Rule;
using RuleInput = DalsaTix.Core.Model.Rules.RuleInput;

namespace Tests.CoreWorker
{
    /// <summary>
    /// A process with an automatic step, saved and released through 007 ProcessService as the designer saves it, whose
    /// jobs are created through 007 JobService; the step is locked through the SDK and core activity services (002 and 007,
    /// hosted here) as 008's PerformAutoActivitiesWorker locks it, an AutoActivityThread takes, runs and completes it, and the
    /// completion through 007 evaluates the job. All on 017's repositories over JobLifecycleTests' store, which keeps the
    /// process's and the jobs' rows as SQL Server keeps them.
    /// </summary>
    [Collection("Repositories")]
    public sealed class AutomaticStepTests : IDisposable
    {
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30275";
        /// <summary>
        /// User is the resource that every validated session resolves to.
        /// </summary>
        private const string User = "7DF43CCDF24611D2804B00104B71BD10";

        /// <summary>A new process each run: the worker keeps a released process's compiled scripts and conditions on disk by its id.</summary>
        private readonly string grade = Guid.NewGuid().ToString("N").ToUpperInvariant();
        /// <summary>
        /// xUnit makes a new instance for each test, so these ids are also new per test; each test
        /// uses the one its map is built on.
        /// </summary>
        private readonly string order = Guid.NewGuid().ToString("N").ToUpperInvariant();
        private readonly string mail = Guid.NewGuid().ToString("N").ToUpperInvariant();

        /// <summary>
        /// The tables named here are kept in memory: first the process definition's, then the jobs'
        /// and their work's. Queries on any other table go to Answer.
        /// </summary>
        private readonly JobLifecycleTests.Store store = new JobLifecycleTests.Store(
            "BUSINESS_PROCESS", "BP_NODE", "ACTIVITY", "ACTIVITY_INFO", "DESTINATION", "DECISION", "ACCESS_TOKEN", "CATEGORY", "VARIABLE", "ACTIVITY_VARIABLE", "NET_SCRIPT_ACTIVITY_DETAIL", "XML_ACTIVITY_DETAILS", "DOTNET_ACTIVITY_DETAIL", "REFERENCE", "XML_EXPRESSION", "EMBEDDED_PROCESS",
            "JOB", "CUSTOMER_ASSET", "LIVE_ACTIVITY", "JOB_HISTORY", "JOB_VARIABLE_HISTORY", "WORKER_TASK");

        /// <summary>The server's settings, with its SLA indicators as it is installed with them: level 0 (on time) at least.</summary>
        private readonly ServerSettings settings = new ServerSettings { SystemSessionId = Session, ServerId = "4B2D1C0E9F8A47B6A5C4D3E2F1A0B975", ServerEntity = new ServerSettingsServerEntity { SLA = new SLAStatusCollection { new SLAStatus { Level = 0, IsIncluded = true } } } };

        public AutomaticStepTests()
        {
            // Values the store's Joined map gives for these columns; M is also the machine name
            // that the hosted GetMachineDetails returns.
            this.store.Joined["ARCHIVE_TO_PI"] = (short)0;
            this.store.Joined["MACHINE_NAME"] = "M";
            // The server's script references: the framework's and the scripting library's.
            foreach (string reference in new[] { "System.dll", typeof(DalsaTix.Scripting.ScriptAssembly.ScriptParameters).Assembly.Location })
            {
                // Each reference is stored with SERVER_REF 1; the hosted GetReferences reads them
                // back through ServerService.
                this.store["REFERENCE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["REFERENCE"] = reference, ["SERVER_REF"] = (short)1 });
            }

            // The injector is reset before the stubs are set up, and Dispose resets it again.
            DependencyInjector.Uninitialize();
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = User });
            // These settings are also what the hosted GetServerSettings returns.
            ServerSettingsCache.AddItem(this.settings);
        }

        public void Dispose()
        {
            // Removes the settings cached in the constructor.
            ServerSettingsCache.RemoveItem();
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void ACSharpScriptStepWritesItsVariableAndTheDecisionOnItTakesEachBranch()
        {
            this.Run(() =>
            {
                // start 1 -> C# script 2 (GRADE = AMOUNT > 1000 ? 2 : 1) -> decision 3 (GRADE = 2) -> end 4 when true, end 5 when false.
                Process process = PackageExportImportTests.Map(this.grade, "Grade", NodeType.StartPoint, NodeType.CSharpActivity, NodeType.Decision, NodeType.EndPoint, NodeType.EndPoint);
                // GRADE starts at 0 and is set only by the script step.
                process.Variables.Add(new Variable { Identity = new VariableIdentity { Id = "AMOUNT" }, VariableType = VariableType.Int32, Value = 0 });
                process.Variables.Add(new Variable { Identity = new VariableIdentity { Id = "GRADE" }, VariableType = VariableType.Int32, Value = 0 });
                // Only AMOUNT is an input of the process, so CreateJob can set it.
                process.Data.InputVariables.Add(new VariableIdentity { Id = "AMOUNT" });
                // Nodes is zero-based: index 1 is node 2 of the map comment.
                var script = (CSharpScriptActivity)process.Nodes[1];
                // The designer saves an automatic step's runtime settings without Allocate (0 reads as every setting on).
                script.MobileFriendly = true;
                script.ClassNamespace = "Grading";
                script.StartMethod = "Run";
                // Traced: an AMOUNT of 1200 sets GRADE to 2, and an AMOUNT of 10 sets it to 1.
                script.Script = "using DalsaTix.Scripting.ScriptAssembly; public class Grading { [StartMethod] public void Run(ScriptParameters p) { p.OutputVariables[\"GRADE\"] = (int)p.InputVariables[\"AMOUNT\"] > 1000 ? 2 : 1; } }";
                script.InputVariables.Add(new Variable { Identity = new VariableIdentity { Id = "AMOUNT" }, VariableType = VariableType.Int32 });
                script.OutputVariables.Add(new Variable { Identity = new VariableIdentity { Id = "GRADE" }, VariableType = VariableType.Int32 });
                // The ¬ signs mark GRADE as a variable in the rule, and RuleInputs gives its type.
                var rule = new Rule { Script = "¬GRADE¬ = 2" };
                rule.RuleInputs.Add(new RuleInput { Id = "GRADE", VariableType = VariableType.Int32 });
                ((DecisionNode)process.Nodes[2]).DecisionText = rule.ConvertToXml();
                ((DecisionNode)process.Nodes[2]).TruePath = process.Nodes[3].Identity;
                // The numbers after the version are links as from/to pairs of node numbers: 1 to
                // 2, 2 to 3, 3 to 4 and 3 to 5.
                PackageExportImportTests.Release(Session, process, 1, 2, 2, 3, 3, 4, 3, 5);
                // One job per amount, created in this order, which is the order of the JOB rows
                // asserted below.
                foreach (int amount in new[] { 1200, 10 })
                {
                    new JobService().CreateJob(Session, new ProcessIdentity { Id = this.grade, Version = 1 }, new ProcessInitialization { InputVariables = new JobVariableCollection { new JobVariable("AMOUNT", VariableType.Int32, amount) } }, DataFormat.Default);
                }

                PerformAutomaticSteps();
            });

            // The 1200 job (GRADE 2) takes the true path to end 4, and the 10 job (GRADE 1) the
            // false path to end 5. History names are the node type followed by its number, and the
            // start point does not appear among them.
            Assert.Equal(new[] { $"{(short)JobStatus.Completed} CSharpActivity2 DecisionNode3 {NodeType.EndPoint}4", $"{(short)JobStatus.Completed} CSharpActivity2 DecisionNode3 {NodeType.EndPoint}5" }, this.store["JOB"].Select(job => Convert.ToInt16(job["JOB_STATUS"]) + " " + string.Join(" ", this.HistoryOf(job))));
        }

        [Fact]
        public void AnXmlStepWritesTheJobsXmlVariable()
        {
            this.Run(() =>
            {
                // start 1 -> XML step 2 (adds <amount>5</amount> to /order of the XML variable ORDER) -> end 3.
                Process process = PackageExportImportTests.Map(this.order, "Order", NodeType.StartPoint, NodeType.XmlActivity, NodeType.EndPoint);
                // ORDER is not an input, so a job's ORDER starts as this empty order element.
                process.Variables.Add(new Variable { Identity = new VariableIdentity { Id = "ORDER" }, VariableType = VariableType.Xml, Value = "<order/>" });
                var step = (XmlActivity)process.Nodes[1];
                // An automatic step, as the designer saves it (see the C# script step).
                step.MobileFriendly = true;
                step.Priority = 1;
                step.Automatic = true;
                // Together these add a node named amount with text 5 under the node that /order
                // selects in ORDER.
                step.ActionType = (short)XmlActionType.Add;
                step.ValueType = (short)XmlActionOn.Node;
                step.ExplicitExpression.ExpressionText = "/order";
                step.ExplicitExpression.SourceVariable = new VariableIdentity { Id = "ORDER" };
                step.ValueName = "amount";
                step.ValueText = "5";
                PackageExportImportTests.Release(Session, process, 1, 2, 2, 3);
                // No input variables, so ORDER keeps its default.
                new JobService().CreateJob(Session, new ProcessIdentity { Id = this.order, Version = 1 }, new ProcessInitialization(), DataFormat.Default);

                PerformAutomaticSteps();
            });

            var job = Assert.Single(this.store["JOB"]);
            Assert.Equal($"{(short)JobStatus.Completed} XmlActivity2 {NodeType.EndPoint}3", Convert.ToInt16(job["JOB_STATUS"]) + " " + string.Join(" ", this.HistoryOf(job)));
            // Job variables are VARIABLE rows owned by the job's id; the byte arrays are compared
            // by content.
            var order = Assert.Single(this.store["VARIABLE"], v => ((byte[])v["OWNER_ID"]).SequenceEqual((byte[])job["JOB_ID"]) && (string)v["VAR_ID"] == "ORDER");
            // The job's own copy of ORDER holds the added element.
            Assert.Contains("<amount>5</amount>", (string)order["VAR_VALUE"]);
        }

        [Fact]
        public void TwoJobsPastASleepStepReachTheirEnd()
        {
            this.Run(() =>
            {
                // start 1 -> sleep 2 -> end 3; the sleep's 0 seconds let the worker's thread, which doesn't wait for a sleep, complete it at once.
                Process process = PackageExportImportTests.Map(this.grade, "Nap", NodeType.StartPoint, NodeType.SleepActivity, NodeType.EndPoint);
                // An automatic step, as the designer saves it (see the XML step).
                var sleep = (SleepActivity)process.Nodes[1];
                // Priority and Automatic are set as in the XML step.
                sleep.MobileFriendly = true;
                sleep.Priority = 1;
                sleep.Automatic = true;
                PackageExportImportTests.Release(Session, process, 1, 2, 2, 3);
                // Two jobs, so both locked steps are run by one PerformAutomaticSteps call.
                for (int i = 0; i < 2; i++)
                {
                    new JobService().CreateJob(Session, new ProcessIdentity { Id = this.grade, Version = 1 }, new ProcessInitialization(), DataFormat.Default);
                }

                PerformAutomaticSteps();
            });

            // Both jobs pass the sleep step and reach end 3 completed.
            Assert.Equal(new[] { $"{(short)JobStatus.Completed} SleepActivity2 {NodeType.EndPoint}3", $"{(short)JobStatus.Completed} SleepActivity2 {NodeType.EndPoint}3" }, this.store["JOB"].Select(job => Convert.ToInt16(job["JOB_STATUS"]) + " " + string.Join(" ", this.HistoryOf(job))));
        }

        [Fact]
        public void AnEmailStepMailsEachJobsRecipientThroughTheSmtpServerAndABadAddressIsRefused()
        {
            // Port 0 lets the system choose a free port, which is then written into the SMTP
            // server variable.
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            // The listener thread starts accepting before any job sends mail.
            List<string> mails = ServeSmtp(server);
            // The server's variable naming the SMTP server (this machine's) of its e-mail steps.
            this.store["VARIABLE"].Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["OWNER_ID"] = BinaryConverter.ConvertStringToByte(this.settings.ServerId), ["VAR_ID"] = "SPP_SMTP_SERVER", ["VERSION"] = 0m, ["VAR_TYPE"] = (short)VariableType.String, ["DYNAMIC"] = (short)0, ["VAR_VALUE"] = "127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port, ["DISPLAY_NAME"] = "SPP_SMTP_SERVER", ["IS_SECURE"] = false });

            // Stopping the listener in finally ends ServeSmtp's thread through a SocketException,
            // even when Run fails.
            try
            {
                this.Run(() =>
                {
                    // start 1 -> the designer's e-mail step 2 (SDK ServerService.SendEmail, to the job's TO, on the server SPP_SMTP_SERVER names) -> end 3.
                    Process process = PackageExportImportTests.Map(this.mail, "Mail", NodeType.StartPoint, NodeType.DotNetActivity, NodeType.EndPoint);
                    process.Variables.Add(new Variable { Identity = new VariableIdentity { Id = "TO" }, VariableType = VariableType.String, Value = string.Empty });
                    // The step reads this variable as an input, together with TO and the server's
                    // SPP_SMTP_SERVER.
                    process.Variables.Add(new Variable { Identity = new VariableIdentity { Id = "SPP_SYSTEM_SESSION_ID" }, VariableType = VariableType.Custom });
                    // TO is a process input, so each job gets its own recipient.
                    process.Data.InputVariables.Add(new VariableIdentity { Id = "TO" });
                    var step = (DotNetActivity)process.Nodes[1];
                    step.MobileFriendly = true;
                    step.Priority = 1;
                    step.Automatic = true;
                    step.AssemblyName = step.AssemblyId = "TaldeRo.Sdk.dll";
                    step.ClassName = "TaldeRo.Sdk.ServerService";
                    step.MethodName = "SendEmail";
                    step.DuplicateMethodNo = 1;
                    // Converts a parameter list in the designer's older form into SendEmail's
                    // mapping XML; the recipient member reads the variable TO, and the other
                    // members carry inline values.
                    step.ParamsMappingXML = new DalsaTix.Core.Upgrade.EmailNodeConvertor().GetEmailNodeParameterMappingsXmlForSendEmail(
                        "<parameters><param><member source=\"inline\" value=\"server@example.test\"/><member source=\"TO\" field=\"TO\" value=\"TO\"/><member source=\"inline\" value=\"Claim\"/><member source=\"inline\" value=\"Approved\"/><member value=\"Normal\"/><member value=\"Text\"/></param><param/></parameters>");
                    foreach (string id in new[] { "SPP_SYSTEM_SESSION_ID", "TO", "SPP_SMTP_SERVER" })
                    {
                        step.InputVariables.Add(new Variable { Identity = new VariableIdentity { Id = id }, VariableType = VariableType.String });
                    }

                    PackageExportImportTests.Release(Session, process, 1, 2, 2, 3);
                    // Three jobs; the third recipient has no domain.
                    foreach (string to in new[] { "alice@example.test", "bob@example.test", "nobody" })
                    {
                        new JobService().CreateJob(Session, new ProcessIdentity { Id = this.mail, Version = 1 }, new ProcessInitialization { InputVariables = new JobVariableCollection { new JobVariable("TO", VariableType.String, to) } }, DataFormat.Default);
                    }

                    PerformAutomaticSteps();
                });
            }
            finally
            {
                server.Stop();
            }

            // One mail per valid recipient, in job order; the third job's address reaches no mail.
            Assert.Equal(new[] { "alice@example.test", "bob@example.test" }, mails);
        }

        [Fact]
        public void AnExpressionNodeSetsItsOutputFromItsInputsAndEachJobReachesItsEnd()
        {
            this.Run(() =>
            {
                // start 1 -> the designer's expression node 2 (SDK ServerService.ExecuteCalculationNode: TOTAL = AMOUNT * 2) -> end 3.
                Process process = PackageExportImportTests.Map(this.grade, "Sum", NodeType.StartPoint, NodeType.DotNetActivity, NodeType.EndPoint);
                foreach (string id in new[] { "AMOUNT", "TOTAL" })
                {
                    // Both variables are doubles, so 7.5 is kept without rounding.
                    process.Variables.Add(new Variable { Identity = new VariableIdentity { Id = id }, VariableType = VariableType.Double, Value = 0d });
                }

                process.Variables.Add(new Variable { Identity = new VariableIdentity { Id = "SPP_SYSTEM_SESSION_ID" }, VariableType = VariableType.Custom });
                process.Data.InputVariables.Add(new VariableIdentity { Id = "AMOUNT" });
                // Replaces the mapped node with a DotNetActivity built from the process summary;
                // it keeps the same identity, so the links in Release still reach it.
                var step = new DotNetActivity(process.ProcessSummary, true, false) { Identity = process.Nodes[1].Identity, MobileFriendly = true };
                process.Nodes[1] = step;
                foreach (string id in new[] { "SPP_SYSTEM_SESSION_ID", "TOTAL", "AMOUNT" })
                {
                    // The session id is passed as a string, while the other inputs are doubles.
                    step.InputVariables.Add(new Variable { Identity = new VariableIdentity { Id = id }, VariableType = id == "SPP_SYSTEM_SESSION_ID" ? VariableType.String : VariableType.Double });
                }

                var row = new DalsaTix.Core.Model.BusinessRules.DecisionTableCondition();
                row.ConditionOutputs.Add(new DalsaTix.Core.Model.BusinessRules.BusinessRuleOutput { Name = "TOTAL", Value = "0" });
                // Writes the step's parameter map from a decision table row whose one output is
                // TOTAL.
                DalsaTix.Core.CalculationNode.CalculationNodeParameterXmlGenerator.GenerateParameterMapXmlForExpressionNode(process, row, step, 1);
                // The script as the designer's expression editor writes it: the rule, with the variables it reads.
                var rule = new Rule { Script = "¬AMOUNT¬ * 2", RuleType = RuleEditorType.Expression };
                rule.RuleInputs.Add(new RuleInput { Id = "AMOUNT", VariableType = VariableType.Double });
                var map = XDocument.Parse(step.ParamsMappingXML);
                // Single requires the map to hold exactly one member named Script; its value
                // becomes the rule's XML.
                map.Descendants("member").Single(m => (string)m.Attribute("name") == "Script").SetAttributeValue("value", rule.ConvertToXml());
                // The edited map is written back without indentation.
                step.ParamsMappingXML = map.ToString(SaveOptions.DisableFormatting);
                PackageExportImportTests.Release(Session, process, 1, 2, 2, 3);
                // Traced: an AMOUNT of 1500 gives a TOTAL of 3000, and 7.5 gives 15.
                foreach (double amount in new[] { 1500, 7.5 })
                {
                    new JobService().CreateJob(Session, new ProcessIdentity { Id = this.grade, Version = 1 }, new ProcessInitialization { InputVariables = new JobVariableCollection { new JobVariable("AMOUNT", VariableType.Double, amount) } }, DataFormat.Default);
                }

                PerformAutomaticSteps();
            });

            // Each job's result line also ends with its stored TOTAL, found by job id.
            Assert.Equal(new[] { $"{(short)JobStatus.Completed} DotNetActivity2 {NodeType.EndPoint}3 3000", $"{(short)JobStatus.Completed} DotNetActivity2 {NodeType.EndPoint}3 15" }, this.store["JOB"].Select(job => Convert.ToInt16(job["JOB_STATUS"]) + " " + string.Join(" ", this.HistoryOf(job)) + " " + this.store["VARIABLE"].Single(v => ((byte[])v["OWNER_ID"]).SequenceEqual((byte[])job["JOB_ID"]) && (string)v["VAR_ID"] == "TOTAL")["VAR_VALUE"]));
        }

        /// <summary>
        /// An assembly added to the asset store and named by LoadFromStore (3), as the designer and 025's own code name a
        /// store assembly: browsed through 007 as the designer browses it, and a released map's .NET node on it run by the worker.
        /// </summary>
        [Fact]
        public void AnAssemblyInTheAssetStoreIsBrowsedAndItsDotNetStepSetsItsOutput()
        {
            // The file name includes this test's order id, so each run writes a new assembly.
            string file = Path.Combine(Path.GetTempPath(), "Stored" + this.order + ".dll");
            using (var provider = new Microsoft.CSharp.CSharpCodeProvider())
            {
                // The test stops here if the source does not compile.
                Assert.False(provider.CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters { OutputAssembly = file }, "namespace Stored { public class Doubler { public int Twice(int a) { return a * 2; } } }").Errors.HasErrors);
            }

            // Only the file name is used, both as the asset's name and as the component id that
            // the designer calls and the step look up.
            string name = Path.GetFileName(file);
            // Every browse call and the step name the assembly with this reference type.
            const short Store = (short)CompleteReferenceType.LoadFromStore;
            var browsed = new List<string>();
            this.Run(() =>
            {
                // The category id is the same one that Answer returns for CATEGORY_ACCESS queries.
                var asset = new DalsaTix.Core.Model.Assets.Asset { AssetData = File.ReadAllBytes(file), Category = new DalsaTix.Core.Model.Categories.CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" } };
                asset.Identity.Name = name;
                asset.Identity.AssetType = AssetType.DotNetAssembly;
                new AssetService().AddAsset(Session, asset);
                var designer = new DalsaTix.Core.Services.Integration.DotNetIntegrationService();
                // Collects in order the class list, each parameter as name:type, and the verified
                // assembly's simple name, to be checked after Run.
                browsed.AddRange(designer.GetClrComponentClasses(Session, new DalsaTix.Core.Model.Component.ClrComponent { CompleteReferenceType = Store, ComponentId = name }).Cast<string>());
                browsed.AddRange(designer.InterrogateClrComponentMethod(Session, new DalsaTix.Core.Model.Component.ClrComponentMethod { CompleteReferenceType = Store, ComponentId = name, TypeId = "Stored.Doubler", MethodId = "Twice", DuplicateMethodNumber = 1 }).ParametersInfo.Select(p => p.Name + ":" + p.ParameterTypeFullName));
                browsed.Add(designer.VerifyClrRComponent(Session, new DalsaTix.Core.Model.Component.ClrComponent { CompleteReferenceType = Store, ComponentId = name }).AssemblyFullName.Split(',')[0]);

                // start 1 -> .NET step 2 (TOTAL = Doubler.Twice(AMOUNT), from the store) -> end 3.
                Process process = PackageExportImportTests.Map(this.order, "Twice", NodeType.StartPoint, NodeType.DotNetActivity, NodeType.EndPoint);
                foreach (string id in new[] { "AMOUNT", "TOTAL" })
                {
                    process.Variables.Add(new Variable { Identity = new VariableIdentity { Id = id }, VariableType = VariableType.Int32, Value = 0 });
                }

                process.Data.InputVariables.Add(new VariableIdentity { Id = "AMOUNT" });
                var step = (DotNetActivity)process.Nodes[1];
                step.MobileFriendly = true;
                step.Priority = 1;
                step.Automatic = true;
                step.AssemblyLoadType = Store;
                step.AssemblyName = step.AssemblyId = name;
                step.ClassName = "Stored.Doubler";
                step.MethodName = "Twice";
                step.DuplicateMethodNo = 1;
                // Maps AMOUNT in to parameter a, and the method's return value out to TOTAL.
                step.ParamsMappingXML = "<parameters><param direction=\"in\" source=\"AMOUNT\" field=\"AMOUNT\" value=\"AMOUNT\" datatype=\"System.Int32\" name=\"a\"/><param direction=\"ret\" source=\"TOTAL\" field=\"TOTAL\" value=\"TOTAL\" datatype=\"System.Int32\" name=\"Return Parameter\"/></parameters>";
                step.InputVariables.Add(new Variable { Identity = new VariableIdentity { Id = "AMOUNT" }, VariableType = VariableType.Int32 });
                step.OutputVariables.Add(new Variable { Identity = new VariableIdentity { Id = "TOTAL" }, VariableType = VariableType.Int32 });
                PackageExportImportTests.Release(Session, process, 1, 2, 2, 3);
                // Traced: Twice(21) returns 42, which is stored as the job's TOTAL.
                new JobService().CreateJob(Session, new ProcessIdentity { Id = this.order, Version = 1 }, new ProcessInitialization { InputVariables = new JobVariableCollection { new JobVariable("AMOUNT", VariableType.Int32, 21) } }, DataFormat.Default);

                PerformAutomaticSteps();
            });

            // The browsed classes, the parameters including the return value, and the assembly
            // name without its extension.
            Assert.Equal(new[] { "Stored.Doubler", "a:System.Int32", "Return Parameter:System.Int32", Path.GetFileNameWithoutExtension(name) }, browsed);
            var job = Assert.Single(this.store["JOB"]);
            Assert.Equal($"{(short)JobStatus.Completed} DotNetActivity2 {NodeType.EndPoint}3 42", Convert.ToInt16(job["JOB_STATUS"]) + " " + string.Join(" ", this.HistoryOf(job)) + " " + this.store["VARIABLE"].Single(v => ((byte[])v["OWNER_ID"]).SequenceEqual((byte[])job["JOB_ID"]) && (string)v["VAR_ID"] == "TOTAL")["VAR_VALUE"]);
        }

        /// <summary>A local SMTP server on the listener: the recipients of each mail it receives.</summary>
        private static List<string> ServeSmtp(TcpListener server)
        {
            // The list is shared with the listener thread, which adds to it only under a lock.
            var mails = new List<string>();
            // A background thread, so it does not keep the test process alive.
            new Thread(() =>
            {
                try
                {
                    // Connections are served one at a time until Stop makes AcceptTcpClient throw.
                    while (true)
                    {
                        using (TcpClient client = server.AcceptTcpClient())
                        using (var reader = new StreamReader(client.GetStream()))
                        using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                        {
                            var to = new List<string>();
                            // The greeting a client waits for before it sends commands.
                            writer.WriteLine("220 localhost");
                            // A connection is read until QUIT or until the client closes the
                            // stream.
                            for (string line = reader.ReadLine(); line != null && !line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase); line = reader.ReadLine())
                            {
                                if (line.StartsWith("RCPT TO:", StringComparison.OrdinalIgnoreCase))
                                {
                                    // "RCPT TO:" is 8 characters; for example, "RCPT TO: <x>"
                                    // gives x after the spaces and angle brackets are trimmed.
                                    to.Add(line.Substring(8).Trim(' ', '<', '>'));
                                }
                                else if (line.Equals("DATA", StringComparison.OrdinalIgnoreCase))
                                {
                                    // After 354, the message is skipped up to the line holding a
                                    // single dot.
                                    writer.WriteLine("354 go on");
                                    while (reader.ReadLine() != ".")
                                    {
                                    }

                                    lock (mails)
                                    {
                                        // One entry per message: the connection's recipients
                                        // joined by spaces.
                                        mails.Add(string.Join(" ", to));
                                    }
                                }

                                // Every other command, and the end of each message, is answered
                                // 250.
                                writer.WriteLine("250 ok");
                            }

                            // Sent once the QUIT has been read, before the connection is disposed.
                            writer.WriteLine("221 bye");
                        }
                    }
                }
                catch (SocketException)
                {
                    // The listener is stopped.
                }
            }) { IsBackground = true }.Start();
            return mails;
        }

        /// <summary>
        /// The automatic steps, locked through the SDK activity service as 008's PerformAutoActivitiesWorker locks them, each
        /// handed to an AutoActivityThread as the worker's pool hands it on, which takes, runs and completes it.
        /// </summary>
        internal static void PerformAutomaticSteps(string session = Session)
        {
            // Automatic steps only, at most 10, which is more than the three jobs any test here
            // creates.
            var filter = new LockActivitiesFilter { ActivityType = (short)AutomaticType.On, MaxNumberOfActivities = 10, ExcludedPoolId = -1 };
            var sdkFilter = new Agility.Sdk.Model.Activities.LockActivitiesFilter();
            // The filter is copied into the SDK's model, because the lock goes through the SDK
            // service.
            sdkFilter.ConvertFromCoreModel(filter);
            var locked = new LockedActivityCollection();
            // The channel factory is disposed once the lock call returns.
            using (var factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkActivityServiceChannelFactory())
            {
                // The locked steps are converted back to the core model that the worker's thread
                // takes.
                factory.CreateChannel().LockActivities(session, sdkFilter).ConvertCollectionToCoreModel(locked);
            }

            // Each locked step gets its own thread object and is run in turn; the tests read the
            // store once this loop ends.
            foreach (LockedActivity activity in locked)
            {
                var thread = new AutoActivityThread("Default");
                thread.SetData(new AutoActivityInfo(activity), null, null);
                thread.Run();
            }
        }

        /// <summary>
        /// A byte array's == compares references, so job ids are matched with SequenceEqual; node
        /// names come out in the store's row order.
        /// </summary>
        private IEnumerable<string> HistoryOf(Dictionary<string, object> job) =>
            this.store["JOB_HISTORY"].Where(h => ((byte[])h["JOB_ID"]).SequenceEqual((byte[])job["JOB_ID"])).Select(h => (string)h["NODE_NAME"]);

        /// <summary>
        /// Runs the action on 017's repositories over the store, with the core services (007) and the SDK activity
        /// service (002) that the worker calls hosted here.
        /// </summary>
        private void Run(Action action)
        {
            // The first listener hosts the core services. Each On maps an operation to the same
            // call on a new service instance, and operations without a result return null.
            // AssetService is hosted as a single instance.
            using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" }).On("GetServerSettings", a => this.settings).On("GetReferences", a => new ServerService().GetReferences((string)a[0], (bool)a[1])).On("ExecuteCalculationNode", a => new ServerService().ExecuteCalculationNode((string)a[0], (DalsaTix.Core.Model.Calculations.CalculationNode)a[1]))
                .Host<IJobService>("JobService").On("EvaluateAndProcessJob", a => { new JobService().EvaluateAndProcessJob((string)a[0], (JobEvaluationInput)a[1]); return null; })
                .Host<IActivityService>("ActivityService")
                .On("LockActivities", a => new ActivityService().LockActivities((string)a[0], (LockActivitiesFilter)a[1]))
                .On("TakePendingActivity", a => new ActivityService().TakePendingActivity((string)a[0], (JobActivityIdentity)a[1], (DataFormat)a[2]))
                .On("CompleteActivity", a => { new ActivityService().CompleteActivity((string)a[0], (JobActivityIdentity)a[1], (JobActivityOutput)a[2], (DataFormat)a[3]); return null; })
                .On("HandleAutomaticActivityFailure", a => { new ActivityService().HandleAutomaticActivityFailure((string)a[0], (AutomaticActivityErrorInfo)a[1], (ActivityType)a[2]); return null; })
                .Host<IAssetService>("AssetService", new AssetService())
                .Host<IProcessService>("ProcessService").On("GetProcessDotNetAssemblies", a => new ProcessService().GetProcessDotNetAssemblies((string)a[0], (ProcessIdentity)a[1]))
                .Host<IDotNetIntegrationService>("DotNetIntegrationService").On("ValidateDotNetScript", a => new DalsaTix.Core.DotNetController().ValidateDotNetScript((DalsaTix.Core.Model.DotNetController.DotNetScript)a[1]))
                .Host<IUserService>("UserService").On("ValidateSession", a => new UserService().ValidateSession((string)a[0], (bool)a[1], (AclType)a[2], (PermissionType)a[3], (LogOnProtocol)a[4], (bool)a[5]))
                .Host<IServerIntegrationService>("ServerIntegrationService").On("SendEmail", a => { new ServerIntegrationService().SendEmail((string)a[0], (DalsaTix.Core.Model.Email.EmailInfo)a[1], (string)a[2]); return null; }))
            using (new CoreServiceListener("http://localhost:18484/sdk/").Host<Agility.Sdk.Model.Interfaces.Services.IActivityService>("ActivityService")
                .On("LockActivities", a => new Agility.Sdk.Services.ActivityService().LockActivities((string)a[0], (Agility.Sdk.Model.Activities.LockActivitiesFilter)a[1]))
                .On("TakeActivity", a => new Agility.Sdk.Services.ActivityService().TakeActivity((string)a[0], (Agility.Sdk.Model.Activities.JobActivityIdentity)a[1]))
                .On("CompleteActivity", a => { new Agility.Sdk.Services.ActivityService().CompleteActivity((string)a[0], (Agility.Sdk.Model.Activities.JobActivityIdentity)a[1], (Agility.Sdk.Model.Activities.JobActivityOutput)a[2]); return null; })
                .Host<Agility.Sdk.Model.Interfaces.Services.IServerService>("ServerService")
                .On("SendEmail3", a => { new Agility.Sdk.Services.ServerService().SendEmail3((string)a[0], (Agility.Sdk.Model.Email.EmailInfo3)a[1], (string)a[2], (Agility.Sdk.Model.Variables.InputVariableCollection)a[3]); return null; })
                .On("ExecuteCalculationNode", a => new Agility.Sdk.Services.ServerService().ExecuteCalculationNode((string)a[0], (Agility.Sdk.Model.Calculations.CalculationNode)a[1])))
            using (new RecordingDatabase { Rows = c => this.store.TableOf(c) != null ? this.store.Read(c) : Answer(c), Changed = c => this.store.TableOf(c) != null ? this.store.Write(c) : 1 })
            {
                // The action runs while both listeners and the database are active; they are
                // disposed in reverse order afterwards.
                action();
            }
        }

        /// <summary>The database's version, the category's access token; other tables hold no rows for these processes.</summary>
        private static DataTable Answer(DbCommand command)
        {
            // Answer matches text in the command's SQL as Store.Bound returns it.
            string sql = JobLifecycleTests.Store.Bound(command);
            // A DB_VERSION query gets the version row, a CATEGORY_ACCESS query gets the category
            // id as bytes, and any other query gets no rows.
            return sql.Contains("FROM DB_VERSION") ? RecordingDatabase.Row("8.1.0.12")
                : sql.Contains("FROM CATEGORY_ACCESS") ? RecordingDatabase.Row(BinaryConverter.ConvertStringToByte("201F370CA5164F76ADDD8EEEFF666AF7"))
                : new DataTable();
        }
    }
}
