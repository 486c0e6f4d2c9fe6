using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.CaptureSolutions.Classification
{
    /// <summary>
    /// Represents a classification issue 
    /// </summary>
    [DataContract(Namespace = SolutionData.Namespace)]
    public class ClassificationTrainingIssue
    {
        /// <summary>
        /// Create an instance of ClassificationTrainingIssue  
        /// </summary>
        public ClassificationTrainingIssue()
        {
            Initialize();
        }

        [DataMember]
        public string DocumentId { get; set; }
        [DataMember]
        public ClassificationIssue Issue { get; set; }
        /// <summary>
        /// ClassId present in the training document path
        /// </summary>
        [DataMember]
        public string TrainingClassId { get; set; }
        /// <summary>
        /// ClassId wjich is getting predicted for given training document
        /// </summary>
        [DataMember]
        public string ResultClassId { get; set; }

        /// <summary>
        /// Issue starts as ClassificationIssue.None and both class ids as empty strings, so an
        /// unset class id reads as empty rather than null.
        /// </summary>
        private void Initialize()
        {
            DocumentId = string.Empty;
            Issue = ClassificationIssue.None;
            TrainingClassId = string.Empty;
            ResultClassId = string.Empty;
        }

        /// <summary>
        /// Applies the same defaults on deserialization, where the constructor is not run.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
