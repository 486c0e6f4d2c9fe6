using System;
using Model = Agility.Sdk.Model.Forms.BuildForms;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Capture;

namespace Agility.Sdk.Model.Forms.BuildForms
{
    using Core = DalsaTix.Core.Model;
   /// <summary>
   /// Class representation of the build folder formdata.
   /// </summary>
   [DataContract(Name = "BuildFolderFormData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
   public class BuildFolderFormData : BuildFormData, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildFormData>
    {
        #region Private Variables
        private FolderTypeSummaryCollection folders;
        #endregion

        #region Constructors
        /// <summary>
        /// Instantiates an instance of the BuildFolderFormData class.
        /// </summary>
        public BuildFolderFormData()
        {
           // The constructor supplies an empty collection, so ConvertFromCoreModel can refresh it
           // in place. DataContractSerializer does not run constructors, so after deserialization
           // this holds only what the message carried.
           Folders = new FolderTypeSummaryCollection();
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Get or set folder type summary collection
        /// </summary>
        [DataMember(Name = "Folders", Order = 1, IsRequired = false)]
        public FolderTypeSummaryCollection Folders
        {
            get
            {
                return this.folders;
            }
            set
            {
                this.folders = value;
                // Raised on every assignment, even when the same collection is assigned again.
                this.OnPropertyChanged("Folders");
            }
        }

        /// <summary>
        /// Gets or Sets a boolean value, if a value is true then scan forms are created else not
        /// </summary>
        [DataMember(Name = "CreateScanForm", Order = 2, IsRequired = false)]
        public bool CreateScanForm
        {
            // The Create flags are auto-properties and raise no PropertyChanged, unlike Folders.
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets a boolean value, if a value is true then validation  forms are created else not
        /// </summary>
        [DataMember(Name = "CreateValidationForm", Order = 3, IsRequired = false)]
        public bool CreateValidationForm
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets a boolean value, if a value is true then verification  forms are created else not
        /// </summary>
        [DataMember(Name = "CreateVerificationForm", Order = 4, IsRequired = false)]
        public bool CreateVerificationForm
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets a boolean value, if a value is true then document review  forms are created else not
        /// </summary>
        [DataMember(Name = "CreateDocumentReviewForm", Order = 5, IsRequired = false)]
        public bool CreateDocumentReviewForm
        {
            get;
            set;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Convert to core model object.
        /// </summary>
        /// <returns>core model build folder form data</returns>
        public override DalsaTix.Core.Model.Forms.BuildForms.BuildFormData ConvertToCoreModel()
        {

            DalsaTix.Core.Model.Forms.BuildForms.BuildFolderFormData folderFormData = new DalsaTix.Core.Model.Forms.BuildForms.BuildFolderFormData();
            folderFormData = (DalsaTix.Core.Model.Forms.BuildForms.BuildFolderFormData)this.ConvertToCoreModel((DalsaTix.Core.Model.Forms.BuildForms.BuildFormData)folderFormData);

            if (this.Folders != null)
            {
                foreach (var fsHelper in this.Folders.ConvertToCoreModel())
                {
                    if (folderFormData.Folders == null)
                    {
                        // The core collection is created on the first converted folder. An empty
                        // or null Folders leaves the core property at its default.
                        folderFormData.Folders = new DalsaTix.Core.Model.Capture.FolderTypeSummaryCollection();
                    }
                    folderFormData.Folders.Add(fsHelper);
                }

            }
            // The Create flags are copied whether or not Folders is null, so they always reach the
            // core model.
            folderFormData.CreateScanForm = this.CreateScanForm;
            folderFormData.CreateValidationForm = this.CreateValidationForm;
            folderFormData.CreateVerificationForm = this.CreateVerificationForm;
            folderFormData.CreateDocumentReviewForm = this.CreateDocumentReviewForm;

            return folderFormData;
        }

        /// <summary>
        /// to convert from core model
        /// </summary>
        /// <param name="coreModelObject">coreModelObject</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DalsaTix.Core.Model.Forms.BuildForms.BuildFolderFormData coreFormData = coreModelObject as DalsaTix.Core.Model.Forms.BuildForms.BuildFolderFormData;

            // The base options are copied first. The folder list is refreshed in place, and then
            // the four flags are copied.
            base.ConvertFromCoreModel(coreModelObject);
            this.Folders.ConvertFromCoreModel(coreFormData.Folders);
            this.CreateScanForm = coreFormData.CreateScanForm;
            this.CreateValidationForm = coreFormData.CreateValidationForm;
            this.CreateVerificationForm = coreFormData.CreateVerificationForm;
            this.CreateDocumentReviewForm = coreFormData.CreateDocumentReviewForm;
        }

        #endregion

    }//End Class
}//End Namespace
