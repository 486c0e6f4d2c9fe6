/*
 * Holds a document group as a serializable data contract and converts it to and from the core
 * model's DocumentGroup. The constructor fills every reference property with a default and then
 * builds a root document type, so a new group starts with exactly one document type that
 * RootDocumentType points at. ConvertToCoreModel builds a new core object, casting the Int16
 * fields to core enumerations and converting nested objects and collections only when they are
 * present. ConvertFromCoreModel writes into this instance. It converts Identity in place, creates
 * nested identities and settings afresh when the core object has them, and reuses existing
 * collections, creating them only when null.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using System;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Capture.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a Document Group
    /// </summary>        
    [DataContract(Name = "DocumentGroup", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentGroup: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentGroup>
    {
        private string name;
        private bool isOnlineLearningEnabled;
        /// <summary>
        /// Backs ResourceAccessTokens; the constructor gives it an empty collection, so a new group
        /// has no tokens to convert.
        /// </summary>
        private ResourceAccessCollection resourceAccessTokens;
        /// <summary>
        /// Backs ResourcePermissionType; the constructor writes 3 here directly, which is the same
        /// as going through the setter.
        /// </summary>
        private Int16 resourcePermissionType;
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public DocumentGroup()
        {
            this.Category = new CategoryIdentity();
            this.Description = string.Empty;
            // This collection is replaced when CreateRootDocumentType runs below, so a freshly
            // constructed group never keeps it.
            this.DocumentTypes = new DocumentTypeCollection();
            this.Identity = new DocumentGroupIdentity();
            this.IsShared = false;
            this.Name = string.Empty;
            // LastModifiedUser and LockedBy start as null, so ConvertToCoreModel skips them and
            // LockedByModule until a value is set.
            this.LastModifiedUser = null;
            this.LockedBy = null;
            // This null must come before CreateRootDocumentType. Moved after that call, it would
            // wipe out the root identity the call assigns.
            this.RootDocumentType = null;
            this.LockedByModule = 0;
            // After this call, DocumentTypes holds one item, and RootDocumentType refers to that
            // item's Identity object.
            this.CreateRootDocumentType();
            this.OnlineLearningSettings=new OnlineLearningSettings();
            this.FuzzyDatabases = new FuzzyDatabaseCollection();
            this.ResourceAccessTokens = new ResourceAccessCollection();
            this.resourcePermissionType = 3;
            this.Comments = string.Empty;
        }

        /// <summary>
        /// Identity of the document group
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public DocumentGroupIdentity Identity { get; set; }

        /// <summary>
        /// Name of the document group
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get { return this.name; }
            set{ this.name = value;}
        }

        /// <summary>
        /// Description of the document group
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Status of the document group
        /// </summary>
        [DataMember(Name = "Status", Order = 4, IsRequired = false)]
        public Int16 Status { get; set; }

        /// <summary>
        /// Flag indicating if document group is shared
        /// </summary>
        [DataMember(Name = "IsShared", Order = 5, IsRequired = false)]
        public bool IsShared { get; set; }

        /// <summary>
        /// Category of the document group
        /// </summary>
        [DataMember(Name = "Category", Order = 6, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Document types of the document group
        /// </summary>
        [DataMember(Name = "DocumentTypes", Order = 7, IsRequired = false)]
        public DocumentTypeCollection DocumentTypes { get; set; }
       
        /// <summary>
        /// Last modified date
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 9, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Last modified user
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 10, IsRequired = false)]
        public ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Locked by user
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 11, IsRequired = false)]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Locked by module
        /// </summary>
        [DataMember(Name = "LockedByModule", Order = 12, IsRequired = false)]
        public Int16 LockedByModule { get; set; }

        /// <summary>
        /// Root document type of a document group
        /// </summary>
        [DataMember(Name = "RootDocumentType", Order = 13, IsRequired = false)]
        public DocumentTypeIdentity RootDocumentType { get; set; }

        /// <summary>
        /// Online learning settings of a document group
        /// </summary>
        [DataMember(Name = "OnlineLearningSettings", Order = 14, IsRequired = false)]
        public OnlineLearningSettings OnlineLearningSettings { get; set; }

        /// <summary>
        /// Is online learning enabled for this document group
        /// </summary>
        [DataMember(Name = "IsOnlineLearningEnabled", Order = 15, IsRequired = false)]
        public bool IsOnlineLearningEnabled
        {
            get
            {
                return isOnlineLearningEnabled;
            }
            set
            {
                isOnlineLearningEnabled = value;
            }
        }

        /// <summary>
        /// Fuzzy database of a document group
        /// </summary>
        [DataMember(Name = "FuzzyDatabases", Order = 16, IsRequired = false)]
        public FuzzyDatabaseCollection FuzzyDatabases { get; set; }

        /// <summary>
        /// Resource Access Tokens
        /// </summary>
        [DataMember(Name = "ResourceAccessTokens", Order = 17, IsRequired = false)]
        public ResourceAccessCollection ResourceAccessTokens
        {
            get
            {
                return resourceAccessTokens;
            }
            set
            {
                resourceAccessTokens = value;
            }
        }

        /// <summary>
        /// Resource Permission Type
        /// </summary>
        [DataMember(Name = "ResourcePermissionType", Order = 18, IsRequired = false)]
        public Int16 ResourcePermissionType
        {
            get
            {
                return resourcePermissionType;
            }
            set
            {
                resourcePermissionType = value;
            }
        }

        /// <summary>
        /// Comments
        /// </summary>
		[DataMember(Name = "Comments", Order = 19, IsRequired = false)]
		public string Comments { get; set; }

        /// <see cref="IExtensibleDataObject.ExtensionData"/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Convert the object to a CoreModel object
        /// </summary>
        public DalsaTix.Core.Model.Capture.DocumentGroup ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Capture.DocumentGroup coreModelObject = new DalsaTix.Core.Model.Capture.DocumentGroup();
            // Identity is not null-checked here, so callers must keep it non-null; the constructor
            // guarantees it until someone assigns null.
            coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            coreModelObject.Name = this.Name;                       
            coreModelObject.Description = this.Description;
			coreModelObject.Comments = this.Comments;
            // The enum casts carry the numeric value across as is. A Status of 2 becomes
            // (CaptureItemStatus)2 whether or not that member is defined, and the same holds for
            // ResourcePermissionType.
            coreModelObject.Status = (CaptureItemStatus)this.Status;
            coreModelObject.IsShared = this.IsShared;
            coreModelObject.ResourcePermissionType = (PermissionType)this.ResourcePermissionType;
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
			// Document types are copied only when there is at least one. With null or an empty
			// collection, the core object's DocumentTypes stays at whatever its constructor set.
			if (this.DocumentTypes != null && this.DocumentTypes.Count> 0)
            {
                // The converted items are added one by one into a fresh core
                // DocumentTypeCollection. The core object therefore never holds the collection
                // returned by the conversion call itself.
                DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Capture.DocumentType> documentTypes = this.DocumentTypes.ConvertToCoreModel();
                coreModelObject.DocumentTypes = new DalsaTix.Core.Model.Capture.DocumentTypeCollection();
                foreach (DalsaTix.Core.Model.Capture.DocumentType documentType in documentTypes) 
                {
                    coreModelObject.DocumentTypes.Add(documentType);
                }
            }
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.LastModifiedUser != null)
            {
                coreModelObject.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
            }
            // LockedByModule is copied only together with a lock owner. With LockedBy null, the
            // core module value stays at its default even if LockedByModule is nonzero.
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
                coreModelObject.LockedByModule = (TransConfModule)this.LockedByModule;
            }
            if (this.RootDocumentType != null)
            {
                coreModelObject.RootDocumentType = this.RootDocumentType.ConvertToCoreModel();
            }
            coreModelObject.IsOnlineLearningEnabled = IsOnlineLearningEnabled;
            if (this.OnlineLearningSettings != null)
            {
                coreModelObject.OnlineLearningSettings = this.OnlineLearningSettings.ConvertToCoreModel();
            }
            // Unlike DocumentTypes and ResourceAccessTokens, this branch runs for an empty
            // collection too. Zero fuzzy databases still yield a new, empty core
            // FuzzyDatabaseCollection.
            if (FuzzyDatabases != null)
            {
                DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Forms.Events.FuzzyDatabase> fuzzyDatabases = this.FuzzyDatabases.ConvertToCoreModel();
                coreModelObject.FuzzyDatabases = new DalsaTix.Core.Model.Forms.Events.FuzzyDatabaseCollection();
                foreach (DalsaTix.Core.Model.Forms.Events.FuzzyDatabase fuzzyDatabase in fuzzyDatabases)
                {
                    coreModelObject.FuzzyDatabases.Add(fuzzyDatabase);
                }
            }
			// Tokens are copied only when at least one exists. A new group, which has an empty
			// token collection, leaves the core object's token collection at its default.
			if (ResourceAccessTokens != null && ResourceAccessTokens.Count > 0)
            {
                DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Resources.ResourceAccess> resourceAccessTokens = this.ResourceAccessTokens.ConvertToCoreModel();
                coreModelObject.ResourceAccessTokens = new DalsaTix.Core.Model.Resources.ResourceAccessCollection();
                foreach (DalsaTix.Core.Model.Resources.ResourceAccess resourceAccess in resourceAccessTokens)
                {
                    coreModelObject.ResourceAccessTokens.Add(resourceAccess);
                }
            }
            return coreModelObject;
        }

        /// <summary>
        /// Build the object from a CoreModel object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentGroup coreModelObject)
        {            
            // The argument is validated before any field is written, so a null core object leaves
            // this instance unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Identity is filled in place rather than replaced, so this instance's Identity must
            // not be null when this runs.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Name = coreModelObject.Name;
            this.Description = coreModelObject.Description;
			this.Comments = coreModelObject.Comments;
            this.Status = (Int16)coreModelObject.Status;
            this.IsShared = coreModelObject.IsShared;
            this.ResourcePermissionType = (Int16)coreModelObject.ResourcePermissionType;
            // Nested identities and settings are rebuilt as new objects only when the core has
            // them. When the core value is null, the current value here is kept rather than
            // cleared; the same holds for LastModifiedUser, LockedBy, RootDocumentType and
            // OnlineLearningSettings.
            if (coreModelObject.Category != null)
            {
                this.Category = new CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            if (coreModelObject.DocumentTypes != null)
            {
                // The existing DocumentTypes collection is reused and filled by its own
                // ConvertFromCoreModel. It is created only when null, for example after a caller
                // assigned null.
                if (this.DocumentTypes == null)
                {
                    this.DocumentTypes = new DocumentTypeCollection();
                }
                this.DocumentTypes.ConvertFromCoreModel(coreModelObject.DocumentTypes);
            }

            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LastModifiedUser != null)
            {
                this.LastModifiedUser = new ResourceIdentity();
                this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            }
            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy = new ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
                // As in ConvertToCoreModel, the module travels only with a lock owner. A core
                // object with no LockedBy leaves LockedByModule here unchanged.
                this.LockedByModule = (Int16)coreModelObject.LockedByModule;
            }
            if (coreModelObject.RootDocumentType != null)
            {
                this.RootDocumentType = new DocumentTypeIdentity();
                this.RootDocumentType.ConvertFromCoreModel(coreModelObject.RootDocumentType);
            }
            // The flag is copied even when OnlineLearningSettings is null on the core side, so the
            // flag and the settings object are transferred independently.
            this.IsOnlineLearningEnabled = coreModelObject.IsOnlineLearningEnabled;
            if (coreModelObject.OnlineLearningSettings != null)
            {
                this.OnlineLearningSettings = new OnlineLearningSettings();
                this.OnlineLearningSettings.ConvertFromCoreModel(coreModelObject.OnlineLearningSettings);
            }
            if (coreModelObject.FuzzyDatabases != null)
            {
                // Same reuse rule as DocumentTypes. The core collection is converted into the
                // existing FuzzyDatabases, and a new one is created only when null.
                if (this.FuzzyDatabases == null)
                {
                    this.FuzzyDatabases = new FuzzyDatabaseCollection();
                }
                this.FuzzyDatabases.ConvertFromCoreModel(coreModelObject.FuzzyDatabases);
            }
            if (coreModelObject.ResourceAccessTokens != null)
            {
                // Token conversion follows the same pattern, except it runs for an empty core
                // collection too, unlike ConvertToCoreModel, which skips empty tokens.
                if (this.ResourceAccessTokens == null)
                {
                    this.ResourceAccessTokens = new ResourceAccessCollection();
                }
                this.ResourceAccessTokens.ConvertFromCoreModel(coreModelObject.ResourceAccessTokens);
            }
        }

        /// <summary>
        /// Create root document type for a document group
        /// </summary>
        private void CreateRootDocumentType()
        {
            // Called only from the constructor. It gives the group a starting document type with
            // empty field groups and validators, no parent, an empty name and a freshly generated
            // id.
            DocumentType rootDocumentType = new DocumentType();
            rootDocumentType.FieldGroups = new FieldGroupCollection();
            rootDocumentType.Identity = new DocumentTypeIdentity();
            // Each call generates a new id, so two groups constructed separately get different
            // root document type ids.
            rootDocumentType.Identity.Id = GuidGenerator.GenerateGuid();
            rootDocumentType.Identity.Name = string.Empty;
            rootDocumentType.ParentDocumentType = null;
            rootDocumentType.FieldValidators = new FieldValidatorCollection();
            // A new collection replaces whatever DocumentTypes held, so the root becomes its sole
            // item.
            this.DocumentTypes = new DocumentTypeCollection();
            DocumentTypes.Add(rootDocumentType);
            // RootDocumentType and the root's Identity are the same object. Changing the Id or
            // Name through either reference shows up through the other.
            this.RootDocumentType = rootDocumentType.Identity;
        }
    }
}
