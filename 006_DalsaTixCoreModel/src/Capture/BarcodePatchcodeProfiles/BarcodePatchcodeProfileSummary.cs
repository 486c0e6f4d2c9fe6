/*
 * A lightweight profile view holding just the identity and description. Only Identity gets a
 * default through Initialize, which runs from the constructor and OnDeserializing; Description
 * stays null unless assigned or present in the stream.
 */
#pragma warning disable 618

namespace DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles
{
    using System.Runtime.Serialization;

    [DataContract]
    public class BarcodePatchcodeProfileSummary
    {
        public BarcodePatchcodeProfileSummary()
        {
            this.Initialize();
        }

        [DataMember]
        public BarcodePatchcodeProfileIdentity Identity { get; set; }

        [DataMember]
        public string Description { get; set; }

        private void Initialize()
        {
            this.Identity = new BarcodePatchcodeProfileIdentity();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
