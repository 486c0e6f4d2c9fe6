/*
 * Settable holder for one document split: the split index is required, while the type XML and the
 * classification, confidence and review values default to null when omitted.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Split information for a document
    /// </summary>
    public class SplitDocumentInfo
    {
        public int SplitIndex { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays false unless it is assigned afterwards.
        /// </summary>
        public bool InheritData { get; set; }
        public string TypeXml { get; set; }
        /// <summary>
        /// These three are nullable so that null can mean no value was given, which is distinct
        /// from false or zero.
        /// </summary>
        public bool? ClassificationConfident { get; set; }
        public double? ConfidenceLevel { get; set; }
        public bool? ReviewValid { get; set; }

        public SplitDocumentInfo(int splitIndex,
                                 string typeXml = null,
                                 bool? classificationConfident = null,
                                 double? confidenceLevel = null,
                                 bool? reviewValid = null)
        {
            SplitIndex = splitIndex;
            TypeXml = typeXml;
            ClassificationConfident = classificationConfident;
            ConfidenceLevel = confidenceLevel;
            ReviewValid = reviewValid;
        }
    }
}
