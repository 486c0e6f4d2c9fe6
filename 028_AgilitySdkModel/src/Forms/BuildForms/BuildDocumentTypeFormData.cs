using System;
using Model = Agility.Sdk.Model.Forms.BuildForms;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Forms.BuildForms
{
    using Core = DalsaTix.Core.Model;
   /// <summary>
   /// Class representation of the build docType formdata.
   /// </summary>
   [DataContract(Name = "BuildDocumentTypeFormData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
   public class BuildDocumentTypeFormData : BuildFormData, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildFormData>
    {
        #region Private Variables
        private Capture.DocumentTypeIdentityCollection docTypes;
        #endregion

        #region Constructors

        /// <summary>
        /// Instantiates a new instance of the class.
        /// </summary>
        public BuildDocumentTypeFormData()
        {
            // The constructor supplies an empty collection, so ConvertFromCoreModel can refresh it
            // in place. DataContractSerializer skips constructors, so after deserialization this
            // holds only what the message carried.
            DocumentTypes = new Sdk.Model.Capture.DocumentTypeIdentityCollection();
        }
        #endregion
         
        #region Public properties
        /// <summary>
        /// Get or set Document Type Identity Collection
        /// </summary>
        [DataMember(Name = "DocumentTypes", Order = 1, IsRequired = false)]
        public Capture.DocumentTypeIdentityCollection DocumentTypes
        {
            get
            {
                return this.docTypes;
            }
            set
            {
                this.docTypes = value;
                this.OnPropertyChanged("DocumentTypes");
            }
        }

        /// <summary>
        /// Gets or Sets a boolean value, if a value is true then scan forms are created else not
        /// </summary>
        [DataMember(Name = "CreateScanForm", Order = 2, IsRequired = false)]
        public bool CreateScanForm
        {
            // The Create flags are auto-properties and raise no PropertyChanged, unlike
            // DocumentTypes.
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
        /// <returns>core model build document type form data</returns>
        public override DalsaTix.Core.Model.Forms.BuildForms.BuildFormData ConvertToCoreModel()
        {

            DalsaTix.Core.Model.Forms.BuildForms.BuildDocumentTypeFormData docTypeFormData = new DalsaTix.Core.Model.Forms.BuildForms.BuildDocumentTypeFormData();
            docTypeFormData = (DalsaTix.Core.Model.Forms.BuildForms.BuildDocumentTypeFormData)this.ConvertToCoreModel((DalsaTix.Core.Model.Forms.BuildForms.BuildFormData)docTypeFormData);

            if (this.DocumentTypes != null)
            {
                foreach (var fsHelper in this.DocumentTypes.ConvertToCoreModel())
                {
                    // The core collection is created on the first converted item. With no items it
                    // stays as the core constructor left it.
                    if (docTypeFormData.DocumentTypes == null)
                    {
                        docTypeFormData.DocumentTypes = new DalsaTix.Core.Model.Capture.DocumentTypeIdentityCollection();
                    }
                    docTypeFormData.DocumentTypes.Add(fsHelper);
                }
                // The four Create flags are copied only inside the null check. With DocumentTypes
                // null they reach the core model with its defaults, not with the values set here.
                // BuildFolderFormData copies its flags outside its own null check.
                docTypeFormData.CreateScanForm = this.CreateScanForm;
                docTypeFormData.CreateValidationForm = this.CreateValidationForm;
                docTypeFormData.CreateVerificationForm = this.CreateVerificationForm;
                docTypeFormData.CreateDocumentReviewForm = this.CreateDocumentReviewForm;
            }

            return docTypeFormData;
        }

        /// <summary>
        /// to convert from core model
        /// </summary>
        /// <param name="coreModelObject">coreModelObject</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DalsaTix.Core.Model.Forms.BuildForms.BuildDocumentTypeFormData coreFormData = coreModelObject as DalsaTix.Core.Model.Forms.BuildForms.BuildDocumentTypeFormData;

            // The base options are copied first. The document types are then refreshed in place,
            // followed by the four flags, which are always copied in this direction.
            base.ConvertFromCoreModel(coreModelObject);
            this.DocumentTypes.ConvertFromCoreModel(coreFormData.DocumentTypes);
            this.CreateScanForm = coreFormData.CreateScanForm;
            this.CreateValidationForm = coreFormData.CreateValidationForm;
            this.CreateVerificationForm = coreFormData.CreateVerificationForm;
            this.CreateDocumentReviewForm = coreFormData.CreateDocumentReviewForm;
        }
        #endregion
    }//End Class
}//End Namespace
