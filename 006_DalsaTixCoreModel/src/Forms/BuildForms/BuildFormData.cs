using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;


namespace DalsaTix.Core.Model.Forms.BuildForms
{
    /// <summary>
    /// Build Form Options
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
    //Require known type when form is inside Array or collection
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
    [DataContract()]
    public class BuildFormData
    {
        /// <summary>
        /// Constructor to initialise Build form options for reference type
        /// </summary>
        public BuildFormData()
        {
            // XmlSerializer runs this constructor but DataContractSerializer does not, hence the
            // OnDeserializing hook below. Each subtype must appear in both the XmlInclude and
            // KnownType lists. A subtype missing from one list cannot be written or read through a
            // BuildFormData-typed member, such as BuildFormInfo.BuildFormData, by that serializer.
            Initialize();
        }

        /// <summary>
        /// Specify if the forms to be build and released
        /// </summary>
        [DataMember()]
        public bool BuildAndRelease { get; set; }
        /// <summary>
        /// Specify whether to Update Associted File Path
        /// </summary>
        [DataMember()]
        public bool UpdateAssociatedFilePath { get; set; }
        /// <summary>
        /// Specify whether to Add Assign and Complete Button - Optional
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool AddCompleteAndNextButton { get; set; }
        /// <summary>
        /// Specify whether to Update Associted File Path for process
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool UpdateAssociatedFilePathForProcess { get; set; }
        /// <summary>
        /// Specify whether include MFP Form
        /// When this flag is true, MFP version of the form will be build
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "This is Required")]
        [DataMember(IsRequired = false)]
        public bool IncludeMFPForm { get; set; }
        /// <summary>
        /// Specify whether include Desktop Form
        /// When this flag is true, Desktop version of the form will be build
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IncludeDesktopForm { get; set; }

        /// <summary>
        /// Form to be build
        /// </summary>
        [DataMember()]
        public FormIdentity FormIdentity { get; set; }
        /// <summary>
        /// Category for the Form
        /// </summary>
        [DataMember()]
        public CategoryIdentity CategoryIdentity { get; set; }
        /// <summary>
        /// Specify whether to ignore any check-out warning while saving source control items
        /// </summary>
        [DataMember()]
        public bool IgnoreSourceControlItemCheckOutWarning { get; set; }
        /// <summary>
        /// Collection of Resource Access Tokens to marked on new set of forms built 
        /// </summary>
        [DataMember()]
        public ResourceAccessCollection NewResourceAccessTokens { get; set; }
        /// <summary>
        /// Collection of old resource access
        /// </summary>
        [DataMember()]
        public ResourceAccessCollection OldResourceAccessTokens { get; set; }

        /// <summary>
        /// Specifies if the form used by a quickapp.
        /// When this flag is true, some extras fields (capture fields, submit to application server flag) will be added to the build form
        /// </summary>
        [DataMember()]
        public bool IsQuickApp { get; set; }

        /// <summary>
        /// Specify whether to Add Request Automation Rule - Optional, used in conjunction with support automation
        /// </summary>
        [DataMember()]
        public bool AddRequestAutomationRuleButton { get; set; }

        /// <summary>
        /// Initialize the data type of various fields
        /// </summary>
        void Initialize()
        {
            // FormIdentity and CategoryIdentity start as empty instances and stay non-null unless
            // a payload replaces them. NewResourceAccessTokens and OldResourceAccessTokens get no
            // default and are null when not supplied.
            this.FormIdentity = new FormIdentity();
            CategoryIdentity = new CategoryIdentity();
        }

        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // This restores the two identity defaults on deserialized objects. Boolean members
            // marked IsRequired = false may be missing from a payload without failing
            // deserialization, and they then read as false.
            Initialize();
        }
    }
}
