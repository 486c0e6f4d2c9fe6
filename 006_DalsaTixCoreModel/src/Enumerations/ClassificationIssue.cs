using System.Runtime.Serialization; 


namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// VRS issue causing a document to be in error
    /// </summary>
    /// <remarks>
    /// Value needs to match 'enRecognProcessClassificationIssueID' in VRS.
    /// </remarks>
    [DataContract]
    public enum ClassificationIssue
    {
        /// <summary>
        /// None
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Classification result was below the defined threshold
        /// </summary>
        [EnumMember]
        ResultBelowThreshold = 1,

        /// <summary>
        /// Document classified to wrong class
        /// </summary>
        [EnumMember]
        ClassifiedToWrongClass = 2,

        /// <summary>
        /// Indeterminable classification
        /// </summary>
        [EnumMember]
        IndeterminableClassification = 3,
    }
}
