using DalsaTix.Core.Model.CaptureSolutions.Extraction;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    /// <summary>Document type model.</summary>
    [DataContract]
    public class DocumentType
    {
        /// <summary>Constructor.</summary>
        public DocumentType()
        {
            // These are the same defaults the deserialization hook restores.
            Initialize();
        }

        #region public

        /// <summary>Document Name.</summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>Document Id.</summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>list of document fields</summary>
        [DataMember]
        public DocumentFieldCollection Fields { get; set; }

        /// <summary>list of documents</summary>
        [DataMember]
        public CaptureDocumentCollection Documents { get; set; }

        /// <summary>Result of last document classification training</summary>
        [DataMember]
        public TrainingResult ClassificationTrainingResult { get; set; }

        /// <summary>Result of last document field extraction training</summary>
        [DataMember]
        public TrainingResult ExtractionTrainingResult { get; set; }

        /// <summary>Field report of all fields from all extraction engines</summary>
        [DataMember]
        public FieldReportCollection FieldReports { get; set; }

        /// <summary>Is document type default </summary>
        [DataMember]
        public bool IsDefaultDocumentType { get; set; }

        /// <summary>Is document type part of predefined Document Classification </summary>
        [DataMember]
        public bool IsPredefinedDocumentType { get; set; }

        /// <summary>Predefined document type that contain all fields </summary>
        [DataMember]
        public PredefinedDocumentType PredefinedDocumentType { get; set; }

        /// <summary>list of test documents</summary>
        [DataMember]
        public CaptureDocumentCollection TestDocuments { get; set; }

        /// <summary>Specifies whether or not tables are detected and extracted at runtime.</summary>
        [DataMember]
        public bool DetectTables { get; set; }

        /// <summary>Document Type description.</summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>Specifies whether or not to exclude this document type in Generative AI classification.</summary>
        [DataMember]
        public bool ExcludeForGenerativeAIClassification { get; set; }

        #endregion

        #region private

        /// <summary>
        /// Collections start empty so callers can add to them without null checks. Training
        /// results, field reports and the predefined type start null until assigned.
        /// </summary>
        private void Initialize()
        {
            Name = string.Empty;
            Id = string.Empty;
            Fields = new DocumentFieldCollection();
            Documents = new CaptureDocumentCollection();
            ClassificationTrainingResult = null;
            ExtractionTrainingResult = null;
            FieldReports = null;
            IsDefaultDocumentType = false;
            IsPredefinedDocumentType = false;
            // This is null while IsPredefinedDocumentType is false; nothing here ties the flag to
            // this value, so each must be set on its own.
            PredefinedDocumentType = null;
            TestDocuments = new CaptureDocumentCollection();
            DetectTables = false;
            Description = string.Empty;
            ExcludeForGenerativeAIClassification = false;
        }

        /// <summary>
        /// This hook runs before members are read because the serializer skips the constructor.
        /// Absent members keep these defaults, e.g. a payload without
        /// ExcludeForGenerativeAIClassification loads as false.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
