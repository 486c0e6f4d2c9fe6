namespace DalsaTix.Core.Model.Capture
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Common.Xml;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.XPath;
    using Model.Capture.Validation;
    using DalsaTix.Core.Model.Forms.Events;
    using DocumentValidationSummary = DalsaTix.Core.Model.Capture.Validation.DocumentValidationSummary;

    /// <summary>
    /// Represents a document type definition.
    /// </summary>
    [DataContract, DebuggerDisplay("Name = {Identity.Name}, Version = {Identity.Version}, Id = {Identity.Id}, Status = {Status}, #groups = {FieldGroups.Count}")]
    public class DocumentType
    {
        #region Constructors

        /// <summary>
        /// Instantiates an instance of <see cref="DocumentType"/> class.
        /// </summary>
        public DocumentType()
        {
            // Sets the defaults used by both construction and deserialization.
            this.Initialize();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember]
        public DocumentTypeIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the document type name.
        /// </summary>
        [DataMember]
        public string Name { get => this.Identity.Name; set => this.Identity.Name = value; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember]
        public CaptureItemStatus Status { get; set; }
        
        /// <summary>
        /// Gets or sets the fielbd groups indexed by Id.
        /// </summary>
        [DataMember]
        public FieldGroupCollection FieldGroups { get; set; }

        /// <summary>
        /// Gets or sets the document type field validators.
        /// </summary>
        [DataMember]
        public FieldValidatorCollection FieldValidators { get; set; }
        /// <summary>
        /// Gets or sets the document type validators and validation expression according to 
        /// Created document type has the option 
        /// </summary>
        [DataMember]
        public DocumentTypeValidator DocumentTypeValidator { get; set; }

        /// <summary>
        /// Gets or sets the parent document type.
        /// </summary>
        [DataMember]
        public DocumentTypeIdentity ParentDocumentType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether we have a standard validator.
        /// </summary>
        [DataMember]
        public bool HasStandardValidator { get; set; }

        /// <summary>
        /// Gets or sets the PDF related settings of the document type
        /// </summary>
        [DataMember]
        public DocumentTypePdfSettings PdfSettings { get; set; }

        /// <summary>
        /// Gets or sets the name template.
        /// </summary>
        [DataMember]
        public string NameTemplate { get; set; }

        /// <summary>
        /// Gets or sets the onlineLearning folder id
        /// </summary>
        [DataMember]
        public string OnlineLearningFolderId { get; set; }

        /// <summary>
        /// Gets or sets a bool value, indicating whether the online learning enabled for this type.
        /// </summary>
        [DataMember]
        public bool AutomaticOnlineLearningEnabled { get; set; }

        /// <summary>
        /// Gets or sets the forms.
        /// </summary>
        [DataMember]
        public CaptureForms Forms { get; set; }

        /// <summary>
        /// Gets or sets a bool value, indicating whether the document type will be available for manual classification. True by default.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool AvailableForManualClassification { get; set; }

        /// <summary>
        /// Gets or sets the delimiter param.
        /// </summary>
        [DataMember]
        public string TableFieldExportDelimiter { get; set; }

        /// <summary>
        /// Gets or sets the template image.
        /// </summary>
        [DataMember(IsRequired = false)]
        public AssetIdentity TemplateImage { get; set; }

        /// <summary>
        /// Gets or sets a bool value, indicating whether the template image is overriden.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Overriden", Justification = "this seems correct")]
        [DataMember(IsRequired = false)]
        public bool IsTemplateImageOverriden { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if document type should be monitored for strategy path the type falls into. 
        /// Classification Online Learning only
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool MonitorForClassificationOnlineLearning { get; set; }

        /// <summary>
        /// Gets or sets list of fine settings must be applied after standard validation of given document type in the group. 
        /// </summary>
        [DataMember(IsRequired = false)]
        public PostValidationHandler PostValidationHandler { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if document type is partial
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsPartial { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if document type Custom zoom
        /// </summary>
        [DataMember(IsRequired = false)]
        public DocumentTypeCustomZoom CustomZoom { get; set; }


        #endregion

        #region Public methods

        /// <summary>
        /// Converts to xml.
        /// </summary>
        /// <param name="xmlData">The xml data.</param>
        /// <param name="options">The options.</param>
        /// <returns>An xml document.</returns>
        /// <remarks>No remarks.</remarks>
        public XmlData ConvertToXml(XmlData xmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            // Created by xmlData.Document but not attached to it. Only the OuterXml string is
            // returned, through xmlData.Xml.
            XmlElement documentType = xmlData.Document.CreateElement("documenttype");

            // Document type id.
            XmlElement documentTypeIdElement = xmlData.Document.CreateElement("documenttypeid");
            documentTypeIdElement.InnerText = Convert.ToString(this.Identity.Id, CultureInfo.InvariantCulture);
            documentType.AppendChild(documentTypeIdElement);

            // Version.
            XmlElement versionElement = xmlData.Document.CreateElement("version");
            versionElement.InnerText = Convert.ToString(this.Identity.Version, CultureInfo.InvariantCulture);
            documentType.AppendChild(versionElement);

            // Name.
            XmlElement nameElement = xmlData.Document.CreateElement("name");
            nameElement.InnerText = Convert.ToString(this.Name, CultureInfo.InvariantCulture);
            documentType.AppendChild(nameElement);

            //dataxml
            XmlElement dataXmlElement = xmlData.Document.CreateElement("dataxml");
            // Assigning to InnerText escapes the markup. The full serialized type is therefore
            // stored as escaped text inside dataxml, not as child elements, and a reader has to
            // unescape and parse it separately.
            dataXmlElement.InnerText = XmlConverter.ConvertToXml(this);
            documentType.AppendChild(dataXmlElement);

            // Status.
            XmlElement statusElement = xmlData.Document.CreateElement("status"); 
            // The enum is narrowed to a 16-bit integer before writing, so only status values
            // within the Int16 range are written unchanged.
            statusElement.InnerText = Convert.ToString((Int16)(Int32)this.Status, CultureInfo.InvariantCulture);
            documentType.AppendChild(statusElement);

            // Replaces any Xml left in the shared xmlData, so callers read it before the next
            // conversion.
            xmlData.Xml = documentType.OuterXml;

            return xmlData;
        }

        /// <summary>
        /// Standard validation runs first when enabled. Custom validators run only when it passed,
        /// a parent document type is set and a validator list exists. They run in order and stop at
        /// the first failure. The result comes from the last validator run, or is a valid default
        /// when none runs.
        /// </summary>
        public ReviewValidationResult Validate(DocumentValidationSummary documentValidationSummary, RuntimeFieldCollection currentFields)
        {
            var result = new ReviewValidationResult();
            result.ReviewValid = true;

            if (HasStandardValidator)
            {
                // Replaces the default result. DocumentTypeValidator must be set whenever
                // HasStandardValidator is true.
                result = DocumentTypeValidator.DocumentStandardValidator.Validate(documentValidationSummary);
            }

            if (result.ReviewValid && ParentDocumentType != null && DocumentTypeValidator?.DocumentValidators != null)
            {
                // An empty list leaves the standard or default result unchanged.
                foreach (var documentValidator in DocumentTypeValidator.DocumentValidators)
                {
                    result = documentValidator.Validate(currentFields);
                    if (!result.ReviewValid)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Same rules as the other overload, but the custom validators receive the validation
        /// summary instead of the runtime fields.
        /// </summary>
        public ReviewValidationResult Validate(DocumentValidationSummary documentValidationSummary)
        {
            var result = new ReviewValidationResult();
            result.ReviewValid = true;

            if (HasStandardValidator)
            {
                result = DocumentTypeValidator.DocumentStandardValidator.Validate(documentValidationSummary);
            }

            if (result.ReviewValid && ParentDocumentType != null && DocumentTypeValidator?.DocumentValidators != null)
            {
                foreach (var documentValidator in DocumentTypeValidator.DocumentValidators)
                {
                    result = documentValidator.Validate(documentValidationSummary);
                    if (!result.ReviewValid)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Initialize values in all cases.
        /// </summary>
        /// <remarks>
        /// In case of deserialization, object constructors are not called.
        /// </remarks>
        private void Initialize()
        {
            this.Description = string.Empty;
            this.FieldGroups = new FieldGroupCollection();
            // Identity must exist before Name is set below, because the Name setter writes into
            // Identity.Name.
            this.Identity = new DocumentTypeIdentity();
            this.Name = string.Empty;
            this.ParentDocumentType = null;
            this.PdfSettings = new DocumentTypePdfSettings();
            this.FieldValidators = new FieldValidatorCollection();
            this.DocumentTypeValidator = new DocumentTypeValidator();
            // Initialize also runs before deserialization, so a payload without this optional
            // member keeps true rather than false.
            this.AvailableForManualClassification = true;
            // A payload without this member likewise keeps ";".
            this.TableFieldExportDelimiter = ";"; // default value for export delimiter.
            this.PostValidationHandler = new PostValidationHandler();
        }

        /// <summary>
        /// Performs additional custom processes before deserializing an object
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, and this gives members absent from the
            // payload the defaults above. TemplateImage, Forms and CustomZoom get no default and
            // stay null.
            this.Initialize();
        }

        #endregion
    }
}
