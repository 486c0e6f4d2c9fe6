/*
 * Holds a document group definition and converts it to and from a flat "documentgroup" XML
 * element. Its identity, status, locking, online learning settings, document types, fuzzy
 * databases and access tokens travel either by data contract or through the two XML methods.
 * Initialize runs from both the constructor and the deserialization hook, so the identity objects
 * and collections exist before anything writes into them. ConvertFromXml fills those existing
 * instances in place. ConvertToXml builds a detached element and hands nested items to their own
 * ConvertToXml, passing the same XmlData. It then stores the finished element's outer XML in that
 * XmlData.
 */
namespace DalsaTix.Core.Model.Capture
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Common.Xml;
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Xml;
    using System.Xml.XPath;

    /// <summary>
    /// Represents a document group definition.
    /// </summary>
    [DataContract, DebuggerDisplay("Name = {Identity.Name}, Version = {Identity.Version}, Id = {Identity.Id}, Status = {Status}, Shared = {IsShared}")]
    public class DocumentGroup : IXmlConvertible
    {
        #region Constructors

        /// <summary>
        /// Instantiates the <see cref="DocumentGroup" /> class.
        /// </summary>
        public DocumentGroup()
        {
            // Initialize creates the default identity, the category, the last-modified user and
            // the collections that ConvertFromXml later writes into without null checks.
            this.Initialize();
        }

        /// <summary>
        /// Runs Initialize through this(), then replaces the default identity with the caller's
        /// instance. ConvertFromXml later writes into that same object, so the caller sees those
        /// changes. A null identity makes the Name getter and setter throw, because both go through
        /// Identity.
        /// </summary>
        public DocumentGroup(DocumentGroupIdentity documentGroupIdentity) : this()
        {
            // Name reads and writes Identity.Name, so the name comes from this object and not from
            // a separate field.
            this.Identity = documentGroupIdentity;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember]
        public DocumentGroupIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the document group name.
        /// </summary>
        [DataMember]
        public string Name { get => this.Identity.Name; set => this.Identity.Name = value; }

        /// <summary>
        /// Gets or sets the descrption.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember]
        public CaptureItemStatus Status { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether we are shared.
        /// </summary>
        [DataMember]
        public bool IsShared { get; set; }

        /// <summary>
        /// Gets the associated category.
        /// </summary>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the document types indexed by id.
        /// </summary>
        [DataMember]
        public DocumentTypeCollection DocumentTypes { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }
        
        /// <summary>
        /// Gets or sets the last modified user.
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }
        /// <summary>
        /// Gets or sets the resource that has locked this item.
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedBy { get; set; }
        /// <summary>
        /// Gets or sets the module that has locked this item.
        /// </summary>
        [DataMember]
        public TransConfModule LockedByModule { get; set; }
        /// <summary>
        /// Gets or sets the root document type for the group
        /// </summary>
        [DataMember]
        public DocumentTypeIdentity RootDocumentType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether we are online learning enabled.
        /// </summary>
        [DataMember]
        public bool IsOnlineLearningEnabled { get; set; }

        /// <summary>
        /// OnlineLearning settings
        /// </summary>
        [DataMember]
        public OnlineLearningSettings OnlineLearningSettings { get; set; }

        /// <summary>
        /// List of Fuzzy databases associated with the document group.
        /// </summary>
        [DataMember]
        public FuzzyDatabaseCollection FuzzyDatabases { get; set; }
        
        /// <summary>
        /// Access tokens are read only when a "resourceaccesstokens" element is present, but a full
        /// export always writes one, even when it is empty.
        /// </summary>
        [DataMember]
        public ResourceAccessCollection ResourceAccessTokens { get; set; }

        /// <summary>
        /// Neither XML method reads or writes this value, so it travels only through the data
        /// contract.
        /// </summary>
        [DataMember]
        public PermissionType ResourcePermissionType { get; set; }

        /// <summary>
        /// Optional on read: when "comments" is absent, the value left by Initialize, an empty
        /// string, stays.
        /// </summary>
        [DataMember]
        public string Comments { get; set; }
        #endregion // Public properties

        #region Public methods

        /// <summary>
        /// Converts from xml.
        /// </summary>
        /// <param name="xmlData">The xml.</param>
        /// <param name="converterFilter">The converter filter to determine the contents.</param>
        /// <returns>Always null.</returns>
        /// <remarks>No remarks.</remarks>
        public object ConvertFromXml(XmlData xmlData, object converterFilter)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", xmlData);
            // Both version values share this variable: first the group version, then the root
            // document type version.
            double valueAsDouble;
            bool valueAsBoolean;
            // Every element read from here through isonlinelearningenabled is required. For a
            // missing one, SelectSingleNode returns null and the next member access throws. Only
            // the online learning settings, the three lists and comments further down are optional.
            XPathNavigator documentGrouElement = xmlData.XmlNode.SelectSingleNode("documentgroup");

            XPathNavigator documentGroupIdElement = documentGrouElement.SelectSingleNode("documentgroupid");
            // Writes into the existing Identity instance instead of creating a new one.
            this.Identity.Id = documentGroupIdElement.Value;

            XPathNavigator versionElement = documentGrouElement.SelectSingleNode("version");
            // ValueAsDouble parses with invariant rules, which matches the invariant-culture text
            // that ConvertToXml writes. For example, "1.5" reads back as 1.5.
            valueAsDouble = versionElement.ValueAsDouble;
            this.Identity.Version = valueAsDouble;

            XPathNavigator nameElement = documentGrouElement.SelectSingleNode("name");
            this.Identity.Name = nameElement.Value;

            XPathNavigator statusElement = documentGrouElement.SelectSingleNode("status");
            // The integer is cast with no range check, so any number becomes a CaptureItemStatus
            // value. For example, a written "2" reads back as (CaptureItemStatus)2.
            this.Status = (CaptureItemStatus)statusElement.ValueAsInt;

            XPathNavigator isSharedElement = documentGrouElement.SelectSingleNode("isshared");
            // ConvertToXml writes this flag as "1" or "0". ValueAsBoolean accepts those as well as
            // "true" and "false".
            valueAsBoolean = isSharedElement.ValueAsBoolean;
            this.IsShared = valueAsBoolean;

            XPathNavigator categoryIdElement = documentGrouElement.SelectSingleNode("categoryid");
            // Category always exists after Initialize, so only its Id is set here.
            this.Category.Id = categoryIdElement.Value;

            XPathNavigator rootDocumentTypeIdElement = documentGrouElement.SelectSingleNode("rootdocumenttypeid");
            // RootDocumentType is null after Initialize, so the first read creates it and later
            // reads reuse the same instance.
            if (this.RootDocumentType == null)
            {
                this.RootDocumentType = new DocumentTypeIdentity();
            }
            this.RootDocumentType.Id = rootDocumentTypeIdElement.Value;

            XPathNavigator rootDocumentTypeNameElement = documentGrouElement.SelectSingleNode("rootdocumenttypename");
            // Name and version land on the same RootDocumentType instance that was created or
            // reused just above.
            this.RootDocumentType.Name = rootDocumentTypeNameElement.Value;

            XPathNavigator rootDocumentTypeVersionElement = documentGrouElement.SelectSingleNode("rootdocumenttypeversion");
            valueAsDouble = rootDocumentTypeVersionElement.ValueAsDouble;
            this.RootDocumentType.Version = valueAsDouble;
            
            XPathNavigator lastModifiedDateElement = documentGrouElement.SelectSingleNode("lastmodifieddate");
            DateTime valueAsDateTime = lastModifiedDateElement.ValueAsDateTime;
            this.LastModifiedDate = valueAsDateTime;

            XPathNavigator lastModifiedUserElement = documentGrouElement.SelectSingleNode("lastmodifieduser");
            // Only the user's Id is restored; the other members of LastModifiedUser keep their
            // defaults.
            this.LastModifiedUser.Id = lastModifiedUserElement.Value;

            XPathNavigator descriptionElement = documentGrouElement.SelectSingleNode("description");
            this.Description = descriptionElement.Value;

            XPathNavigator isOnlineLearningEnabledElement = documentGrouElement.SelectSingleNode("isonlinelearningenabled");
            valueAsBoolean = isOnlineLearningEnabledElement.ValueAsBoolean;
            this.IsOnlineLearningEnabled = valueAsBoolean;

            XPathNavigator onlineLearningSettingsElement = documentGrouElement.SelectSingleNode("onlinelearningsettings");
            if (onlineLearningSettingsElement != null)
            {
                // A fresh settings object replaces any earlier one. When the element is absent,
                // the earlier settings are kept rather than cleared.
                this.OnlineLearningSettings = new OnlineLearningSettings();
                XmlConverter.ConvertFromXml(new XmlData(onlineLearningSettingsElement, xmlData), this.OnlineLearningSettings, converterFilter);
            }

            XPathNavigator documentTypeListElement = documentGrouElement.SelectSingleNode("documenttypelist");
            if (documentTypeListElement != null)
            {
                // The nested converter fills the existing DocumentTypes collection. When the
                // element is missing, the collection is left as it was.
                XmlConverter.ConvertFromXml(new XmlData(documentTypeListElement, xmlData), this.DocumentTypes, converterFilter);
            }

            XPathNavigator fuzzyDatabaseListElement = documentGrouElement.SelectSingleNode("fuzzydatabaselist");
            if (fuzzyDatabaseListElement != null)
            {
                XmlConverter.ConvertFromXml(new XmlData(fuzzyDatabaseListElement, xmlData), this.FuzzyDatabases, converterFilter);
            }

            XPathNavigator resourceAccessTokensXml = documentGrouElement.SelectSingleNode("resourceaccesstokens");
            if (resourceAccessTokensXml != null)
            {
                XmlConverter.ConvertFromXml(new XmlData(resourceAccessTokensXml, xmlData), this.ResourceAccessTokens, converterFilter);
            }

            XPathNavigator commentsElement = documentGrouElement.SelectSingleNode("comments");
            if (commentsElement != null)
            {
                this.Comments = commentsElement.Value;
            }

            // The result lives in this object's properties; the return value carries nothing.
            return null;
        }

        /// <summary>
        /// Converts to xml.
        /// </summary>
        /// <param name="existingXmlData">The xml data to write to.</param>
        /// <param name="options">The options.</param>
        /// <returns>An xml document.</returns>
        /// <remarks>No remarks.</remarks>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            // The flag that trims the export further down is read through this cast.
            ProcessExportOptions processExportOptions = options as ProcessExportOptions;

            // The element is created by the target document but never attached to it; only its
            // serialized text is kept at the end.
            XmlElement documentGroupElement = existingXmlData.Document.CreateElement("documentgroup");

            // Document group id.
            XmlElement documentGroupIdElement = existingXmlData.Document.CreateElement("documentgroupid");
            documentGroupIdElement.InnerText = Convert.ToString(this.Identity.Id, CultureInfo.InvariantCulture);
            documentGroupElement.AppendChild(documentGroupIdElement);

            // Version.
            XmlElement versionElement = existingXmlData.Document.CreateElement("version");
            // Invariant culture keeps the decimal point, so version 2.5 is written as "2.5" and
            // not "2,5", which ValueAsDouble can read back.
            versionElement.InnerText = Convert.ToString(this.Identity.Version, CultureInfo.InvariantCulture);
            documentGroupElement.AppendChild(versionElement);

            // Name.
            XmlElement nameElement = existingXmlData.Document.CreateElement("name");
            nameElement.InnerText = Convert.ToString(this.Name, CultureInfo.InvariantCulture);
            documentGroupElement.AppendChild(nameElement);

            // in case of folder content export, we only identity this document group, ignore other details.
            if (!processExportOptions.ExportOnlyDocumentGroupIdentityDetails)
            {
                // Status.
                XmlElement statusElement = existingXmlData.Document.CreateElement("status");
                // The status is written as its integer value, mirroring the cast on read.
                statusElement.InnerText = Convert.ToString((int)this.Status, CultureInfo.InvariantCulture);
                documentGroupElement.AppendChild(statusElement);

                // Is shared.
                XmlElement isSharedElement = existingXmlData.Document.CreateElement("isshared");
                // Convert.ToInt16 turns true into 1 and false into 0, so the element holds "1" or
                // "0".
                isSharedElement.InnerText = Convert.ToString(Convert.ToInt16(this.IsShared), CultureInfo.InvariantCulture);
                documentGroupElement.AppendChild(isSharedElement);

                // Category id.
                XmlElement categoryIdElement = existingXmlData.Document.CreateElement("categoryid");
                categoryIdElement.InnerText = Convert.ToString(this.Category.Id, CultureInfo.InvariantCulture);
                documentGroupElement.AppendChild(categoryIdElement);

                // Root document type.
                XmlElement rootDocumentTypeElement = existingXmlData.Document.CreateElement("rootdocumenttypeid");
                // A full export needs RootDocumentType to be set, for example by ConvertFromXml,
                // because it is null after construction.
                rootDocumentTypeElement.InnerText = this.RootDocumentType.Id;
                documentGroupElement.AppendChild(rootDocumentTypeElement);

                XmlElement rootDocumentTypeNameElement = existingXmlData.Document.CreateElement("rootdocumenttypename");
                rootDocumentTypeNameElement.InnerText = this.RootDocumentType.Name;
                documentGroupElement.AppendChild(rootDocumentTypeNameElement);

                XmlElement rootDocumentTypeVersionElement = existingXmlData.Document.CreateElement("rootdocumenttypeversion");
                rootDocumentTypeVersionElement.InnerText = Convert.ToString(this.RootDocumentType.Version, CultureInfo.InvariantCulture);
                documentGroupElement.AppendChild(rootDocumentTypeVersionElement);

                // Last modified date.
                XmlElement lastModifiedDateElement = existingXmlData.Document.CreateElement("lastmodifieddate");
                // The date is converted to universal time in the format without milliseconds
                // before it becomes text.
                lastModifiedDateElement.InnerText = VariableConverter.ConvertToUniversalTime(this.LastModifiedDate, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
                documentGroupElement.AppendChild(lastModifiedDateElement);

                // Last modified user.
                XmlElement lastModifiedUserElement = existingXmlData.Document.CreateElement("lastmodifieduser");
                lastModifiedUserElement.InnerText = Convert.ToString(this.LastModifiedUser.Id, CultureInfo.InvariantCulture);
                documentGroupElement.AppendChild(lastModifiedUserElement);

                // Description.
                XmlElement descriptionElement = existingXmlData.Document.CreateElement("description");
                descriptionElement.InnerText = Convert.ToString(this.Description, CultureInfo.InvariantCulture);
                documentGroupElement.AppendChild(descriptionElement);

                // Is online learning enabled.
                XmlElement isOnlineLearningEnabledElement = existingXmlData.Document.CreateElement("isonlinelearningenabled");
                // The same 1/0 encoding as isshared, read back through ValueAsBoolean.
                isOnlineLearningEnabledElement.InnerText = Convert.ToInt16(this.IsOnlineLearningEnabled, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
                documentGroupElement.AppendChild(isOnlineLearningEnabledElement);

                // Settings are written only when present, which mirrors the optional read in
                // ConvertFromXml.
                if (this.OnlineLearningSettings != null)
                {
                    // Setting InnerXml re-parses the element's whole content. Children appended
                    // earlier survive as serialized text, and the settings fragment lands after
                    // them.
                    documentGroupElement.InnerXml += this.OnlineLearningSettings.ConvertToXml(existingXmlData, options).Xml;
                }

                // Document type collection.
                XmlElement documentTypeListElement = existingXmlData.Document.CreateElement("documenttypelist");
                // Each DocumentType.ConvertToXml overwrites existingXmlData.Xml with its own
                // "documenttype" fragment. That fragment is read back immediately and appended as
                // text.
                foreach (DocumentType documentType in this.DocumentTypes)
                {
                    documentTypeListElement.InnerXml += documentType.ConvertToXml(existingXmlData, options).Xml;
                }
                // The list element is appended even when the collection is empty, giving an empty
                // "documenttypelist" that ConvertFromXml still finds and hands to the converter.
                documentGroupElement.AppendChild(documentTypeListElement);

                // Fuzzy database collection.
                XmlElement fuzzyDatabaseListElement = existingXmlData.Document.CreateElement("fuzzydatabaselist");
                foreach (FuzzyDatabase fuzzyDatabase in FuzzyDatabases)
                {
                    // Like the document types, each fuzzy database writes its fragment into the
                    // shared XmlData, and that fragment is copied here before the next item
                    // overwrites it.
                    fuzzyDatabaseListElement.InnerXml += fuzzyDatabase.ConvertToXml(existingXmlData, options).Xml;
                }
                documentGroupElement.AppendChild(fuzzyDatabaseListElement);

                XmlElement resourceAccessTokensXml = existingXmlData.Document.CreateElement("resourceaccesstokens");
                foreach (ResourceAccess resourceAccessToken in ResourceAccessTokens)
                {
                    // Same shared-buffer pattern as the other lists. The resulting element is
                    // always present in a full export.
                    resourceAccessTokensXml.InnerXml += resourceAccessToken.ConvertToXml(existingXmlData, options).Xml;
                }
                documentGroupElement.AppendChild(resourceAccessTokensXml);

                // Comments.
                XmlElement commentsElement = existingXmlData.Document.CreateElement("comments");
                // Comments are written in every full export, while on read they are optional.
                commentsElement.InnerText = Convert.ToString(Comments, CultureInfo.InvariantCulture);
                documentGroupElement.AppendChild(commentsElement);
            }

            // Set the xml for the given xmldata.
            existingXmlData.Xml = documentGroupElement.OuterXml;
            return existingXmlData;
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
            // Created here because ConvertFromXml sets Category.Id without checking for null.
            this.Category = new CategoryIdentity();
            this.Description = string.Empty;
            this.DocumentTypes = new DocumentTypeCollection();
            // Must come before the Name assignment below, since the Name setter writes into
            // Identity.
            this.Identity = new DocumentGroupIdentity();
            this.IsShared = false;
            this.Name = string.Empty;
            this.FuzzyDatabases = new FuzzyDatabaseCollection();
            // New groups start as Saved until a read or a caller changes the status.
            this.Status = CaptureItemStatus.Saved;
            // Created here because ConvertFromXml sets LastModifiedUser.Id directly.
            this.LastModifiedUser = new ResourceIdentity();
            this.LockedBy = null;
            this.LockedByModule = TransConfModule.None;
            // Left null so that ConvertFromXml creates it on first read.
            this.RootDocumentType = null;
            this.ResourceAccessTokens = new ResourceAccessCollection();
            this.Comments = string.Empty;
            return;
        }

        /// <summary>
        /// Performs additional custom processes before deserializing an object
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read from the stream, so any member missing from the stream
            // keeps its Initialize default instead of being null.
            this.Initialize();
            return;
        }

        #endregion
    }
}
