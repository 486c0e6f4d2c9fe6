/*
 * Extends DocumentFields with the results returned for a processed document. These include runtime
 * fields, page OCR text, page properties, the classification outcome, rejection state, and
 * optional generated PDF and perfected image data. Both construction and data contract
 * deserialization go through Initialize, so the three collections it creates are not null unless a
 * null is assigned.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class DocumentFields2 : DocumentFields
    {        

        #region PUBLIC CONSTRUCTORS

        public DocumentFields2()
        {
            Initialize();
        }
        #endregion

        #region PUBLIC PROPERTIES

        /// <summary>
        /// Serialized under the name ReturnedDocumentFields2 rather than the property name, so
        /// changing that string changes the serialized format.
        /// </summary>
        [DataMember(Name = "ReturnedDocumentFields2")]
        public RuntimeField2Collection ReturnedDocumentFields
        {
            get;
            set;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ocrs", Justification = "Required")]
        [DataMember]
        public PageTextOcrCollection PageTextOcrs
        {
            get;
            set;
        }

        [DataMember]
        public DocumentTypeIdentity DocumentType
        {
            get;
            set;
        }

        [DataMember]
        public string ErrorDescription
        {
            get;
            set;
        }

        [DataMember]
        public bool ClassificationConfident
        {
            get;
            set;
        }

        /// <summary>
        /// Initialize does not create ClassificationResults, so it stays null until assigned.
        /// </summary>
        [DataMember]
        public ClassificationResultCollection ClassificationResults
        {
            get;
            set;
        }

        [DataMember]
        public bool Rejected
        {
            get;
            set;
        }

        [DataMember]
        public string RejectedReason
        {
            get;
            set;
        }

        [DataMember]
        public PagePropertiesCollection PageProperties { get; set; }

        /// <summary>
        /// IsRequired = false lets serialized data omit these two members, which then stay null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public BinaryData ReturnedGeneratedPDF { get; set; }

        [DataMember(IsRequired = false)]
        public BinaryData ReturnedPerfectedImage { get; set; }

        [DataMember]
        public int PageCount { get; set; }

        #endregion

        #region INITIALIZATION

        private void Initialize()
        {
            ReturnedDocumentFields = new RuntimeField2Collection();
            PageTextOcrs = new PageTextOcrCollection();
            PageProperties = new PagePropertiesCollection();
        }
        #endregion

        #region DATA CONTRACT SERIALIZATION

        /// <summary>
        /// DataContractSerializer skips constructors, so this hook runs Initialize before any
        /// member is read. A member absent from the data keeps its empty collection, while a member
        /// present in the data replaces it.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
