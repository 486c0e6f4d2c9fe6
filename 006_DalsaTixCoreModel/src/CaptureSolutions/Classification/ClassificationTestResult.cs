using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.CaptureSolutions.Classification
{
    /// <summary>
    /// Represents the result of classification test operation
    /// </summary>
    [DataContract(Namespace = SolutionData.Namespace)]
    public class ClassificationTestResult
    {
        /// <summary>
        /// Create an Instance of Classification Test Result
        /// </summary>
        public ClassificationTestResult()
        {
            Initialize();
        }
        /// <summary>
        /// Document Id of the document being tested
        /// </summary>
        [DataMember]
        public string TestDocumentId { get; set; }
        /// <summary>
        /// List of possible classifications
        /// </summary>
        [DataMember]
        public ClassificationResultCollection ClassificationResults { get; set; }

        /// <summary>
        /// ClassificationResults is created empty, so a test with no candidate types still has a
        /// collection to enumerate.
        /// </summary>
        private void Initialize()
        {
            TestDocumentId = string.Empty;
            ClassificationResults = new ClassificationResultCollection();
        }

        /// <summary>
        /// Deserialization skips the constructor; this keeps an omitted result list from arriving
        /// as null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
