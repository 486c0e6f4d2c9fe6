namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.Xpdl.XpdlImportError"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "XpdlImportError", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class XpdlImportError : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.Xpdl.XpdlImportError>
    {
        /// <summary>
        /// Gets or sets the warning.
        /// </summary>
        [DataMember(Name = "Warning", Order = 1, IsRequired = false)]
        public string Warning { get; set; }

        /// <summary>
        /// Gets or sets the element name.
        /// </summary>
        [DataMember(Name = "ElementName", Order = 2, IsRequired = false)]
        public string ElementName { get; set; }

        /// <summary>
        /// Gets or sets the failed reason.
        /// </summary>
        [DataMember(Name = "FailedReason", Order = 3, IsRequired = false)]
        public string FailedReason { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.Xpdl.XpdlImportError ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.Xpdl.XpdlImportError();
            coreModelObject.Warning = this.Warning;
            coreModelObject.ElementName = this.ElementName;
            coreModelObject.FailedReason = this.FailedReason;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.Xpdl.XpdlImportError coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Warning = coreModelObject.Warning;
            this.ElementName = coreModelObject.ElementName;
            this.FailedReason = coreModelObject.FailedReason;
        }
    }
}
