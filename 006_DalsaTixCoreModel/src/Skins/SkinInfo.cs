/*
 * Pairs a template id with a collection of skins for data-contract transfer. Initialize does
 * nothing, so Skins stays null until it is set or deserialized.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Skins
{
    [DataContract]
    public class SkinInfo
    {
        public SkinInfo()
        {
            Initialize();
        }

        [DataMember]
        public string TemplateId { get; set; }

        [DataMember]
        public SkinCollection Skins { get; set; }

        private void Initialize()
        {
            //empty intialization
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
