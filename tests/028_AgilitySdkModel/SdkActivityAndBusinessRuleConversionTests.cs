/*
 * Converts SDK activities and business rule parts to the core model one at a time. It checks the
 * core class, the node type and the copied fields, and how a rule's output list is reordered
 * against a list of variable identities.
 */
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Activities.CaptureActivities;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Variables;
using Xunit;
using CoreNodeType = DalsaTix.Core.Model.Enumerations.NodeType;

namespace Tests.SdkModel
{
    /// <summary>SDK activities and business rule parts as they convert to the core model.</summary>
    public class SdkActivityAndBusinessRuleConversionTests
    {
        [Fact]
        public void ANewImageProcessingStepConvertsToAnImageProcessingCoreNode()
        {
            // A new step built only from a process summary; the conversion is expected to give the
            // core ImageProcessingActivity class with the ImageProcessing node type.
            var step = new ImageProcessingActivity(new ProcessSummary(new ProcessIdentity { Id = "P1", Name = "Intake", Version = 1 }));

            var core = step.ConvertToCoreModel();

            Assert.IsType<DalsaTix.Core.Model.Activities.CaptureActivities.ImageProcessingActivity>(core);
            Assert.Equal(CoreNodeType.ImageProcessing, core.NodeType);
        }

        [Fact]
        public void AProcessActivity2KeepsItsInheritedFieldsInTheCore()
        {
            // All three fields set here are expected unchanged on the core object.
            var activity = new ProcessActivity2 { HelpText = "Check the claim", Description = "Claim check", Priority = 3 };

            var core = activity.ConvertToCoreModel();

            Assert.Equal("Check the claim", core.HelpText);
            Assert.Equal("Claim check", core.Description);
            Assert.Equal(3, core.Priority);
        }

        [Fact]
        public void ACalculationElementKeepsItsOperatorInTheCore()
        {
            var element = new BusinessRuleCalculationElement { Source = "AMOUNT", Operator = "+", Value = 5 };

            Assert.Equal("+", element.ConvertToCoreModel().Operator);
        }

        [Fact]
        public void RuleOutputsOrderedByANameTheRuleDoesNotReturnHoldNoEmptyEntry()
        {
            var outputs = new BusinessRuleOutputCollection { new BusinessRuleOutput { Name = "DISCOUNT", Value = 10 } };

            // The order names MESSAGE, which the collection does not hold, before DISCOUNT. The
            // reordering must leave only the one DISCOUNT entry and add no empty slot for MESSAGE.
            outputs.UpdateBusinessRuleOutputCollectionBasedOnSpecifiedOrder(new VariableIdentityCollection { new VariableIdentity { Id = "MESSAGE" }, new VariableIdentity { Id = "DISCOUNT" } });

            Assert.Equal("DISCOUNT", Assert.Single(outputs).Name);
        }
    }
}
