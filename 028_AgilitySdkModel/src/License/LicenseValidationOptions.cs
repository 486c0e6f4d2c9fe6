namespace Agility.Sdk.Model.License
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Licensing.LicenseValidationOptions"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LicenseValidationOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseValidationOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseValidationOptions>
    {
        /// <summary>
        /// Gets or sets the validate expiry.
        /// </summary>
        [DataMember(Name = "ValidateExpiry", Order = 1, IsRequired = false)]
        public bool ValidateExpiry { get; set; }

        /// <summary>
        /// Gets or sets the validate resources.
        /// </summary>
        [DataMember(Name = "ValidateResources", Order = 2, IsRequired = false)]
        public bool ValidateResources { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Licensing.LicenseValidationOptions ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Licensing.LicenseValidationOptions();
            coreModelObject.ValidateExpiry = this.ValidateExpiry;
            coreModelObject.ValidateResources = this.ValidateResources;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseValidationOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ValidateExpiry = coreModelObject.ValidateExpiry;
            this.ValidateResources = coreModelObject.ValidateResources;
        }
    }
}
