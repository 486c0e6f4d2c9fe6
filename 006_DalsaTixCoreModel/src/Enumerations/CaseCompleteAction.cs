using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Determines a pre-defined action to be executed when a case should be closed
    /// </summary>
    [DataContract]
    public enum CaseCompleteAction
    {
        /// <summary>
        /// Leave document open
        /// </summary>
        [EnumMember]
        Leave,
        /// <summary>
        /// Terminate the capture instance
        /// </summary>
        [EnumMember]
        Terminate,
    }
}
