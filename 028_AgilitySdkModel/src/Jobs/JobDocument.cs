using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using System;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.DocumentContainer;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using core = DalsaTix.Core.Model.Jobs;
using System.ComponentModel;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// JobDocument stores document-level information
    /// </summary>
    [DataContract(Name = "JobDocument", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobDocument : IExtensibleDataObject, ICoreModelConvertible<core.JobDocument>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public JobDocument()
        {
            // These defaults make sure a fresh instance can be converted without null checks.
            // DataContractSerializer does not run constructors or field initializers, so after
            // deserialization these members stay null unless the message carries them.
            DocumentType = new DocumentTypeIdentity();
            RuleData = new DocumentProcessRuleData();
            Status = new JobDocumentStatus();
            JobDocumentIdentity = new JobDocumentIdentity();
            Fields = new Agility.Sdk.Model.DocumentSet.DocumentSetDocTypeFieldCollection();
        }

        /// <summary>
        /// Property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Name of document
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }
        private string documentId = null;
        /// <summary>
        /// Identification of document
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 2, IsRequired = false)]
        public string DocumentId
        {
            get
            {
                return documentId;
            }
            set
            {
                documentId = value;
                this.OnPropertyChanged("DocumentId");
            }
        }
        private DocumentTypeIdentity documentType = null;
        /// <summary>
        /// Identifies type of document
        /// </summary>
        [DataMember(Name = "DocumentType", Order = 3, IsRequired = false)]
        public DocumentTypeIdentity DocumentType
        {
            get
            {
                return documentType;
            }
            set
            {
                documentType = value;
                this.OnPropertyChanged("DocumentType");
            }
        }
        /// <summary>
        /// DateTime.MinValue marks a date that was never set. A deserialized instance gets
        /// default(DateTime), which has the same value.
        /// </summary>
        private DateTime dateRequired = DateTime.MinValue;
        /// <summary>
        /// Date the job document were requested to be sent
        /// </summary>
        [DataMember(Name = "DateRequired", Order = 4, IsRequired = false)]
        public DateTime DateRequired
        {
            get
            {
                return dateRequired;
            }
            set
            {
                dateRequired = value;
                this.OnPropertyChanged("DateRequired");
            }
        }
        private DateTime dateReceived = DateTime.MinValue;
        /// <summary>
        /// Date the job document where received
        /// </summary>
        [DataMember(Name = "DateReceived", Order = 5, IsRequired = false)]
        public DateTime DateReceived
        {
            get
            {
                return dateReceived;
            }
            set
            {
                dateReceived = value;
                this.OnPropertyChanged("DateReceived");
            }
        }
        private string source = null;
        /// <summary>
        /// Document source
        /// </summary>
        [DataMember(Name = "Source", Order = 6, IsRequired = false)]
        public string Source
        {
            get
            {
                return source;
            }
            set
            {
                source = value;
                this.OnPropertyChanged("Source");
            }
        }
        private string description = null;
        /// <summary>
        /// Document description
        /// </summary>
        [DataMember(Name = "Description", Order = 7, IsRequired = false)]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                this.OnPropertyChanged("Description");
            }
        }
        private JobDocumentStatus status = null;
        /// <summary>
        /// Status of the document
        /// </summary>
        [DataMember(Name = "Status", Order = 8, IsRequired = false)]
        public JobDocumentStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
                this.OnPropertyChanged("Status");
            }
        }
        private string comment = null;
        /// <summary>
        /// Comment associated with the document
        /// </summary>
        [DataMember(Name = "Comment", Order = 9, IsRequired = false)]
        public string Comment
        {
            get
            {
                return comment;
            }
            set
            {
                comment = value;
                this.OnPropertyChanged("Comment");
            }
        }
        private DocumentProcessRuleData ruleData = null;
        /// <summary>
        /// What rules apply to this document
        /// </summary>
        [DataMember(Name = "RuleData", Order = 10, IsRequired = false)]
        public DocumentProcessRuleData RuleData
        {
            get
            {
                return ruleData;
            }
            set
            {
                ruleData = value;
                this.OnPropertyChanged("RuleData");
            }
        }
        /// <summary>
        /// If it is true only users with "View Restricted Documents" permission can view this document
        /// </summary>
        [DataMember(Name = "RestrictedDocument", Order = 11, IsRequired = false)]
        public bool RestrictedDocument { get; set; }
        /// <summary>
        /// The identity of this document in the job (its instance)
        /// </summary>
        [DataMember(Name = "JobDocumentIdentity", Order = 12, IsRequired = false)]
        public JobDocumentIdentity JobDocumentIdentity { get; set; }
        /// <summary>
        /// Document set fields of the document
        /// </summary>
        [DataMember(Name = "Fields", Order = 13, IsRequired = false)]
        public Agility.Sdk.Model.DocumentSet.DocumentSetDocTypeFieldCollection Fields { get; set; }
        /// <summary>
        /// Url of the document
        /// </summary>
        [DataMember(Name = "Url", Order = 14, IsRequired = false)]
        public string Url { get; set; }
        /// <summary>
        /// Holds members from newer versions of this contract that this type does not know, so they
        /// survive a read-and-resend round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        /// <summary>
        /// This method converts the object to server model.
        /// </summary>
        /// <returns>An object of type Server model</returns>
        public core.JobDocument ConvertToCoreModel()
        {
            var helper = new core.JobDocument();
            helper.DocumentId = DocumentId;
            helper.Name = Name;
            if (DocumentType != null)
                helper.DocumentType = DocumentType.ConvertToCoreModel();
            helper.DateRequired = DateRequired;
            helper.DateReceived = DateReceived;
            helper.Source = Source;
            helper.Description = Description;
            helper.Comment = Comment;
            // Status is converted only when present, like DocumentType and RuleData, since a
            // deserialized message may omit it.
            if (Status != null)
                helper.Status = Status.ConvertToCoreModel();
            helper.RestrictedDocument = RestrictedDocument;
            if (RuleData != null)
                helper.RuleData = RuleData.ConvertToCoreModel();
            if (JobDocumentIdentity != null)
                helper.JobDocumentIdentity = JobDocumentIdentity.ConvertToCoreModel();
            if (Fields != null)
            {
                helper.Fields = new DalsaTix.Core.Model.DocumentSet.DocumentSetDocTypeFieldCollection();
                Fields.ConvertCollectionToCoreModel(helper.Fields);
            }
            helper.Url = Url;
            return helper;
        }

        /// <summary>
        /// This method converts the object to sdk model.
        /// </summary>
        /// <param name="coreModelObject">object to be converted</param>
        public void ConvertFromCoreModel(core.JobDocument coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DocumentId = coreModelObject.DocumentId;
            this.Name = coreModelObject.Name;
            // A DocumentType instance is created when the core value or the current instance is
            // null. Otherwise the existing instance is overwritten in place.
            if (coreModelObject.DocumentType == null || DocumentType == null)
                DocumentType = new DocumentTypeIdentity();
            if (coreModelObject.DocumentType != null)
                DocumentType.ConvertFromCoreModel(coreModelObject.DocumentType);
            this.Description = coreModelObject.Description;
            this.DateRequired = coreModelObject.DateRequired;
            this.DateReceived = coreModelObject.DateReceived;
            this.Source = coreModelObject.Source;
            this.Description = coreModelObject.Description;
            this.Comment = coreModelObject.Comment;
            // Status is filled in place rather than replaced, so it must be non-null here.
            this.Status.ConvertFromCoreModel(coreModelObject.Status);
            this.RestrictedDocument = coreModelObject.RestrictedDocument;
            // The same pattern as DocumentType applies: a new instance is created when the
            // core value or the current instance is null, and an existing one is reused and overwritten.
            if (coreModelObject.RuleData == null || RuleData == null)
                RuleData = new DocumentProcessRuleData();
            if (coreModelObject.RuleData != null)
                RuleData.ConvertFromCoreModel(coreModelObject.RuleData);
            if (coreModelObject.JobDocumentIdentity != null)
            {
                JobDocumentIdentity = new JobDocumentIdentity();
                JobDocumentIdentity.ConvertFromCoreModel(coreModelObject.JobDocumentIdentity);
            }
            if (coreModelObject.Fields != null)
            {
                Fields = new Agility.Sdk.Model.DocumentSet.DocumentSetDocTypeFieldCollection();
                Fields.ConvertFromCoreModel(coreModelObject.Fields);
            }
            Url = coreModelObject.Url;
        }

        /// <summary>
        /// For Property changed event
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the check and the call cannot cause a call through null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                var args = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }

    /// <summary>
    /// The collection contract name and namespace are part of the wire format. Changing them breaks
    /// existing service clients.
    /// </summary>
    [CollectionDataContract(Name = "JobDocumentCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobDocumentCollection : BaseCollection<JobDocument, core.JobDocument>
    {

    }
}
