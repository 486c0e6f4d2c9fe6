namespace Agility.Sdk.Model.Integration.Garrotix
{
    using System.CodeDom.Compiler;
    using DalsaTix.Core.Model.Interfaces;
    using Agility.Common.Validation;
    using System.Data;
    using Agility.Sdk.Model.Interfaces;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Garrotix Document Signing Template Settings
    /// </summary>
    [SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            Justification = "Needed",
            MessageId = "Garrotix")]
    [DataContract(Name = "SignDocTemplateSettings2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SignDocTemplateSettings2 : IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Integration.Garrotix.SignDocTemplateSettings>
    {
        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SignDocTemplateSettings2"/> class.
        /// </summary>
        public SignDocTemplateSettings2()
        {
             // Collections and rules start non-null so the conversion code can call into them
             // without a null check. DataContractSerializer does not run this constructor, so
             // after deserialization a member missing from the payload stays null.
             Recipients = new DocumentRecipientCollection();
             Documents = new SigningDocumentCollection();
             // EmailBody and EmailSubject start non-null as well.
             EmailBody = new Rules.Rule();
             EmailSubject = new Rules.Rule();
        }
        #endregion Constructors and Destructor

        #region Public Properties
        /// <summary>
        /// Gets and sets the Template Identity.
        /// </summary>
        [DataMember(Name = "Template", Order = 1, IsRequired = false)]
        public SignDocTemplateIdentity Template { get; set; }

        /// <summary>
        /// Gets and sets the Recipients.
        /// </summary>
        [DataMember(Name = "Recipients", Order = 2, IsRequired = false)]
        public DocumentRecipientCollection Recipients { get; set; }

        /// <summary>
        /// Gets and sets the Documents.
        /// </summary>
        [DataMember(Name = "Documents", Order = 3, IsRequired = false)]
        public SigningDocumentCollection Documents { get; set; }

        /// <summary>
        /// Gets and sets the EmailSubject property.
        /// </summary>
        [DataMember(Name = "EmailSubject", Order = 4, IsRequired = false)]
        public Rules.Rule EmailSubject { get; set; }

        /// <summary>
        /// Gets and sets the EmailBody property.
        /// </summary>
        [DataMember(Name = "EmailBody", Order = 5, IsRequired = false)]
        public Rules.Rule EmailBody { get; set; }
   
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Converts this SDK model type to a Core Model type.
        /// </summary>
        /// <returns>Core Model</returns>
        public DalsaTix.Core.Model.Integration.Garrotix.SignDocTemplateSettings ConvertToCoreModel()
        {
            // A fresh core object receives every value. Members that are null here keep whatever
            // defaults the core type gives them.
            DalsaTix.Core.Model.Integration.Garrotix.SignDocTemplateSettings coreModelObject = new DalsaTix.Core.Model.Integration.Garrotix.SignDocTemplateSettings();
            if (null != this.Template)
            {
                coreModelObject.Template = this.Template.ConvertToCoreModel();
            }
            // The null checks on the collections cover instances whose members were cleared or
            // never set by deserialization.
            if (null != this.Recipients)
            {
                // Items are written into the collection that the new core object already owns, so
                // that collection is used rather than replaced.
                this.Recipients.ConvertCollectionToCoreModel(coreModelObject.Recipients);
            }
            if (null != this.Documents)
            {
                this.Documents.ConvertCollectionToCoreModel(coreModelObject.Documents);
            }
            // EmailSubject and EmailBody are guarded like the members above.
            if (null != this.EmailSubject)
            {
                coreModelObject.EmailSubjectRule = this.EmailSubject.ConvertToCoreModel();
            }
            if (null != this.EmailBody)
            {
                coreModelObject.EmailBodyRule = this.EmailBody.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Converts a Core Model type to an SDK type.
        /// </summary>
        /// <param name="coreModelObject">Core Model</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Needed", MessageId = "0")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.Garrotix.SignDocTemplateSettings coreModelObject)
        {
            // A null core member leaves the current SDK value in place rather than clearing it.
            // Converting into an instance that already holds data therefore keeps the old
            // Template, collections or rules for any member the core side lacks.
            if (null != coreModelObject.Template)
            {
                this.Template = new SignDocTemplateIdentity();
                this.Template.ConvertFromCoreModel(coreModelObject.Template);
            }
            if (null != coreModelObject.Recipients)
            {
                // A new collection is created before filling, so items from the current collection
                // are dropped, not merged.
                this.Recipients = new DocumentRecipientCollection();
                this.Recipients.ConvertFromCoreModel(coreModelObject.Recipients);
            }
            if (null != coreModelObject.Documents)
            {
                this.Documents = new SigningDocumentCollection();
                this.Documents.ConvertFromCoreModel(coreModelObject.Documents);
            }
            // The body is converted before the subject. Neither depends on the other, so this
            // order carries no meaning.
            if (null != coreModelObject.EmailBodyRule)
            {
                this.EmailBody = new Rules.Rule();
                this.EmailBody.ConvertFromCoreModel(coreModelObject.EmailBodyRule);
            }
            if (null != coreModelObject.EmailSubjectRule)
            {
                this.EmailSubject = new Rules.Rule();
                this.EmailSubject.ConvertFromCoreModel(coreModelObject.EmailSubjectRule);
            }

        }

        #endregion Public Methods

        #region Protected Methods
        /// <summary>
        /// Handles when a property has changed on this class
        /// </summary>
        /// <param name="propertyName">Name of the property that changed</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "propertyName", Justification = "temp")]
        protected void OnPropertyChanged(string propertyName)
        {

        }
        #endregion Protected Methods
    }
}
