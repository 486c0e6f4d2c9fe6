using System.Linq;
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

            RuleInputCollection inputs = parser.BuildRuleInputsPrecondition("§Amount¶P > 10 AND Status = \"Open Case\" OR Amount < 5 OR Status = \"x\"");

            Assert.Equal(new[] { "Amount_0F9DBFA9754D4A90A74E926D53924FFC", "Status", "Amount" }, inputs.Select(i => i.Id).ToArray());
        }
    }
}
