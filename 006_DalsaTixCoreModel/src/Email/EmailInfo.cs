/*
 * Gathers everything needed to compose one email: sender and recipient lists, attachments, subject
 * and body rules, priority and format with string alternatives, and custom headers. Initialize
 * runs from both the constructor and the deserialization callback. As a result every collection
 * and rule starts non-null, and only values present in the incoming data replace them.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Rules;

namespace DalsaTix.Core.Model.Email
{
    [DataContract]
    public class EmailInfo
    {
        public EmailInfo()
        {
            Initialize();
        }

        [DataMember]
        public RecipientCollection FromField { get; set; }

        [DataMember]
        public RecipientCollection ToField { get; set; }

        [DataMember]
        public RecipientCollection CCField { get; set; }

        [DataMember]
        public RecipientCollection BccField { get; set; }

        [DataMember]
        public EmailAttachmentCollection Attachments { get; set; }

        [DataMember]
        public Rule Subject { get; set; }

        [DataMember]
        public Rule Body { get; set; }

        /// <summary>
        /// Initialize never sets Importance, so it keeps the enum's default value unless one is
        /// supplied.
        /// </summary>
        [DataMember]
        public EmailPriority Importance { get; set; }

        [DataMember]
        public string DynamicImportance { get; set; }

        [DataMember]
        public EmailFormat Format { get; set; }

        [DataMember]
        public string DynamicFormat { get; set; }

        [DataMember]
        public HttpHeaderCollection CustomHeaders { get; set; }
       
        /// <summary>
        /// Format defaults to Text, and DynamicImportance and DynamicFormat start as empty strings
        /// rather than null, so readers need no null checks on them.
        /// </summary>
        private void Initialize()
        {
            CCField = new RecipientCollection();
            BccField = new RecipientCollection();
            Attachments = new EmailAttachmentCollection();
            ToField = new RecipientCollection();
            FromField = new RecipientCollection();
            Subject = new Rule();
            Body = new Rule();  
            DynamicImportance = string.Empty;
            DynamicFormat = string.Empty;
            Format = EmailFormat.Text;
            CustomHeaders = new HttpHeaderCollection();
        }
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
