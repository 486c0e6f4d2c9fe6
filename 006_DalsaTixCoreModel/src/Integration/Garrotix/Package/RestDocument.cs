namespace DalsaTix.Core.Model.Integration.Garrotix.Package
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// Represents the sign doc documents
    /// </summary>
    [Serializable]
    [DataContract]
    public class RestDocument
    {
        /// <summary>
        /// Initializes a new instance of the RestDocument class.
        /// </summary>
        public RestDocument()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RestDocument class.
        /// </summary>
        /// <param name="content">base 64 content</param>
        /// <param name="documentType">document type</param>
        /// <param name="document">The document.</param>
        /// <param name="generatedDocumentTemplate">Indicate whether document is a generated documentTemplate</param>
        /// <param name="signers">All signers submitted to Garrotix</param>
        public RestDocument(string content, string documentType, SigningDocument document, bool generatedDocumentTemplate, List<RestSigner> signers)
        {
            // Name and DocumentId are copied only when a document is given. With a null document
            // and generatedDocumentTemplate false, PopulateFields reads document.TextFields and
            // throws a NullReferenceException.
            if (document != null)
            {
                this.Name = document.Name;
                this.DocumentId = document.Id;
            }

            // Fields are filled before DocumentType and Content are set. This order does not
            // matter, since PopulateFields reads neither of them.
            this.PopulateFields(document, generatedDocumentTemplate, signers);

            this.DocumentType = documentType;
            this.Content = content;
        }

        /// <summary>
        /// Gets or sets the command message
        /// </summary>
        [XmlElement(ElementName = "name", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "name", Order = 1, IsRequired = false, EmitDefaultValue = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the document identifier.
        /// </summary>
        [XmlElement(ElementName = "id", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "id", Order = 2, IsRequired = false, EmitDefaultValue = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets document type.
        /// </summary>
        [XmlElement(ElementName = "type", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "format", Order = 3, IsRequired = false, EmitDefaultValue = false)]
        public string DocumentType { get; set; }

        /// <summary>
        /// Gets or sets Base64 encoded document content
        /// </summary>
        [XmlElement(ElementName = "content", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        [DataMember(Name = "content", Order = 4, IsRequired = false, EmitDefaultValue = false)]
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets the textfileds colloection
        /// </summary>
        [XmlArray("textFields")]
        [DataMember(Name = "textFields", Order = 5, IsRequired = false, EmitDefaultValue = false)]
        public List<RestTextField> TextFields { get; set; }

        /// <summary>
        /// Gets or sets the checkBox collection
        /// </summary>
        [XmlArray("checkboxFields")]
        [DataMember(Name = "checkboxFields", Order = 6, IsRequired = false, EmitDefaultValue = false)]
        public List<RestCheckboxField> CheckBoxFields { get; set; }

        /// <summary>
        /// Gets or sets collection of signature fields.
        /// </summary>
        [XmlArray("signatureFields")]
        [DataMember(Name = "signatureFields", Order = 7, IsRequired = false, EmitDefaultValue = false)]
        public List<RestSignatureField> SignatureFields { get; set; }

        /// <summary>
        /// Populates the fields which are part of the document.
        /// </summary>
        /// <param name="document">The document whose fields need to be populated.</param>
        /// <param name="generatedDocumentTemplate">Indicate whether document is a generated documentTemplate</param>
        /// <param name="signers">All signers submitted to Garrotix</param>
        private void PopulateFields(SigningDocument document, bool generatedDocumentTemplate, List<RestSigner> signers)
        {
            // if the document is generated the signature field information has to be captured from the signature collection.
            if (generatedDocumentTemplate)
            {
                // For a generated document, each signer gets one signature field, keyed by its
                // SignerId. The document's own text and checkbox fields are ignored. With a null
                // or empty signer list, SignatureFields stays null and is left out of the output.
                if (signers != null && signers.Count > 0)
                {
                    this.SignatureFields = new List<RestSignatureField>();
                    foreach (RestSigner signer in signers)
                    {
                        this.SignatureFields.Add(new RestSignatureField(signer.SignerId, signer.MandatorySigner));
                    }
                }
            }
            else
            {
                // Text and checkbox fields are taken only for non-generated documents, and an
                // empty collection is skipped. Signature fields are never set in this branch.
                if (document.TextFields != null && document.TextFields.Count > 0)
                {
                    this.PopulateTextBoxFields(document.TextFields);
                }

                if (document.CheckboxFields != null && document.CheckboxFields.Count > 0)
                {
                    this.PopulateCheckBoxFields(document.CheckboxFields);
                }
            }
        }

        /// <summary>
        /// Populates the checkbox collection.
        /// </summary>
        /// <param name="fields">The collection of checkbox.</param>
        private void PopulateCheckBoxFields(SigningDocumentFieldCollection fields)
        {
            this.CheckBoxFields = new List<RestCheckboxField>();
            if (fields != null && fields.Count > 0)
            {
                foreach (SigningDocumentField field in fields)
                {
                    // A field with a null Value is skipped entirely. A field whose value is null
                    // or empty is still sent, as unchecked.
                    if (field.Value != null)
                    {
                        bool checkboxValue = false;

                        if (field.Value != null && !string.IsNullOrEmpty(field.Value.PropertyValue))
                        {
                            try
                            {
                                // The value must parse as "True" or "False", case-insensitive. Any
                                // other text, such as "yes" or "1", causes a FormatException,
                                // which is rethrown as an IncorrectBooleanValue user error and
                                // stops building the document.
                                checkboxValue = Convert.ToBoolean(field.Value.PropertyValue, CultureInfo.CurrentCulture);
                            }
                            catch (FormatException exp)
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.IncorrectBooleanValue, exp);
                            }
                        }

                        var checkBoxField = new RestCheckboxField
                                                {
                                                    FieldId = field.Id,
                                                    FieldState = checkboxValue,
                                                    SignerId = field.SignerId
                                                };
                        this.CheckBoxFields.Add(checkBoxField);
                    }
                }
            }

            // An empty list is turned back into null so that, with EmitDefaultValue false, the
            // property is omitted rather than sent as an empty array.
            if (this.CheckBoxFields.Count == 0)
            {
                this.CheckBoxFields = null;
            }
        }

        /// <summary>
        /// Populates the text box collection.
        /// </summary>
        /// <param name="fields">The collection of textbox.</param>
        private void PopulateTextBoxFields(SigningDocumentFieldCollection fields)
        {
            this.TextFields = new List<RestTextField>();
            if (fields != null && fields.Count > 0)
            {
                foreach (SigningDocumentField field in fields)
                {
                    // Only fields with a non-null Value are sent. Their PropertyValue is passed as
                    // it is, even when it is null or empty.
                    if (field.Value != null)
                    {
                        var textField = new RestTextField { FieldId = field.Id, TextValue = field.Value.PropertyValue, SignerId = field.SignerId };
                        this.TextFields.Add(textField);
                    }
                }
            }

            // An empty list becomes null so that "textFields" is left out of the serialized
            // request.
            if (this.TextFields.Count == 0)
            {
                this.TextFields = null;
            }
        }
    }
}
