/*
 * Converts a job's document rule between the SDK data contract and the core model, and raises
 * change notifications for each property. Every property setter stores its value in a private
 * field and then calls OnPropertyChanged, so data binding sees each change. ConvertToCoreModel
 * builds a new core object and converts nested members only when they are non-null.
 * ConvertFromCoreModel fills this instance in place through the setters, so a single conversion
 * raises one PropertyChanged for each property it assigns.
 */
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Targets;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.DocumentContainer;
using System;
using DalsaTix.Core.Model.Jobs;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Processes;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Used to serialize the JobDocumentRule.
    /// </summary>
    [DataContract(Name = "JobDocumentRule", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobDocumentRule : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobDocumentRule>, INotifyPropertyChanged
    {
        /// <summary>
        /// Constructor for <see cref="JobDocumentRule"/>.
        /// </summary>
        public JobDocumentRule()
        {
            // Only DocumentType, RuleData and DocumentUploadProcess are created here;
            // DocumentDueProcess and DocumentDueProcessInterval start as null and stay null until
            // they are assigned or filled from a core object.
            this.DocumentType = new DocumentTypeIdentity();
            this.RuleData = new DocumentProcessRuleData();
            this.DocumentUploadProcess = new ProcessIdentity();
        }

        /// <summary>
        /// Backing fields for the notifying properties; code outside the setters should not write
        /// them, or PropertyChanged will not be raised.
        /// </summary>
        private String name;
        private DocumentTypeIdentity documentType;
        private DateTime dateRequired;
        private bool adhoc;
        private string description;
        private JobDocumentRuleStatus status;
        private string comment;
        private DocumentProcessRuleData ruleData;
        private bool restrictedDocument;
        private ProcessIdentity documentUploadProcess;
        private ProcessIdentity documentDueProcess;
        private Duration documentDueProcessInterval;

        /// <summary>
        /// Occurs when one or many properties from SDK Model JobDocumentRule has been changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the name of the rule to apply.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public String Name
        {
            get { return name; }
            set
            {
                name = value;
                // The event fires after the field is updated and with no equality check, so
                // assigning the same value again still notifies listeners.
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// The document type to use within the rule.
        /// </summary>
        [DataMember(Name = "DocumentType", Order = 2, IsRequired = false)]
        public DocumentTypeIdentity DocumentType
        {
            get { return documentType; }
            set
            {
                documentType = value;
                OnPropertyChanged("DocumentType");
            }
        }

        /// <summary>
        /// The date the document is required by.
        /// </summary>
        [DataMember(Name = "DateRequired", Order = 3, IsRequired = false)]
        public DateTime DateRequired
        {
            // A DateTime field never set holds DateTime.MinValue, and that value is passed through
            // to the core model unchanged.
            get { return dateRequired; }
            set
            {
                dateRequired = value;
                OnPropertyChanged("DateRequired");
            }
        }

        /// <summary>
        /// Whether the document is part of the release or adhoc type. True indicates it's adhoc, false it's release.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Adhoc", Justification = "needed")]
        [DataMember(Name = "Adhoc", Order = 4, IsRequired = false)]
        public bool Adhoc
        {
            get { return adhoc; }
            set
            {
                adhoc = value;
                OnPropertyChanged("Adhoc");
            }
        }

        /// <summary>
        /// The JobDocumentRule's description.
        /// </summary>
        [DataMember(Name = "Description", Order = 5, IsRequired = false)]
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// The JobDocumentRule status.
        /// </summary>
        [DataMember(Name = "Status", Order = 6, IsRequired = false)]
        public JobDocumentRuleStatus Status
        {
            get { return status; }
            set
            {
                status = value;
                OnPropertyChanged("Status");
            }
        }

        /// <summary>
        /// Gets or sets a comment for the document rule.
        /// </summary>
        [DataMember(Name = "Comment", Order = 7, IsRequired = false)]
        public string Comment
        {
            get { return comment; }
            set
            {
                comment = value;
                OnPropertyChanged("Comment");
            }
        }

        /// <summary>
        /// Gets or sets the rule data.
        /// </summary>
        [DataMember(Name = "RuleData", Order = 8, IsRequired = false)]
        public DocumentProcessRuleData RuleData
        {
            get { return ruleData; }
            set
            {
                ruleData = value;
                OnPropertyChanged("RuleData");
            }
        }

        /// <summary>
        /// Specifies whether this should be a <see cref="RestrictedDocument"/>
        /// </summary>
        [DataMember(Name = "RestrictedDocument", Order = 9, IsRequired = false)]
        public bool RestrictedDocument
        {
            get { return restrictedDocument; }
            set
            {
                restrictedDocument = value;
                OnPropertyChanged("RestrictedDocument");
            }
        }

        /// <summary>
        /// Gets or sets the upload <see cref="Processes.Process"/> for this document.
        /// </summary>
        [DataMember]
        public ProcessIdentity DocumentUploadProcess
        {
            // A bare DataMember serializes this under its property name; having no Order, the
            // DataContractSerializer writes it alphabetically ahead of the ordered members Name to
            // RestrictedDocument.
            get { return documentUploadProcess; }
            set
            {
                documentUploadProcess = value;
                OnPropertyChanged("DocumentUploadProcess");
            }
        }

        /// <summary>
        /// Gets or sets the due <see cref="Agility.Sdk.Model.Processes.Process"/> for this document.
        /// </summary>
        [DataMember]
        public ProcessIdentity DocumentDueProcess
        {
            get { return documentDueProcess; }
            set
            {
                documentDueProcess = value;
                OnPropertyChanged("DocumentDueProcess");
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="Duration"/> after which the due <see cref="Agility.Sdk.Model.Processes.Process"/> triggers for this document.
        /// </summary>
        [DataMember]
        public Duration DocumentDueProcessInterval
        {
            get { return documentDueProcessInterval; }
            set
            {
                documentDueProcessInterval = value;
                OnPropertyChanged("DocumentDueProcessInterval");
            }
        }

        #region ICoreModelConvertible Members

        /// <summary>
        /// Not used.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the SDK Model JobDocumentRule to Core Model JobDocumentRule.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Jobs.JobDocumentRule ConvertToCoreModel()
        {
            // A fresh core object is built on each call, so core members skipped below because
            // their SDK source is null keep whatever defaults the core type gives them.
            var jobDocumentRule = new DalsaTix.Core.Model.Jobs.JobDocumentRule();

            jobDocumentRule.Name = this.Name;

            // A null DocumentType is skipped rather than passed on, so the core object's own value
            // stands.
            if (this.DocumentType != null)
            {
                jobDocumentRule.DocumentType = this.DocumentType.ConvertToCoreModel();
            }

            // Scalar values and the Status enum are copied directly with no conversion.
            jobDocumentRule.DateRequired = this.DateRequired;
            jobDocumentRule.Adhoc = this.Adhoc;
            jobDocumentRule.Description = this.Description;
            jobDocumentRule.Comment = this.Comment;
            jobDocumentRule.Status = this.Status;
            jobDocumentRule.RestrictedDocument = this.RestrictedDocument;

            if (this.RuleData != null)
            {
                jobDocumentRule.RuleData = this.RuleData.ConvertToCoreModel();
            }

            if (this.DocumentUploadProcess != null)
            {
                jobDocumentRule.DocumentUploadProcess = this.DocumentUploadProcess.ConvertToCoreModel();
            }

            if (this.DocumentDueProcess != null)
            {
                jobDocumentRule.DocumentDueProcess = this.DocumentDueProcess.ConvertToCoreModel();
            }

            // This is null unless it was assigned or filled by ConvertFromCoreModel, because the
            // constructor does not create it.
            if (this.DocumentDueProcessInterval != null)
            {
                jobDocumentRule.DocumentDueProcessInterval = this.DocumentDueProcessInterval.ConvertToCoreModel();
            }

            return jobDocumentRule;
        }

        /// <summary>
        /// Converts the Core Model JobDocumentRule to SDK Model JobDocumentRule.
        /// </summary>
        /// <param name="coreModelObject">An instance of the Core Model JobDocumentRule.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobDocumentRule coreModelObject)
        {
            // Throws for a null argument before any property is touched, so a failed call leaves
            // this instance unchanged.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Name = coreModelObject.Name;

            // An existing DocumentType instance is reused and overwritten in place; a new one is
            // created only when none exists. When the core value is null, the current SDK value is
            // kept, not cleared.
            if (coreModelObject.DocumentType != null && this.DocumentType == null)
            {
                this.DocumentType = new DocumentTypeIdentity();
                this.DocumentType.ConvertFromCoreModel(coreModelObject.DocumentType);
            }
            else if (coreModelObject.DocumentType != null)
            {
                this.DocumentType.ConvertFromCoreModel(coreModelObject.DocumentType);
            }

            this.Description = coreModelObject.Description;
            this.DateRequired = coreModelObject.DateRequired;
            this.Adhoc = coreModelObject.Adhoc;
            this.Description = coreModelObject.Description;
            this.Comment = coreModelObject.Comment;
            this.Status = coreModelObject.Status;
            this.RestrictedDocument = coreModelObject.RestrictedDocument;

            // Follows the same reuse-or-create rule as DocumentType, and a null core RuleData
            // likewise leaves the current value in place.
            if (coreModelObject.RuleData != null && this.RuleData == null)
            {
                this.RuleData = new DocumentProcessRuleData();
                this.RuleData.ConvertFromCoreModel(coreModelObject.RuleData);
            }
            else if (coreModelObject.RuleData != null)
            {
                this.RuleData.ConvertFromCoreModel(coreModelObject.RuleData);
            }

            // No instance is created here, so this step needs DocumentUploadProcess to be
            // non-null, as the constructor leaves it; if a caller has set it to null, this call
            // throws.
            if (coreModelObject.DocumentUploadProcess != null)
            {
                this.DocumentUploadProcess.ConvertFromCoreModel(coreModelObject.DocumentUploadProcess);
            }

            if (coreModelObject.DocumentDueProcess != null)
            {
                // A new instance replaces any existing one, and the setter raises PropertyChanged
                // before ConvertFromCoreModel fills it, so listeners see an empty ProcessIdentity
                // when they are notified.
                DocumentDueProcess = new ProcessIdentity();
                DocumentDueProcess.ConvertFromCoreModel(coreModelObject.DocumentDueProcess);
            }

            if (coreModelObject.DocumentDueProcessInterval != null)
            {
                // Like DocumentDueProcess, the new Duration is assigned and announced before it is
                // populated from the core value.
                DocumentDueProcessInterval = new Duration();
                DocumentDueProcessInterval.ConvertFromCoreModel(coreModelObject.DocumentDueProcessInterval);
            }
        }

        #endregion

        #region INotifyPropertyChanged(SDK Only)

        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first so that a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion
    }
}
