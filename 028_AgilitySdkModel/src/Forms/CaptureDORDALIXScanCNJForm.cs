namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.CaptureDORDALIXScanCNJForm"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaptureDORDALIXScanCNJForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureDORDALIXScanCNJForm : CaptureForm, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Form>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureDORDALIXScanCNJForm"/> class with its form type, as the core form sets it.
        /// </summary>
        public CaptureDORDALIXScanCNJForm()
        {
            this.FormType = Agility.Sdk.Model.FormType.CaptureDORDALIXScanCNJ;
        }

        /// <summary>
        /// Gets or sets the doc type identity.
        /// </summary>
        [DataMember(Name = "DocTypeIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentTypeIdentity DocTypeIdentity { get; set; }

        /// <summary>
        /// Gets or sets the folder type identity.
        /// </summary>
        [DataMember(Name = "FolderTypeIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FolderTypeIdentity FolderTypeIdentity { get; set; }

        /// <summary>
        /// Gets or sets the classification group identity.
        /// </summary>
        [DataMember(Name = "ClassificationGroupIdentity", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Capture.ClassificationGroupIdentity ClassificationGroupIdentity { get; set; }

        /// <summary>
        /// Gets or sets the folder jsname.
        /// </summary>
        [DataMember(Name = "FolderJSName", Order = 4, IsRequired = false)]
        public string FolderJSName { get; set; }

        /// <summary>
        /// Gets or sets the document jsname.
        /// </summary>
        [DataMember(Name = "DocumentJSName", Order = 5, IsRequired = false)]
        public string DocumentJSName { get; set; }

        /// <summary>
        /// Gets or sets the deployed forms location.
        /// </summary>
        [DataMember(Name = "DeployedFormsLocation", Order = 6, IsRequired = false)]
        public string DeployedFormsLocation { get; set; }

        /// <summary>
        /// Gets or sets the supports offline.
        /// </summary>
        [DataMember(Name = "SupportsOffline", Order = 7, IsRequired = false)]
        public bool SupportsOffline { get; set; }

        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        [DataMember(Name = "Image", Order = 8, IsRequired = false)]
        public string Image { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Form ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.CaptureDORDALIXScanCNJForm();
            this.ConvertToCoreModel(coreModelObject);
            coreModelObject.CaptureReferenceId = this.CaptureReferenceId;
            coreModelObject.CaptureReferenceVersion = this.CaptureReferenceVersion;
            if (this.DocTypeIdentity != null)
            {
                coreModelObject.DocTypeIdentity = this.DocTypeIdentity.ConvertToCoreModel();
            }
            if (this.FolderTypeIdentity != null)
            {
                coreModelObject.FolderTypeIdentity = this.FolderTypeIdentity.ConvertToCoreModel();
            }
            if (this.ClassificationGroupIdentity != null)
            {
                coreModelObject.ClassificationGroupIdentity = this.ClassificationGroupIdentity.ConvertToCoreModel();
            }
            coreModelObject.FolderJSName = this.FolderJSName;
            coreModelObject.DocumentJSName = this.DocumentJSName;
            coreModelObject.DeployedFormsLocation = this.DeployedFormsLocation;
            coreModelObject.SupportsOffline = this.SupportsOffline;
            coreModelObject.Image = this.Image;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Form coreForm)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreForm);
            base.ConvertFromCoreModel(coreForm);
            var coreModelObject = (DalsaTix.Core.Model.Forms.CaptureDORDALIXScanCNJForm)coreForm;
            if (coreModelObject.DocTypeIdentity != null)
            {
                this.DocTypeIdentity = new Agility.Sdk.Model.Capture.DocumentTypeIdentity();
                this.DocTypeIdentity.ConvertFromCoreModel(coreModelObject.DocTypeIdentity);
            }
            if (coreModelObject.FolderTypeIdentity != null)
            {
                this.FolderTypeIdentity = new Agility.Sdk.Model.Capture.FolderTypeIdentity();
                this.FolderTypeIdentity.ConvertFromCoreModel(coreModelObject.FolderTypeIdentity);
            }
            if (coreModelObject.ClassificationGroupIdentity != null)
            {
                this.ClassificationGroupIdentity = new Agility.Sdk.Model.Capture.ClassificationGroupIdentity();
                this.ClassificationGroupIdentity.ConvertFromCoreModel(coreModelObject.ClassificationGroupIdentity);
            }
            this.FolderJSName = coreModelObject.FolderJSName;
            this.DocumentJSName = coreModelObject.DocumentJSName;
            this.DeployedFormsLocation = coreModelObject.DeployedFormsLocation;
            this.SupportsOffline = coreModelObject.SupportsOffline;
            this.Image = coreModelObject.Image;
        }
    }
}
