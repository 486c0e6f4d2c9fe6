/*
 * Runs a small synchronous process through the program's own services. The first test expects
 * ProcessService.PrecompileSyncProcesses to write the process's Synchronous.dll. The second
 * expects JobService.CreateJobSync to run a job through the decision to one end. Answer serves
 * every database query: it picks rows by the start or a fragment of the SQL text and by the
 * @NodeId parameter, and returns an empty table for anything else. The constructor resets the
 * DependencyInjector and registers only session validation, and Dispose resets it again.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using DalsaTix.Common.Assemblies;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.ProcessAssembly;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;
using Rule = DalsaTix.Core.Model.Rules.Rule;

namespace Tests.Core
{
    /// <summary>
    /// A synchronous process "Typed" as 017 reads it: start, decision 2 on APPROVED = true (a Bool
    /// input), end 3 when true and end 4 when false; variables WHEN (a Date without a value), COUNT
    /// (a Short of 5) and NOTE (a String). 007's process service precompiles it and its job service
    /// runs a job of it.
    /// </summary>
    [Collection("Repositories")]
    public sealed class SynchronousProcessTests : IDisposable
    {
        /// <summary>
        /// The session id passed to the services; the constructor makes ValidateSession accept it.
        /// </summary>
        private const string Session = "6D1E2F3A4B5C46E8A9B7C6D5E4F30212";
        /// <summary>
        /// A fresh upper-case id for each instance; xUnit makes one instance per test, so the two
        /// tests never share a process id.
        /// </summary>
        private readonly string processId = Guid.NewGuid().ToString("N").ToUpperInvariant();

        public SynchronousProcessTests()
        {
            // The program's own repositories (017's, on the recording database), not another test's stand-ins.
            DependencyInjector.Uninitialize();
            // Any session id is answered as valid and owned by the same resource id, because the
            // answer ignores its arguments.
            Repositories.Register<IUserRepository>().On("ValidateSession", a => new Session { SessionId = Session, ResourceId = "7DF43CCDF24611D2804B00104B71BD10" });
        }

        public void Dispose()
        {
            DependencyInjector.Uninitialize();
        }

        [Fact]
        public void TheProcessIsPrecompiledIntoItsSynchronousAssembly()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                using (new RecordingDatabase { Rows = this.Answer })
                {
                    // One process at version 1, all of whose rows come from Answer.
                    var results = new ProcessService().PrecompileSyncProcesses(Session, new ProcessIdentityCollection { new ProcessIdentity { Id = this.processId, Version = 1 } });

                    // CompilerErrors is expected to be null, not merely an empty list.
                    Assert.Null(results.CompilerErrors);
                    Assert.True(results.Succeeded);
                    // The assembly is expected in the process assembly folder, under the name
                    // built from the process id, version 1 and Synchronous.dll.
                    Assert.True(File.Exists(AssemblyNameGenerator.GetProcessAssemblyName(ProcessAssemblyGenerator.ProcessAssemblyFolderPath, this.processId, 1, "Synchronous.dll")));
                }
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }
        }

        [Fact]
        public void AJobRunsToTheEndItsDecisionChoosesAndItsHistoryListsTheNodesWithTheJobsCost()
        {
            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                // Hosts an IServerService whose GetMachineDetails returns machine 1, named M.
                using (new CoreServiceListener().Host<IServerService>("ServerService").On("GetMachineDetails", a => new Machine { Id = 1, Name = "M" }))
                using (var database = new RecordingDatabase { Rows = this.Answer })
                {
                    // Creates one job with APPROVED set, then reads the DataTable passed as
                    // @SourceHistoryTable to JOB_HISTORY_BATCH_INSERT2. Each of its rows is
                    // written as node>node after decision:performed:cost, joined by spaces.
                    Func<bool, string> run = approved =>
                    {
                        var input = new CreateJobSyncInput(new ProcessIdentity { Id = this.processId, Version = 1 }, null, new ProcessInitialization { InputVariables = new JobVariableCollection { new JobVariable("APPROVED", VariableType.Bool, approved) } }, new VariableIdentityCollection(), true);
                        new JobService().CreateJobSync(Session, input, DataFormat.DotNet);
                        var history = ((DataTable)database.Parameter("JOB_HISTORY_BATCH_INSERT2", "@SourceHistoryTable")).Rows.Cast<DataRow>();
                        return string.Join(" ", history.Select(r => r["NODE_ID"] + ">" + r["NODE_ID_AFTER_DECISION"] + ":" + r["PERFORMED"] + ":" + r["COST"]));
                    };

                    // The decision (Performed, 1) goes on to the end chosen, which completes the job (JobComplete, 3); no node costs anything.
                    Assert.Equal("2>3:1:0 3>0:3:0", run(true));
                    // Read as: node 2, then 4, Performed 1, cost 0; then end 4, no next node,
                    // JobComplete 3, cost 0.
                    Assert.Equal("2>4:1:0 4>0:3:0", run(false));
                }
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }
        }

        /// <summary>
        /// Answers every command the services run. The checks are in order and the first match
        /// wins. Some statements start alike: the two SELECT TRANSACTIONAL, STRAIGHT_THROUGH
        /// queries differ only from their fifth column.
        /// </summary>
        private DataTable Answer(DbCommand command)
        {
            string sql = command.CommandText;
            // The node a query is about, or 0 when it has no @NodeId; node 2 is the decision and
            // nodes 3 and 4 are the ends.
            short node = command.Parameters.Contains("@NodeId") ? Convert.ToInt16(command.Parameters["@NodeId"].Value) : (short)0;
            // A 40-column resource row that is DBNull except for the columns set below.
            object[] resource = Enumerable.Repeat<object>(DBNull.Value, 40).ToArray();
            resource[0] = resource[7] = resource[10] = (short)0;
            resource[1] = resource[2] = resource[3] = 0;
            resource[4] = "System";
            resource[5] = resource[6] = 0.0;
            resource[9] = new byte[16];
            resource[14] = DateTime.Now;
            resource[33] = resource[34] = false;
            // The decision rule holds when APPROVED is true, with APPROVED taken as a Bool input.
            var rule = new Rule { Script = "¬APPROVED¬ = true" };
            rule.RuleInputs.Add(new RuleInput { Id = "APPROVED", VariableType = VariableType.Bool });
            // The process id as bytes, used as the owner in variable rows and compared with the
            // @ProcessId parameter.
            byte[] owner = BinaryConverter.ConvertStringToByte(this.processId);
            // Builds a variable row: the id, the type as a short, not dynamic, a display name
            // equal to the id, the owner at index 7 and the value at index 10.
            Func<string, VariableType, object, object[]> variable = (id, type, value) => new object[] { id, (short)type, false, id, DBNull.Value, DBNull.Value, DBNull.Value, owner, false, DBNull.Value, value, DBNull.Value };

            // The node list is decision 2 and ends 3 and 4. Node details give start node status 1
            // and type Decision only for node 2, and EndPoint for every other node. Ends are named
            // End 3 and End 4. Node 2 leads to 3 and 4, and any node above 2 comes from 2. Process
            // variables are served only when @ProcessId matches owner: APPROVED without a value,
            // WHEN a Date without a value, COUNT 5 and NOTE hello.
            return sql.StartsWith("SELECT TRANSACTIONAL, STRAIGHT_THROUGH, ARCHIVE_FINISHED_JOBS, POOLID, PRIORITY") ? RecordingDatabase.Row(false, true, false, (short)0, (short)1, DBNull.Value, false, false, false, false, false, (short)0, DBNull.Value, false, "Typed", (short)0)
                : sql.StartsWith("SELECT TRANSACTIONAL, STRAIGHT_THROUGH, ARCHIVE_FINISHED_JOBS, POOLID, TARGET_DURATION_IN_SECONDS") ? RecordingDatabase.Row(false, true, true, (short)0, 0, 0, 0, DBNull.Value, (short)1, (short)0, false, false, false, false, false, 0.0, DBNull.Value, (short)0, "Typed", 0.0, DBNull.Value, 0, 0, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value)
                : sql.StartsWith("SELECT MAX(VERSION) AS VER, VALID_FROM, VALID_TO") ? RecordingDatabase.Row(1.0, DBNull.Value, DBNull.Value, "Typed")
                : sql.Contains("SELECT NODE_TYPE, NODE_ID, EMBEDDED_ITEM") ? Rows(new object[] { (short)NodeType.Decision, (short)2, DBNull.Value, DBNull.Value }, new object[] { (short)NodeType.EndPoint, (short)3, DBNull.Value, DBNull.Value }, new object[] { (short)NodeType.EndPoint, (short)4, DBNull.Value, DBNull.Value })
                : sql.Contains("SELECT START_NODE_STATUS") ? RecordingDatabase.Row((short)(node == 2 ? 1 : 0), DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, (short)0, (short)100, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, (short)(node == 2 ? NodeType.Decision : NodeType.EndPoint), (short)0, (short)0)
                : sql.Contains("SELECT TITLE_POS_NO, START_NODE_STATUS") ? RecordingDatabase.Row(DBNull.Value, (short)(node == 2 ? 1 : 0), DBNull.Value, "<designtimesettings><name>End " + node + "</name></designtimesettings>", DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value, (short)0, (short)100)
                : sql.Contains("SELECT DESTINATION_ID, NODE_TYPE") && node == 2 ? Rows(new object[] { (short)3, (short)NodeType.EndPoint }, new object[] { (short)4, (short)NodeType.EndPoint })
                : sql.Contains("SELECT NODE_ID, NODE_TYPE") && sql.Contains("FROM DESTINATION") && node > 2 ? RecordingDatabase.Row((short)2, (short)NodeType.Decision)
                : sql.Contains("SELECT NODE_ID, DECISION_NAME , CASE_SENSITIVE,  DECISION_TEXT") ? RecordingDatabase.Row((short)2, "Approved?", false, rule.ConvertToXml(), 0)
                : sql.Contains("SELECT DECISION_NAME, STORE_VARIABLE_HISTORY") ? RecordingDatabase.Row("Approved?", 0, "", (short)3, rule.ConvertToXml(), false)
                : sql.Contains("FROM VARIABLE  LEFT OUTER JOIN ENTITY") && owner.SequenceEqual(command.Parameters["@ProcessId"].Value as byte[] ?? new byte[0]) ? Rows(variable("APPROVED", VariableType.Bool, DBNull.Value), variable("WHEN", VariableType.Date, DBNull.Value), variable("COUNT", VariableType.Short, "5"), variable("NOTE", VariableType.String, "hello"))
                : sql.Contains("VARIABLE.VAR_TYPE ,VARIABLE.DYNAMIC, VARIABLE.DISPLAY_NAME,VARIABLE.VAR_VALUE") ? RecordingDatabase.Row("APPROVED", (short)VariableType.Bool, false, "APPROVED", DBNull.Value)
                : sql.Contains("VARIABLE.VAR_TYPE ,VARIABLE.VAR_VALUE,VARIABLE.DISPLAY_NAME,ACTIVITY_VARIABLE.BASE_VARIABLE_TYPE") ? RecordingDatabase.Row("APPROVED", (short)VariableType.Bool, DBNull.Value, "APPROVED", (short)VariableType.Bool)
                : sql.Contains("AV.INPUT_OUTPUT = @InputVars") && node == 2 ? RecordingDatabase.Row("APPROVED", (short)VariableType.Bool, "APPROVED", owner, (short)1)
                : sql.Contains("SELECT SETTINGS_XML") ? RecordingDatabase.Row(new BusinessProcessSettings().ConvertToXml())
                : sql.Contains("FROM DATA_MODEL") ? RecordingDatabase.Row(new byte[16], 1.0, 0, DBNull.Value, "Set", "", new DataModelData().ConvertToXml(), DateTime.Now, new byte[16], DBNull.Value, DBNull.Value)
                : sql.Contains("ASSOCIATED_CASE_PROCESS_ID FROM") ? RecordingDatabase.Row(DBNull.Value)
                : sql.StartsWith("SELECT RES1.RESOURCE_TYPE, RES1.SKILL_LEVEL_MAX") ? RecordingDatabase.Row(resource)
                : new DataTable();
        }

        /// <summary>
        /// Builds the table from the first row with RecordingDatabase.Row, then appends the rest.
        /// At least one row must be given, and later rows must have as many values as the first.
        /// </summary>
        private static DataTable Rows(params object[][] rows)
        {
            var table = RecordingDatabase.Row(rows[0]);
            foreach (var row in rows.Skip(1))
            {
                table.Rows.Add(row);
            }

            return table;
        }
    }
}
