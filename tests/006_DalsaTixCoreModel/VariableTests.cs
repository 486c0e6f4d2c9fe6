/*
 * Checks variable collections and variable types one at a time: duplicate filtering of job
 * variables, reading a two-dimensional array whose indexes start at 1, comparisons that must leave
 * their inputs as they were, reading a value below a prefixed XML root, and copying entity field
 * values into variables. Three contracts are also sent through OverTheWire from the SDK model
 * tests to see that their items and flags come back.
 */
using System;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using Xunit;

namespace Tests.CoreModel
{
    public class VariableTests
    {
        [Fact]
        public void NewAndUpdatedJobVariablesAreFilteredThroughOnce()
        {
            var variables = new JobVariableCollection();
            // The first two entries have the same Id and OwnerId, so three entries are expected to
            // filter down to A and B.
            variables.Add(new JobVariable { Id = "A", OwnerId = "P" });
            variables.Add(new JobVariable { Id = "A", OwnerId = "P" });
            variables.Add(new JobVariable { Id = "B", OwnerId = "P" });

            Assert.Equal(2, variables.FilterNewVariables(false, null).Count);
            // Calling FilterUpdatedVariables after FilterNewVariables and still getting 2 shows
            // that the first call does not take entries away from the second.
            Assert.Equal(2, variables.FilterUpdatedVariables(false, null).Count);
        }

        [Fact]
        public void VariablesAreReadFromAnArrayWhoseBoundsStartAtOne()
        {
            // The lower bounds of 1 make both indexes start at 1; each column is one variable, row
            // 1 holding its id and row 3 its value, with row 2 left null.
            var values = (object[,])Array.CreateInstance(typeof(object), new[] { 3, 2 }, new[] { 1, 1 });
            values[1, 1] = "First";
            values[3, 1] = "one";
            values[1, 2] = "Second";
            values[3, 2] = "two";
            var variables = new VariableCollection();

            variables.PopulateVariables(values);

            Assert.Equal(2, variables.Count);
            // The second column becomes the second variable: id Second, value two.
            Assert.Equal("Second", variables[1].Identity.Id);
            Assert.Equal("two", variables[1].Value);
        }

        [Fact]
        public void ComparingXmlExpressionVariablesLeavesTheirSourceVersions()
        {
            Variable left = XmlExpressionVariableOf(2), right = XmlExpressionVariableOf(3);

            // Versions 2 and 3 are on the two sides; the empty collections and the values 1, 2 and
            // true are passed as given.
            left.CompareWith(right, new VariableIdentityCollection(), new VariableIdentityCollection(), new DataModelCollection(), new DataModelCollection(), 1, 2, true);

            Assert.Equal(2, ((XmlExpressionVariable)left.Value).Expression.SourceVariable.Version);
            Assert.Equal(3, ((XmlExpressionVariable)right.Value).Expression.SourceVariable.Version);
        }

        [Fact]
        public void DataBackboneValueIsReadBelowAPrefixedRoot()
        {
            string xml = "<tns:policy xmlns:tns=\"urn:p\"><tns:policyId>GK2426474</tns:policyId></tns:policy>";

            // The path's first segment, domain, is not the root's name tns:policy, yet the value
            // is expected below the root; xml goes in by ref and comes back as the value found.
            new RuntimeDataBackboneVariableFieldCollection().ProcessDataBackboneVariable("domain.policyId", false, ref xml, null);

            Assert.Equal("GK2426474", xml);
        }

        [Fact]
        public void ContractsCarryTheirItemsAndFlags()
        {
            var found = new RetrieveVariableValue { SimpleVariable = new Variable() };
            found.SimpleVariable.Category = new CategoryIdentity { Id = "C1" };
            var results = new RetrieveVariableValueCollection();
            results.Add(found);

            // OverTheWire serialises each contract and reads it back; C1 is expected once in
            // AllCategories, taken from the found variable's category.
            Assert.Equal("C1", Assert.Single(SdkModel.SdkFormActionAndCcmPackConversionTests.OverTheWire(results).AllCategories).Id);
            Assert.True(SdkModel.SdkFormActionAndCcmPackConversionTests.OverTheWire(new UpdateDataListVariableAction { IsSearchTopLevelMapping = true }).IsSearchTopLevelMapping);
            Assert.Equal("Q1", SdkModel.SdkFormActionAndCcmPackConversionTests.OverTheWire(new VariableCollectionWithWorkqueueId { WorkQueueDefinitionId = "Q1" }).WorkQueueDefinitionId);
        }

        [Fact]
        public void EntityFieldValuesReachTheirVariablesPastAFieldThatHasNoValueYet()
        {
            // The first field has no DataFieldEntity value; the ids v1_f1 and v1_f2 pair the
            // fields with variables, and ACME must still reach v1_f2 past the empty first field.
            var fields = new InstanceFieldCollection { new InstanceField { VarId = "v1", FieldId = "f1" }, new InstanceField("i1", "f2", "v1", 8, string.Empty, new DataFieldEntity { Value = "ACME" }, false, "Name") };
            var variables = new VariableCollection { new Variable { Identity = new VariableIdentity { Id = "v1_f1" } }, new Variable { Identity = new VariableIdentity { Id = "v1_f2" } } };

            fields.SetValuesInvariableCollection(variables);

            Assert.Equal("ACME", variables.FindVariable("v1_f2").Value);
        }

        [Fact]
        public void ComparingBusinessDataVariablesLeavesTheirNames()
        {
            var left = new BusinessDataVariable { Identity = new VariableIdentity { Id = "b1", Name = "amount", DisplayName = "Amount" } };

            // Name and DisplayName differ in case; after the comparison Name is expected still to
            // read amount.
            left.CompareWith(new BusinessDataVariable { Identity = new VariableIdentity { Id = "b1", Name = "amount", DisplayName = "Amount" } }, 1, 2, true);

            Assert.Equal("amount", left.Identity.Name);
        }

        private static Variable XmlExpressionVariableOf(double version)
        {
            var value = new XmlExpressionVariable();
            value.Expression.SourceVariable.Version = version;
            return new Variable { VariableType = VariableType.XmlExpression, Value = value };
        }
    }
}
