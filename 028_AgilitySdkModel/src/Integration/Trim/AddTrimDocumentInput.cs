using Agility.Sdk.Model.Document;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.Trim
{
    /// <summary>
    /// This object is used to hold all of the parameters for adding a document to
    /// the TRIM database.
    /// </summary>
    [DataContract(Name = "AddTrimDocumentInput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AddTrimDocumentInput : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.Trim.AddTrimDocumentInput>
    {
        #region Private properties

        /// <summary>
        /// The fields mirror the core AddTrimDocumentInput one for one. Each property is a data
        /// member whose Name and Order fix the wire contract, so renaming or renumbering one breaks
        /// clients built against the current shape. ExtensionData keeps members this version does
        /// not know, so they survive a round trip.
        /// </summary>
        private IntegrationSiteIdentity integrationSiteIdentity;
        private string relativePath;
        private string folderTitle;
        private string filePath;
        private string documentTitle;
        private bool declareAsRecord;
        private string recordType;
        private DocumentFieldCollection documentFields;
        private string recordNumber;
        private bool ignoreMetadataUpdateFailures;
        private string integrationSiteName;

        #endregion
        #region Public event(s)

        /// <summary>
        /// Event which occurs when any property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new virgin instance of the <see cref="AddTrimDocumentInput"/> class
        /// with default field values set.
        /// </summary>
        public AddTrimDocumentInput()
        {
            // These defaults apply only to instances built in code. The DataContractSerializer
            // does not run constructors, so a deserialized instance whose message omits a member
            // holds null or false there, not the empty string or empty collection set here. Each
            // assignment here already raises PropertyChanged, which at this point reaches only the
            // empty default handler.
            DeclareAsRecord = false;
            DocumentFields = new DocumentFieldCollection();
            DocumentTitle = string.Empty;
            FilePath = string.Empty;
            FolderTitle = string.Empty;
            IgnoreMetadataUpdateFailures = false;
            // IntegrationSiteName is held apart from the identity on this side but travels as the
            // identity's Name on the core side; see ConvertToCoreModel.
            IntegrationSiteIdentity = new IntegrationSiteIdentity();
            RecordNumber = string.Empty;
            RecordType = string.Empty;
            RelativePath = string.Empty;
            IntegrationSiteName = string.Empty;
        }

        #endregion
        #region Public properties

        /// <summary>
        /// Gets or sets the integration site identity.
        /// </summary>
        /// <value>The integration site identity.</value>
        [DataMember(Name = "IntegrationSiteIdentity", Order = 0, IsRequired = false)]
        public IntegrationSiteIdentity IntegrationSiteIdentity
        {
            get { return integrationSiteIdentity; }
            // Every setter in this class stores the value and then raises PropertyChanged with the
            // property name. There is no equality check, so assigning the same value still
            // notifies.
            set
            {
                integrationSiteIdentity = value;
                OnPropertyChanged("IntegrationSiteIdentity");
            }
        }

        /// <summary>
        /// Gets or sets the relative path.
        /// </summary>
        /// <value>The relative path.</value>
        [DataMember(Name = "RelativePath", Order = 1, IsRequired = false)]
        public string RelativePath
        {
            get
            {
                return relativePath;
            }
            set
            {
                relativePath = value;
                OnPropertyChanged("RelativePath");
            }
        }

        /// <summary>
        /// Gets or sets the title of the folder.
        /// </summary>
        /// <value>The title of the folder.</value>
        [DataMember(Name = "FolderTitle", Order = 2, IsRequired = false)]
        public string FolderTitle
        {
            get
            {
                return folderTitle;
            }
            set
            {
                folderTitle = value;
                OnPropertyChanged("FolderTitle");
            }
        }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>The file path.</value>
        [DataMember(Name = "FilePath", Order = 3, IsRequired = false)]
        public string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
                OnPropertyChanged("FilePath");
            }
        }

        /// <summary>
        /// Gets or sets the document title.
        /// </summary>
        /// <value>The document title.</value>
        [DataMember(Name = "DocumentTitle", Order = 4, IsRequired = false)]
        public string DocumentTitle
        {
            get
            {
                return documentTitle;
            }
            set
            {
                documentTitle = value;
                OnPropertyChanged("DocumentTitle");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [declare as record].
        /// </summary>
        /// <value><c>true</c> if [declare as record]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "DeclareAsRecord", Order = 5, IsRequired = false)]
        public bool DeclareAsRecord
        {
            get
            {
                return declareAsRecord;
            }
            set
            {
                declareAsRecord = value;
                OnPropertyChanged("DeclareAsRecord");
            }
        }

        /// <summary>
        /// Gets or sets the type of the record.
        /// </summary>
        /// <value>The type of the record.</value>
        [DataMember(Name = "RecordType", Order = 6, IsRequired = false)]
        public string RecordType
        {
            get
            {
                return recordType;
            }
            set
            {
                recordType = value;
                OnPropertyChanged("RecordType");
            }
        }

        /// <summary>
        /// Gets or sets the document fields.
        /// </summary>
        /// <value>The document fields.</value>
        [DataMember(Name = "DocumentFields", Order = 7, IsRequired = false)]
        public DocumentFieldCollection DocumentFields
        {
            get
            {
                return documentFields;
            }
            set
            {
                documentFields = value;
                OnPropertyChanged("DocumentFields");
            }
        }

        /// <summary>
        /// Gets or sets the record number.
        /// </summary>
        /// <value>The record number.</value>
        [DataMember(Name = "RecordNumber", Order = 8, IsRequired = false)]
        public string RecordNumber
        {
            get
            {
                return recordNumber;
            }
            set
            {
                recordNumber = value;
                OnPropertyChanged("RecordNumber");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [ignore metadata update failures].
        /// </summary>
        /// <value>
        /// <c>true</c> if [ignore metadata update failures]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "IgnoreMetadataUpdateFailures", Order = 9, IsRequired = false)]
        public bool IgnoreMetadataUpdateFailures
        {
            get
            {
                return ignoreMetadataUpdateFailures;
            }
            set
            {
                ignoreMetadataUpdateFailures = value;
                OnPropertyChanged("IgnoreMetadataUpdateFailures");
            }
        }

        /// <summary>
        /// Gets or sets name of the integration site.
        /// </summary>
        /// <value>
        /// The name of the integration site.
        /// </value>
        [DataMember(Name = "IntegrationSiteName", Order = 10, IsRequired = false)]
        public string IntegrationSiteName
        {
            get
            {
                return integrationSiteName;
            }
            set
            {
                integrationSiteName = value;
                OnPropertyChanged("IntegrationSiteName");
            }
        }
        #endregion
        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets an <see cref="T:System.Runtime.Serialization.ExtensionDataObject"/> that contains data that is not recognized as belonging to the data contract.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        #region ICoreModelConvertible<AddTrimDocumentInput> Members

        /// <summary>
        /// Converts the SDK model object to a core model object.
        /// </summary>
        /// <returns>Core model object.</returns>
        public DalsaTix.Core.Model.Integration.Trim.AddTrimDocumentInput ConvertToCoreModel()
        {
            // Builds a new core object and leaves this instance unchanged. A null DocumentFields
            // or IntegrationSiteIdentity leaves the matching core member at whatever the new core
            // object starts with, rather than an empty value.
            var addTrimDocumentInput = new DalsaTix.Core.Model.Integration.Trim.AddTrimDocumentInput();

            addTrimDocumentInput.DeclareAsRecord = DeclareAsRecord;
            if (DocumentFields != null)
            {
                // The core object gets its own collection instance, filled with the converted
                // entries.
                addTrimDocumentInput.DocumentFields = new DalsaTix.Core.Model.Integration.DocumentFieldCollection();

                addTrimDocumentInput.DocumentFields.AddRange(DocumentFields.ConvertToCoreModel());
            }
            addTrimDocumentInput.DocumentTitle = DocumentTitle;
            addTrimDocumentInput.FilePath = FilePath;
            addTrimDocumentInput.FolderTitle = FolderTitle;
            addTrimDocumentInput.IgnoreMetadataUpdateFailures = IgnoreMetadataUpdateFailures;
            if (integrationSiteIdentity != null)
            {
                addTrimDocumentInput.IntegrationSiteIdentity = integrationSiteIdentity.ConvertToCoreModel();
                // This must follow the identity conversion, because it overwrites whatever Name
                // the converted identity carries. For example, an identity converted with Name "A"
                // and an IntegrationSiteName of "B" yields a core Name of "B". When the identity
                // is null, the site name is not carried at all.
                addTrimDocumentInput.IntegrationSiteIdentity.Name = IntegrationSiteName;
            }
            addTrimDocumentInput.RecordNumber = RecordNumber;
            addTrimDocumentInput.RecordType = RecordType;
            addTrimDocumentInput.RelativePath = RelativePath;
            return addTrimDocumentInput;
        }

        /// <summary>
        /// Converts the core model object into the current SDK model object
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.Trim.AddTrimDocumentInput coreModelObject)
        {
            // Rejects a null coreModelObject before any property of this instance is assigned.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Scalar members are always overwritten. DocumentFields, the identity and
            // IntegrationSiteName are replaced only when the core object carries them, so a null
            // there keeps the current value instead of clearing it.
            DeclareAsRecord = coreModelObject.DeclareAsRecord;

            if (coreModelObject.DocumentFields != null)
            {
                // A new collection replaces the current reference rather than refilling it, so a
                // collection held elsewhere keeps its old contents.
                DocumentFields = new DocumentFieldCollection();

                DocumentFields.ConvertFromCoreModel(coreModelObject.DocumentFields);
            }
            DocumentTitle = coreModelObject.DocumentTitle;
            FilePath = coreModelObject.FilePath;
            FolderTitle = coreModelObject.FolderTitle;
            IgnoreMetadataUpdateFailures = coreModelObject.IgnoreMetadataUpdateFailures;
            if (coreModelObject.IntegrationSiteIdentity != null)
            {
                IntegrationSiteIdentity = new IntegrationSiteIdentity();
                IntegrationSiteIdentity.ConvertFromCoreModel(coreModelObject.IntegrationSiteIdentity);
                // Reads the site name back out of the core identity's Name, the reverse of
                // ConvertToCoreModel.
                IntegrationSiteName = coreModelObject.IntegrationSiteIdentity.Name;
            }
            RecordNumber = coreModelObject.RecordNumber;
            RecordType = coreModelObject.RecordType;
            RelativePath = coreModelObject.RelativePath;
        }

        #endregion
        #region Protected methods

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means that a handler removed on another thread
            // between the check and the call cannot leave the invocation pointing at null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }

        #endregion

    }
}
