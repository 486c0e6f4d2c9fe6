using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Generic class that defines the conditions at which a case should be destroyed
    /// </summary>
    [DataContract]
    public class CaseCompletion
    {
        /// <summary>
        /// Gets and Sets the conditions that if all are met will destroy the case.
        /// </summary>
        [DataMember]
        public ProcessIdentity CompletionEventMap { get; set; }

        /// <summary>
        /// Gets and Sets the type of action to perform when conditions are met.
        /// </summary>
        [DataMember]
        public Enumerations.CaseCompleteActionType CompleteAction { get; set; }
    }
}
