/*
 * DocumentProcessRule is a serializable SDK object that describes how a document is processed: its
 * name, document type, description, restricted flag, date-required variable and milestone, rule
 * data, upload and due processes, and the interval for the due process. Every property setter
 * stores the value and then raises PropertyChanged. ConvertToCoreModel and ConvertFromCoreModel
 * copy the data to and from the core DocumentProcessRule. Nested objects convert themselves
 * through their own conversion methods, and any that are null are skipped.
 */
namespace Agility.Sdk.Model.DocumentContainer
{
	using System.Runtime.Serialization;
	using System.ComponentModel;
	using Interfaces.CoreModelConversion;
	using Targets;
	using Processes;
    using Variables;
	using Milestones;
    using Capture;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// A class representing a DocumentProcessRule.
    /// </summary>
    [DataContract(Name = "DocumentProcessRule", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentProcessRule : IExtensibleDataObject, INotifyPropertyChanged,
        ICoreModelConvertible<DalsaTix.Core.Model.DocumentContainer.DocumentProcessRule>
	{
        /// <summary>
        /// Backing fields for the notifying properties below; code should set them through the
        /// properties so that PropertyChanged is raised.
        /// </summary>
        private string name;
        private DocumentTypeIdentity documentType;
        private string description;
        private VariableIdentity dateRequiredVariable;
        private MilestoneIdentity dateRequiredMilestone;
        private DocumentProcessRuleData ruleData;
        private ProcessIdentity documentUploadProcess;
        private bool restrictedDocument;
        private ProcessIdentity documentDueProcess;
        private Duration documentDueProcessInterval;

        #region Constructor


        public DocumentProcessRule()
        {
            // RuleData starts as an empty DocumentProcessRuleData rather than null, so a new rule
            // converts with non-null rule data; no handler can be subscribed yet, so the change
            // event reaches nobody here.
            this.RuleData = new DocumentProcessRuleData();
        }

        #endregion
        
        /// <summary>
        /// A named event used to notify consumers that a data property value
        /// has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The DocumentProcessRuleName of type string.
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return this.name; }
            // The event is raised on every assignment, even when the new value equals the old one.
            set 
            { 
                this.name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The DocumentType of the DocumentProcessRule. Type of DocumentTypeIdentity.
        /// </summary>
        [DataMember]
        public DocumentTypeIdentity DocumentType
        {
            get { return this.documentType; }
            set 
            { 
                this.documentType = value;
                OnPropertyChanged("DocumentType");
            }
        }

        /// <summary>
        /// The description of the DocumentProcessRule.
        /// </summary>
        [DataMember]
        public string Description
        {
            get { return this.description; }
            set 
            { 
                this.description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Restricted document flag.
        /// </summary>
        [DataMember]
        public bool RestrictedDocument
        {
            get { return this.restrictedDocument; }
            set 
            { 
                this.restrictedDocument = value;
                OnPropertyChanged("RestrictedDocument");
            }
        }

        /// <summary>
        /// The DateRequiredVariable of the DocumentProcessRule.  Type of VariableIdentity.
        /// </summary>
        [DataMember]
        public VariableIdentity DateRequiredVariable
        {
            get { return this.dateRequiredVariable; }
            set 
            { 
                this.dateRequiredVariable = value;
                OnPropertyChanged("DateRequiredVariable");
            }
        }

        /// <summary>
        /// The DateRequiredMilestone of the DocumentProcessRule.  Type of MilestoneIdentity.
        /// </summary>
        [DataMember]
        public MilestoneIdentity DateRequiredMilestone
        {
            get { return this.dateRequiredMilestone; }
            set 
            { 
                this.dateRequiredMilestone = value;
                OnPropertyChanged("DateRequiredMilestone");
            }
        }

        /// <summary>
        /// The RuleData of the DocumentProcessRule. Type of DocumentProcessRuleData.
        /// </summary>
        [DataMember]
        public DocumentProcessRuleData RuleData
        {
            get { return this.ruleData; }
            set 
            { 
                this.ruleData = value;
                OnPropertyChanged("RuleData");
            }
        }

        /// <summary>
        /// The Document Upload Process of the DocumentProcessRule.  Type of ProcessIdentity.
        /// </summary>
        [DataMember]
        public ProcessIdentity DocumentUploadProcess
        {
            get { return this.documentUploadProcess; }
            set 
            { 
                this.documentUploadProcess = value;
                OnPropertyChanged("DocumentUploadProcess");
            }
        }

        /// <summary>
        /// The Document Due Process of the DocumentProcessRule.  Type of ProcessIdentity.
        /// </summary>
        [DataMember]
        public ProcessIdentity DocumentDueProcess
        {
            get { return this.documentDueProcess; }
            set
            {
                this.documentDueProcess = value;
                OnPropertyChanged("DocumentDueProcess");
            }
        }

        /// <summary>
        /// The Duration interval on which the Document Due Process gets triggered.
        /// </summary>
        [DataMember]
        public Duration DocumentDueProcessInterval
        {
            get { return this.documentDueProcessInterval; }
            set
            {
                this.documentDueProcessInterval = value;
                OnPropertyChanged("DocumentDueProcessInterval");
            }
        }
        
        /// <summary>
        /// Extension data object used for managing serialized data not defined in the schema.
        /// </summary>
        public ExtensionDataObject ExtensionData
		{
			get;
			set;
		}

        /// <summary>
        /// Converts the object to its Core Model equivalent.
        /// </summary>
        /// <returns>Core Model equivalent of type DalsaTix.Core.Model.DocumentContainer.DocumentProcessRule.</returns>
        public DalsaTix.Core.Model.DocumentContainer.DocumentProcessRule ConvertToCoreModel()
        {
            // Name and RestrictedDocument are plain values copied directly; nested members are
            // converted below only when present, and otherwise the core property keeps whatever
            // the core object was created with.
            var coreModelObject = new DalsaTix.Core.Model.DocumentContainer.DocumentProcessRule()
            {
                Name = this.Name,
                RestrictedDocument = this.RestrictedDocument
            };
            // Each nested SDK object builds its own core counterpart; the null check keeps an
            // unset member from causing a NullReferenceException.
            if (DocumentType != null)
                coreModelObject.DocumentType = this.DocumentType.ConvertToCoreModel();
            // Description is a string copied as is, null included.
            coreModelObject.Description = this.Description;
            if (DateRequiredVariable != null)
                coreModelObject.DateRequiredVariable = this.DateRequiredVariable.ConvertToCoreModel();
            if (this.DateRequiredMilestone != null)
                coreModelObject.DateRequiredMilestone = this.DateRequiredMilestone.ConvertToCoreModel();
            // RuleData is set by the constructor, but it can still be null if a caller assigns
            // null or if a deserializer builds the object without running the constructor.
            if (this.RuleData != null)
                coreModelObject.RuleData = this.RuleData.ConvertToCoreModel();
            if (this.DocumentUploadProcess != null)
                coreModelObject.DocumentUploadProcess = this.DocumentUploadProcess.ConvertToCoreModel();
            if (this.DocumentDueProcess != null)
                coreModelObject.DocumentDueProcess = this.DocumentDueProcess.ConvertToCoreModel();
            // The due-process interval is converted only when set, so a rule without a due process
            // interval passes none to the core model.
            if (this.DocumentDueProcessInterval != null)
                coreModelObject.DocumentDueProcessInterval = this.DocumentDueProcessInterval.ConvertToCoreModel();

            // The result is a new core object built from this object's current values, so later
            // changes to this object do not reach it.
            return coreModelObject;
        }

        /// <summary>
        /// Gets the data from Core Model equivalent.
        /// </summary>
        /// <param name="coreModelObject">Core Model equivalent object of type DalsaTix.Core.Model.DocumentContainer.DocumentProcessRule.</param>
        /// <remarks>Validates the Core Model equivalent object for not null.</remarks>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.DocumentContainer.DocumentProcessRule coreModelObject)
        {
            // The argument is validated before any property is written, so a call with a null
            // argument stops before this object is changed.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Plain values always overwrite, so a null Name in the core object clears this
            // object's Name.
            this.Name = coreModelObject.Name;
            this.RestrictedDocument = coreModelObject.RestrictedDocument;
            // When a nested core value is null, the matching SDK property is left as it was
            // instead of cleared. For example, a rule that already has a DocumentType keeps it
            // after converting from a core rule whose DocumentType is null.
            if (coreModelObject.DocumentType != null)
            {
                // A fresh instance is assigned before it is filled, so the PropertyChanged event
                // for DocumentType fires while the new object is still empty; handlers that read
                // it at that moment see default values.
                this.DocumentType = new DocumentTypeIdentity();
                this.DocumentType.ConvertFromCoreModel(coreModelObject.DocumentType);
            }
            this.Description = coreModelObject.Description;
            if (coreModelObject.DateRequiredVariable != null)
            {
                this.DateRequiredVariable = new VariableIdentity();
                this.DateRequiredVariable.ConvertFromCoreModel(coreModelObject.DateRequiredVariable);
            }
            if (coreModelObject.DateRequiredMilestone != null)
            {
                this.DateRequiredMilestone = new MilestoneIdentity();
                this.DateRequiredMilestone.ConvertFromCoreModel(coreModelObject.DateRequiredMilestone);
            }
            // The RuleData created by the constructor is replaced with a new object rather than
            // filled in place, so a reference to the old RuleData held elsewhere stays unchanged.
            if (coreModelObject.RuleData != null)
            {
                this.RuleData = new DocumentProcessRuleData();
                this.RuleData.ConvertFromCoreModel(coreModelObject.RuleData);
            }
            if (coreModelObject.DocumentUploadProcess != null)
            {
                this.DocumentUploadProcess = new ProcessIdentity();
                this.DocumentUploadProcess.ConvertFromCoreModel(coreModelObject.DocumentUploadProcess);
            }
            // The upload and due processes are converted into separate ProcessIdentity instances,
            // even when both name the same process.
            if (coreModelObject.DocumentDueProcess != null)
            {
                this.DocumentDueProcess = new ProcessIdentity();
                this.DocumentDueProcess.ConvertFromCoreModel(coreModelObject.DocumentDueProcess);
            }

            if (coreModelObject.DocumentDueProcessInterval != null)
            {
                // The same create-then-fill order applies here, so the interval's change
                // notification also comes before its values are copied.
                this.DocumentDueProcessInterval = new Duration();
                this.DocumentDueProcessInterval.ConvertFromCoreModel(coreModelObject.DocumentDueProcessInterval);
            }
        }


        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Will add properties later")]
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a subscriber removed on another thread
            // between the null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // The event arguments carry only the property name, and subscribers read the new
                // value from this object.
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }
	}
}
