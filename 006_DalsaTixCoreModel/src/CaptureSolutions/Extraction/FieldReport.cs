using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions.Extraction
{
    /// <summary>
    /// Respresnets a FieldReport
    /// </summary>
    [DataContract(Namespace = SolutionData.Namespace)]
    public class FieldReport
    {
        /// <summary>
        /// Create an instance of FieldReport
        /// </summary>
        public FieldReport()
        {
            Initialize();
        }
        /// <summary>
        /// Field Name
        /// </summary>
        [DataMember]
        public string FieldName { get; set; }
        /// <summary>
        /// True if field is in conflict
        /// </summary>
        [DataMember]
        public bool IsInConflict { get; set; }
        /// <summary>
        /// Number of trained documents in which the field is extracted
        /// </summary>
        [DataMember]
        public int TrainedCount { get; set; }
        /// <summary>
        /// Number of test documents in which the field is extracted
        /// </summary>
        [DataMember]
        public int ExtractedCount { get; set; }
        /// <summary>
        /// True if field is not trained sufficiently 
        /// </summary>
        [DataMember]
        public bool IsInsufficientlyTrained { get; set; }

        /// <summary>
        /// Counts start at 0 and both flags at false, so a report that omits them reads as no
        /// documents counted and no conflict.
        /// </summary>
        private void Initialize()
        {
            FieldName = string.Empty;
            IsInConflict = false;
            TrainedCount = 0;
            ExtractedCount = 0;
            IsInsufficientlyTrained = false;
        }

        /// <summary>
        /// The serializer skips the constructor, so this hook restores the same defaults before
        /// member values are applied.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
