/*
 * Checks two conversions done by the condition rule parser: finding which variables a precondition
 * reads, and upgrading a stored rule and a query parameter to the new format.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Rules;
using Xunit;

namespace Tests.CoreModel
{
    public class ConditionRuleParserTests
    {
        [Fact]
        public void PreconditionInputsAreTheDistinctVariablesOutsideStringLiterals()
        {
            var parser = new ConditionRuleParser();

            // Inputs keep their first-seen order with duplicates dropped. Text inside quotes, such
            // as "Open Case", is not read. The §...¶ marked Amount yields a different id from the
            // plain Amount.
            RuleInputCollection inputs = parser.BuildRuleInputsPrecondition("§Amount¶P > 10 AND Status = \"Open Case\" OR Amount < 5 OR Status = \"x\"");

            Assert.Equal(new[] { "Amount_0F9DBFA9754D4A90A74E926D53924FFC", "Status", "Amount" }, inputs.Select(i => i.Id).ToArray());
        }

        [Fact]
        public void CmisUpgradeTakesANewFormatFieldValueAndKeepsAQueryWithoutWhere()
        {
            var parser = new ConditionRuleParser();
            var rule = new StringWriter();
            new XmlSerializer(typeof(Rule)).Serialize(rule, new Rule { Script = "¬A¬ == 1", RuleInputs = new RuleInputCollection { new RuleInput { Id = "A" } } });

            // The rule is passed as XmlSerializer text, and its one input A comes through as the
            // one input variable.
            Assert.Equal("A", Assert.Single(parser.ValidateAndConvertRuleToNewFormat(rule.ToString(), null, RuleEditorType.Cmis).InputVariables).Id);

            var query = new Parameter { Name = "Query", Value = "SELECT * FROM cmis:document" };
            parser.ValidateRuleAndConvertToNewFormat(new parameters { param = new ParameterCollection { query, new Parameter { Name = "fields", Member = new MemberCollection() } } });

            // The query has no WHERE clause, so it is expected to stay exactly as given.
            Assert.Equal("SELECT * FROM cmis:document", query.Value);
        }
    }
}
