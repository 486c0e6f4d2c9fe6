/*
 * Builds the signing package request from sign-documents activity settings and a job activity
 * identity. The constructor validates both inputs and derives the package id and name. It takes
 * the mail subject and body scripts from whichever template TemplateType selects, then fills
 * signers before documents. That order matters because PopulateDocuments hands this.Signers to
 * every RestDocument, and for generated documents each signer becomes a signature field.
 * TemplateId has no DataMember attribute, so data contract serialization leaves it out and only
 * XML serialization writes it.
 */
namespace DalsaTix.Core.Model.Integration.Garrotix.Package
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Represents the sign doc package
    /// </summary>
    [Serializable]
    [DataContract]
    public class RestSigningPackage
    {
        /// <summary>
        /// Initializes a new instance of the RestSigningPackage class.
        /// </summary>
        public RestSigningPackage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RestSigningPackage class.
        /// </summary>
        /// <param name="activitySettings">The activity settings.</param>
        /// <param name="jobActivityIdentity">The job activity identity.</param>
        public RestSigningPackage(SignDocumentsActivitySettings activitySettings, JobActivityIdentity jobActivityIdentity)
        {
            // Both arguments are checked before any member is read, so a null argument fails here
            // rather than as a null reference further down.
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);
            ArgumentValidator.ValidateForNotNull("activitySettings", activitySettings);

            // The parts are joined as JobId, "-", EmbeddedProcessCount, "-", NodeId, with
            // PackageStateVarId appended directly and no separator; for example "J1", 2, "N3" and
            // "V" give "J1-2-N3V". The same string becomes the package id.
            this.Custom = jobActivityIdentity.JobId + "-" + jobActivityIdentity.EmbeddedProcessCount + "-" + jobActivityIdentity.NodeId + activitySettings.PackageStateVarId;
            this.PackageId = this.Custom;
            // The name falls back to the package id when PackageName is null or its value is null,
            // empty or whitespace.
            if (activitySettings.PackageName == null || string.IsNullOrWhiteSpace(activitySettings.PackageName.PropertyValue))
            {
                this.Name = this.PackageId;
            }
            else
            {
                this.Name = activitySettings.PackageName.PropertyValue;
            }

            this.ProcessingType = activitySettings.ProcessingType;
            // The package type is always the constant "PACKAGE", whatever the settings say.
            this.PackageType = "PACKAGE";

            // Any TemplateType other than GarrotixTemplate takes the generated-document branch.
            // The selected template and its subject rule must be non-null, because nothing here
            // checks them.
            if (activitySettings.TemplateType == GarrotixDocumentSigningTemplateType.GarrotixTemplate)
            {
                this.EmailSubject = activitySettings.GarrotixTemplate.EmailSubjectRule.Script;
            }
            else
            {
                this.EmailSubject = activitySettings.GeneratedDocumentTemplate.EmailSubjectRule.Script;
            }

            // The mail body uses the same split as the subject, so subject and body always come
            // from the same template object.
            if (activitySettings.TemplateType == GarrotixDocumentSigningTemplateType.GarrotixTemplate)
            {
                this.EmailMessage = activitySettings.GarrotixTemplate.EmailBodyRule.Script;
            }
            else
            {
                this.EmailMessage = activitySettings.GeneratedDocumentTemplate.EmailBodyRule.Script;
            }

            // TemplateId is set whenever a Garrotix template with a Template is present, even when
            // TemplateType selects the generated document. Otherwise it stays null.
            if (activitySettings.GarrotixTemplate != null && activitySettings.GarrotixTemplate.Template != null)
            {
                this.TemplateId = activitySettings.GarrotixTemplate.Template.Id;
            }

            // Signers must be filled first, because PopulateDocuments reads this.Signers to build
            // signature fields for generated documents.
            this.PopulateSignersFromActivitySettings(activitySettings);
                this.PopulateDocuments(activitySettings);
            // The modes are copied into a new list. With no modes, SigningModes stays null and is
            // omitted on serialization because EmitDefaultValue is false.
            if (activitySettings.SignatureModeOptions != null && activitySettings.SignatureModeOptions.Count > 0)
            {
                this.SigningModes = new List<string>();
                foreach (string signMode in activitySettings.SignatureModeOptions)
                {
                    this.SigningModes.Add(signMode);
                }
            }
        }

        /// <summary>
        /// Gets or sets package identifier
        /// </summary>
        [XmlElement(ElementName = "id", Order = 1, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "id", Order = 1, IsRequired = true, EmitDefaultValue = false)]
        public string PackageId { get; set; }

        /// <summary>
        /// Gets or sets package name
        /// </summary>
        [XmlElement(ElementName = "name", Order = 2, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "name", Order = 2, IsRequired = true, EmitDefaultValue = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets package processing type.
        /// </summary>
        [XmlElement(ElementName = "processingType", Order = 3, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "processingType", IsRequired = false, EmitDefaultValue = false)]
        public string ProcessingType { get; set; }

        /// <summary>
        /// Gets or sets the package type.
        /// </summary>
        [XmlElement(ElementName = "type", Order = 4, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "type", IsRequired = false, EmitDefaultValue = false)]
        public string PackageType { get; set; }

        /// <summary>
        /// Gets or sets Email message
        /// </summary>
        [XmlElement(ElementName = "mailMessage", Order = 5, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "mailMessage", IsRequired = false, EmitDefaultValue = false)]
        public string EmailMessage { get; set; }

        /// <summary>
        /// Gets or sets the subject of the mail.
        /// </summary>
        [XmlElement(ElementName = "mailSubject", Order = 6, Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "mailSubject", IsRequired = false, EmitDefaultValue = false)]
        public string EmailSubject { get; set; }

        /// <summary>
        /// Gets or sets the signing collection.
        /// </summary>
        [XmlArray("signers", Order = 7)]
        [DataMember(Name = "signers", Order = 7, IsRequired = false, EmitDefaultValue = false)]
        public List<RestSigner> Signers { get; set; }

        /// <summary>
        /// Gets or sets the documents collection.
        /// </summary>
        [XmlArray("documents", Order = 8)]
        [DataMember(Name = "documents", Order = 8, IsRequired = false, EmitDefaultValue = false)]
        public List<RestDocument> Documents { get; set; }

        /// <summary>
        /// Gets or sets Signing mode options
        /// </summary>
        [XmlArray("signingModeOptions", Order = 9)]
        [DataMember(Name = "signingModeOptions", IsRequired = false, EmitDefaultValue = false)]
        public List<string> SigningModes { get; set; }

        /// <summary>
        /// Gets or sets the custom field.
        /// </summary>
        [XmlElement(Order = 10)]
        [DataMember(Name = "custom", IsRequired = false, EmitDefaultValue = false)]
        public string Custom { get; set; }

        /// <summary>
        /// Gets or sets the template identifier.
        /// </summary>
        [XmlElement(Order = 11)]
        public string TemplateId { get; set; }

        /// <summary>
        /// Populates the signers collection.
        /// </summary>
        /// <param name="activitySettings">The activity settings.</param>
        private void PopulateSignersFromActivitySettings(SignDocumentsActivitySettings activitySettings)
        {
            DocumentRecipientCollection recipients = activitySettings.Recipients;

            // When Recipients is null, Signers stays null and the package is sent without signers.
            // Generated documents then get no signature fields either.
            if (recipients != null)
            {
                this.Signers = new List<RestSigner>();
                foreach (DocumentRecipient recipient in recipients)
                {
                    // Recipients whose email value is null or empty are skipped. EmailAddress
                    // itself must be non-null for this check to run.
                    if (!string.IsNullOrEmpty(recipient.EmailAddress.PropertyValue))
                    {
                        string role = string.Empty;

                        // Role types other than Signer and Reviewer leave the role as an empty
                        // string. An empty string is not the default value for a string, so it is
                        // still serialized.
                        switch (recipient.RoleType)
                        {
                            case (short)SignDocRecipientRoleType.Signer:
                                role = "SIGNER";
                                break;
                            case (short)SignDocRecipientRoleType.Reviewer:
                                role = "REVIEWER";
                                break;
                        }

                        // remove the braces and the surrounding spaces from the custom signer Id.
                        if (activitySettings.TemplateType == GarrotixDocumentSigningTemplateType.GeneratedDocument)
                        {
                            // This rewrites the Id on the recipient object inside the caller's
                            // settings, so the stripped value remains after construction. For
                            // example "{ abc }" becomes " abc " and then "abc" after Trim. Id must
                            // be non-null here.
                            recipient.Id = recipient.Id.Replace("{", string.Empty);
                            recipient.Id = recipient.Id.Replace("}", string.Empty);
                            recipient.Id = recipient.Id.Trim();
                        }

                        // A recipient is a mandatory signer exactly when it is not marked
                        // Optional.
                        var signer = new RestSigner(recipient.Name, recipient.EmailAddress.PropertyValue, recipient.Id, role, !recipient.Optional);
                        this.Signers.Add(signer);
                    }
                }
            }
        }

        /// <summary>
        /// Populates the document collection.
        /// </summary>
        /// <param name="activitySettings">The activity settings.</param>
        private void PopulateDocuments(SignDocumentsActivitySettings activitySettings)
        {
            // populate document properties if available.
           var isGeneratedDocument = activitySettings.TemplateType == GarrotixDocumentSigningTemplateType.GeneratedDocument;
           // Documents stays null when there are no document properties. Each detail becomes one
           // RestDocument in the same order.
           if (activitySettings.DocumentProperties != null && activitySettings.DocumentProperties.Count > 0)
            {
                this.Documents = new List<RestDocument>();
                foreach (PackageDocumentDetail documentDetail in activitySettings.DocumentProperties)
                {
                    // Every document receives the same Signers list. For generated documents, each
                    // one gets one signature field per signer, and the signer id serves as both
                    // the field name and the signer id.
                    this.Documents.Add(new RestDocument(documentDetail.DocumentContent, documentDetail.DocumentType, documentDetail.SigningPackageDocument, isGeneratedDocument, this.Signers));
                }
            }
        }
    }
}
