/*
 * Holds the settings of a Garrotix sign-documents activity: a site, a numeric template type, two
 * template objects, and variable bindings for the signed PDF and for the package id, state and
 * name. It copies them to and from the core ActivitySettings model. Both templates are created in
 * the constructor and again before deserialization, so the conversions can call into them without
 * checks. The site and the four bindings are skipped when null. Each conversion runs the base
 * class first for the shared members and then handles the Garrotix-specific ones on the core
 * Garrotix settings type.
 */
namespace Agility.Sdk.Model.Integration.Garrotix
{
    using System.CodeDom.Compiler;
    using DalsaTix.Core.Model.Interfaces;
    using System.Linq;
    using Agility.Sdk.Model.Interfaces;
    using Agility.Sdk.Model.Nodes;
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    /// <summary>
    /// Garrotix Sign Documents Activity Settings
    /// </summary>
    [DataContract(Name = "SignDocumentsActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SignDocumentsActivitySettings : Agility.Sdk.Model.Activities.ActivitySettings, IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitySettings>
    {
        #region Private and Protected Members
        /// <summary>
        /// Backing fields for the four binding properties, whose setters also call
        /// OnPropertyChanged; they start null and stay so until assigned or converted.
        /// </summary>
        private Agility.Sdk.Model.Variables.VariableIdentity signedPdf;
        private Agility.Sdk.Model.Variables.VariableIdentity packageId;
        private Agility.Sdk.Model.Variables.VariableIdentity packageState;
        private Agility.Sdk.Model.Common.PropertyValueSource packageName;
        #endregion Private and Protected Members

        #region Constructors and Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="SignDocumentsActivitySettings"/> class.
        /// </summary>
        public SignDocumentsActivitySettings()
        {
            // A new instance always has both templates, which ConvertToCoreModel and
            // ConvertFromCoreModel use without null checks.
            GarrotixTemplate = new SignDocTemplateSettings();
            GeneratedDocumentTemplate = new GeneratedDocumentTemplateSettings();
        }

        /// <summary>
        /// Gives both templates the same defaults as the constructor, which deserialization skips.
        /// </summary>
        /// <param name="context">Streaming context</param>
        [OnDeserializing]
        private void InitializeTemplatesOnDeserializing(StreamingContext context)
        {
            // The serializer calls this before reading any member. A template present in the
            // payload replaces this default, and an absent one leaves an empty template rather
            // than null.
            GarrotixTemplate = new SignDocTemplateSettings();
            GeneratedDocumentTemplate = new GeneratedDocumentTemplateSettings();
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
        public SignDocTemplateSettings GarrotixTemplate { get; set; }

        /// <summary>
        /// Get and set GeneratedDocumentTemplate.
        /// </summary>
        [DataMember(Name = "GeneratedDocumentTemplate", Order = 4, IsRequired = false)]
        public GeneratedDocumentTemplateSettings GeneratedDocumentTemplate { get; set; }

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
                // The value is stored first and the property's own name is passed on, so the
                // string must change together with the property if it is renamed.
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
            DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivitySettings coreModelObject = new DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivitySettings();
            // The base class fills the shared ActivitySettings members into the object created
            // above and returns it. The cast assumes it hands back the same Garrotix type.
            coreModelObject = (DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivitySettings)base.ConvertToCoreModel(coreModelObject);
            // With no site set, the core object's GarrotixSite is left at whatever its own
            // constructor gave it.
            if (null != this.GarrotixSite)
            {
                coreModelObject.GarrotixSite = this.GarrotixSite.ConvertToCoreModel();
            }
            // This is a plain numeric cast: a TemplateType of 2 becomes the enum value 2. C# enum
            // casts do no range check, so a number with no named member still converts.
            coreModelObject.TemplateType = (DalsaTix.Core.Model.Enumerations.GarrotixDocumentSigningTemplateType)this.TemplateType;
            // Precondition: GarrotixTemplate and GeneratedDocumentTemplate are non-null.
            coreModelObject.GarrotixTemplate = this.GarrotixTemplate.ConvertToCoreModel();
            coreModelObject.GeneratedDocumentTemplate = this.GeneratedDocumentTemplate.ConvertToCoreModel();
            // Each binding is converted only when set; an unset one leaves the matching core
            // member untouched.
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
            // The argument is checked before the base conversion or any member assignment runs.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The shared ActivitySettings members are copied before the Garrotix cast, so they are
            // already updated if the steps below throw.
            base.ConvertFromCoreModel(coreModelObject);

            // For any core settings type other than the Garrotix one, the as-cast yields null, and
            // the site check below then throws NullReferenceException.
            DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivitySettings baseCoreNode = (coreModelObject as DalsaTix.Core.Model.Integration.Garrotix.SignDocumentsActivitySettings);

            // The site is always replaced by a fresh object, so a null core site leaves an empty
            // identity rather than null. The bindings below instead keep their previous value when
            // the core one is null.
            this.GarrotixSite = new IntegrationSiteIdentity2();
            if (null != baseCoreNode.GarrotixSite)
            {
                this.GarrotixSite.ConvertFromCoreModel(baseCoreNode.GarrotixSite);
            }
            // This reverses the cast in ConvertToCoreModel, so a TemplateType of 2 written out
            // comes back as 2.
            this.TemplateType = (short)baseCoreNode.TemplateType;
            // Both templates are filled in place into the objects already held, which must be
            // non-null. The core templates are passed on here without a null check of their own.
            this.GarrotixTemplate.ConvertFromCoreModel(baseCoreNode.GarrotixTemplate);
            this.GeneratedDocumentTemplate.ConvertFromCoreModel(baseCoreNode.GeneratedDocumentTemplate);
            // A null core binding leaves the current SDK value as it is rather than clearing it.
            // An object converted twice can therefore keep a binding from the first conversion
            // that the second core object lacks.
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
            // PackageName is a PropertyValueSource rather than a variable identity, but it follows
            // the same create-then-fill pattern as the three bindings above.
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
