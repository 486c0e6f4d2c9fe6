using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration for the different sync types a node supports: P-ush, Q-uickapp, A-ny
    /// </summary>
    [DataContract]
    public enum TransServerNodeSyncType
    {
        /// <summary>
        /// Any (quickapps and pusher nodes)
        /// </summary>
        [EnumMember]
        Any,

        /// <summary>
        /// Push (pusher nodes)
        /// </summary>
        [EnumMember]
        Push,

        /// <summary>
        /// Quick Apps (quickapps)
        /// </summary>
        [EnumMember]
        QuickApps,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        CAPTURE_DESIGN,
        [EnumMember]
        CaptureDesign,
        [EnumMember]
        PULL,
        [EnumMember]
        Distributed,
        [EnumMember]
        QC,
        [EnumMember]
        WaitUntilFinished,
    }
}
