using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Model = Agility.Sdk.Model.Forms.BuildForms;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.Forms.BuildForms
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// To store Build data.
    /// </summary>
    [XmlInclude(typeof(BuildFolderFormData))]
    [XmlInclude(typeof(BuildScanCNJFormData))]
    [XmlInclude(typeof(BuildLogOnFormData))]
    [XmlInclude(typeof(BuildDocumentTypeFormData))]
    [XmlInclude(typeof(BuildCNJFormData))]
    [XmlInclude(typeof(BuildEntityFormData))]
    [XmlInclude(typeof(BuildTakeActivityFormData))]
    [XmlInclude(typeof(BuildValidationFormData))]
    [XmlInclude(typeof(BuildVerificationFormData))]
    [XmlInclude(typeof(BuildDocReviewFormData))]
    [XmlInclude(typeof(BuildScanActivityFormData))]
    [XmlInclude(typeof(BuildWorkQueueFormData))]
    [XmlInclude(typeof(BuildMultiviewFormData))]
    [XmlInclude(typeof(BuildStandardFormData))]
    [KnownType(typeof(BuildFolderFormData))]
    [KnownType(typeof(BuildScanCNJFormData))]
    [KnownType(typeof(BuildLogOnFormData))]
    [KnownType(typeof(BuildDocumentTypeFormData))]
    [KnownType(typeof(BuildCNJFormData))]
    [KnownType(typeof(BuildEntityFormData))]
    [KnownType(typeof(BuildTakeActivityFormData))]
    [KnownType(typeof(BuildValidationFormData))]
    [KnownType(typeof(BuildVerificationFormData))]
    [KnownType(typeof(BuildDocReviewFormData))]
    [KnownType(typeof(BuildScanActivityFormData))]
    [KnownType(typeof(BuildWorkQueueFormData))]
    [KnownType(typeof(BuildMultiviewFormData))]
    [KnownType(typeof(BuildStandardFormData))]
    [DataContract(Name = "BuildFormData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BuildFormData : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.BuildForms.BuildFormData>
    {
        /// <summary>
        /// Standard Event Handler for PropertyChanged data.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        #region Constructors
        /// <summary>
        /// Instantiates a new instance of the class.
        /// </summary>
        public BuildFormData()
        {
            // Both identities start non-null, so ConvertFromCoreModel can refresh them in place.
            // DataContractSerializer bypasses constructors and field initializers. On a
            // deserialized instance they are null unless the message carries them, and
            // PropertyChanged is null as well.
            this.FormIdentity = new FormIdentity();
            CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
           
        }
        #endregion
        #region Implementation of IExtensibleDataObject
        /// <summary>
        /// Gets and sets the ExtensionDataObject used in the extensible data contract. 
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get
            {
                // Holds members that this contract does not declare, so a round trip through
                // DataContractSerializer does not drop data from a newer peer.
                return extensionDataObjectvalue;
            }
            set
            {
                extensionDataObjectvalue = value;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or Sets a boolean value, if a value is true the app will directly Release else Build
        /// </summary>
        [DataMember(Name = "BuildAndRelease", Order = 1, IsRequired = false)]
        public bool BuildAndRelease
        {
            // Each DataMember Name and Order is part of the wire contract. Renaming or reordering
            // them breaks peers built against the current contract. A derived type's members,
            // numbered again from 1, are written after these.
            get
            {
                return this.buildAndRelease;
            }

            set
            {
                this.buildAndRelease = value;
                this.OnPropertyChanged("BuildAndRelease");
            }
        }
        /// <summary>
        /// Gets or Sets a boolean value, if a value is true associated file path will update, else not
        /// </summary>
        [DataMember(Name = "UpdatedAssociatedFilePath", Order = 2, IsRequired = false)]
        public bool UpdatedAssociatedFilePath
        {
            get
            {
                return this.updatedAssociatedFilePath;
            }

            set
            {
                this.updatedAssociatedFilePath = value;
                this.OnPropertyChanged("UpdatedAssociatedFilePath");
            }
        }
        /// <summary>
        /// Gets or Sets a boolean value, if a value is true an additional button or Complete and Next button will be added, else not
        /// </summary>
        [DataMember(Name = "AddCompleteAndNextButton", Order = 3, IsRequired = false)]
        public bool AddCompleteAndNextButton
        {
            get
            {
                return this.addCompleteAndNextButton;
            }

            set
            {
                this.addCompleteAndNextButton = value;
                this.OnPropertyChanged("AddCompleteAndNextButton");
            }
        }
        /// <summary>
        /// Gets or Sets a boolean value, if a value is true associated file path for process will update, else not
        /// </summary>
        [DataMember(Name = "UpdatedAssociatedFilePathForProcess", Order = 4, IsRequired = false)]
        public bool UpdatedAssociatedFilePathForProcess
        {
            get
            {
                return this.updateAssociatedFilePathForProcess;
            }

            set
            {
                this.updateAssociatedFilePathForProcess = value;
                this.OnPropertyChanged("UpdatedAssociatedFilePathForProcess");
            }
        }

        /// <summary>
        /// Gets or Sets a boolean value, if a value is true MFP form is created else not
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP",Justification="This is Required")]
        [DataMember(Name = "IncludeMFPForm", Order = 5, IsRequired = false)]
        public bool IncludeMFPForm
        {
            get
            {
                return this.includeMFPForm;
            }

            set
            {
                this.includeMFPForm = value;
                this.OnPropertyChanged("IncludeMFPForm");
            }
        }

        /// <summary>
        /// Gets or Sets a boolean value, if a value is true desktop form type is created else not
        /// </summary>
        [DataMember(Name = "IncludeDesktopForm", Order = 6, IsRequired = false)]
        public bool IncludeDesktopForm
        {
            get
            {
                return this.includeDesktopForm;
            }

            set
            {
                this.includeDesktopForm = value;
                this.OnPropertyChanged("IncludeDesktopForm");
            }
        }
            /// <summary>
        /// Gets or Sets a FormIdentity 
        /// </summary>
        [DataMember(Name = "FormIdentity", Order = 7, IsRequired = false)]
        public FormIdentity FormIdentity
        {
            get
            {
                return this.formIdentity;
            }

            set
            {
                this.formIdentity = value;
                this.OnPropertyChanged("FormIdentity");
            }
        }
        /// <summary>
        /// Gets or Sets a CategoryIdentity 
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity
        {
            get
            {
                return this.categoryIdentity;
            }

            set
            {
                this.categoryIdentity = value;
                this.OnPropertyChanged("CategoryIdentity");
            }
        }

        /// <summary>
        /// Gets or Sets a boolean value, if a value is true then ignore Source Control Item Check Out Warning
        /// </summary>
        [DataMember(Name = "IgnoreSourceControlItemCheckOutWarning", Order = 9, IsRequired = false)]
        public bool IgnoreSourceControlItemCheckOutWarning
        {
            get
            {
                return this.ignoreSourceControlItemCheckOutWarning;
            }

            set
            {
                this.ignoreSourceControlItemCheckOutWarning = value;
                this.OnPropertyChanged("IgnoreSourceControlItemCheckOutWarning");
            }
        }

        /// <summary>
        /// Gets or Sets a boolean value, if a value is true, building a quick app
        /// </summary>
        [DataMember(Name = "IsQuickApp", Order = 10, IsRequired = false)]
        public bool IsQuickApp
        {
            // IsQuickApp and AddRequestAutomationRuleButton are auto-properties and raise no
            // PropertyChanged.
            get;
            set;
        }
        /// <summary>
        /// Gets or Sets a boolean value, if a value is true then a request automation rule button is created, else not.
        /// </summary>
        [DataMember(Name = "AddRequestAutomationRuleButton", Order = 11, IsRequired = false)]
        public bool AddRequestAutomationRuleButton
        {
            get;
            set;
        }
        #endregion

        #region Private Variables
        private ExtensionDataObject extensionDataObjectvalue;
        private bool buildAndRelease;
        private bool updatedAssociatedFilePath;
        private bool addCompleteAndNextButton;
        private bool updateAssociatedFilePathForProcess;
        private bool includeMFPForm;
        private bool includeDesktopForm;
        private FormIdentity formIdentity;
        private Agility.Sdk.Model.Categories.CategoryIdentity categoryIdentity;
        private bool ignoreSourceControlItemCheckOutWarning;
        #endregion

        #region Public Methods

        /// <summary>
        /// Convert to core model object.
        /// </summary>
        /// <returns>core model build form data</returns>
        public virtual DalsaTix.Core.Model.Forms.BuildForms.BuildFormData ConvertToCoreModel()
        {
            // Builds a plain core base object. Derived types override this and use the in-place
            // overload below, so the two copy lists have to be kept in step.
            DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreModel = new DalsaTix.Core.Model.Forms.BuildForms.BuildFormData();

            coreModel.BuildAndRelease = this.BuildAndRelease;
            // The SDK name UpdatedAssociatedFilePath maps to the core name
            // UpdateAssociatedFilePath. The ForProcess pair follows the same pattern.
            coreModel.UpdateAssociatedFilePath = this.UpdatedAssociatedFilePath;
            coreModel.AddCompleteAndNextButton = this.AddCompleteAndNextButton;
            coreModel.AddRequestAutomationRuleButton = this.AddRequestAutomationRuleButton;
            coreModel.UpdateAssociatedFilePathForProcess = this.UpdatedAssociatedFilePathForProcess;
            coreModel.IncludeMFPForm = this.IncludeMFPForm;
            coreModel.IncludeDesktopForm = this.IncludeDesktopForm;

            // A null identity is left out, and the core object keeps whatever its constructor set.
            if (this.FormIdentity != null)
            {
                coreModel.FormIdentity = this.FormIdentity.ConvertToCoreModel();
            }
           
            if (this.CategoryIdentity != null)
            {
                coreModel.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }

            coreModel.IgnoreSourceControlItemCheckOutWarning = this.IgnoreSourceControlItemCheckOutWarning;
            coreModel.IsQuickApp = this.IsQuickApp;

            return coreModel;
        }
        /// <summary>
        /// Gets the build form data.
        /// </summary>
        /// <returns>common core form data</returns>
        public DalsaTix.Core.Model.Forms.BuildForms.BuildFormData ConvertToCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreFormData)
        {
            // Fills an existing core object in place and returns the same reference. Derived types
            // pass their own core subtype here, so the result can be cast back to that subtype.
            ArgumentValidator.ValidateForNotNull("coreFormData", coreFormData);

            coreFormData.BuildAndRelease = this.BuildAndRelease;
            coreFormData.UpdateAssociatedFilePath = this.UpdatedAssociatedFilePath;
            coreFormData.AddCompleteAndNextButton = this.AddCompleteAndNextButton;
            coreFormData.AddRequestAutomationRuleButton = this.AddRequestAutomationRuleButton;
            coreFormData.UpdateAssociatedFilePathForProcess = this.UpdatedAssociatedFilePathForProcess;
            coreFormData.IncludeMFPForm = this.IncludeMFPForm;
            coreFormData.IncludeDesktopForm = this.IncludeDesktopForm;

            if (this.FormIdentity != null)
            {
                coreFormData.FormIdentity = this.FormIdentity.ConvertToCoreModel();
            }

            if (this.CategoryIdentity != null)
            {
                coreFormData.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }

            coreFormData.IgnoreSourceControlItemCheckOutWarning = this.IgnoreSourceControlItemCheckOutWarning;
            coreFormData.IsQuickApp = this.IsQuickApp;

            return coreFormData;
        }
        /// <summary>
        /// To convert from core model
        /// </summary>
        /// <param name="coreModelObject">coreModelObject</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.BuildForms.BuildFormData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.BuildAndRelease = coreModelObject.BuildAndRelease;
            this.UpdatedAssociatedFilePath = coreModelObject.UpdateAssociatedFilePath;
            this.AddCompleteAndNextButton = coreModelObject.AddCompleteAndNextButton;
            this.UpdatedAssociatedFilePathForProcess = coreModelObject.UpdateAssociatedFilePathForProcess;
            this.IncludeMFPForm = coreModelObject.IncludeMFPForm;
            this.IncludeDesktopForm = coreModelObject.IncludeDesktopForm;

            // The identities are refreshed in place, and created first when missing. A null core identity leaves the
            // current values untouched.
            if (coreModelObject.FormIdentity != null)
            {
                if (this.FormIdentity == null) { this.FormIdentity = new FormIdentity(); }
                this.FormIdentity.ConvertFromCoreModel(coreModelObject.FormIdentity);
            }
            if (coreModelObject.CategoryIdentity != null)
            {
                if (this.CategoryIdentity == null) { this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity(); }
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }

            this.IgnoreSourceControlItemCheckOutWarning = coreModelObject.IgnoreSourceControlItemCheckOutWarning;
            this.IsQuickApp = coreModelObject.IsQuickApp;
            // AddRequestAutomationRuleButton is copied last here, but in the other direction it is
            // copied alongside AddCompleteAndNextButton. The order does not matter because the
            // fields are independent.
            this.AddRequestAutomationRuleButton = coreModelObject.AddRequestAutomationRuleButton;
        }
        /// <summary>
        /// To call PropertyChangedEventHandle
        /// </summary>
        /// <param name="propertyName">property name</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so it cannot turn null between the check and the
            // call if the last subscriber is removed in between. The check matters because
            // deserialized instances skip the empty-delegate initializer.
            var changeHandler = this.PropertyChanged;
            if (changeHandler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                // Subscribers run on the thread that sets the property.
                changeHandler(this, e);
            }
        }
        #endregion
    }//End Class
}//End Namespace
