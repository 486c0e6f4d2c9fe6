namespace DalsaTix.Core.Model.Integration.Garrotix
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Common;
    using DalsaTix.Core.Model.Rules;

    /// <summary>
    /// The settings of a sign doc template.
    /// </summary>
    [SuppressMessage(
    "Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Needed", MessageId = "Garrotix")]
    [DataContract]
    public class SignDocTemplateSettings
    {
        /// <summary>
        /// Initializes a new instance of the SignDocTemplateSettings class.
        /// </summary>
        public SignDocTemplateSettings()
        {
            // The four members are created up front so code reading a new instance never meets a
            // null collection or rule. Template, EmailSubject and EmailBody start null. A
            // deserialized instance does not run this constructor, so its members hold only what
            // the data carried.
            this.Recipients = new DocumentRecipientCollection();
            this.Documents = new SigningDocumentCollection();
            this.EmailBodyRule = new Rule();
            this.EmailSubjectRule = new Rule();
        }

        /// <summary>
        /// Gets or sets Template.
        /// </summary>
        [DataMember]
        public SignDocTemplateIdentity Template { get; set; }

        /// <summary>
        /// Gets or sets Recipients
        /// </summary>
        [DataMember]
        public DocumentRecipientCollection Recipients { get; set; }

        /// <summary>
        /// Gets or sets Documents
        /// </summary>
        [DataMember]
        public SigningDocumentCollection Documents { get; set; }

        /// <summary>
        /// Gets or sets Rule to compute Email subject
        /// </summary>
        [DataMember]
        public Rule EmailSubjectRule { get; set; }

        /// <summary>
        /// Gets or sets Rule to compute Email Body
        /// </summary>
        [DataMember]
        public Rule EmailBodyRule { get; set; }

        /// <summary>
        /// Gets or sets Email subject
        /// </summary>
        [DataMember]
        public DynamicInlineText EmailSubject { get; set; }

        /// <summary>
        /// Gets or sets Email body
        /// </summary>
        [DataMember]
        public DynamicInlineText EmailBody { get; set; }
    }
}
