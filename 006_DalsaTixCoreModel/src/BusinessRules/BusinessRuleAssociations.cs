////begin using
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Forms;
////end using

namespace DalsaTix.Core.Model.BusinessRules
{
    // NOTE: If you rename this class, be sure to rename the default parameter
    // value for BusinessRuleAssociations in the business rule service interface (BusinessRuleService.svc.cs)
    // or cast operations will fail.
    [DataContract]
    public class BusinessRuleAssociations
    {
        #region Constructor
        /// <summary>
        /// Fills every collection with an empty instance, so a new object exposes no null
        /// collections until a caller assigns one.
        /// </summary>
        public BusinessRuleAssociations()
        {
            Initialize();
        }


        #endregion

        #region Properties
        /// <summary>
        /// Each collection property passes straight through to its backing field; the setters
        /// accept null, so code reading these after an assignment or deserialization should not
        /// assume they are non-null.
        /// </summary>
        [DataMember]
        public DocumentGroupIdentityCollection ExtractionGroups
        {
            get { return this.extractionGroups; }
            set { this.extractionGroups = value; }
        }

        [DataMember]
        public FolderTypeIdentityCollection Folders
        {
            get
            {
                return this.folders;
            }
            set
            {
                this.folders = value;
            }
        }
        [DataMember]
        public FormatterIdentityCollection Formatters
        {
            get
            {
                return this.formatters;
            }
            set
            {
                this.formatters = value;
            }
        }
        [DataMember]
        public FormIdentityCollection Forms
        {
            get
            {
                return this.forms;
            }
            set
            {
                this.forms = value;
            }
        }

        [DataMember]
        public FormTemplateIdentityCollection FormTemplates
        {
            get
            {
                return this.formTemplates;
            }
            set
            {
                this.formTemplates = value;
            }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Assigns through the properties rather than the fields; both the constructor and the
        /// deserialization hook use it, so a collection added here is covered on both paths.
        /// </summary>
        private void Initialize()
        {
            this.ExtractionGroups = new DocumentGroupIdentityCollection();
            this.Folders = new FolderTypeIdentityCollection();
            this.Forms = new FormIdentityCollection();
            this.Formatters = new FormatterIdentityCollection();
            this.FormTemplates = new FormTemplateIdentityCollection();
        }

        #endregion
        #region Event Handlers
        /// <summary>
        /// The data contract serializer creates the object without running the constructor, so this
        /// hook runs Initialize before members are read; a collection missing from the incoming
        /// data stays empty rather than null, and members that are present replace the empty ones
        /// through the setters.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
        #region Private Variables
        /// <summary>
        /// Backing fields carry no DataMember attribute, so only the public properties define the
        /// serialized shape.
        /// </summary>
        private DocumentGroupIdentityCollection extractionGroups;
        private FolderTypeIdentityCollection folders;
        private FormIdentityCollection forms;
        private FormatterIdentityCollection formatters;
        private FormTemplateIdentityCollection formTemplates;
        #endregion
    }
}
