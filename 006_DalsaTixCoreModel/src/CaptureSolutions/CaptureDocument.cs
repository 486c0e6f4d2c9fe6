/*
 * Serializable record of one captured document: its name and id, entered, extracted,
 * auto-extracted and barcode field collections, conflicts, warnings, a thumbnail and a
 * classification training result. The constructor and the deserialization hook both run the same
 * Initialize, so a new instance and a deserialized one start from identical defaults before any
 * member is set or read.
 */
namespace DalsaTix.Core.Model.CaptureSolutions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.CaptureSolutions.Extraction;
    using DalsaTix.Core.Model.Capture;

    [DataContract]
    public class CaptureDocument
    {
        public CaptureDocument()
        {
            this.Initialize();
        }

        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        public string Id
        {
            get;
            set;
        }

        [DataMember]
        public FieldCollection Fields
        {
            get;
            set;
        }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [DataMember]
        public BinaryData Thumbnail
        {
            get;
            set;
        }

        [DataMember]
        public TrainingResult ClassificationTrainingResult
        {
            get;
            set;
        }

        [DataMember]
        public FieldCollection ExtractedFields
        {
            get;
            set;
        }

        [DataMember]
        public bool IsUsedForTraining
        {
            get;
            set;
        }

        [DataMember]
        public FieldConflictCollection FieldConflicts
        {
            get;
            set;
        }

        [DataMember]
        public bool IsExtractionConfident
        {
            get;
            set;
        }

        [DataMember]
        public BarcodeFieldCollection BarcodeFields
        {
            get;
            set;
        }

        [DataMember]
        public FieldWarningCollection FieldWarnings
        {
            get;
            set;
        }

        [DataMember]
        public FieldCollection AutoExtractFields
        {
            get;
            set;
        }

        /// <summary>
        /// Fields, BarcodeFields and AutoExtractFields start as empty, non-null collections, while
        /// ExtractedFields, FieldConflicts, FieldWarnings, Thumbnail and
        /// ClassificationTrainingResult start null, so code reading those five must check for null
        /// when the payload omitted them.
        /// </summary>
        private void Initialize()
        {
            this.Name = string.Empty;
            this.Id = string.Empty;
            this.Fields = new FieldCollection();
            this.Thumbnail = null;
            this.ClassificationTrainingResult = null;
            this.ExtractedFields = null;
            this.IsUsedForTraining = false;
            this.FieldConflicts = null;
            this.IsExtractionConfident = false;
            this.BarcodeFields = new BarcodeFieldCollection();
            this.FieldWarnings = null;
            this.AutoExtractFields = new FieldCollection();
        }

        /// <summary>
        /// DataContractSerializer does not call the constructor, so this hook runs before members
        /// are read in; any member missing from the payload keeps its Initialize default instead of
        /// the CLR default.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
