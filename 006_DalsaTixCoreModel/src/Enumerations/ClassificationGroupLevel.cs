using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Classification group level
    /// </summary>
    /// <remarks>
    /// Values need to match values defined in VRS corresponding enum (enVerifierClafifierLevel).
    /// </remarks>
    [DataContract]
    public enum ClassificationGroupLevel
    {
        /// <summary>
        /// None
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Process 
        /// </summary>
        [EnumMember]
        Process = 1,

        /// <summary>
        /// Activity
        /// </summary>
        [EnumMember]
        Activity = 2,
        [EnumMember]
        Inherit = None,
        [EnumMember]
        Unknown = None,
        [EnumMember]
        NotApplicable = None,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        NodeOverride = 6,
        [EnumMember]
        NotSet = 7,
        [EnumMember]
        Job = Process,
        [EnumMember]
        Document = 9,
        [EnumMember]
        EmbeddedProcess = 10,
        [EnumMember]
        Folder = 11,
        [EnumMember]
        Node = 12,
    }
}
