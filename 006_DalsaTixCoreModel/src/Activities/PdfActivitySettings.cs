using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// PdfProfileId is not initialized and stays null until assigned.
    /// </summary>
    [DataContract]
    public class PdfActivitySettings : ActivitySettings
    {
        public PdfActivitySettings()
        {
            Initialize();
        }

        /// <summary>
        /// The profile to be used for generating PDF
        /// </summary>
        [DataMember]
        public PdfGenerationProfileIdentity PdfProfileId { get; set; }


        /// <summary>
        /// The title property source
        /// </summary>
        [DataMember]
        public PropertyValueSource Title { get; set; }

        /// <summary>
        /// The subject property source
        /// </summary>
        [DataMember]
        public PropertyValueSource Subject { get; set; }

        /// <summary>
        /// The author property source
        /// </summary>
        [DataMember]
        public PropertyValueSource Author { get; set; }

        /// <summary>
        /// The keyword property source
        /// </summary>
        [DataMember]
        public PropertyValueSource Keywords { get; set; }

        /// <summary>
        /// The application property source
        /// </summary>
        [DataMember]
        public PropertyValueSource Application { get; set; }

        /// <summary>
        /// The producer property source
        /// </summary>
        [DataMember]
        public PropertyValueSource Producer { get; set; }

        /// <summary>
        /// Whether to delete the existing PDF binaries.
        /// </summary>
        [DataMember]
        public bool DeletePagePdfDataOnSuccess { get; set; }

        /// <summary>
        /// Whether to attempt to merge the PDFs at page level (that is, whether to perform a page-level merge)
        /// </summary>
        [DataMember]
        public bool MergePagePdfData { get; set; }

        /// <summary>
        /// This is copied into the runtime settings by callers; no default is set here, so it is
        /// false.
        /// </summary>
        [DataMember]
        public bool RetainOriginalPdfMetadata { get; set; }

        /// <summary>
        /// Whether to reject the batch when a specified errors occurs
        /// </summary>
        [DataMember]
        public RejectDocumentsOnExceptionsType RejectDocumentsOnExceptions { get; set; }

        /// <summary>
        /// Every metadata property gets an object, so UpdateSettingsWithActualValues can
        /// dereference each one without null checks.
        /// </summary>
        private void Initialize()
        {
            Title = new PropertyValueSource();
            Subject = new PropertyValueSource();
            Author = new PropertyValueSource();
            Keywords = new PropertyValueSource();
            Application = new PropertyValueSource();
            Producer = new PropertyValueSource();
        }

        /// <summary>
        /// This runs before members are read, so metadata properties missing from the payload are
        /// never null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
