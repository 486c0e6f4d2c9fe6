using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.CaptureSolutions.Extraction
{
    /// <summary>
    /// Represents the result of a training operation
    /// </summary>
    [DataContract(Namespace = SolutionData.Namespace)]
    public class ExtractionTrainingResult
    {
        /// <summary>
        /// Create an instance of ExtractionTrainingResult
        /// </summary>
        public ExtractionTrainingResult()
        {
            // Initialize runs here and again from OnDeserializing, so both ways of creating the
            // object give the same defaults.
            Initialize();
        }
        /// <summary>
        /// DocumentType Id
        /// </summary>
        [DataMember]
        public string DocumentTypeId { get; set; }
        /// <summary>
        /// Overall Training quality
        /// </summary>
        [DataMember]
        public TrainingQuality TrainingQuality { get; set; }
        /// <summary>
        /// Collecion of train anbd extract results 
        /// </summary>
        [DataMember]
        public DocumentTrainAndExtractResultCollection DocumentTrainAndExtractResults { get; set; }
        /// <summary>
        /// List of field reports
        /// </summary>
        [DataMember]
        public FieldReportCollection FieldReports { get; set; }
        /// <summary>
        /// Collection of Field WArning
        /// </summary>
        [DataMember]
        public FieldWarningCollection FieldWarnings { get; set; }

        private void Initialize()
        {
            DocumentTypeId = string.Empty;
            // None is the quality reported when no value was set or received.
            TrainingQuality = TrainingQuality.None;
            DocumentTrainAndExtractResults = new DocumentTrainAndExtractResultCollection();
            FieldReports = new FieldReportCollection();
            FieldWarnings = new FieldWarningCollection();
        }

        /// <summary>
        /// DataContractSerializer does not call the constructor, so this hook runs Initialize
        /// before members are read. A member missing from the payload keeps its default, and the
        /// collections are never left null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
