/*
 * Data-contract collection of VoiceCodec entries that adds nothing beyond its base collection.
 */
using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [CollectionDataContract]
    public class VoiceCodecCollection : BaseCollection<VoiceCodec>
    {
        public VoiceCodecCollection() { }      
    }
}
