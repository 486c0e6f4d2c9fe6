using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions.Extraction
{
    /// <summary>Document training and extraction result model for x documents.</summary>
    [DataContract]
    public class DocumentTrainAndExtractResult
    {
        /// <summary>Constructor.</summary>
        public DocumentTrainAndExtractResult()
        {
            // These are the same defaults the deserialization hook restores.
            Initialize();
        }

        #region public

        /// <summary>Document Id.</summary>
        [DataMember]
        public string DocumentId { get; set; }

        /// <summary>list of extracted document fields</summary>
        [DataMember]
        public FieldCollection ExtractedFields { get; set; }

        /// <summary>Training status indicating whether the document has been successfully added to the extraction training model.</summary>
        [DataMember]
        public bool IsUsedForTraining { get; set; }

        /// <summary>list of extracted field conflicts</summary>
        [DataMember]
        public FieldConflictCollection FieldConflicts { get; set; }

        /// <summary>Extraction confident indicates whether the extraction was confident.</summary>
        [DataMember]
        public bool IsExtractionConfident { get; set; }

        /// <summary>list of captured barcodes</summary>
        [DataMember]
        public BarcodeFieldCollection BarcodeFields { get; set; }

        /// <summary>list of extracted auto extract fields</summary>
        [DataMember]
        public FieldCollection AutoExtractFields { get; set; }

        #endregion

        #region private

        /// <summary>
        /// Every collection starts empty, so a result for a document that yielded nothing can still
        /// be enumerated without null checks. Both flags start false.
        /// </summary>
        private void Initialize()
        {
            DocumentId = string.Empty;
            ExtractedFields = new FieldCollection();
            IsUsedForTraining = false;
            FieldConflicts = new FieldConflictCollection();
            IsExtractionConfident = false;
            BarcodeFields = new BarcodeFieldCollection();
            AutoExtractFields = new FieldCollection();
        }

        /// <summary>
        /// This runs before reading because the serializer skips the constructor, so collections
        /// missing from the payload stay empty instead of null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
