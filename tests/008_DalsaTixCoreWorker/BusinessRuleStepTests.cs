/*
 * Runs a process whose automatic middle step is set up as a business-rule evaluation node and
 * checks what that step writes back to each job. The test adds a logic rule through the SDK
 * service, then saves and releases a three-node process that calls the rule with AMOUNT and maps
 * its DISCOUNT result. It then creates two jobs and runs the pending automatic steps. Service
 * calls are routed through two in-process listeners, each operation name mapped to a fresh
 * instance of the matching service class. Database reads first pass through Answer, which either
 * supplies a canned result or lets the users' store answer. The constructor seeds shared settings
 * before the test runs, and Dispose releases the users' fixture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CustomException;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.JobEvaluation;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Services;
using Tests.Common;
using Tests.CoreServices;
using Xunit;
using Sdk = Agility.Sdk.Model.BusinessRules;

namespace Tests.CoreWorker
{
    /// <summary>
    /// A process whose automatic step is the designer's business-rule node (TaldeRo.Sdk BusinessRuleService.EvaluateBusinessRule,
    /// its parameters as 025's BusinessRuleNodeConvertor writes them) evaluating a logic rule added through the SDK: its jobs,
    /// created through 007, run as AutomaticStepTests' run theirs, the rule evaluated through the SDK's and 007's services, on
    /// AccessCheckTests' users and store.
    /// </summary>
    [Collection("Repositories")]
    public sealed class BusinessRuleStepTests : IDisposable
    {
        private const string SystemSession = "0F1E2D3C4B5A69788796A5B4C3D2E1F0";
        private const string Category = "201F370CA5164F76ADDD8EEEFF666AF7";

        /// <summary>
        /// A fresh upper-case, dash-free id for each test instance. The same value is the added
        /// rule's identity and the inline first parameter of the step, so the step evaluates
        /// exactly this rule.
        /// </summary>
        private readonly string rule = Guid.NewGuid().ToString("N").ToUpperInvariant();
        /// <summary>
        /// The process id is also the filter on the JOB rows at the end, which keeps jobs left by
        /// other tests in the shared store out of the assertion.
        /// </summary>
        private readonly string process = Guid.NewGuid().ToString("N").ToUpperInvariant();
        /// <summary>
        /// Supplies the log-on, the Answers hook, the Run wrapper and the recording store that the
        /// services read and write during the test.
        /// </summary>
        private readonly AccessCheckTests users = new AccessCheckTests("BUSINESS_RULE", "BP_NODE", "ACTIVITY", "ACTIVITY_INFO", "DESTINATION", "DECISION", "CATEGORY", "VARIABLE", "ACTIVITY_VARIABLE", "NET_SCRIPT_ACTIVITY_DETAIL", "XML_ACTIVITY_DETAILS", "DOTNET_ACTIVITY_DETAIL", "REFERENCE", "XML_EXPRESSION", "EMBEDDED_PROCESS", "LIVE_ACTIVITY", "JOB_HISTORY", "JOB_VARIABLE_HISTORY", "WORKER_TASK");

        public BusinessRuleStepTests()
        {
            // Replaces the cached server settings' entity before any service reads the cache; its
            // SLA list has a single included level-0 entry.
            ServerSettingsCache.GetItem<ServerSettings>().ServerEntity = new ServerSettingsServerEntity { SLA = new SLAStatusCollection { new SLAStatus { Level = 0, IsIncluded = true } } };
            // Seeds joined values the store hands back. "M" matches the machine name that the
            // hosted GetMachineDetails returns.
            this.users.store.Joined["ARCHIVE_TO_PI"] = (short)0;
            this.users.store.Joined["MACHINE_NAME"] = "M";
        }

        public void Dispose() => this.users.Dispose();

        /// <summary>
        /// start 1 -> business-rule step 2 (the rule Discount: AMOUNT &gt; 1000 sets DISCOUNT 10, else 0) -> end 3: a job
        /// of AMOUNT 1500 and one of 500 reach the end with DISCOUNT 10 and 0.
        /// </summary>
        [Fact]
        public void TwoJobsPastABusinessRuleStepReachTheirEndWithTheRulesOutputs()
        {
            // Set before Run so that every command issued inside the run passes through Answer
            // first.
            this.users.Answers = this.Answer;
            this.users.Run(() =>
            {
                this.users.AddUsers();
                string session = this.users.LogOn("administrator");
                // Each On maps an operation name to a lambda that casts the positional arguments
                // a[0..n] to the service method's parameter types. Operations that return void
                // answer null.
                using (new CoreServiceListener().Host<IServerService>("ServerService")
                    .On("AddBusinessRule", a => new ServerService().AddBusinessRule((string)a[0], (BusinessRule)a[1], (bool)a[2], (bool)a[3]))
                    .On("EvaluateBusinessRule", a => new ServerService().EvaluateBusinessRule((string)a[0], (BusinessRuleIdentity)a[1], (BusinessRuleInputCollection)a[2], (bool)a[3], (DataFormat)a[4], (bool)a[5]))
                    .On("ExecuteCalculationNode", a => new ServerService().ExecuteCalculationNode((string)a[0], (DalsaTix.Core.Model.Calculations.CalculationNode)a[1]))
                    .On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" }).On("GetServerSettings", a => ServerSettingsCache.GetItem<ServerSettings>()).On("GetReferences", a => new ServerService().GetReferences((string)a[0], (bool)a[1]))
                    .Host<IProcessService>("ProcessService").On("SaveProcess", a => new ProcessService().SaveProcess((string)a[0], (Process)a[1], (SaveProcessOptions)a[2], (bool)a[3]))
                    .On("GetProcessDotNetAssemblies", a => new ProcessService().GetProcessDotNetAssemblies((string)a[0], (ProcessIdentity)a[1]))
                    .Host<IJobService>("JobService").On("CreateJobSync", a => new JobService().CreateJobSync((string)a[0], (DalsaTix.Core.Model.Synchronous.CreateJobSyncInput)a[1], (DataFormat)a[2]))
                    .On("EvaluateAndProcessJob", a => { new JobService().EvaluateAndProcessJob((string)a[0], (JobEvaluationInput)a[1]); return null; })
                    .Host<IActivityService>("ActivityService")
                    .On("LockActivities", a => new ActivityService().LockActivities((string)a[0], (LockActivitiesFilter)a[1]))
                    .On("TakePendingActivity", a => new ActivityService().TakePendingActivity((string)a[0], (JobActivityIdentity)a[1], (DataFormat)a[2]))
                    .On("CompleteActivity", a => { new ActivityService().CompleteActivity((string)a[0], (JobActivityIdentity)a[1], (JobActivityOutput)a[2], (DataFormat)a[3]); return null; })
                    .On("HandleAutomaticActivityFailure", a => { new ActivityService().HandleAutomaticActivityFailure((string)a[0], (AutomaticActivityErrorInfo)a[1], (ActivityType)a[2]); return null; })
                    .Host<IUserService>("UserService").On("ValidateSession", a => new UserService().ValidateSession((string)a[0], (bool)a[1], (AclType)a[2], (PermissionType)a[3], (LogOnProtocol)a[4], (bool)a[5])))
                using (new CoreServiceListener("http://localhost:18484/sdk/").Host<Agility.Sdk.Model.Interfaces.Services.IActivityService>("ActivityService")
                    .On("LockActivities", a => new Agility.Sdk.Services.ActivityService().LockActivities((string)a[0], (Agility.Sdk.Model.Activities.LockActivitiesFilter)a[1]))
                    .On("TakeActivity", a => new Agility.Sdk.Services.ActivityService().TakeActivity((string)a[0], (Agility.Sdk.Model.Activities.JobActivityIdentity)a[1]))
                    .On("CompleteActivity", a => { new Agility.Sdk.Services.ActivityService().CompleteActivity((string)a[0], (Agility.Sdk.Model.Activities.JobActivityIdentity)a[1], (Agility.Sdk.Model.Activities.JobActivityOutput)a[2]); return null; })
                    .Host<Agility.Sdk.Model.Interfaces.Services.IBusinessRuleService>("BusinessRuleService")
                    .On("EvaluateBusinessRule", a => new Agility.Sdk.Services.BusinessRuleService().EvaluateBusinessRule((string)a[0], (Sdk.BusinessRuleIdentity)a[1], (Sdk.BusinessRuleInputCollection)a[2], (bool)a[3]))
                    .Host<Agility.Sdk.Model.Interfaces.Services.IServerService>("ServerService")
                    .On("ExecuteCalculationNode", a => new Agility.Sdk.Services.ServerService().ExecuteCalculationNode((string)a[0], (Agility.Sdk.Model.Calculations.CalculationNode)a[1])))
                {
                    // The rule must be stored before the step runs, because evaluation looks up
                    // its latest version (see Answer).
                    new Agility.Sdk.Services.BusinessRuleService().AddBusinessRule(session, this.Discount());
                    // Builds three nodes: start, .NET activity and end. Nodes[1] is the activity
                    // that becomes the business-rule step.
                    Process map = PackageExportImportTests.Map(this.process, "Order", NodeType.StartPoint, NodeType.DotNetActivity, NodeType.EndPoint);
                    foreach (string id in new[] { "AMOUNT", "DISCOUNT" })
                    {
                        // Both values are Int32 and start at 0. The final DISCOUNT check reads the
                        // value the step wrote over that 0.
                        map.Variables.Add(new Variable { Identity = new VariableIdentity { Id = id }, VariableType = VariableType.Int32, Value = 0 });
                    }

                    map.Variables.Add(new Variable { Identity = new VariableIdentity { Id = "SPP_SYSTEM_SESSION_ID" }, VariableType = VariableType.Custom });
                    // AMOUNT is the process's input, which is what lets each job set it at
                    // creation.
                    map.Data.InputVariables.Add(new VariableIdentity { Id = "AMOUNT" });
                    var step = (DotNetActivity)map.Nodes[1];
                    step.MobileFriendly = true;
                    step.Priority = 1;
                    step.Automatic = true;
                    // The designer's business-rule node, as it types it (025 ImportExportHelper reads the type so).
                    step.DesignTimeType = DalsaTix.Core.Model.Constants.DotNetActivityTypes.EvaluateBusinessRuleActivityNode;
                    step.AssemblyName = step.AssemblyId = "TaldeRo.Sdk.dll";
                    step.ClassName = "TaldeRo.Sdk.BusinessRuleService";
                    step.MethodName = "EvaluateBusinessRule";
                    step.DuplicateMethodNo = 1;
                    // The first parameter names the rule inline. The "in" parameter sends the
                    // member Name AMOUNT, its Type as the short value of SimpleVariableType.Long,
                    // and its Value from the AMOUNT variable. The "ret" parameter maps the rule's
                    // DISCOUNT back to the DISCOUNT variable. The converter rewrites this for the
                    // method "EvaluateRule".
                    step.ParamsMappingXML = new DalsaTix.Core.Upgrade.BusinessRuleNodeConvertor().GetParameterMappingsXml(
                        "<parameters><param source=\"inline\" value=\"" + this.rule + "\"/>"
                        + "<param direction=\"in\"><member><member name=\"Name\" type=\"System.String\" source=\"inline\" value=\"AMOUNT\"/><member name=\"Type\" type=\"System.Int16\" source=\"inline\" value=\"" + (short)SimpleVariableType.Long + "\"/><member name=\"Value\" type=\"System.Object\" source=\"AMOUNT\" field=\"AMOUNT\" value=\"AMOUNT\"/></member></param>"
                        + "<param direction=\"ret\"><member><member name=\"Name\" type=\"System.String\" source=\"inline\" value=\"DISCOUNT\"/><member name=\"Value\" type=\"System.Object\" source=\"DISCOUNT\" field=\"DISCOUNT\" value=\"DISCOUNT\"/></member></param></parameters>",
                        "EvaluateRule");
                    // The session id goes in as a String and AMOUNT as an Int32, matching the
                    // process variables declared above.
                    foreach (string id in new[] { "SPP_SYSTEM_SESSION_ID", "AMOUNT" })
                    {
                        step.InputVariables.Add(new Variable { Identity = new VariableIdentity { Id = id }, VariableType = id == "AMOUNT" ? VariableType.Int32 : VariableType.String });
                    }

                    // DISCOUNT is the step's only output, so it is the one variable the step
                    // writes back to the job.
                    step.OutputVariables.Add(new Variable { Identity = new VariableIdentity { Id = "DISCOUNT" }, VariableType = VariableType.Int32 });
                    PackageExportImportTests.Release(session, map, 1, 2, 2, 3);
                    foreach (int amount in new[] { 1500, 500 })
                    {
                        // Version 1 is the version just released. Jobs are created 1500 first and
                        // then 500, and the expected array below follows that order.
                        new JobService().CreateJob(session, new ProcessIdentity { Id = this.process, Version = 1 }, new ProcessInitialization { InputVariables = new JobVariableCollection { new JobVariable("AMOUNT", VariableType.Int32, amount) } }, DataFormat.Default);
                    }

                    // Runs the pending automatic steps under the system session, which is where
                    // the step evaluates the rule for each job.
                    AutomaticStepTests.PerformAutomaticSteps(SystemSession);
                }
            });

            // PROCESS_ID is stored as bytes, so it is converted to a string before being compared
            // with the upper-case process id.
            var jobs = this.users.store["JOB"].Where(job => BinaryConverter.ConvertByteToString((byte[])job["PROCESS_ID"]) == this.process);
            // Each job becomes "status node-names DISCOUNT". For example, AMOUNT 1500 is greater
            // than 1000, giving "… DotNetActivity2 EndPoint3 10", while 500 gives "… 0". Single
            // fails unless the job has exactly one DISCOUNT row.
            Assert.Equal(new[] { $"{(short)JobStatus.Completed} DotNetActivity2 {NodeType.EndPoint}3 10", $"{(short)JobStatus.Completed} DotNetActivity2 {NodeType.EndPoint}3 0" }, jobs.Select(job => Convert.ToInt16(job["JOB_STATUS"]) + " "
                + string.Join(" ", this.users.store["JOB_HISTORY"].Where(h => ((byte[])h["JOB_ID"]).SequenceEqual((byte[])job["JOB_ID"])).Select(h => (string)h["NODE_NAME"])) + " "
                + this.users.store["VARIABLE"].Single(v => ((byte[])v["OWNER_ID"]).SequenceEqual((byte[])job["JOB_ID"]) && (string)v["VAR_ID"] == "DISCOUNT")["VAR_VALUE"]));
        }

        /// <summary>The rule of BusinessRuleServiceTests: input AMOUNT, output DISCOUNT; AMOUNT &gt; 1000 sets DISCOUNT 10, else 0.</summary>
        private Sdk.BusinessRule Discount()
        {
            // A logic rule, version 1, filed under the fixed category, with the test's own rule
            // id.
            var added = new Sdk.BusinessRule { RuleType = (short)RuleType.Logic, Description = "Discount" };
            added.Identity.Id = this.rule;
            added.Identity.Name = "Discount";
            added.Identity.Version = 1;
            added.CategoryIdentity.Id = Category;
            added.ReleaseRuleData.Inputs = new Sdk.ParameterDetailsCollection { new Sdk.ParameterDetails { Name = "AMOUNT", ParameterDetailsType = (short)VariableType.Int32 } };
            added.ReleaseRuleData.Outputs = new Sdk.ParameterDetailsCollection { new Sdk.ParameterDetails { Name = "DISCOUNT", ParameterDetailsType = (short)VariableType.Int32 } };
            added.ReleaseRuleData.BusinessRuleCalculations = new Sdk.BusinessRuleCalculationCollection();
            added.ReleaseRuleData.Variables = new Sdk.VariableDetailsCollection();
            // Builds a single calculation that sets DISCOUNT to an inline constant, so the then
            // and else branches differ only in that value.
            Func<int, Sdk.BusinessRuleCalculationCollection> discount = value => new Sdk.BusinessRuleCalculationCollection { new Sdk.BusinessRuleCalculation { VariableName = "DISCOUNT", Description = "DISCOUNT " + value, CalculationElements = new Sdk.BusinessRuleCalculationElementCollection { new Sdk.BusinessRuleCalculationElement { Source = "inline", Value = value, Operator = string.Empty, ConditionOperator = string.Empty } } } };
            // One outcome with one condition, AMOUNT > 1000. Its then branch yields 10 and its
            // else branch yields 0, and both branches fall through.
            added.ReleaseRuleData.Outcomes = new Sdk.OutcomeCollection { new Sdk.Outcome { Name = "Big", Conditions = new Sdk.RuleConditionCollection { new Sdk.RuleCondition { Id = "AMOUNT", Operator = ">", Value = 1000 } }, EmbeddedCalculations = discount(10), EmbeddedElseCalculations = discount(0), FallThrough = true, ElseFallThrough = true } };
            return added;
        }

        /// <summary>The database's version, the server's settings, the rule's latest version (as BusinessRuleServiceTests answer them); other reads are the users' store's.</summary>
        private DataTable Answer(DbCommand command)
        {
            // The command text as Store.Bound renders it; all the matching below is done on this
            // string.
            string sql = JobLifecycleTests.Store.Bound(command);
            // Finds the subquery that picks a business rule's highest VERSION.
            Match latest = Regex.Match(sql, @"\(SELECT MAX\(VERSION\) FROM BUSINESS_RULE WHERE [^)]*\)");
            if (latest.Success && command.Parameters.Contains("@BusinessRuleID"))
            {
                byte[] id = (byte[])command.Parameters["@BusinessRuleID"].Value;
                // Swaps the subquery for the literal highest VERSION among store rows whose
                // UNIQUE_ID equals @BusinessRuleID, or, when the subquery filters on PROCESS_ID,
                // whose PROCESS_ID equals it. If no row matches, the literal is -1. For example,
                // the rule added at version 1 becomes "1".
                command.CommandText = sql.Replace(latest.Value, this.users.store["BUSINESS_RULE"].Where(r => id.SequenceEqual((byte[])r["UNIQUE_ID"]) || (latest.Value.Contains("PROCESS_ID") && r["PROCESS_ID"] is byte[] p && id.SequenceEqual(p))).Select(r => Convert.ToDecimal(r["VERSION"])).DefaultIfEmpty(-1).Max().ToString(CultureInfo.InvariantCulture));
                try
                {
                    return this.users.store.Read(command);
                }
                finally
                {
                    // Restored in finally so the command leaves Answer with its own text even if
                    // Read throws.
                    command.CommandText = sql;
                }
            }

            const string Settings = "<ServerSettingsServerEntity><ServerSettingsServerEntity/></ServerSettingsServerEntity>";
            // The reads are checked in order: the database version, the exact settings select, the
            // server and known-servers join (one row ending in Settings and "Server"), and the
            // "WITH Cat(" query, which gets an empty table. Any other command gets null.
            return sql.Contains("FROM DB_VERSION") ? RecordingDatabase.Row("8.1.0.12") : sql == "SELECT SERVER_DATA.SERVER_SETTINGS FROM SERVER_DATA" ? RecordingDatabase.Row(Settings)
                : sql.Contains("FROM SERVER_DATA  WITH (NOLOCK)  INNER JOIN KNOWN_SERVERS") ? RecordingDatabase.Row((short)0, (short)0, (short)0, (short)0, (short)0, DateTime.Now, false, (short)0, false, new byte[16], (short)0, (short)0, 0, 0, new byte[16], (short)0, (short)0, (short)0, (short)0, false, false, false, false, false, string.Empty, new byte[16], (short)0, new byte[16], string.Empty, false, (short)0, (short)0, false, false, Settings, "Server", DBNull.Value, DBNull.Value)
                : sql.StartsWith("WITH Cat(") ? new DataTable() : null;
        }
    }
}
