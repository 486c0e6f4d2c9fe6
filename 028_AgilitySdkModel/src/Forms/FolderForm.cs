/*
 * Converts folder forms between the SDK model and the core model. ConvertToCoreModel has the core
 * FormFactory build a form from FormType and FormIdentity.Name, lets the inherited
 * ConvertToCoreModel(ecm) fill the shared fields, and then attaches the folder type summary whose
 * Id equals CaptureReferenceId. ConvertFromCoreModel goes the other way: it copies the capture
 * reference id and version, appends one matching entry to Folders, and then runs the base
 * conversion.
 */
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
    /// Represents a capture form in Agility. 
    /// </summary>
    [DataContract(Name = "FolderForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderForm : CaptureForm, IExtensibleDataObject
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FolderForm" /> class.
        /// </summary>
        public FolderForm()
        {
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the list of Folder Types the capture form is configured on
        /// </summary>
        [DataMember(Name = "Folders", Order = 3, IsRequired = false)]
        public FolderTypeSummaryCollection Folders { get; set; }

        #endregion

        #region ICoreModelConvertible implementation
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The created core model item.</returns>
        public override DalsaTix.Core.Model.Forms.Form ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.FolderForm folder = new DalsaTix.Core.Model.Forms.FolderForm();
            
            // FormIdentity must be set before this call, because its Name is read here.
            DalsaTix.Core.Model.Forms.Form ecm = DalsaTix.Core.Model.Forms.FormFactory.CreateForm((DalsaTix.Core.Model.Enumerations.FormType)(int)this.FormType, this.FormIdentity.Name, DalsaTix.Common.FormTargetDevice.Standard);
            // The cast throws InvalidCastException unless FormType makes the factory return a core
            // FolderForm.
            folder = (DalsaTix.Core.Model.Forms.FolderForm)this.ConvertToCoreModel(ecm);

            if (this.Folders != null && this.Folders.Count > 0)
            {
                DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Capture.FolderTypeSummary> coreFolders = this.Folders.ConvertToCoreModel();
                // If no entry in Folders matches CaptureReferenceId, the result keeps this empty
                // summary rather than null.
                folder.FolderTypeSummary = new DalsaTix.Core.Model.Capture.FolderTypeSummary();

                // The first match wins. For example, with folder ids A, B and B and a
                // CaptureReferenceId of B, the first B entry is used.
                foreach (DalsaTix.Core.Model.Capture.FolderTypeSummary folderType in coreFolders)
                {
                    if (folderType.Id == this.CaptureReferenceId)
                    {
                        folder.FolderTypeSummary = folderType;
                        break;
                    }
                }
            }

            return folder;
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
            DalsaTix.Core.Model.Forms.FolderForm coreFolderModelObj = coreModelObject as DalsaTix.Core.Model.Forms.FolderForm;

            // If the core object is not a FolderForm or has no capture reference, Folders stays as
            // it is and only the base conversion runs.
            if (coreFolderModelObj != null
                && coreFolderModelObj.CaptureReferenceId != null)
            {
                // An existing Folders collection is kept, so calling this again on the same
                // instance appends another entry.
                if (this.Folders == null)
                {
                    this.Folders = new Capture.FolderTypeSummaryCollection();
                }

                Capture.FolderTypeSummary coreModel = new Capture.FolderTypeSummary();

                this.CaptureReferenceId = coreFolderModelObj.CaptureReferenceId;
                this.CaptureReferenceVersion = coreFolderModelObj.CaptureReferenceVersion;

                coreModel.Identity.Id = this.CaptureReferenceId;
                coreModel.Identity.Version = this.CaptureReferenceVersion;
                // The name comes from the core object's FolderTypeSummary, so that summary must be
                // present whenever CaptureReferenceId is set.
                coreModel.Identity.Name = coreFolderModelObj.FolderTypeSummary.Name;

                this.Folders.Add(coreModel);
            }

            // The shared form fields are converted after the folder-specific data.
            base.ConvertFromCoreModel(coreModelObject);
        }
        #endregion
    }
}
