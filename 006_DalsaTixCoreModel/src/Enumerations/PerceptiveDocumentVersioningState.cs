using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// The perceptive document versioning state.
    /// </summary>
    [DataContract]
    public enum PerceptiveDocumentVersioningState
    {
        /// <summary>
        /// The none.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// The checked out.
        /// </summary>
        [EnumMember]        
        CheckedOut,

        /// <summary>
        /// The checked in.
        /// </summary>
        [EnumMember]
        CheckedIn,
        [EnumMember]
        InVersionControl
    } 
}
