using Agility.Sdk.Model.Document;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.Trim
{
    /// <summary>
    /// Holds all of the information for adding a folder to the TRIM database.
    /// </summary>
    [DataContract(Name = "AddTrimFolderInput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AddTrimFolderInput : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.Trim.AddTrimFolderInput>
    {
        #region Private properties

        /// <summary>
        /// This is the folder counterpart of AddTrimDocumentInput, with no record number, document
        /// title or declare-as-record flag, and with MainFolderTitle added. Data member Orders 0 to
        /// 7 fix the element sequence on the wire, so new members belong at the end with a higher
        /// Order. ExtensionData keeps unknown members across a round trip.
        /// </summary>
        private IntegrationSiteIdentity integrationSiteIdentity;
        private string relativePath;
        private string mainFolderTitle;
        private string folderTitle;
        private string recordType;
        private DocumentFieldCollection documentFields;
        /// <summary>
        /// The backing field name differs from the IgnoreMetadataUpdateFailures property it serves.
        /// Only the data member name appears on the wire.
        /// </summary>
        private bool ignoreUpdateFailures;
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
        /// Initializes a new virgin instance of the <see cref="AddTrimFolderInput"/> class with
        /// default values.
        /// </summary>
        public AddTrimFolderInput()
        {
            // As with the document input, only instances built in code get these empty strings and
            // the empty collection, since deserialization skips the constructor.
            DocumentFields = new DocumentFieldCollection();
            MainFolderTitle = string.Empty;
            FolderTitle = string.Empty;
            IgnoreMetadataUpdateFailures = false;
            IntegrationSiteIdentity = new IntegrationSiteIdentity();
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
            // Setters raise PropertyChanged on every assignment, with no check for an unchanged
            // value.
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
        /// Gets or sets the main folder title.
        /// </summary>
        /// <value>The main folder title.</value>
        [DataMember(Name = "MainFolderTitle", Order = 2, IsRequired = false)]
        public string MainFolderTitle
        {
            get
            {
                return mainFolderTitle;
            }
            set
            {
                mainFolderTitle = value;
                OnPropertyChanged("MainFolderTitle");
            }
        }

        /// <summary>
        /// Gets or sets the title of the folder.
        /// </summary>
        /// <value>The title of the folder.</value>
        [DataMember(Name = "FolderTitle", Order = 3, IsRequired = false)]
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
        /// Gets or sets the type of the record.
        /// </summary>
        /// <value>The type of the record.</value>
        [DataMember(Name = "RecordType", Order = 4, IsRequired = false)]
        public string RecordType
        {
            get { return recordType; }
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
        [DataMember(Name = "DocumentFields", Order = 5, IsRequired = false)]
        public DocumentFieldCollection DocumentFields
        {
            get { return documentFields; }
            set
            {
                documentFields = value;
                OnPropertyChanged("DocumentFields");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [ignore metadata update failures].
        /// </summary>
        /// <value>
        /// <c>true</c> if [ignore metadata update failures]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "IgnoreMetadataUpdateFailures", Order = 6, IsRequired = false)]
        public bool IgnoreMetadataUpdateFailures
        {
            get
            {
                return ignoreUpdateFailures;
            }
            set
            {
                ignoreUpdateFailures = value;
                OnPropertyChanged("IgnoreMetadataUpdateFailures");
            }
        }

        /// <summary>
        /// Gets or sets name of the integration site.
        /// </summary>
        /// <value>
        /// The name of the integration site.
        /// </value>
        [DataMember(Name = "IntegrationSiteName", Order = 7, IsRequired = false)]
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
        #region ICoreModelConvertible<AddTrimFolderInput> Members

        /// <summary>
        /// Converts the SDK model object to a core model object.
        /// </summary>
        /// <returns>Core model object.</returns>
        public DalsaTix.Core.Model.Integration.Trim.AddTrimFolderInput ConvertToCoreModel()
        {
            // Returns a new core object. A null identity or DocumentFields leaves that core member
            // at its starting value, and with a null identity IntegrationSiteName is not carried
            // either.
            var targetObject = new DalsaTix.Core.Model.Integration.Trim.AddTrimFolderInput();

            if (integrationSiteIdentity != null)
            {
                targetObject.IntegrationSiteIdentity = this.integrationSiteIdentity.ConvertToCoreModel();
                // Overwrites the Name produced by the identity conversion with
                // IntegrationSiteName. This must stay after the conversion, or the assignment is
                // lost.
                targetObject.IntegrationSiteIdentity.Name = IntegrationSiteName;
            }

            targetObject.RelativePath = RelativePath;
            targetObject.MainFolderTitle = this.mainFolderTitle;
            targetObject.FolderTitle = this.FolderTitle;
            targetObject.RecordType = this.RecordType;
            if (DocumentFields != null)
            {
                // The core object gets its own collection instance, filled with the converted
                // entries.
                targetObject.DocumentFields = new DalsaTix.Core.Model.Integration.DocumentFieldCollection();
                targetObject.DocumentFields.AddRange(DocumentFields.ConvertToCoreModel());
            }
            targetObject.IgnoreMetadataUpdateFailures = this.IgnoreMetadataUpdateFailures;

            return targetObject;
        }

        /// <summary>
        /// Converts the core model object into the current SDK model object
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.Trim.AddTrimFolderInput coreModelObject)
        {
            // Scalars are always overwritten from the core object. DocumentFields,
            // IntegrationSiteIdentity and IntegrationSiteName change only when the core members
            // are non-null; otherwise the current values remain.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject.DocumentFields != null)
            {
                // A new collection replaces the current reference rather than refilling it.
                DocumentFields = new DocumentFieldCollection();
                DocumentFields.ConvertFromCoreModel(coreModelObject.DocumentFields);
            }
            FolderTitle = coreModelObject.FolderTitle;
            IgnoreMetadataUpdateFailures = coreModelObject.IgnoreMetadataUpdateFailures;
            if (coreModelObject.IntegrationSiteIdentity != null)
            {
                IntegrationSiteIdentity = new IntegrationSiteIdentity();
                IntegrationSiteIdentity.ConvertFromCoreModel(coreModelObject.IntegrationSiteIdentity);
                // Reads the site name back out of the core identity's Name, mirroring
                // ConvertToCoreModel.
                IntegrationSiteName = coreModelObject.IntegrationSiteIdentity.Name;
            }
            MainFolderTitle = coreModelObject.MainFolderTitle;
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
            // The local copy keeps the invocation list fixed if a handler is removed on another
            // thread between the check and the call.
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
