namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormFiles"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormFiles", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormFiles : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormFiles>
    {
        /// <summary>
        /// Gets or sets the form file paths.
        /// </summary>
        [DataMember(Name = "FormFilePaths", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormFilePaths FormFilePaths { get; set; }

        /// <summary>
        /// Gets or sets the is touch.
        /// </summary>
        [DataMember(Name = "IsTouch", Order = 2, IsRequired = false)]
        public bool IsTouch { get; set; }

        /// <summary>
        /// Gets or sets the is multiview.
        /// </summary>
        [DataMember(Name = "IsMultiview", Order = 3, IsRequired = false)]
        public bool IsMultiview { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormFiles ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormFiles();
            if (this.FormFilePaths != null)
            {
                coreModelObject.FormFilePaths = this.FormFilePaths.ConvertToCoreModel();
            }
            coreModelObject.IsTouch = this.IsTouch;
            coreModelObject.IsMultiview = this.IsMultiview;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormFiles coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.FormFilePaths != null)
            {
                this.FormFilePaths = new Agility.Sdk.Model.Forms.FormFilePaths();
                this.FormFilePaths.ConvertFromCoreModel(coreModelObject.FormFilePaths);
            }
            this.IsTouch = coreModelObject.IsTouch;
            this.IsMultiview = coreModelObject.IsMultiview;
        }
    }
}
