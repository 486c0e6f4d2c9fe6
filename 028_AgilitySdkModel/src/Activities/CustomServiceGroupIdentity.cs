namespace Agility.Sdk.Model.Activities
{
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class to hold identity of custom service group
    /// </summary>
    [DataContract(Name = "CustomServiceGroupIdentity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CustomServiceGroupIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity>
    {
        #region Public properties

        /// <summary>
        /// Gets or sets Id property.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets Name property.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Convert model to core model.
        /// </summary>
        /// <returns>Core model of the CustomServiceGroupIdentity.</returns>
        public DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity ConvertToCoreModel()
        {
            // Id and Name are copied as they are, with no validation. There is no constructor, so
            // both are null on a new identity.
            return new DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity
            {
                Id = Id,
                Name = Name
            };
        }

        /// <summary>
        /// Convert model from core.
        /// </summary>
        /// <param name="coreModelObject">Core model of custom service group identity.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.CustomServiceGroupIdentity coreModelObject)
        {
            // The core object must not be null. Its Id and Name overwrite the current ones,
            // including with null.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
        }

        #endregion Public methods
    }
}
