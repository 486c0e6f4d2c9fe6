namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormFileData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormFileData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormFileData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormFileData>
    {
        /// <summary>
        /// Gets or sets the form JS.
        /// </summary>
        [DataMember(Name = "FormJS", Order = 1, IsRequired = false)]
        public string FormJS { get; set; }

        /// <summary>
        /// Gets or sets the capture control layout.
        /// </summary>
        [DataMember(Name = "CaptureControlLayout", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Capture.CaptureControlLayout CaptureControlLayout { get; set; }

        /// <summary>
        /// Gets or sets the locked layout.
        /// </summary>
        [DataMember(Name = "LockedLayout", Order = 3, IsRequired = false)]
        public bool LockedLayout { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormFileData ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormFileData();
            coreModelObject.FormJS = this.FormJS;
            if (this.CaptureControlLayout != null)
            {
                coreModelObject.CaptureControlLayout = this.CaptureControlLayout.ConvertToCoreModel();
            }
            coreModelObject.LockedLayout = this.LockedLayout;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormFileData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FormJS = coreModelObject.FormJS;
            if (coreModelObject.CaptureControlLayout != null)
            {
                this.CaptureControlLayout = new Agility.Sdk.Model.Capture.CaptureControlLayout();
                this.CaptureControlLayout.ConvertFromCoreModel(coreModelObject.CaptureControlLayout);
            }
            this.LockedLayout = coreModelObject.LockedLayout;
        }
    }
}
