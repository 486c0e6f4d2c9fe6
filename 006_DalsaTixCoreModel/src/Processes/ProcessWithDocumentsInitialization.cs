using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Represents process instance initialization input parameter containing the initial documents.
    /// </summary>
    [DataContract]
    public class ProcessWithDocumentsInitialization : ProcessInitialization
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessWithDocumentsInitialization" /> class.
        /// </summary>
        public ProcessWithDocumentsInitialization()
            : base()
        {
            //To Initialize Properties
            Initialize();
        }

        /// <summary>
        /// Gets or sets the collection of the documents.
        /// </summary>
        /// <value>The documents.</value>
        /// <remarks><b>Required For Consumers</b></remarks> 
        [DataMember]
        public RuntimeDocumentCollection Documents { get; set; }

        /// <summary>
        /// Gets or sets the folder field collection.
        /// </summary>
        /// <value>The folder field collection.</value>
        [DataMember]
        public RuntimeFieldCollection FolderFields { get; set; }

        /// <summary>
        /// When set to true, Input XML will be of import format and will include all documents and pages
        /// <remarks><b>Optional For Consumers</b></remarks> 
        /// </summary>
        [DataMember]
        public Boolean FromImport { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [from DORDALIX].
        /// </summary>
        /// <value><c>true</c> if [from DORDALIX]; otherwise, <c>false</c>.</value>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = 
            "Dordalix", Justification = "needed")]
        public Boolean FromDordalix { get; set; }

        /// <summary>
        /// Serialized flag carried with the request; only the default of false follows from this
        /// class.
        /// </summary>
        [DataMember]
        public Boolean StoreFolderAndDocuments { get; set; }

        /// <summary>
        /// Also defaults to false, because Initialize does not set it.
        /// </summary>
        [DataMember]
        public Boolean ReturnOnlySpecifiedDocuments { get; set; }

        /// <summary>
        /// Gets or sets the cloud OCR mode.
        /// </summary>
        [DataMember]
        public CloudOCRMode CloudOCRMode { get; set; }

        /// <summary>
        /// Shared by the constructor and OnDeserializing so that both paths start from the same
        /// defaults.
        /// </summary>
        private void Initialize()
        {
            // Empty collections rather than null, so callers can add documents or fields without
            // checking first.
            Documents = new RuntimeDocumentCollection();
            FolderFields = new RuntimeFieldCollection();
            // Import format is opt-in; leaving it unset means the input is not treated as import
            // XML.
            FromImport = false;
        }

        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so without this call a message that omits
            // Documents or FolderFields would leave them null. It runs before members are read, so
            // values present in the message still replace these defaults.
            Initialize();
        }
    }
}
