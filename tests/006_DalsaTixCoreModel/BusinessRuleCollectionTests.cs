/*
 * Checks that a rule added to the collection is found by its id, and that the lookup returns the
 * very instance that was added.
 */
using DalsaTix.Core.Model.BusinessRules;
using Xunit;

namespace Tests.CoreModel
{
    public class BusinessRuleCollectionTests
    {
        [Fact]
        public void ARuleNeverReleasedIsFoundByItsId()
        {
            var rule = new BusinessRule();
            rule.Identity.Id = "4A7C0E2B9D1F4E6A8B3C5D7E9F1A2B3C";
            rule.Identity.Name = "Check total";
            var rules = new BusinessRuleCollection();
            rules.Add(rule);

            Assert.Same(rule, rules.FindBusinessRule(rule.Identity.Id));
        }
    }
}
