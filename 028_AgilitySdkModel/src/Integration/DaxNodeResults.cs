namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.DaxNodeResults"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DaxNodeResults", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DaxNodeResults : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.DaxNodeResults>
    {
        /// <summary>
        /// Gets or sets the result fields.
        /// </summary>
        [DataMember(Name = "ResultFields", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Integration.DaxFieldValueCollection ResultFields { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.DaxNodeResults ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.DaxNodeResults();
            if (this.ResultFields != null)
            {
                coreModelObject.ResultFields = new DalsaTix.Core.Model.Integration.DaxFieldValueCollection();
                this.ResultFields.ConvertCollectionToCoreModel(coreModelObject.ResultFields);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.DaxNodeResults coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.ResultFields != null)
            {
                this.ResultFields = new Agility.Sdk.Model.Integration.DaxFieldValueCollection();
                this.ResultFields.ConvertFromCoreModel(coreModelObject.ResultFields);
            }
        }
    }
}
