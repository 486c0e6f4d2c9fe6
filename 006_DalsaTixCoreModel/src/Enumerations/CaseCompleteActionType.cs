using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Action to be executed when case completes
    /// </summary>
    [DataContract]
    public enum CaseCompleteActionType
    {
        /// <summary>
        /// Leave the document open.
        /// </summary>
        [EnumMember]
        Leave,
        /// <summary>
        /// Terminate the capture instance
        /// </summary>
        [EnumMember]
        Terminate,
        [EnumMember]
        Complete,
        [EnumMember]
        WaitForPrimary,
    }
}
