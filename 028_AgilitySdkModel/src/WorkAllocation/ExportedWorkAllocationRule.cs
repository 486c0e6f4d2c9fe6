namespace Agility.Sdk.Model.WorkAllocation
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.WorkAllocation.ExportedWorkAllocationRule"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ExportedWorkAllocationRule", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExportedWorkAllocationRule : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkAllocation.ExportedWorkAllocationRule>
    {
        /// <summary>
        /// Gets or sets the xml.
        /// </summary>
        [DataMember(Name = "Xml", Order = 1, IsRequired = false)]
        public string Xml { get; set; }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        [DataMember(Name = "FileName", Order = 2, IsRequired = false)]
        public string FileName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.WorkAllocation.ExportedWorkAllocationRule ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.WorkAllocation.ExportedWorkAllocationRule();
            coreModelObject.Xml = this.Xml;
            coreModelObject.FileName = this.FileName;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkAllocation.ExportedWorkAllocationRule coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Xml = coreModelObject.Xml;
            this.FileName = coreModelObject.FileName;
        }
    }
}
