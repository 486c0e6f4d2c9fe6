using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DocumentSet
{
    [DataContract]
    public class DocumentSetDocType
    {
        public DocumentSetDocType()
        {
            Initialize();
        }

        [DataMember]
        public DocumentSetDocTypeIdentity DocumentSetDocTypeIdentity { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public DocumentSetDocTypeFieldCollection Fields { get; set; }

        private void Initialize()
        {
            // The first commit's document set code sets the identity's and the fields' members on a new type.
            DocumentSetDocTypeIdentity = new DocumentSetDocTypeIdentity();
            Fields = new DocumentSetDocTypeFieldCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
