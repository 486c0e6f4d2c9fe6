/*
 * Drives readers of ProcessCommonRepository and NodeCommonRepository with rows that
 * RecordingDatabase picks by a fragment of each command's text. The tests check how NULL columns,
 * server versus process exception maps, and variable usages come out. UsagesOf shares the setup of
 * the variable usage tests: it always answers the process name and category row and asks the
 * test's callback for every other command. The classification test sets a server id in
 * ServerSettingsCache and removes it afterwards.
 */
using System;
using System.Data;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// What 017 reads of a map's case fragment, state actions, exception maps and variable usages, as the rows answer.
    /// </summary>
    public class ProcessMappingAndUsageTests
    {
        private const string Process = "0123456789ABCDEF0123456789ABCDEF";
        /// <summary>
        /// Also used as the server id in the classification test; in the exception map rows it is
        /// the server-level map.
        /// </summary>
        private const string ServerMap = "11111111111111111111111111111111";
        private const string ProcessMap = "22222222222222222222222222222222";

        [Fact]
        public void ACaseFragmentWithoutAnAssociatedCaseListsNoCaseDefinition()
        {
            var maps = new ProcessIdentityCollection();
            // The associated case column is NULL, so no identity may be added to maps.
            using (new RecordingDatabase { Rows = c => c.CommandText.StartsWith("SELECT ASSOCIATED_CASE_PROCESS_ID") ? RecordingDatabase.Row(DBNull.Value) : new DataTable() })
            {
                new ProcessCommonRepository().GetAssociatedCaseDefinitionOfCaseFragment(new ProcessIdentity { Id = Process, Version = 1 }, maps);
            }

            Assert.Empty(maps);
        }

        [Fact]
        public void AStateThatCreatesAJobGivesTheNewJobsVariableItsType()
        {
            VariableMapping mapping;
            // Row: source variable, target variable, the variable's type and its value, with the
            // type taken from the joined VARIABLE columns.
            using (new RecordingDatabase { Rows = c => c.CommandText.Contains("VARIABLE.VAR_TYPE, VARIABLE.VAR_VALUE") ? RecordingDatabase.Row("AMOUNT", "TOTAL", (short)VariableType.Currency, "0") : new DataTable() })
            {
                mapping = Assert.Single(new ProcessCommonRepository().GetStateActionCreateNewJobInitInfo(new ProcessIdentity { Id = Process, Version = 1 }, "Approved"));
            }

            Assert.Equal("AMOUNT", mapping.SourceVariable.Identity.Id);
            Assert.Equal(VariableType.Currency, mapping.SourceVariable.VariableType);
        }

        [Fact]
        public void AnExceptionMappedForTheProcessAndTheServerRunsTheProcessMap()
        {
            // Columns typed object can hold both id bytes and DBNull.
            var rows = new DataTable();
            rows.Columns.Add("EXCEPTION_PROCESS_ID", typeof(object));
            rows.Columns.Add("PROCESS_ID", typeof(object));
            // One row has only PROCESS_ID, the server map; the next has only EXCEPTION_PROCESS_ID,
            // the process map.
            rows.Rows.Add(DBNull.Value, BinaryConverter.ConvertStringToByte(ServerMap));
            rows.Rows.Add(BinaryConverter.ConvertStringToByte(ProcessMap), DBNull.Value);
            CustomExceptionSummary map;
            using (new RecordingDatabase { Rows = c => rows })
            {
                map = new ProcessCommonRepository().GetExceptionMapInfo(new ProcessIdentity { Id = Process, Version = 1 }, "EXP0001");
            }

            // The process map is chosen over the server map, so ServerLevel is false.
            Assert.Equal(ProcessMap, map.MapId);
            Assert.False(map.ServerLevel);
        }

        [Fact]
        public void AVariableUsedByADecisionNodeNamesThatNode()
        {
            // A decision node has BP_NODE and DECISION rows and no ACTIVITY row, so the ACTIVITY columns come back NULL.
            VariableAssociationCollection nodes = UsagesOf("AMOUNT", c => c.CommandText.Contains("DECISION.DECISION_NAME")
                ? RecordingDatabase.Row("AMOUNT", (short)0, 257, DBNull.Value, DBNull.Value, DBNull.Value, "Over limit?", c.CommandText.Contains("BP_NODE.NODE_ID FROM") ? (object)(short)7 : DBNull.Value)
                : null);

            // Every command containing DECISION.DECISION_NAME gets a row, yet a single usage must
            // come out, with node 7 and the decision's name.
            VariableAssociation decision = Assert.Single(nodes);
            Assert.Equal(7, decision.NodeIdentity.Id);
            Assert.Equal("Over limit?", decision.NodeIdentity.Name);
        }

        [Fact]
        public void AVariableThatNamesTheProcessOfANewJobBesideANameVariableIsReported()
        {
            // The new-job row names PROCESS_ID as the process id variable and PROCESS_NAME as the
            // name variable, at node 4.
            VariableAssociationCollection nodes = UsagesOf("PROCESS_ID", c => c.CommandText.Contains("PROCESS_ID_VAR_ID,PROCESS_NAME_VAR_ID")
                ? RecordingDatabase.Row("PROCESS_ID", "PROCESS_NAME", 0, string.Empty, (short)0, "Open claim", (short)4, DBNull.Value)
                : null);

            VariableAssociation newJob = Assert.Single(nodes);
            Assert.Equal(Usage.NewJob_ProcessName, newJob.Usage);
            Assert.Equal(4, newJob.NodeIdentity.Id);
        }

        [Fact]
        public void TheClassificationGroupVariableOfASeparationAndClassificationStepIsAServerVariableOfTheMap()
        {
            // Set only for this call; the finally block removes it so other tests do not see this
            // server id.
            ServerSettingsCache.UpdateItem(new ServerSettings { ServerId = ServerMap });
            // The activity's settings are stored as XML that names DOC_GROUP as the classification
            // group variable.
            string settings = XmlConverter.ConvertToXml(new SeparationClassificationCaptureActivitySettings { ClassificationGroupVarId = "DOC_GROUP" });
            var variables = new VariableCollection();
            try
            {
                // First the activity's type and settings are read, then the variable those
                // settings name is read by its id.
                using (new RecordingDatabase { Rows = c => c.CommandText.Contains("SELECT DESIGN_TIME_TYPE, SETTINGS_XML FROM ACTIVITY") ? RecordingDatabase.Row((short)NodeType.SeparationClassificationCaptureActivity, settings)
                    : c.CommandText.Contains("VARIABLE.VAR_ID=@VarId") ? RecordingDatabase.Row("DOC_GROUP", "Document group", (short)VariableType.String, false, BinaryConverter.ConvertStringToByte(ProcessMap), DBNull.Value, "Invoices", false)
                    : new DataTable() })
                {
                    // Results go into the collections passed in; only variables is checked.
                    new ProcessCommonRepository().GetServerVariablesAssociatedWithMap(new ProcessIdentity { Id = Process, Version = 1 }, false, new StringCollection(), new CategoryCollection(), new StringCollection(), new GroupingCollection(), new StringCollection(), variables, new StringCollection(), new XmlExpressionVariableCollection());
                }
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }

            Assert.Equal("DOC_GROUP", Assert.Single(variables).Identity.Id);
        }

        [Fact]
        public void ANodesEmailUrlVariableIsReportedAsItsEmailUrl()
        {
            // Every command answers one row whose third column, URLVAR, is the URL variable; its
            // usage must be EmailUrl.
            using (new RecordingDatabase { Rows = c => RecordingDatabase.Row(string.Empty, string.Empty, "URLVAR", "Notify", (short)ActivityType.TransactionalActivity) })
            {
                Assert.Equal(Usage.EmailUrl, Assert.Single(new NodeCommonRepository().GetEmailNotificationForNodes(new ProcessIdentity { Id = Process, Version = 1 })).Usage);
            }
        }

        private static VariableAssociationCollection UsagesOf(string variable, Func<System.Data.Common.DbCommand, DataTable> rows)
        {
            var nodes = new VariableAssociationCollection();
            // The name query is matched before the callback is asked, so callbacks never have to
            // answer it, and a null from the callback means an empty table.
            using (new RecordingDatabase { Rows = c => c.CommandText.StartsWith("SELECT PROCESS_NAME, CATEGORY_ID") ? RecordingDatabase.Row("Claims", BinaryConverter.ConvertStringToByte(Process)) : rows(c) ?? new DataTable() })
            {
                // The first collection is a fresh one that is not checked; usages are read from
                // nodes.
                new ProcessCommonRepository().GetProcessVariableAssociations(new ProcessIdentity { Id = Process, Version = 1 }, variable, false, new VariableAssociationCollection(), nodes);
            }

            return nodes;
        }
    }
}
