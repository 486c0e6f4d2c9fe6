using System;
using System.Collections.Generic;
using System.Linq;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Services;
using Tests.Common;
using Tests.CoreServices;
using Xunit;
using Sdk = Agility.Sdk.Model.BusinessRules;

namespace Tests.AgilitySdkServices
{
    /// <summary>
    /// Decision tables and digital-assistant rules through the SDK's BusinessRuleService as its clients call it, handing on to
    /// 007's process and server services at the listener, on 017's repositories over JobLifecycleTests' store (AccessCheckTests'
    /// users, 025's real SessionValidator).
    /// </summary>
    [Collection("Repositories")]
    public sealed class DecisionTableTests : IDisposable
    {
        private const string Administrator = "7DF43CCDF24611D2804B00104B71BD10";
        private const string Category = "201F370CA5164F76ADDD8EEEFF666AF7";

        private readonly AccessCheckTests users = new AccessCheckTests("BUSINESS_RULE", "BP_NODE", "ACTIVITY", "ACTIVITY_INFO", "DESTINATION", "DECISION", "CATEGORY", "VARIABLE", "ACTIVITY_VARIABLE", "DOTNET_ACTIVITY_DETAIL", "XML_EXPRESSION", "EMBEDDED_PROCESS", "AUDIT_LOG");

        public DecisionTableTests() => ServerSettingsCache.GetItem<ServerSettings>().ServerEntity = new ServerSettingsServerEntity();

        public void Dispose() => this.users.Dispose();

        /// <summary>
        /// A decision table (inputs AMOUNT and RATE, output DISCOUNT; AMOUNT &gt; 1000 gives 10, AMOUNT &gt; 100 gives the
        /// value of RATE) saved through the SDK gets its rule row, reads back with its rows as saved, is saved again and released,
        /// and passes 007's validation for its release, which compiles the row reading RATE; evaluated through the SDK (007's
        /// job service running its synchronous job, whose rows' calculation nodes call the SDK's and 007's server services) for
        /// AMOUNT 1500 (first row: 10), 500 (second row: RATE's 7) and 50 (no row: DISCOUNT keeps its initial 0).
        /// </summary>
        [Fact]
        public void ADecisionTableIsSavedWithItsRuleRowAndReadBackAsSaved()
        {
            var sdk = new Agility.Sdk.Services.BusinessRuleService();
            var identity = new Sdk.BusinessRuleIdentity { Id = Guid.NewGuid().ToString("N").ToUpperInvariant(), Name = "Discounts", Version = 1 };
            Sdk.DecisionTable table = Table(identity);

            Sdk.DecisionTable read = null;
            Sdk.DecisionTable reread = null;
            var evaluated = new List<string>();
            this.Run(session =>
            {
                identity = sdk.SaveDecisionTableRule(session, identity, table, new Agility.Sdk.Model.Processes.SaveProcessOptions());
                read = sdk.GetDecisionTableRule(session, identity);
                read.ProcessData.Identity.Version = identity.Version;
                // The designer gives each output its variable's type again (a first-found table takes numeric outputs only).
                read.DecisionTableConditions.ForEach(r => r.ConditionOutputs.ForEach(o => o.Type = (short)SimpleVariableType.Short));
                identity = sdk.SaveDecisionTableRule(session, identity, read, new Agility.Sdk.Model.Processes.SaveProcessOptions { Release = true });
                reread = sdk.GetDecisionTableRule(session, identity);

                // The designer has 007 validate the table's process for its release: each row's output scripts are compiled.
                new ProcessService().ValidateProcess(session, new ProcessService().GetProcess(session, new ProcessIdentity { Id = identity.Id, Version = identity.Version }), new SaveProcessOptions { Release = true });

                // Evaluated for an AMOUNT hitting the first row, one hitting the second (DISCOUNT reads RATE) and one hitting none.
                foreach (int amount in new[] { 1500, 500, 50 })
                {
                    var inputs = new Sdk.BusinessRuleInputCollection { new Sdk.BusinessRuleInput { Name = "AMOUNT", Type = (short)SimpleVariableType.Long, Value = amount }, new Sdk.BusinessRuleInput { Name = "RATE", Type = (short)SimpleVariableType.Long, Value = 7 } };
                    evaluated.Add(string.Join(" ", sdk.EvaluateBusinessRule(session, new Sdk.BusinessRuleIdentity { Id = identity.Id }, inputs, true).Select(o => o.Name + "=" + o.Value)));
                }
            });

            // A rule row for each saved version, of the table's rule type.
            Assert.Equal(new[] { (short)RuleType.DecisionTable, (short)RuleType.DecisionTable }, this.users.store["BUSINESS_RULE"].Select(r => Convert.ToInt16(r["RULE_TYPE"])));
            foreach (Sdk.DecisionTable back in new[] { read, reread })
            {
                Assert.Equal(new[] { "AMOUNT>1000", "AMOUNT>100" }, back.DecisionTableConditions.Select(r => string.Join(" ", r.ConditionParts.Select(p => p.Source + p.Operator + p.Value))));
                Assert.Equal(new[] { "DISCOUNT=10", "DISCOUNT=¬RATE¬" }, back.DecisionTableConditions.Select(r => string.Join(" ", r.ConditionOutputs.Select(o => o.Name + "=" + o.Value))));
            }

            Assert.Equal(new[] { "DISCOUNT=10", "DISCOUNT=7", "DISCOUNT=0" }, evaluated);
        }

        /// <summary>
        /// A first-found decision table whose first row gives a text output is refused on its save, and the audit log says that
        /// the rule could not be saved.
        /// </summary>
        [Fact]
        public void ADecisionTableRefusedOnItsSaveIsAuditedAsNotSaved()
        {
            var sdk = new Agility.Sdk.Services.BusinessRuleService();
            var identity = new Sdk.BusinessRuleIdentity { Id = Guid.NewGuid().ToString("N").ToUpperInvariant(), Name = "Discounts", Version = 1 };
            Sdk.DecisionTable table = Table(identity);
            table.DecisionTableConditions[0].ConditionOutputs[0].Type = (short)SimpleVariableType.VariableTypeString;

            ServerSettings settings = ServerSettingsCache.GetItem<ServerSettings>();
            bool auditLog = settings.AuditLog;
            settings.AuditLog = true;
            try
            {
                this.Run(session => Assert.ThrowsAny<Exception>(() => sdk.SaveDecisionTableRule(session, identity, table, new Agility.Sdk.Model.Processes.SaveProcessOptions())));
            }
            finally
            {
                settings.AuditLog = auditLog;
            }

            Assert.Equal(new[] { "Business rule Discounts version 1 could not be saved." }, this.users.store["AUDIT_LOG"].Select(r => r["AUDIT_ENTRY_DESCRIPTION"] as string).Where(d => d != null && d.StartsWith("Business rule")));
        }

        /// <summary>
        /// A digital-assistant rule (the same rows) saved through the SDK gets its rule row as a digital-assistant rule, reads back
        /// with its rows as saved, saved again and read back the same; it is refused to the SDK's evaluation, which does not allow
        /// digital-assistant rules, and evaluated as the digital assistant's executor evaluates it (007's ServerService, digital-
        /// assistant rules allowed, the usable resources as input): AMOUNT 1500 gives the first row (DISCOUNT 10, ExecutionResult 1),
        /// 500 the second (RATE's 7, ExecutionResult 2), 50 no row (ExecutionResult 0).
        /// </summary>
        [Fact]
        public void ADigitalAssistantRuleIsReadBackAsSavedAndEvaluatedOnlyWhereAssistantRulesAreAllowed()
        {
            var sdk = new Agility.Sdk.Services.BusinessRuleService();
            var identity = new Sdk.BusinessRuleIdentity { Id = Guid.NewGuid().ToString("N").ToUpperInvariant(), Name = "Assign", Version = 1 };
            var rule = new Sdk.DigitalAssistantRule { RuleIdentity = identity, DecisionTable = Table(identity) };

            Sdk.DigitalAssistantRule read = null;
            Sdk.DigitalAssistantRule reread = null;
            string refused = null;
            var evaluated = new List<string>();
            this.Run(session =>
            {
                identity = sdk.SaveDigitalAssistantRule(session, rule, new Agility.Sdk.Model.Processes.SaveProcessOptions { Release = true });
                read = sdk.GetDigitalAssistantRule(session, identity);
                // The designer resaves it under its identity (GetDigitalAssistantRule reads back the table only), outputs typed as above.
                read.RuleIdentity = identity;
                read.DecisionTable.ProcessData.Identity.Version = identity.Version;
                read.DecisionTable.DecisionTableConditions.ForEach(r => r.ConditionOutputs.ForEach(o => o.Type = (short)SimpleVariableType.Short));
                identity = sdk.SaveDigitalAssistantRule(session, read, new Agility.Sdk.Model.Processes.SaveProcessOptions { Release = true });
                reread = sdk.GetDigitalAssistantRule(session, identity);
                refused = Assert.ThrowsAny<Exception>(() => sdk.EvaluateBusinessRule(session, new Sdk.BusinessRuleIdentity { Id = identity.Id }, new Sdk.BusinessRuleInputCollection(), true)).Message;

                // As DigitalAssistantExecutor evaluates it: the activity's users as the usable resources, released version, assistant rules allowed.
                foreach (int amount in new[] { 1500, 500, 50 })
                {
                    var inputs = new BusinessRuleInputCollection { new BusinessRuleInput { Name = "AMOUNT", Type = SimpleVariableType.Long, Value = amount }, new BusinessRuleInput { Name = "RATE", Type = SimpleVariableType.Long, Value = 7 }, new BusinessRuleInput { Name = "Usbres1247F70C509943ED86087FDF8406D06C", Type = SimpleVariableType.VariableTypeString, Value = Administrator } };
                    using (var factory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        evaluated.Add(string.Join(" ", factory.CreateChannel().EvaluateBusinessRule(session, new BusinessRuleIdentity { Id = identity.Id, Version = 0 }, inputs, true, DataFormat.Default, true).OrderBy(o => o.Name).Select(o => o.Name + "=" + o.Value)));
                    }
                }
            });

            Assert.Equal(new[] { (short)RuleType.DigitalAssistant, (short)RuleType.DigitalAssistant }, this.users.store["BUSINESS_RULE"].Select(r => Convert.ToInt16(r["RULE_TYPE"])));
            foreach (Sdk.DigitalAssistantRule back in new[] { read, reread })
            {
                // Each row also tests the usable resources for the row's user, read back as a part with no source (DecisionTableProcessBuilder.ConvertRuleToConditionParts).
                Assert.Equal(new[] { "AMOUNT>1000 ?", "AMOUNT>100 ?" }, back.DecisionTable.DecisionTableConditions.Select(r => string.Join(" ", r.ConditionParts.Select(p => p.Source == null ? "?" : p.Source + p.Operator + p.Value))));
                Assert.Equal(new[] { "DISCOUNT=10", "DISCOUNT=¬RATE¬" }, back.DecisionTable.DecisionTableConditions.Select(r => string.Join(" ", r.ConditionOutputs.Select(o => o.Name + "=" + o.Value))));
            }

            Assert.StartsWith("ExternalCannotExecuteDAHProcess", refused);
            // Each row also sets the ExecutionResult variable to its number, which the digital assistant's executor reads.
            Assert.Equal(new[] { "DISCOUNT=10 Exeres8B85205EDE8D4F799C27B483224B3D63=1", "DISCOUNT=7 Exeres8B85205EDE8D4F799C27B483224B3D63=2", "DISCOUNT=0 Exeres8B85205EDE8D4F799C27B483224B3D63=0" }, evaluated);
        }

        private static Sdk.DecisionTable Table(Sdk.BusinessRuleIdentity identity)
        {
            var table = new Sdk.DecisionTable();
            table.ProcessData.Identity = new Agility.Sdk.Model.Processes.ProcessIdentity { Id = identity.Id, Name = identity.Name, Version = identity.Version };
            table.ProcessData.Category = new Agility.Sdk.Model.Categories.CategoryIdentity { Id = Category };
            table.ProcessData.Synchronous = true;
            table.ProcessData.Author.Id = Administrator;
            table.ProcessData.LastModifiedBy.Id = Administrator;
            foreach (string name in new[] { "AMOUNT", "RATE", "DISCOUNT" })
            {
                var variable = new Agility.Sdk.Model.Variables.Variable { VariableType = (short)VariableType.Int32, Value = 0 };
                variable.Identity.Id = name;
                variable.Identity.Name = name;
                table.Variables.Add(variable);
                (name == "DISCOUNT" ? table.ProcessData.OutputVariables : table.ProcessData.InputVariables).Add(new Agility.Sdk.Model.Variables.VariableIdentity { Id = name, Name = name });
            }

            table.DecisionTableConditions.Add(Row("1000", 10));
            table.DecisionTableConditions.Add(Row("100", "¬RATE¬"));
            return table;
        }

        private static Sdk.DecisionTableCondition Row(string least, object discount) => new Sdk.DecisionTableCondition
        {
            ConditionParts = new Sdk.BusinessRuleCalculationElementCollection { new Sdk.BusinessRuleCalculationElement { Source = "AMOUNT", ConditionOperator = ">", Value = least } },
            ConditionOutputs = new Sdk.BusinessRuleOutputCollection { new Sdk.BusinessRuleOutput { Name = "DISCOUNT", Type = (short)SimpleVariableType.Short, Value = discount } },
        };

        /// <summary>
        /// The administrator logged on, the calls at the core's address answered by 007's process service and the server service's evaluation.
        /// </summary>
        private void Run(Action<string> action)
        {
            this.users.Answers = c => JobLifecycleTests.Store.Bound(c).Contains("FROM DB_VERSION") ? RecordingDatabase.Row("8.1.0.12") : null;
            this.users.Run(() =>
            {
                this.users.AddUsers();
                using (new CoreServiceListener().Host<IProcessService>("ProcessService")
                    .On("SaveDecisionTableRule", a => new ProcessService().SaveDecisionTableRule((string)a[0], (BusinessRuleIdentity)a[1], (DecisionTable)a[2], (SaveProcessOptions)a[3]))
                    .On("SaveDigitalAssistantRule", a => new ProcessService().SaveDigitalAssistantRule((string)a[0], (DigitalAssistantRule)a[1], (SaveProcessOptions)a[2]))
                    .On("GetDecisionTableRule", a => new ProcessService().GetDecisionTableRule((string)a[0], (BusinessRuleIdentity)a[1]))
                    .Host<IServerService>("ServerService").On("EvaluateBusinessRule", a => new ServerService().EvaluateBusinessRule((string)a[0], (BusinessRuleIdentity)a[1], (BusinessRuleInputCollection)a[2], (bool)a[3], (DataFormat)a[4], (bool)a[5]))
                    .On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" })
                    .On("ExecuteCalculationNode", a => new ServerService().ExecuteCalculationNode((string)a[0], (DalsaTix.Core.Model.Calculations.CalculationNode)a[1]))
                    .Host<IJobService>("JobService").On("CreateJobSync", a => new JobService().CreateJobSync((string)a[0], (DalsaTix.Core.Model.Synchronous.CreateJobSyncInput)a[1], (DataFormat)a[2])))
                using (new CoreServiceListener("http://localhost:18484/sdk/").Host<Agility.Sdk.Model.Interfaces.Services.IServerService>("ServerService")
                    .On("ExecuteCalculationNode", a => new Agility.Sdk.Services.ServerService().ExecuteCalculationNode((string)a[0], (Agility.Sdk.Model.Calculations.CalculationNode)a[1])))
                {
                    action(this.users.LogOn("administrator"));
                }
            });
        }
    }
}
