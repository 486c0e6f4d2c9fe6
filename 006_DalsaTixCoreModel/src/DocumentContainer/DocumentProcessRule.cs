namespace DalsaTix.Core.Model.DocumentContainer
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Milestones;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Targets;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Represents rule for documents required.
    /// </summary>
    [DataContract]
    public class DocumentProcessRule
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentProcessRule"/> class.
        /// </summary>
        public DocumentProcessRule()
        {
            // Default upload process is an empty identity rather than null, so export writes an
            // empty element unless an id is set.
            this.DocumentUploadProcess = new ProcessIdentity();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>Indicating name of the DocumentProcessRule.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the document.
        /// </summary>
        /// <value>Indicating DocumentTypeIdentity .</value>
        [DataMember]
        public DocumentTypeIdentity DocumentType { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>Indicating description of the DocumentProcessRule.</value>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the date required variable.
        /// </summary>
        /// <value>Indicating VariableIdentity .</value>
        [DataMember]
        public VariableIdentity DateRequiredVariable { get; set; }

        /// <summary>
        /// Gets or sets the date required milestone.
        /// </summary>
        /// <value>Indicating MilestoneIdentity .</value>
        [DataMember]
        public MilestoneIdentity DateRequiredMilestone { get; set; }

        /// <summary>
        /// Gets or sets the data of the Rule.
        /// </summary>
        /// <value>Indicating DocumentProcessRuleData .</value>
        [DataMember]
        public DocumentProcessRuleData RuleData { get; set; }

        /// <summary>
        /// Gets or sets the document upload process.
        /// </summary>
        /// <value>Indicating ProcessIdentity .</value>
        [DataMember]
        public ProcessIdentity DocumentUploadProcess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [restricted document].
        /// </summary>
        /// <value><c>true</c> if [restricted document]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool RestrictedDocument { get; set; }

        /// <summary>
        /// Gets or sets the document due process.
        /// </summary>
        /// <value>The document due process.</value>
        [DataMember]
        public ProcessIdentity DocumentDueProcess { get; set; }

        /// <summary>Gets or sets the document due process interval.</summary>
        /// <value>The document due process interval.</value>
        [DataMember]
        public Duration DocumentDueProcessInterval { get; set; }

        #endregion Properties

        #region Instance Methods

        /// <summary>
        /// Converts to XML.
        /// </summary>
        /// <param name="existingXmlData">The existing XML data.</param>
        /// <param name="options">The options.</param>
        /// <returns>Returns object of type <see cref="System.Xml.XmlElement"/></returns>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Xml.XmlNode", Justification = "Its ok")]
        public XmlElement ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("existingXmlData", existingXmlData);
            // Options are cast with "as", so anything other than ProcessExportOptions, including
            // null, gives null and the ProcessDocument checks below then throw.
            ProcessExportOptions exportOptions = options as ProcessExportOptions;
            XmlElement documentProcessRuleElement = existingXmlData.Document.CreateElement("documentprocessrule");

            XmlElement nameElement = existingXmlData.Document.CreateElement("name");
            nameElement.InnerText = this.Name;
            documentProcessRuleElement.AppendChild(nameElement);

            XmlElement documentTypeId = existingXmlData.Document.CreateElement("documenttypeid");
            // DocumentType must be set; a null type throws here, while the date and process
            // references below are allowed to be missing.
            documentTypeId.InnerText = this.DocumentType.Id;
            documentProcessRuleElement.AppendChild(documentTypeId);

            // Only document exports carry the type name; import reads the id alone and never
            // restores this name.
            if (exportOptions.ProcessDocument == true)
            {
                // When processing documents, need the document type name too
                XmlElement documentTypeName = existingXmlData.Document.CreateElement("documenttypename");
                documentTypeName.InnerText = this.DocumentType.Name;
                documentProcessRuleElement.AppendChild(documentTypeName);
            }

            XmlElement descriptionElement = existingXmlData.Document.CreateElement("description");
            descriptionElement.InnerText = this.Description;
            documentProcessRuleElement.AppendChild(descriptionElement);

            // The element is always appended, empty when no variable id is set, so import can
            // treat empty and missing alike.
            XmlElement daterequiredVar = existingXmlData.Document.CreateElement("daterequiredvarid");
            if (this.DateRequiredVariable != null && !string.IsNullOrEmpty(this.DateRequiredVariable.Id))
            {
                daterequiredVar.InnerText = this.DateRequiredVariable.Id;
            }

            documentProcessRuleElement.AppendChild(daterequiredVar);

            XmlElement daterequiredMile = existingXmlData.Document.CreateElement("daterequiredmilestone");
            if (this.DateRequiredMilestone != null && !string.IsNullOrEmpty(this.DateRequiredMilestone.Name))
            {
                daterequiredMile.InnerText = this.DateRequiredMilestone.Name;
            }

            documentProcessRuleElement.AppendChild(daterequiredMile);

            // Rule Data
            XmlElement ruleDataElement = existingXmlData.Document.CreateElement("ruledata");
            // For document exports the rule data is embedded as real child XML, so the
            // declarations and line breaks are stripped to make it a fragment InnerXml accepts.
            StringBuilder myruleData = new StringBuilder(XmlConverter.ConvertToXml(this.RuleData));
            if (exportOptions.ProcessDocument == true)
            {
                // replace the xml version tag since this type of tag isn't valid within a document xml
                myruleData = myruleData.Replace("<?xml version=\"1.0\" encoding=\"utf-16\"?>",
                                                    string.Empty);
                myruleData = myruleData.Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>",
                                                    string.Empty);
                myruleData = myruleData.Replace("\r", string.Empty);
                myruleData = myruleData.Replace("\n", string.Empty);
                ruleDataElement.InnerXml = myruleData.ToString();
            }
            else
            {
                // Otherwise the serialized rule data is stored as escaped text, which import reads
                // back through the node's Value.
                ruleDataElement.InnerText = XmlConverter.ConvertToXml(this.RuleData);
            }

            documentProcessRuleElement.AppendChild(ruleDataElement);

            XmlElement documentuploadElement = existingXmlData.Document.CreateElement("documentuploadprocessid");
            if (this.DocumentUploadProcess != null && !string.IsNullOrEmpty(this.DocumentUploadProcess.Id))
            {
                documentuploadElement.InnerText = this.DocumentUploadProcess.Id;
            }

            documentProcessRuleElement.AppendChild(documentuploadElement);

            XmlElement restricteddocumentElement = existingXmlData.Document.CreateElement("restricteddocument");
            // The flag is written as 1 or 0, which import parses back through Int16 to bool.
            restricteddocumentElement.InnerText = Convert.ToInt16(this.RestrictedDocument, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            documentProcessRuleElement.AppendChild(restricteddocumentElement);

            XmlElement documentdueprocessIdElement = existingXmlData.Document.CreateElement("documentdueprocessid");
            if (this.DocumentDueProcess != null && !string.IsNullOrEmpty(this.DocumentDueProcess.Id))
            {
                documentdueprocessIdElement.InnerText = this.DocumentDueProcess.Id;
            }

            documentProcessRuleElement.AppendChild(documentdueprocessIdElement);

            XmlElement documentdueprocessIntervalElement = existingXmlData.Document.CreateElement("documentdueprocessinterval");
            // A missing interval is written as 0 seconds; import maps 0 back to null, so a real
            // zero-length interval does not survive a round trip.
            if (this.DocumentDueProcessInterval != null)
            {
                // Stored in whole seconds through Duration, for example a one-hour interval
                // becomes 3600.
                documentdueprocessIntervalElement.InnerText = Duration.ConvertIntoSeconds(this.DocumentDueProcessInterval).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                documentdueprocessIntervalElement.InnerText = "0";
            }

            documentProcessRuleElement.AppendChild(documentdueprocessIntervalElement);

            return documentProcessRuleElement;
        }

        #endregion Instance Methods
    }
}
