using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Codec payload type
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "OK")]
    public enum CodecPayloadType
    {
        /// <summary>
        /// G.711 U-Law
        /// </summary>
        [EnumMember]
        G711ULaw = 0,

        /// <summary>
        /// G.711 A-Law
        /// </summary>
        [EnumMember]
        G711ALaw = 8,
    }
}
