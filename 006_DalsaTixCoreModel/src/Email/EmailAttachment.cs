/*
 * Describes one email attachment as a numeric type code, an untyped payload, a MIME type and a
 * name. The constructor and the deserialization callback both run Initialize, so members missing
 * from incoming data read as zero, null or empty strings.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Rules;
namespace DalsaTix.Core.Model.Email
{
    [DataContract]
    public class EmailAttachment
    {
        private short type;
        private object attachment;
        private string mimeType;
        private string name;

        public EmailAttachment()
        {
            Initialize();
        }

        [DataMember]
        public short AttachmentType
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Typed as object, so whatever is stored here must be a type the data contract serializer
        /// can handle at run time, or serializing the attachment fails.
        /// </summary>
        [DataMember]
        public object Attachment
        {
            get { return attachment; }
            set { attachment = value; }
        }

        [DataMember]
        public string MimeType
        {
            get { return mimeType; }
            set { mimeType = value; }
        }

        [DataMember]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private void Initialize()
        {
            type = 0;
            attachment = null;
            name = string.Empty;
            mimeType = string.Empty;
        }
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
