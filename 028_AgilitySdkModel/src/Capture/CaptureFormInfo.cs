namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.CaptureFormInfo"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaptureFormInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureFormInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureFormInfo>
    {
        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        [DataMember(Name = "FilePath", Order = 1, IsRequired = false)]
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the class name.
        /// </summary>
        [DataMember(Name = "ClassName", Order = 2, IsRequired = false)]
        public string ClassName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.CaptureFormInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.CaptureFormInfo();
            coreModelObject.FilePath = this.FilePath;
            coreModelObject.ClassName = this.ClassName;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureFormInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FilePath = coreModelObject.FilePath;
            this.ClassName = coreModelObject.ClassName;
        }
    }
}
