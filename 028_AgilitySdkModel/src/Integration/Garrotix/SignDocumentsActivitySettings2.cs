/*
 * Holds the settings of a Garrotix sign-documents activity that uses SignDocTemplateSettings2 and
 * GeneratedDocumentTemplateSettings2 for its templates. It maps them onto the same core Garrotix
 * SignDocumentsActivitySettings type that SignDocumentsActivitySettings produces.
 * SignDocumentsActivity creates this class as its settings object. Both templates are created by
 * the constructor and again before deserialization, so the conversions call into them unguarded.
 * The site and the four bindings start null and are converted only when present;
 * ConvertFromCoreModel fills the templates in place and creates new objects for the site and for
 * each non-null binding.
 */
namespace Agility.Sdk.Model.Integration.Garrotix
{
    using System.CodeDom.Compiler;
    using DalsaTix.Core.Model.Interfaces;
    using System.Linq;
    using Agility.Sdk.Model.Interfaces;
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    /// <summary>
    /// Garrotix Sign Documents Activity Settings
    /// </summary>
    [DataContract(Name = "SignDocumentsActivitySettings2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SignDocumentsActivitySettings2 : Agility.Sdk.Model.Activities.ActivitySettings, IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitySettings>
    {
        #region Private and Protected Members
        /// <summary>
        /// Backing fields for the four binding properties; they start null, and each setter stores
        /// into them and then calls OnPropertyChanged.
        /// </summary>
        private Agility.Sdk.Model.Variables.VariableIdentity signedPdf;
        private Agility.Sdk.Model.Variables.VariableIdentity packageId;
        private Agility.Sdk.Model.Variables.VariableIdentity packageState;
        private Agility.Sdk.Model.Common.PropertyValueSource packageName;
        #endregion Private and Protected Members

        #region Constructors and Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SignDocumentsActivitySettings2"/> class.
        /// </summary>
        public SignDocumentsActivitySettings2()
        {
            // SignDocTemplateSettings2's own constructor also creates its recipient and document
            // collections and both email rules. A new settings object therefore has a full
            // template tree to convert.
            GarrotixTemplate = new SignDocTemplateSettings2();
            GeneratedDocumentTemplate = new GeneratedDocumentTemplateSettings2();
        }

        /// <summary>
        /// Gives both templates the same defaults as the constructor, which deserialization skips.
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void InitializeTemplatesOnDeserializing(StreamingContext context)
        {
            // This runs before any member is read, since the serializer skips constructors. A
            // payload template replaces these defaults. SignDocTemplateSettings2 has no such hook,
            // so its members absent from a payload stay null, and its ConvertToCoreModel guards
            // each of them for that reason.
            GarrotixTemplate = new SignDocTemplateSettings2();
            GeneratedDocumentTemplate = new GeneratedDocumentTemplateSettings2();
        }
        #endregion Constructors and Destructor

        #region Public Properties

        /// <summary>
        /// Get and set GarrotixSite.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            Justification = "Needed",
            MessageId = "Garrotix")]
        [DataMember(Name = "GarrotixSite", Order = 1, IsRequired = false)]
        public IntegrationSiteIdentity2 GarrotixSite { get; set; }

        /// <summary>
        /// Get and set TemplateType.
        /// </summary>
        [DataMember(Name = "TemplateType", Order = 2, IsRequired = false)]
        public short TemplateType { get; set; }

        /// <summary>
        /// Get and set GarrotixTemplate.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly",
            Justification = "Needed",
            MessageId = "Garrotix")]
        [DataMember(Name = "GarrotixTemplate", Order = 3, IsRequired = false)]
        public SignDocTemplateSettings2 GarrotixTemplate { get; set; }

        /// <summary>
        /// Get and set GeneratedDocumentTemplate.
        /// </summary>
        [DataMember(Name = "GeneratedDocumentTemplate", Order = 4, IsRequired = false)]
        public GeneratedDocumentTemplateSettings2 GeneratedDocumentTemplate { get; set; }

        /// <summary>
        /// Gets and sets the SignedPdf property.
        /// </summary>
        [DataMember(Name = "SignedPdf", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity SignedPdf
        {
            get
            {
                return this.signedPdf;
            }
            set
            {
                this.signedPdf = value;
                // The value is stored first and then the property's own name is passed on; the
                // string must be kept in step with the property name.
                OnPropertyChanged("SignedPdf");
            }
        }

        /// <summary>
        /// Gets and sets the PackageId property.
        /// </summary>
        [DataMember(Name = "PackageId", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity PackageId
        {
            get
            {
                return this.packageId;
            }
            set
            {
                this.packageId = value;
                OnPropertyChanged("PackageId");
            }
        }

        /// <summary>
        /// Gets and sets the PackageState property.
        /// </summary>
        [DataMember(Name = "PackageState", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableIdentity PackageState
        {
            get
            {
                return this.packageState;
            }
            set
            {
                this.packageState = value;
                OnPropertyChanged("PackageState");
            }
        }

        /// <summary>
        /// Gets and sets the PackageName property.
        /// </summary>
        [DataMember(Name = "PackageName", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Common.PropertyValueSource PackageName
        {
            get
            {
                return this.packageName;
            }
            set
            {
                this.packageName = value;
                OnPropertyChanged("PackageName");
            }
        }
        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Converts this sdk model type to a core model type
        /// </summary>
        /// <returns>core model</returns>
        public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
        {
            // This is the same core type that SignDocumentsActivitySettings creates, so both SDK
            // settings classes convert to one core shape.
            DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivitySettings coreModelObject = new DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivitySettings();
            // With no site set, the core object's GarrotixSite keeps the default its constructor
            // gave it.
            if (null != this.GarrotixSite)
            {
                coreModelObject.GarrotixSite = this.GarrotixSite.ConvertToCoreModel();
            }
            // This is a plain numeric cast: a TemplateType of 3 becomes enum value 3, and numbers
            // with no named member still convert because C# enum casts are unchecked.
            coreModelObject.TemplateType = (DalsaTix.Core.Model.Enumerations.GarrotixDocumentSigningTemplateType)this.TemplateType;
            // Precondition: GarrotixTemplate and GeneratedDocumentTemplate are non-null, since they
            // are used unguarded.
            coreModelObject.GarrotixTemplate = this.GarrotixTemplate.ConvertToCoreModel();
            coreModelObject.GeneratedDocumentTemplate = this.GeneratedDocumentTemplate.ConvertToCoreModel();
            // Each binding is converted only when set, leaving the core member untouched
            // otherwise.
            if (null != this.SignedPdf)
            {
                coreModelObject.SignedPdf = this.SignedPdf.ConvertToCoreModel();
            }
            if (null != this.PackageId)
            {
                coreModelObject.PackageId = this.PackageId.ConvertToCoreModel();
            }
            if (null != this.PackageState)
            {
                coreModelObject.PackageState = this.PackageState.ConvertToCoreModel();
            }
            if (null != this.PackageName)
            {
                coreModelObject.PackageName = this.PackageName.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">Core Model Object</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
        {
            // The argument is checked before any member of this object is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);


            // The argument must be the core Garrotix settings type. For any other type the as-cast
            // yields null, and the GarrotixSite check below throws NullReferenceException after
            // nothing has yet changed.
            DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivitySettings baseCoreNode = (coreModelObject as DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivitySettings);

            // The site is always replaced, so a null core site leaves an empty identity instead of
            // null. The bindings further down instead keep their old value in that case.
            this.GarrotixSite = new IntegrationSiteIdentity2();
            if (null != baseCoreNode.GarrotixSite)
            {
                this.GarrotixSite.ConvertFromCoreModel(baseCoreNode.GarrotixSite);
            }
            // This reverses the cast in ConvertToCoreModel, so an enum value of 3 comes back as
            // TemplateType 3.
            this.TemplateType = (short)baseCoreNode.TemplateType;
            // Precondition: the core GarrotixTemplate and GeneratedDocumentTemplate are non-null.
            // SignDocTemplateSettings2.ConvertFromCoreModel does not check its argument.
            this.GarrotixTemplate.ConvertFromCoreModel(baseCoreNode.GarrotixTemplate);
            // This is also filled in place, into the instance from the constructor,
            // OnDeserializing, the payload, or a caller's assignment.
            this.GeneratedDocumentTemplate.ConvertFromCoreModel(baseCoreNode.GeneratedDocumentTemplate);
            // A null core binding leaves the current SDK value unchanged rather than clearing it.
            // Reusing one object for a second conversion can therefore carry a binding over from
            // the first.
            if (null != baseCoreNode.SignedPdf)
            {
                this.SignedPdf = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.SignedPdf.ConvertFromCoreModel(baseCoreNode.SignedPdf);
            }
            if (null != baseCoreNode.PackageId)
            {
                this.PackageId = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.PackageId.ConvertFromCoreModel(baseCoreNode.PackageId);
            }
            if (null != baseCoreNode.PackageState)
            {
                this.PackageState = new Agility.Sdk.Model.Variables.VariableIdentity();
                this.PackageState.ConvertFromCoreModel(baseCoreNode.PackageState);
            }
            // PackageName uses a PropertyValueSource, not a variable identity, but it is created
            // and filled in the same way as the bindings above.
            if (null != baseCoreNode.PackageName)
            {
                this.PackageName = new Agility.Sdk.Model.Common.PropertyValueSource();
                this.PackageName.ConvertFromCoreModel(baseCoreNode.PackageName);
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
