namespace Agility.Sdk.Model.CaseProcesses
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.CaseProcesses.CaseIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaseIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaseIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaseProcesses.CaseIdentity>
    {
        /// <summary>
        /// Gets or sets the case reference.
        /// </summary>
        [DataMember(Name = "CaseReference", Order = 1, IsRequired = false)]
        public string CaseReference { get; set; }

        /// <summary>
        /// Gets or sets the case id.
        /// </summary>
        [DataMember(Name = "CaseId", Order = 2, IsRequired = false)]
        public string CaseId { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 3, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [DataMember(Name = "Version", Order = 4, IsRequired = false)]
        public double Version { get; set; }

        /// <summary>
        /// Gets or sets the business process settings xml string.
        /// </summary>
        [DataMember(Name = "BusinessProcessSettingsXmlString", Order = 5, IsRequired = false)]
        public string BusinessProcessSettingsXmlString { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.CaseProcesses.CaseIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.CaseProcesses.CaseIdentity();
            coreModelObject.CaseReference = this.CaseReference;
            coreModelObject.CaseId = this.CaseId;
            coreModelObject.Name = this.Name;
            coreModelObject.Version = this.Version;
            coreModelObject.BusinessProcessSettingsXmlString = this.BusinessProcessSettingsXmlString;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaseProcesses.CaseIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.CaseReference = coreModelObject.CaseReference;
            this.CaseId = coreModelObject.CaseId;
            this.Name = coreModelObject.Name;
            this.Version = coreModelObject.Version;
            this.BusinessProcessSettingsXmlString = coreModelObject.BusinessProcessSettingsXmlString;
        }
    }
}
