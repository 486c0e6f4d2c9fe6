namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.CaptureScanCNJForm"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaptureScanCNJForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureScanCNJForm : CaptureForm, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Form>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureScanCNJForm"/> class with its form type, as the core form sets it.
        /// </summary>
        public CaptureScanCNJForm()
        {
            this.FormType = Agility.Sdk.Model.FormType.CaptureScanCNJ;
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
        /// Gets or sets the override table rows auto height.
        /// </summary>
        [DataMember(Name = "OverrideTableRowsAutoHeight", Order = 3, IsRequired = false)]
        public Int16 OverrideTableRowsAutoHeight { get; set; }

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
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Form ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.CaptureScanCNJForm();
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
            coreModelObject.OverrideTableRowsAutoHeight = (DalsaTix.Core.Model.Enumerations.TableRowAutoHeightType)this.OverrideTableRowsAutoHeight;
            coreModelObject.FolderJSName = this.FolderJSName;
            coreModelObject.DocumentJSName = this.DocumentJSName;
            coreModelObject.DeployedFormsLocation = this.DeployedFormsLocation;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Form coreForm)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreForm);
            base.ConvertFromCoreModel(coreForm);
            var coreModelObject = (DalsaTix.Core.Model.Forms.CaptureScanCNJForm)coreForm;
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
            this.OverrideTableRowsAutoHeight = (Int16)coreModelObject.OverrideTableRowsAutoHeight;
            this.FolderJSName = coreModelObject.FolderJSName;
            this.DocumentJSName = coreModelObject.DocumentJSName;
            this.DeployedFormsLocation = coreModelObject.DeployedFormsLocation;
        }
    }
}
