using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Capture.Validation;
using CoreFolderStandardValidator = DalsaTix.Core.Model.Capture.Validation.FolderStandardValidator;
using CoreValidator = DalsaTix.Core.Model.Capture.Validation.Validator;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>
    /// Provides the definition for the standard folder validator DTO.
    /// </summary>
    [DataContract(Name = "FolderStandardValidator", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderStandardValidator : FolderValidator, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreValidator>
    {
        #region Fields

        /// <summary>
        /// The error message associated with this validation.
        /// </summary>
        private string errorMessage = null;

        /// <summary>
        /// The number of documents that makes this validator execute.
        /// </summary>
        private int numberOfDocuments = 0;

        /// <summary>
        /// The threshold that makes this validator execute.
        /// </summary>
        private short documentCountLevel = 0;

        /// <summary>
        /// The target document type identity.
        /// </summary>
        private DocumentTypeIdentity documentTypeIdentity = null;

        /// <summary>
        /// Indicates whether or not all the documents processed or in the process of being processed must conform to the document type specified.
        /// </summary>
        private bool isSameDocumentType = false;

        #endregion
        #region Constructors & Destructor

        /// <summary>
        /// Both identities start out non-null because ConvertFromCoreModel calls
        /// ConvertFromCoreModel on them in place rather than assigning new ones.
        /// </summary>
        public FolderStandardValidator() : base()
        {
            this.documentTypeIdentity = new DocumentTypeIdentity();
            this.Identity = new ValidatorIdentity();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        [DataMember(IsRequired = false, Order = 0)]
        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }

            set
            {
                this.errorMessage = value;

                this.OnPropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// Gets or sets the number of documents.
        /// </summary>
        /// <value>The number of documents.</value>
        [DataMember(IsRequired = false, Order = 1)]
        public int NumberOfDocuments
        {
            get
            {
                return this.numberOfDocuments;
            }

            set
            {
                this.numberOfDocuments = value;

                this.OnPropertyChanged("NumberOfDocuments");
            }
        }

        /// <summary>
        /// Gets or sets the document count level.
        /// </summary>
        /// <value>The document count level.</value>
        [DataMember(IsRequired = false, Order = 2)]
        public short DocumentCountLevel
        {
            get
            {
                return this.documentCountLevel;
            }

            set
            {
                this.documentCountLevel = value;

                this.OnPropertyChanged("DocumentCountLevel");
            }
        }

        /// <summary>
        /// Gets or sets the document type identity.
        /// </summary>
        /// <value>The document type identity.</value>
        [DataMember(IsRequired = false, Order = 3)]
        public DocumentTypeIdentity DocumentTypeIdentity
        {
            get
            {
                return this.documentTypeIdentity;
            }

            set
            {
                this.documentTypeIdentity = value;

                this.OnPropertyChanged("DocumentTypeIdentity");
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating that all the documents processed or
        /// in the process of being processed must conform to the document type specified.
        /// </summary>
        /// <value>The document type must equal.</value>
        [DataMember(IsRequired = false, Order = 4)]
        public bool IsSameDocumentType
        {
            get
            {
                return this.isSameDocumentType;
            }

            set
            {
                this.isSameDocumentType = value;

                this.OnPropertyChanged("IsSameDocumentType");
            }
        }
        #endregion
        #region Methods

        #region ICoreModelConvertible<Validator> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public override CoreValidator ConvertToCoreModel()
        {
            var coreObject = new CoreFolderStandardValidator();
            // This overload comes from FolderValidator and fills the base and folder-type members
            // into the new core object before the members set here.
            coreObject = (CoreFolderStandardValidator)this.ConvertToCoreModel(coreObject);
            coreObject.ErrorMessage = this.ErrorMessage;
            coreObject.DocumentCountLevel = this.DocumentCountLevel;
            coreObject.NumberOfDocuments = this.NumberOfDocuments;
            coreObject.IsSameDocumentType = this.IsSameDocumentType;

            // Identity can be set to null from outside. In that case the core object keeps
            // whatever identity the base conversion left on it.
            if (this.Identity != null)
            {
                coreObject.Identity = this.Identity.ConvertToCoreModel();
            }

            // A null DocumentTypeIdentity leaves the core side unset instead of throwing.
            if (this.DocumentTypeIdentity != null)
            {
                coreObject.DocumentTypeIdentity = this.DocumentTypeIdentity.ConvertToCoreModel();
            }

            return coreObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(CoreValidator coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The cast throws InvalidCastException when the core object is not a
            // CoreFolderStandardValidator.
            var coreObject = (CoreFolderStandardValidator)coreModelObject;
            base.ConvertFromCoreModel(coreObject);
            this.ErrorMessage = coreObject.ErrorMessage;
            this.DocumentCountLevel = coreObject.DocumentCountLevel;
            this.NumberOfDocuments = coreObject.NumberOfDocuments;
            if (coreObject.DocumentTypeIdentity != null)
            {
                // This fills the existing instance, so it would throw NullReferenceException if
                // DocumentTypeIdentity had been set to null beforehand.
                this.DocumentTypeIdentity.ConvertFromCoreModel(coreObject.DocumentTypeIdentity);
            }

            if (coreModelObject.Identity != null)
            {
                // Identity is also filled in place, so it has to be non-null here. The constructor
                // ensures that unless a caller cleared it.
                this.Identity.ConvertFromCoreModel(coreObject.Identity);
            }

            this.IsSameDocumentType = coreObject.IsSameDocumentType;
        }

        #endregion

        #endregion
    }
}
