/*
 * Checks that AddUnique keeps two targets with different names when neither has an id; a count of
 * 2 means that missing ids alone do not make two targets duplicates.
 */
using DalsaTix.Core.Model.BusinessEvents;
using Xunit;

namespace Tests.CoreModel
{
    public class TargetDefinitionIdentityCollectionTests
    {
        [Fact]
        public void TargetsWithOtherNamesAndNoIdsAreAllKept()
        {
            var targets = new TargetDefinitionIdentityCollection();

            targets.AddUnique(new TargetDefinitionIdentity { Name = "Invoices", AutomaticallyPopulate = false });
            targets.AddUnique(new TargetDefinitionIdentity { Name = "Orders", AutomaticallyPopulate = false });

            Assert.Equal(2, targets.Count);
        }
    }
}
