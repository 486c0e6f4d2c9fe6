using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// File detection mode.
    /// </summary>
    [DataContract]
    public enum FileDetectionMode
    {
        /// <summary>
        /// File not modified.
        /// </summary>
        [EnumMember]
        FileNotModified = 0,
        /// <summary>
        /// Use trigger.
        /// </summary>
        [EnumMember]
        UseTrigger,
        [EnumMember]
        FileArrived = FileNotModified,
        [EnumMember]
        ExtensionBased = FileNotModified,
    }
}
