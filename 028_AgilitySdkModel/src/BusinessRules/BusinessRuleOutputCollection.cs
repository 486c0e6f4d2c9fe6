/*
 * Reorders a rule's outputs in place to follow a list of variable identities, matching each
 * output's Name against an identity's Id. Outputs that the list does not name are dropped. The
 * output named "%Logging_Data%" is always appended last.
 */
using System.Linq;
using Sdk_VariableModel = Agility.Sdk.Model.Variables;
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.BusinessRules
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Represents a BusinessRuleOutput Collection
    /// </summary>
    [CollectionDataContract(Name = "BusinessRuleOutputCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleOutputCollection : BaseCollection<BusinessRuleOutput, DalsaTix.Core.Model.BusinessRules.BusinessRuleOutput>
    {
        /// <summary>
        /// Updates the business rule output collection based on specified order.
        /// </summary>
        /// <param name="orderOfRuleOutputs">The order of rule outputs.</param>
        public void UpdateBusinessRuleOutputCollectionBasedOnSpecifiedOrder(Sdk_VariableModel.VariableIdentityCollection orderOfRuleOutputs)
        {
            ArgumentValidator.ValidateForNotNull("orderOfRuleOutputs", orderOfRuleOutputs);

            // The current outputs are copied aside first because the collection is cleared before
            // being rebuilt.
            var sortedOutputs = new BusinessRuleOutputCollection();

            foreach (BusinessRuleOutput output in this)
            {
                sortedOutputs.Add(output);
            }

            this.Clear();

            foreach (var orderedOutput in orderOfRuleOutputs)
            {
                // This takes the first output whose Name equals the Id. For example, outputs [B,
                // A, C] with order [A, B] become [A, B], and C is dropped. An Id named twice in
                // the order adds the same output twice.
                BusinessRuleOutput foundOutput = sortedOutputs.Find(x => x.Name == orderedOutput.Id);
                if (foundOutput != null)
                {
                    this.Add(foundOutput);
                }
            }

            // The logging output is appended after the ordered ones wherever it sat before. If the
            // order list also names it, it ends up in the collection twice.
            BusinessRuleOutput loggingDataOutput = sortedOutputs.FirstOrDefault(x => x.Name == "%Logging_Data%");
            if (loggingDataOutput != null)
            {
                this.Add(loggingDataOutput);
            }
        }
    }
}
