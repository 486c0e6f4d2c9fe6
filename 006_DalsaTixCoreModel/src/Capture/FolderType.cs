namespace DalsaTix.Core.Model.Capture
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;

    /// <summary>
    /// Represents the capture folder type.
    /// </summary>
    [DataContract]
    [DebuggerDisplay("Name = {Identity.Name}, Version = {Identity.Version}, Id = {Identity.Id}, Status = {Status}, Shared = {IsShared}")]
    public class FolderType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FolderType"/> class.
        /// </summary>
        public FolderType()
        {
            // Creates Identity before anything else, which the Name property depends on.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets identity of capture folder type.
        /// </summary>
        [DataMember]
        public FolderTypeIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets name of capture folder type.
        /// </summary>
        [DataMember]
        public string Name
        {
            get
            {
                // Name is stored only in Identity. Replacing Identity also replaces Name, and a
                // null Identity makes both accessors throw.
                return this.Identity.Name;
            }

            set
            {
                // Data members deserialize in alphabetical order, so Identity is read before Name,
                // and this setter then writes the serialized Name into that Identity.
                this.Identity.Name = value;
            }
        }

        /// <summary>
        /// Gets or sets description of capture folder type.
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets status of capture folder type.
        /// </summary>
        [DataMember]
        public CaptureItemStatus Status { get; set; }

        /// <summary>
        /// Gets or sets last modified date for capture folder type.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets last modified use for capture folder type.
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets the user locked capture folder type.
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets capture folder type locking module.
        /// </summary>
        [DataMember]
        public TransConfModule LockedByModule { get; set; }

        /// <summary>
        /// Gets or sets collection of field groups in capture folder type.
        /// </summary>
        [DataMember]
        public FieldGroupCollection FieldGroups { get; set; }

        /// <summary>
        /// Gets or sets collection of global validator used for review validation.
        /// </summary>
        [DataMember]
        public FieldValidatorCollection FieldValidators { get; set; }

        /// <summary>
        /// Gets or sets collection of folder ValidatorS used for review validation.
        /// </summary>
        [DataMember]
        public FolderValidatorCollection FolderValidatorCollection { get; set; }

        /// <summary>
        /// Gets or sets parent folder type for current capture folder type.
        /// </summary>
        [DataMember]
        public FolderTypeIdentity ParentFolderType { get; set; }

        /// <summary>
        /// Gets or sets collection of child folder types (sub-folder types).
        /// </summary>
        [DataMember]
        public FolderTypeCollection ChildFolderTypes { get; set; }

        /// <summary>
        /// Gets or sets capture folder type category.
        /// </summary>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets name template for capture folder type created from the cast.
        /// </summary>
        [DataMember]
        public string NameTemplate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to should process sub-folders.
        /// </summary>
        [DataMember]
        public bool ProcessSubfoldersForValidation { get; set; }

        /// <summary>
        /// Gets or sets capture forms.
        /// </summary>
        [DataMember]
        public CaptureForms Forms { get; set; }

        /// <summary>
        /// Gets or sets resource access for this folder type. 
        /// </summary>
        [DataMember]
        public ResourceAccessCollection ResourceAccessTokens { get; set; }

        /// <summary>
        /// Gets or sets resource permission type on folder type.
        /// </summary>
        [DataMember]
        public PermissionType ResourcePermissionType { get; set; }

        /// <summary>
        /// Gets or sets comments to supplement the folder type.
        /// </summary>
        [DataMember]
        public string Comments { get; set; }

        /// <summary>
        /// Returns XmlDataDocument that represents the current object.
        /// </summary>
        /// <param name="existingXmlData">Existing Xml data.</param>
        /// <param name="options">Parameters.</param>
        /// <returns>XmlDataDocument.</returns>
        public XmlData ConvertToXml(XmlData existingXmlData, object options)
        {
            // options is checked here but only used by the resource access tokens below.
            ArgumentValidator.ValidateForNotNull("XmlData", existingXmlData);
            ArgumentValidator.ValidateForNotNull("options", options);

            System.Xml.XmlElement folderTypeElement = existingXmlData.Document.CreateElement("foldertype");
            System.Xml.XmlElement folderTypeIdElement = existingXmlData.Document.CreateElement("foldertypeid");
            folderTypeIdElement.InnerText = Convert.ToString(this.Identity.Id, CultureInfo.InvariantCulture);
            folderTypeElement.AppendChild(folderTypeIdElement);

            System.Xml.XmlElement versionElement = existingXmlData.Document.CreateElement("version");
            versionElement.InnerText = Convert.ToString(this.Identity.Version, CultureInfo.InvariantCulture);
            folderTypeElement.AppendChild(versionElement);

            System.Xml.XmlElement nameElement = existingXmlData.Document.CreateElement("name");
            nameElement.InnerText = Convert.ToString(this.Name, CultureInfo.InvariantCulture);
            folderTypeElement.AppendChild(nameElement);

            System.Xml.XmlElement statusElement = existingXmlData.Document.CreateElement("status");
            // Writes the numeric value of the status, so renumbering CaptureItemStatus changes
            // stored records.
            statusElement.InnerText = Convert.ToString((int)this.Status, CultureInfo.InvariantCulture);
            folderTypeElement.AppendChild(statusElement);

            System.Xml.XmlElement dataXmlElement = existingXmlData.Document.CreateElement("dataxml");
            // InnerText escapes the markup, so the whole serialized object is stored as text
            // inside dataxml, not as child elements.
            dataXmlElement.InnerText = XmlConverter.ConvertToXml(this);
            folderTypeElement.AppendChild(dataXmlElement);

            System.Xml.XmlElement categoryIdElement = existingXmlData.Document.CreateElement("categoryid");
            // Category must be non-null. Initialize sets it, but a caller that replaces it with
            // null makes this line throw.
            categoryIdElement.InnerText = Convert.ToString(this.Category.Id, CultureInfo.InvariantCulture);
            folderTypeElement.AppendChild(categoryIdElement);

            System.Xml.XmlElement lastModifiedDateElement = existingXmlData.Document.CreateElement("lastmodifieddate");
            lastModifiedDateElement.InnerText = VariableConverter.ConvertToUniversalTime(this.LastModifiedDate, VariableDateFormat.UniversalDateFormatWithoutMilliseconds).ToString();
            folderTypeElement.AppendChild(lastModifiedDateElement);

            System.Xml.XmlElement lastModifiedUserElement = existingXmlData.Document.CreateElement("lastmodifieduser");
            // LastModifiedUser is null after Initialize, so it must be set before converting or
            // this line throws.
            lastModifiedUserElement.InnerText = Convert.ToString(this.LastModifiedUser.Id, CultureInfo.InvariantCulture);
            folderTypeElement.AppendChild(lastModifiedUserElement);

            System.Xml.XmlElement resourceAccessTokensElement = existingXmlData.Document.CreateElement("resourceaccesstokens");
            // Each token's XML is appended as a string, and the accumulated content is parsed
            // again on each pass, so every token must yield well-formed XML. An empty collection
            // leaves an empty resourceaccesstokens element.
            foreach (ResourceAccess resourceAccessToken in this.ResourceAccessTokens)
            {
                resourceAccessTokensElement.InnerXml += resourceAccessToken.ConvertToXml(existingXmlData, options).Xml;
            }

            folderTypeElement.AppendChild(resourceAccessTokensElement);

            // Replaces whatever XML the passed instance held and returns that same instance,
            // unlike DocumentTypeIdentity, which returns a new one.
            existingXmlData.Xml = folderTypeElement.OuterXml;
            return existingXmlData;
        }

        /// <summary>
        /// Validate review and approve against global validation folder validators
        /// </summary>
        /// <param name="folderValidationSummary">Contains metadata needed for review validation.</param>
        /// <param name="currentFields">All fields (form, batch and default) retrieved from TaldeRo</param>
        /// <param name="includeSubfolders">Condition for including subfolders</param>
        /// <returns>Validation result.</returns>
        public ReviewValidationResult Validate(FolderValidationSummary folderValidationSummary, RuntimeFieldCollection currentFields, bool includeSubfolders)
        {
            ReviewValidationResult result = new ReviewValidationResult();
            // With no folder validators the review counts as valid.
            result.ReviewValid = true;
            // Validators run in collection order.
            foreach (FolderValidator folderValidator in this.FolderValidatorCollection)
            {
                // run business rule folder validation
                if (folderValidator.FolderValidatorType == FolderValidatorType.BusinessRule)
                {
                    // Business rule validators see only the runtime fields. Standard validators
                    // see the summary and the subfolder flag instead.
                    result = folderValidator.Validate(currentFields);
                }
                else
                {
                    // run Standard Folder validation
                    result = folderValidator.Validate(folderValidationSummary, includeSubfolders);
                }

                // Stops at the first failure, so later validators are not run. The result returned
                // comes from the first failing validator or, if none fail, from the last one.
                // Results of earlier passing validators are dropped.
                if (!result.ReviewValid)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Initializes secific instance variables.
        /// </summary>
        private void Initialize()
        {
            // LastModifiedUser, LockedBy and ParentFolderType start null. Forms, NameTemplate,
            // Comments and ResourcePermissionType are not set here.
            this.Category = new CategoryIdentity();
            this.Description = string.Empty;
            this.FieldGroups = new FieldGroupCollection();
            this.Identity = new FolderTypeIdentity();
            this.LastModifiedUser = null;
            this.LockedBy = null;
            this.LockedByModule = TransConfModule.None;
            // Must follow the Identity assignment, because this setter writes into Identity.
            this.Name = string.Empty;
            this.ParentFolderType = null;
            this.ChildFolderTypes = new FolderTypeCollection();
            this.FieldValidators = new FieldValidatorCollection();
            this.FolderValidatorCollection = new FolderValidatorCollection();
            this.ResourceAccessTokens = new ResourceAccessCollection();
        }

        /// <summary>
        /// Called on object deserialization.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Members absent from the payload keep these defaults, which gives non-null
            // collections, Category and Identity.
            this.Initialize();
        }
    }
}
