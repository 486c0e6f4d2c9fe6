/*
 * Pairs a document group identity with a document type identity as a serializable data contract
 * and converts the pair to and from the matching core model type. Each setter stores its value and
 * then raises PropertyChanged through OnPropertyChanged. ConvertToCoreModel builds a new core
 * object and converts only the identities that are set. ConvertFromCoreModel validates its
 * argument and replaces each identity with a fresh instance filled from the core object, leaving
 * an identity untouched when the core side has none. ExtensionData keeps unknown serialized
 * members so they survive a round trip.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Common.Validation;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// A document type associated with a document group.
    /// </summary>
    [DataContract(Name = "AssociatedDocumentType", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AssociatedDocumentType : System.ComponentModel.INotifyPropertyChanged, IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModel.Capture.AssociatedDocumentType>
    {
        #region Fields

        private DocumentGroupIdentity documentGroupIdentity;
        private DocumentTypeIdentity documentTypeIdentity;

        #endregion Fields

        #region Events

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets or sets the document group identity.
        /// </summary>
        /// <value>The document group identity.</value>
        [DataMember(Name = "DocumentGroupIdentity", Order = 0, IsRequired = false)]
        public DocumentGroupIdentity DocumentGroupIdentity
        {
            get { return documentGroupIdentity; }
            set
            {
                documentGroupIdentity = value;
                // Raised on every assignment, including when the new value equals the old one or
                // is null.
                OnPropertyChanged("DocumentGroupIdentity");
            }
        }

        /// <summary>
        /// Gets or sets the document type identity.
        /// </summary>
        /// <value>The document type identity.</value>
        [DataMember(Name = "DocumentTypeIdentity", Order = 1, IsRequired = false)]
        public DocumentTypeIdentity DocumentTypeIdentity
        {
            get { return documentTypeIdentity; }
            set
            {
                documentTypeIdentity = value;
                OnPropertyChanged("DocumentTypeIdentity");
            }
        }

        /// <summary>
        /// See http://msdn.microsoft.com/en-us/library/aa347875.aspx
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Properties

        #region ConvertToCoreModel()

        /// <summary>
        /// Convert the Model to the core type.
        /// </summary>
        /// <returns>Core model type.</returns>
        public CoreModel.Capture.AssociatedDocumentType ConvertToCoreModel()
        {
            var coreModelData = new CoreModel.Capture.AssociatedDocumentType();

            // A null identity is skipped, so the core object's identity stays as its constructor
            // left it and no conversion is attempted on a missing value.
            if (this.DocumentGroupIdentity != null)
            {
                coreModelData.DocumentGroupIdentity = this.DocumentGroupIdentity.ConvertToCoreModel();
            }
            if (this.DocumentTypeIdentity != null)
            {
                coreModelData.DocumentTypeIdentity = this.DocumentTypeIdentity.ConvertToCoreModel();
            }
            return coreModelData;
        }

        /// <summary>
        /// Convert from the core model type ot the model
        /// </summary>
        /// <param name="coreModelObject">Core model object</param>
        public void ConvertFromCoreModel(CoreModel.Capture.AssociatedDocumentType coreModelObject)
        {
            // Validated before any member of the argument is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Only non-null core identities overwrite this object; a null one keeps the current
            // value, so converting into a reused instance can retain an identity from earlier
            // data.
            if (coreModelObject.DocumentGroupIdentity != null)
            {
                // A new instance is assigned before it is filled, so PropertyChanged fires for the
                // property and the conversion never writes into an identity object that other code
                // may still reference.
                this.DocumentGroupIdentity = new DocumentGroupIdentity();
                this.DocumentGroupIdentity.ConvertFromCoreModel(coreModelObject.DocumentGroupIdentity);
            }
            if (coreModelObject.DocumentTypeIdentity != null)
            {
                this.DocumentTypeIdentity = new DocumentTypeIdentity();
                this.DocumentTypeIdentity.ConvertFromCoreModel(coreModelObject.DocumentTypeIdentity);
            }
        }

        #endregion ConvertToCoreModel()

        #region OnPropertyChanged(string propertyName)

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion OnPropertyChanged(string propertyName)
    }
}
