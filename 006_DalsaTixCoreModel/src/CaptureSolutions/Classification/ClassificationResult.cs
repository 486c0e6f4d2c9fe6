using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions.Classification
{
    /// <summary>
    /// Represents a classification result for a document
    /// </summary>
    [DataContract(Namespace = SolutionData.Namespace)]
    public class ClassificationResult
    {
        /// <summary>
        /// Create an instance of ClassificationResult
        /// </summary>
        public ClassificationResult()
        {
            Initialize();
        }

        [DataMember]
        public string DocumentTypeId { get; set; }
        /// <summary>
        /// Integer confidence, unlike the float Confidence on an extraction Field; 0 by default.
        /// </summary>
        [DataMember]
        public int Confidence { get; set; }

        private void Initialize()
        {
            DocumentTypeId = string.Empty;
            Confidence = 0;
        }

        /// <summary>
        /// Sets the defaults before deserialized members are applied, since the constructor is
        /// skipped.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
