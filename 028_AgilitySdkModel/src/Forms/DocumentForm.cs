namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Common;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Capture;

    /// <summary>
    /// Represents a document form in Agility. 
    /// </summary>
    [DataContract(Name = "DocumentForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentForm : CaptureForm, IExtensibleDataObject
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentForm" /> class.
        /// </summary>
        public DocumentForm()
        {
            // The constructor fixes the type, so ConvertToCoreModel asks the factory for a
            // document form unless a caller changes FormType afterwards.
            this.FormType = Model.FormType.XPlatformDocumentForm;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the list of Document Types the capture form is configured on
        /// </summary>
        [DataMember(Name = "DocumentTypes", Order = 3, IsRequired = false)]
        public DocumentTypeIdentityCollection DocumentTypes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether table rows adjust their height automatically.
        /// </summary>
        [DataMember(Name = "EnableTableAutoHeight", Order = 4, IsRequired = false)]
        public bool EnableTableRowsAutoHeight { get; set; }

        #endregion

        #region ICoreModelConvertible implementation
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The created core model item.</returns>
        public override DalsaTix.Core.Model.Forms.Form ConvertToCoreModel()
        {
            // This instance is replaced at the cast below. The returned object comes from the
            // factory and is filled in by the base ConvertToCoreModel overload.
            DalsaTix.Core.Model.Forms.DocumentForm doc = new DalsaTix.Core.Model.Forms.DocumentForm();
            
            // FormType passes to the core enumeration through its integer value, so both
            // enumerations must keep the same numbering. FormIdentity must not be null, because
            // its Name is read here.
            DalsaTix.Core.Model.Forms.Form ecm = DalsaTix.Core.Model.Forms.FormFactory.CreateForm((DalsaTix.Core.Model.Enumerations.FormType)(int)this.FormType, this.FormIdentity.Name, DalsaTix.Common.FormTargetDevice.Standard);
            // The cast throws InvalidCastException if the factory does not return a core
            // DocumentForm for this FormType.
            doc = (DalsaTix.Core.Model.Forms.DocumentForm)this.ConvertToCoreModel(ecm);

            doc.EnableTableAutoHeight = this.EnableTableRowsAutoHeight;

            // With no document types, DocumentTypeIdentity keeps whatever the factory and the base
            // conversion set.
            if (this.DocumentTypes != null && this.DocumentTypes.Count > 0)
            {
                DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Capture.DocumentTypeIdentity> coreFolders = this.DocumentTypes.ConvertToCoreModel();
                // The identity is reset first. If no entry's Id equals CaptureReferenceId, the
                // result carries an empty identity. Only the first match is used.
                doc.DocumentTypeIdentity = new DalsaTix.Core.Model.Capture.DocumentTypeIdentity();

                foreach (DalsaTix.Core.Model.Capture.DocumentTypeIdentity folderType in coreFolders)
                {
                    if (folderType.Id == this.CaptureReferenceId)
                    {
                        doc.DocumentTypeIdentity = folderType;
                        break;
                    }
                }
            }
            return doc;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object used to initialize the current instance.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Form coreModelObject)
        {
            // validate parameter
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // down cast to known type
            DalsaTix.Core.Model.Forms.DocumentForm coreDocumentModelObj = coreModelObject as DalsaTix.Core.Model.Forms.DocumentForm;

            // The as-cast yields null for other core form types, and then only the base conversion
            // below applies.
            if (coreDocumentModelObj != null)
            {
                this.EnableTableRowsAutoHeight = coreDocumentModelObj.EnableTableAutoHeight;

                // Only a form bound to a capture reference gets a document type entry. The entry
                // is appended to any collection already present, not swapped in for it.
                if (coreDocumentModelObj.CaptureReferenceId != null)
                {
                    if (this.DocumentTypes == null)
                    {
                        this.DocumentTypes = new DocumentTypeIdentityCollection();
                    }

                    DocumentTypeIdentity docTypeIdentity = new DocumentTypeIdentity();

                    this.CaptureReferenceId = coreDocumentModelObj.CaptureReferenceId;
                    this.CaptureReferenceVersion = coreDocumentModelObj.CaptureReferenceVersion;

                    docTypeIdentity.Id = this.CaptureReferenceId;
                    docTypeIdentity.Version = this.CaptureReferenceVersion;
                    // When CaptureReferenceId is set, the core DocumentTypeIdentity must not be
                    // null, because its Name is read here.
                    docTypeIdentity.Name = coreDocumentModelObj.DocumentTypeIdentity.Name;

                    this.DocumentTypes.Add(docTypeIdentity);
                }
            }

            // Runs last, and runs for every core form type, so forms that are not document forms
            // still receive the common fields.
            base.ConvertFromCoreModel(coreModelObject);
        }
        #endregion
    }
}
