namespace Agility.Sdk.Model.Activities
{
    using Agility.Sdk.Model.Variables;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the collection of CustomServiceOutput.
    /// </summary>
    [CollectionDataContract(Name = "CustomServiceOutputCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CustomServiceOutputCollection : BaseCollection<CustomServiceOutput, DalsaTix.Core.Model.Activities.CustomServiceOutput>
    {
        #region Public Methods

        /// <summary>
        /// Reorder the current outputs as per the order specified in <paramref name="orderOfOutputs"/>.
        /// </summary>
        /// <param name="orderOfOutputs">new order of output collection</param>
        public void UpdateCustomServiceOutputCollectionBasedOnSpecifiedOrder(VariableIdentityCollection orderOfOutputs)
        {
            // orderOfOutputs must not be null.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("orderOfOutputs", orderOfOutputs);

            // The outputs are copied aside before Clear so they can still be looked up by name
            // afterwards.
            CustomServiceOutputCollection tempOutputCollection = new CustomServiceOutputCollection();
            foreach (CustomServiceOutput output in this)
            {
                tempOutputCollection.Add(output);
            }
            this.Clear();

            //Assumption: orderOfOutputs is containing exactly same number of outputs as on the server
            foreach (VariableIdentity orderedOutput in orderOfOutputs)
            {
                // Each output's Name is compared with the identity's Id using ordinal,
                // case-sensitive string equality. Outputs not named in orderOfOutputs are dropped,
                // and an empty order leaves the collection empty.
                CustomServiceOutput outputToBeAdded = tempOutputCollection.Find(delegate (CustomServiceOutput x)
                {
                    return x.Name == orderedOutput.Id;
                });
                // A duplicate Id in orderOfOutputs adds the same output again.
                this.Add(outputToBeAdded);
            }
        }

        #endregion Public Methods
    }
}
