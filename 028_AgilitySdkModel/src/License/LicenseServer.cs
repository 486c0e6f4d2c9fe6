namespace Agility.Sdk.Model.License
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Licensing.LicenseServer"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LicenseServer", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseServer : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Licensing.LicenseServer>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the port number.
        /// </summary>
        [DataMember(Name = "PortNumber", Order = 2, IsRequired = false)]
        public int PortNumber { get; set; }

        /// <summary>
        /// Gets or sets the enable https.
        /// </summary>
        [DataMember(Name = "EnableHttps", Order = 3, IsRequired = false)]
        public bool EnableHttps { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Licensing.LicenseServer ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Licensing.LicenseServer();
            coreModelObject.Name = this.Name;
            coreModelObject.PortNumber = this.PortNumber;
            coreModelObject.EnableHttps = this.EnableHttps;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.LicenseServer coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.PortNumber = coreModelObject.PortNumber;
            this.EnableHttps = coreModelObject.EnableHttps;
        }
    }
}
