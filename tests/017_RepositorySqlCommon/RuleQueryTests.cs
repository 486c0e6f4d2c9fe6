/*
 * Checks that ProcessCommonRepository.GetRules runs one query per asked rule type and turns the
 * single row that query answers into a RuleMetaData of that type. Each case names a rule type and
 * a fragment of its SQL. Only a command containing that fragment gets the hand-built row, a
 * DATA_MODEL query gets the document set, and everything else gets an empty table. Rows differ in
 * shape by type, so the score, content-management and calculation-node cases build their own rows
 * and check their own fields, while the other cases share one node row.
 */
using System;
using System.Data;
using System.Linq;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;
using Rule = DalsaTix.Core.Model.Rules.Rule;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// The rule types the process and skin assembly generators (025) ask 017's GetRules for, each
    /// answered by its own query and read back as ReadRules reads that query's rows.
    /// </summary>
    public class RuleQueryTests
    {
        private const string ProcessId = "0123456789ABCDEF0123456789ABCDEF";

        /// <summary>
        /// Serializes a Rule holding only the script into the XML form the rows carry in their rule
        /// column, so the script read back can be compared with the one written.
        /// </summary>
        private static string RuleXml(string script) => new Rule { Script = script }.ConvertToXml();

        [Theory]
        [InlineData(RuleEditorType.Condition, "FROM DECISION ")]
        [InlineData(RuleEditorType.Skin, "FROM ACTIVITY_INFO ")]
        [InlineData(RuleEditorType.CommonCodeAndDestination, "FROM NODE_BRANCHING_RULES ")]
        [InlineData(RuleEditorType.SkinCondition, "PRECONDITION_TEXT,0 FROM ACTIVITY ")]
        [InlineData(RuleEditorType.CalculationNode, "FROM DOTNET_ACTIVITY_DETAIL ")]
        [InlineData(RuleEditorType.Score, "SCORE_RULE,0 FROM BUSINESS_PROCESS ")]
        [InlineData(RuleEditorType.ContentManagement, "FROM PROCESS_SKIN ")]
        public void EachAskedRuleTypeRunsItsOwnQueryAndReadsItsRows(RuleEditorType asked, string query)
        {
            var score = new PredictiveModelEntity { VariableWeights = new ProcessVariableWeightCollection(), ScoreRules = new ProcessScoreRuleData { RuleData = new Rule { Script = "10" } } };
            // Content-management rows add a two-byte skin id, two NULLs and skin version 2.0;
            // calculation-node rows put the target variable's name second; the shared row carries
            // node 7, name Node and destination 9.
            DataTable row = asked == RuleEditorType.Score ? RecordingDatabase.Row(0, " ", 1, score.ConvertToXml(), 0)
                : asked == RuleEditorType.ContentManagement ? RecordingDatabase.Row(0, " ", 1, RuleXml("true"), 0, new byte[] { 0xAB, 0xCD }, DBNull.Value, DBNull.Value, 2.0)
                : asked == RuleEditorType.CalculationNode ? RecordingDatabase.Row(0, "Total", 1, RuleXml("1 + 1"), 0)
                : RecordingDatabase.Row(7, "Node", 1, RuleXml("true"), 9);
            RuleMetaData rule;
            // The process's document set (a data model of the process's id), whose rules a calculation node adds.
            var documentSet = RecordingDatabase.Row(new byte[16], 1.0, 0, DBNull.Value, "Set", "", new DataModelData().ConvertToXml(), DateTime.Now, new byte[16], DBNull.Value, DBNull.Value);
            using (var database = new RecordingDatabase { Rows = command => command.CommandText.Contains(query) ? row : command.CommandText.Contains("FROM DATA_MODEL") ? documentSet : new DataTable() })
            {
                rule = new ProcessCommonRepository().GetRules(new ProcessIdentity { Id = ProcessId, Version = 1 }, new RuleInputCollection(), asked).Single();
                // The rule query must be the first command run, so a type that queried something
                // else first fails here even if its rule is read.
                Assert.Contains(query, database.Commands[0].CommandText);
            }

            Assert.Equal(asked, rule.RuleType);
            if (asked == RuleEditorType.Score)
            {
                Assert.Equal("10", rule.Rule.Script);
                Assert.NotNull(rule.VariableWeights);
            }
            else if (asked == RuleEditorType.ContentManagement)
            {
                // The skin id bytes come back as hex text, so case is ignored.
                Assert.Equal("ABCD", rule.SkinId, ignoreCase: true);
                Assert.Equal(2.0, rule.SkinVersion);
            }
            else if (asked == RuleEditorType.CalculationNode)
            {
                Assert.Equal("Total", rule.TargetVariableIdentity.Id);
            }
            else
            {
                // Comparing boxed values checks type as well as value, so node and destination ids
                // must be read as shorts.
                Assert.Equal(new object[] { (short)7, "Node", (short)9, "true" }, new object[] { rule.NodeId, rule.NodeName, rule.DestinationId, rule.Rule.Script });
            }
        }
    }
}
