namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Bearer Capability.
    /// </summary>
    [DataContract]
    [SuppressMessage(
         "Microsoft.Design",
         "CA1027:MarkEnumsWithFlags",
         Justification = "Ok")]
    public enum BearerCapability
    {
        /// <summary>
        /// Speech.
        /// </summary>
        [EnumMember]
        Speech,

        /// <summary>
        /// 8Khz audio.
        /// </summary>
        [EnumMember]
        KhzAudio = 16,
    }
}
