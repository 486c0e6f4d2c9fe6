/*
 * Data contract for one voice codec's settings: an enabled flag, a numeric codec type and a
 * maximum packet interval.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [DataContract]
    public class VoiceCodec
    {
        public VoiceCodec()
        {

        }
        [DataMember]
        public bool IsCodecEnabled { get; set; }

        [DataMember]
        public short CodecType { get; set; }

        [DataMember]
        public short MaxPacketInterval { get; set; }
    }   
}
