/*
 * Serializable settings for a generated document template: the template name, the variable that
 * holds the input document, the recipients, the signing methods and their order, and the email
 * subject and body, each with its own rule.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Integration.Garrotix
{
    [DataContract]
    public class GeneratedDocumentTemplateSettings
    {
        /// <summary>
        /// A new instance has empty recipient and signing method lists and two new rules, while
        /// InputDocument, EmailSubject and EmailBody stay null; DataContractSerializer does not run
        /// this constructor, so a deserialized instance holds only what its data holds.
        /// </summary>
        public GeneratedDocumentTemplateSettings()
        {
            this.Recipients = new DocumentRecipientCollection();
            this.SigningMethods = new SigningMethodCollection();
            this.EmailBodyRule = new Rule();
            this.EmailSubjectRule = new Rule();
        }

        [DataMember]
        public string DocumentTemplateName { get; set; }

        [DataMember]
        public DocumentRecipientCollection Recipients { get; set; }

        [DataMember]
        public VariableIdentity InputDocument { get; set; }

        [DataMember]
        public SigningMethodCollection SigningMethods { get; set; }

        [DataMember]
        public GarrotixDocumentSigningOrder SigningOrder { get; set; }

        [DataMember]
        public DynamicInlineText EmailSubject { get; set; }

        [DataMember]
        public DynamicInlineText EmailBody { get; set; }

        [DataMember]
        public Rule EmailSubjectRule { get; set; }

        [DataMember]
        public Rule EmailBodyRule { get; set; }
    }
}
