/*
 * Carries the training outcome for one document type: its id, overall quality, whether there were
 * too few training documents, and the per-document issues. The constructor and the
 * pre-deserialization hook both call Initialize, so every instance starts with an empty id,
 * quality None, the flag false and a non-null issue collection before any value is assigned.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.CaptureSolutions.Classification
{
    /// <summary>
    /// Represents result of a training classification process
    /// </summary>
    [DataContract(Namespace = SolutionData.Namespace)]
    public class ClassificationTrainingResult
    {
        /// <summary>
        /// Create an instance of ClassificationTrainingResult
        /// </summary>
        public ClassificationTrainingResult()
        {
            Initialize();
        }
        [DataMember]
        public string DocumentTypeId { get; set; }
        [DataMember]
        public TrainingQuality Quality { get; set; }
        [DataMember]
        public bool InsufficientTrainingDocuments { get; set; }
        [DataMember]
        public ClassificationTrainingIssueCollection DocumentTrainingIssues { get; set; }

        private void Initialize()
        {
            DocumentTypeId = string.Empty;
            Quality = TrainingQuality.None;
            InsufficientTrainingDocuments = false;
            DocumentTrainingIssues = new ClassificationTrainingIssueCollection();
        }

        /// <summary>
        /// The data contract serializer does not run the constructor, so this hook supplies the
        /// defaults; without it DocumentTrainingIssues would stay null whenever incoming data omits
        /// that member.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
