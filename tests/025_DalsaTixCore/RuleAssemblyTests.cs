/*
 * Tests that ProcessAssemblyExecutor and SkinAssemblyExecutor evaluate decisions, exit conditions
 * and skins from rules served by a RecordingDatabase. Each test routes queries by a fragment of
 * their CommandText, stores rules as XML in the rows it answers, and returns an empty table for
 * any other query. ServerSettings are cached while a test runs and removed in finally. The
 * constructor and Dispose both reset the DependencyInjector, so no registration from another test
 * is used.
 */
using System;
using System.Data;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.ProcessAssembly;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.ProcessAssembly;
using DalsaTix.Core.SkinAssembly;
using Tests.Common;
using Xunit;
using Rule = DalsaTix.Core.Model.Rules.Rule;

namespace Tests.Core
{
    /// <summary>
    /// A job's decision and a process's skin are evaluated by the assemblies that the process and
    /// skin assembly generators build, on first use, from the rules that 017 reads for them.
    /// </summary>
    public sealed class RuleAssemblyTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so this reset runs before every test and
        /// Dispose runs after it.
        /// </summary>
        public RuleAssemblyTests() => DependencyInjector.Uninitialize();

        public void Dispose() => DependencyInjector.Uninitialize();

        [Fact]
        public void TheDecisionAndSkinAssembliesAreGeneratedFromTheStoredRules()
        {
            // A new GUID on each run gives the process an id that no earlier run used.
            var process = new ProcessIdentity { Id = Guid.NewGuid().ToString("N"), Name = "P", Version = 1 };
            // The script 1 = 1 always holds, so the decision is expected to evaluate to true.
            string rule = new Rule { Script = "1 = 1" }.ConvertToXml();
            // A document set row carrying an empty DataModelData, returned for queries on
            // DATA_MODEL.
            var documentSet = RecordingDatabase.Row(new byte[16], 1.0, 0, DBNull.Value, "Set", "", new DataModelData().ConvertToXml(), DateTime.Now, new byte[16], DBNull.Value, DBNull.Value);
            // The checks run in order and the first match wins. The space after FROM DECISION and
            // FROM PROCESS_SKIN keeps those checks from matching a table name that merely begins
            // the same way.
            Func<IDbCommand, DataTable> rows = command =>
                command.CommandText.Contains("FROM DECISION ") ? RecordingDatabase.Row(7, "Decide", 1, rule, 0)
                : command.CommandText.Contains("FROM PROCESS_SKIN ") ? RecordingDatabase.Row(0, " ", 1, rule, 0, new byte[] { 0xAB, 0xCD }, DBNull.Value, DBNull.Value, 1.0)
                : command.CommandText.Contains("FROM DATA_MODEL") ? documentSet
                : command.CommandText.Contains("ASSOCIATED_CASE_PROCESS_ID FROM") ? RecordingDatabase.Row(DBNull.Value) : new DataTable();

            // Caches default server settings for the code under test; RemoveItem in finally keeps
            // them from reaching later tests.
            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                using (new RecordingDatabase { Rows = rows })
                {
                    Assert.True(new ProcessAssemblyExecutor().ExecuteDecision(new VariableCollection(), new AssemblyJobIdentity { NodeId = 7 }, process));
                    // The skin row's binary column is expected back as the text ABCD, compared
                    // without regard to case.
                    Assert.Equal("ABCD", new SkinAssemblyExecutor().DetermineSkinForJob(Guid.NewGuid().ToString("N"), process, new VariableCollection()), ignoreCase: true);
                }
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }
        }

        [Fact]
        public void AnActivitysExitConditionIsEvaluatedOnTheJobsVariables()
        {
            var process = new ProcessIdentity { Id = Guid.NewGuid().ToString("N"), Name = "P", Version = 1 };
            // The exit condition compares the job's AMOUNT with 0, so a job with AMOUNT 0
            // completes the activity and a job with AMOUNT 10 does not.
            var exitCondition = new Rule { Script = "¬AMOUNT¬ = 0" };
            // The rule input declares AMOUNT a Long, the same type as the process variable row
            // below.
            exitCondition.RuleInputs.Add(new RuleInput { Id = "AMOUNT", VariableType = VariableType.Long });
            // The process variable AMOUNT and the exit condition (ACTIVITY_INFO.EXIT_CONDITION) of the activity of node 7.
            var variable = RecordingDatabase.Row("AMOUNT", (short)VariableType.Long, false, "AMOUNT", DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, false, DBNull.Value, DBNull.Value, DBNull.Value);
            var activity = RecordingDatabase.Row(7, " ", 1, exitCondition.ConvertToXml(), 0);
            var documentSet = RecordingDatabase.Row(new byte[16], 1.0, 0, DBNull.Value, "Set", "", new DataModelData().ConvertToXml(), DateTime.Now, new byte[16], DBNull.Value, DBNull.Value);
            // Builds the job's variables, with AMOUNT holding the given value.
            Func<int, VariableCollection> amount = value => new VariableCollection { new Variable { Identity = new VariableIdentity { Id = "AMOUNT" }, Value = value, VariableType = VariableType.Long } };

            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                // The VARIABLE check has two spaces before LEFT, because Contains compares the SQL
                // text exactly.
                using (new RecordingDatabase { Rows = command => command.CommandText.Contains("FROM ACTIVITY_INFO ") ? activity : command.CommandText.Contains("FROM VARIABLE  LEFT OUTER JOIN ENTITY") ? variable
                    : command.CommandText.Contains("FROM DATA_MODEL") ? documentSet
                    : command.CommandText.Contains("ASSOCIATED_CASE_PROCESS_ID FROM") ? RecordingDatabase.Row(DBNull.Value) : new DataTable() })
                {
                    // As WorkflowRulesEvaluator asks whether the activity of node 7 is complete.
                    Assert.True(new ProcessAssemblyExecutor().ExecuteCondition(amount(0), new AssemblyJobIdentity { NodeId = 7 }, process));
                    // With AMOUNT 10 the condition is false, so the activity is not complete yet.
                    Assert.False(new ProcessAssemblyExecutor().ExecuteCondition(amount(10), new AssemblyJobIdentity { NodeId = 7 }, process));
                }
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }
        }
    }
}
