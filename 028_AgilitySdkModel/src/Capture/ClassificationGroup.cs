using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Resources;
using CCM = Agility.Sdk.Model.Capture;
using coreCM = DalsaTix.Core.Model.Capture;
using coreEnum = DalsaTix.Core.Model.Enumerations;
using coreResourceModel = DalsaTix.Core.Model.Resources;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// A classification group contains a set of documents to be classified and a set of 
    /// documents groups to classify them into.  Associated with each classification group 
    /// is a list of document groups that will be used for classification, and a list of 
    /// documents to be classified.
    /// </summary>
    /// <example>
    /// <para>
    ///   <paramref>
    ///     The following is an example of a ClassificationGroup data object represented in JSON.
    ///   </paramref>
    /// </para>
    /// <code>
    ///   {
    ///     "Identity":
    ///       {
    ///         "Id": "d18caa2e-6587-4777-aa95-b878745c6c4c",
    ///         "Version": 2,
    ///         "Name": "Account Opening Documents"
    ///       },
    ///       "Name": "Account Opening Documents",
    ///       "Description": "Classification Group for account opening documents",
    ///       "Status": 0,
    ///       "IsShared": false,
    ///       "DocumentGroups":
    ///       [
    ///         {
    ///           "Id": "d513d19d-6b5e-46ff-a95b-134d6cd140a7",
    ///           "Version": 1,
    ///           "Name": "IDs"
    ///         },
    ///         {
    ///           "Id": "d4c14c88-c74a-4b29-9ecf-330116d84b31",
    ///           "Version": 1,
    ///           "Name": "Proof of Employment"
    ///         },
    ///         {
    ///           "Id": "c73c4c60-fda7-4ff2-8107-3c7099f48b14",
    ///           "Version": 1,
    ///           "Name": "Proof of Residency"
    ///         }
    ///       ],
    ///       "LastModifiedDate": "",
    ///       "Category":
    ///       {
    ///         "Id": "bad34fe3-7c9c-4bdb-95f2-236f3beb5270",
    ///         "Version": 1,
    ///         "Name": "Account Opening Categories"
    ///       }
    ///     }
    /// </code>
    /// <para>
    ///   <paramref>
    ///   To interact with SOAP and REST interfaces the ClassificationGroup object must be
    ///   represented in a format that both the client and services can communicate.  A TaldeRo 
    ///   service is primarily written in C# so the ClassificationGroup object is converted into a C# 
    ///   object called ClassificationGroup.  Below is an example of a C# ClassificationGroup 
    ///   represented as a string..
    ///   </paramref>
    /// </para>
    /// <code>
    ///   ClassificationGroup classificationGroup = new ClassificationGroup();
    /// 
    ///   Identity identity = new Identity();
    ///   identity.Id = "d18caa2e-6587-4777-aa95-b878745c6c4c";
    ///   identity.Version = 1;
    ///   identity.Name = "Account Opening Documents";
    ///   classificationGroup.Identity = identity;
    ///   
    ///   classificationGroup.Name = "Account Opening Documents";
    ///   classificationGroup.Description = "Classification Group for account opening documents";
    /// 
    ///   classificationGroup.Status = 1;
    ///   classificationGroup.IsShared = false;
    /// 
    ///   DocumentGroupIdentityCollection documentGroups = new DocumentGroupIdentityCollection();
    /// 
    ///   Identity documentGroup1 = new Identity();
    ///   documentGroup1.Id = "d513d19d-6b5e-46ff-a95b-134d6cd140a7";
    ///   documentGroup1.Version = 1;
    ///   documentGroup1.Name = "IDs";
    ///   documentGroups.Add(documentGroup1);
    /// 
    ///   Identity documentGroup2 = new Identity();
    ///   documentGroup2.Id = "d4c14c88-c74a-4b29-9ecf-330116d84b31";
    ///   documentGroup2.Version = 1;
    ///   documentGroup2.Name = "Proof of Employment";
    ///   documentGroups.Add(documentGroup2);
    /// 
    ///   Identity documentGroup3 = new Identity();
    ///   documentGroup3.Id = "c73c4c60-fda7-4ff2-8107-3c7099f48b14";
    ///   documentGroup3.Version = 1;
    ///   documentGroup3.Name = "Proof of Residency";
    ///   documentGroups.Add(documentGroup3);
    /// 
    ///   classificationGroup.DocumentGroups = documentGroups;
    /// 
    ///   classificationGroup.LastModifiedDate = DateTime.Now;
    /// 
    ///   Identity category = new Identity();
    ///   category.Id = "bad34fe3-7c9c-4bdb-95f2-236f3beb5270";
    ///   category.Version = 1;
    ///   category.Name = "Account Opening Categories";
    ///   classificationGroup.Category = category;
    ///  </code>
    /// </example>
    [DataContract(Name = "ClassificationGroup", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ClassificationGroup : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<coreCM.ClassificationGroup>
    {
        /// <summary>
        /// Category and ResourceAccessTokens use backing fields so their setters can raise
        /// PropertyChanged. Every other property is an auto-property and raises no notification
        /// when it changes.
        /// </summary>
        private CategoryIdentity category;
        private ResourceAccessCollection resourceAccessTokens;

        /// <summary>
        /// The constructor for <see cref="ClassificationGroup"/> sets the default values for required fields.
        /// </summary>
        /// <remarks>
        /// Values to be set:
        /// - Identity
        /// - Name
        /// - Description
        /// - Document Group List
        /// - Status    - default to 0
        /// - IsShared  - default to false
        /// - Category  - This defaults to the Root category which is represented by the
        ///               0'd guid (&quot;00000000-0000-0000-0000-0000000000000&quot;, 
        ///               a Version of 0 and the name &quot;Root&quot;
        /// </remarks>
        public ClassificationGroup()
        {
            // DataContractSerializer does not run this constructor when it deserializes, so these
            // defaults apply only to instances created in code. Members missing from an incoming
            // message stay null, zero or false.
            Category = new CategoryIdentity();
            Description = string.Empty;
            DocumentGroups = new DocumentGroupIdentityCollection();
            // Identity must not be null. ConvertToCoreModel calls Identity.ConvertToCoreModel, and
            // ConvertFromCoreModel writes into the existing Identity, both without a null check.
            Identity = new ClassificationGroupIdentity();
            IsShared = false;
            Name = string.Empty;

            // A Classification Group is not locked when it is first created, so lockedBy is null.  However,
            // this assignment is necessary so that when the object is serialized with JSON, lockedBy is included
            // in the JSON. lockedBy must be included so that it can be deserialized when the user performs a save,
            // and needs the object to be unlocked.
            LastModifiedUser = null;
            LockedBy = null;
            // Zero goes with a null LockedBy. Both conversions carry LockedByModule only while
            // LockedBy is set.
            LockedByModule = 0;
            // Only instances built here start at 2000. A deserialized instance whose message lacks
            // this member holds 0.
            ClassificationMaxDocCount = 2000;
            // ConvertFromCoreModel converts into this collection in place, so it has to exist
            // before that call.
            ResourceAccessTokens = new ResourceAccessCollection();
        }

        /// <summary>
        /// The event to raise if a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets a <see cref="CCM.ClassificationGroupIdentity">ClassificationGroupIdentity</see> object that 
        /// identifies the classification group in the system.
        /// </summary>
        /// <remarks>
        /// The property is initialized to an empty <see cref="CCM.ClassificationGroupIdentity">ClassificationGroupIdentity</see> instance to ensure it has a value.
        /// </remarks>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public ClassificationGroupIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the name of the ClassificationGroup. 
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a description for the ClassificationGroup. 
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="coreEnum.CaptureItemStatus">CaptureItemStatus</see> of the classification group.
        /// </summary>
        [DataMember(Name = "Status", Order = 4, IsRequired = false)]
        public short Status { get; set; }

        /// <summary>
        /// Gets or sets a flag specifying whether the classification group should be shared.
        /// </summary>
        [DataMember(Name = "IsShared", Order = 5, IsRequired = false)]
        public bool IsShared { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="CategoryIdentity">CategoryIdentity</see> object that identifies the category in the system.
        /// </summary>
        /// <remarks>
        /// The property is initialized to an empty <see cref="CategoryIdentity">CategoryIdentity</see> instance to ensure it has a value.
        /// </remarks>
        [DataMember(Name = "Category", Order = 6, IsRequired = false)]
        public CategoryIdentity Category
        {
            get
            {
                return category;
            }

            set
            {
                category = value;
                // The notification is raised after the field is assigned, so handlers read the new
                // value. It is raised on every set, even when the value is unchanged.
                OnPropertyChanged("Category");
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="DocumentGroupIdentityCollection">DocumentGroupIdentityCollection</see> object that 
        /// identifies all of the document groups associate with the classification group.
        /// </summary>
        [DataMember(Name = "DocumentGroups", Order = 7, IsRequired = false)]
        public DocumentGroupIdentityCollection DocumentGroups { get; set; }

        /// <summary>
        /// Gets or sets a value that represents when the classification group was last updated.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 8, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="ResourceIdentity">ResourceIdentity</see> object that identifies who last modified the document.
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 9, IsRequired = false)]
        public ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="ResourceIdentity">ResourceIdentity</see> object that identifies the entity that has the classification group locked.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 10, IsRequired = false)]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="coreEnum.TransConfModule">TransConfModule</see> that represents the module responsible 
        /// for a <see cref="ClassificationGroup">ClassificationGroup</see> being locked.
        /// </summary>
        [DataMember(Name = "LockedByModule", Order = 11, IsRequired = false)]
        public short LockedByModule { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if online learning has been enabled for this classification group.
        /// </summary>
        [DataMember(Name = "ClassificationOnlineLearningEnabled", Order = 12, IsRequired = false)]
        public bool ClassificationOnlineLearningEnabled { get; set; }
        
        /// <summary>
        /// Gets or sets the maximum number of documents a model is allowed to have. If a model is tied to this GUID, and
        /// the number of documents exceeds this value, the oldest documents will be removed until the number of documents
        /// in the model is less than or equal to this value.
        /// </summary>
        [DataMember(Name = "ClassificationMaxDocCount", Order = 13, IsRequired = false)]
        public long ClassificationMaxDocCount { get; set; }

        /// <summary>
        /// Gets or sets the GUID of the folder where online learning data is stored. If null or "", online learning will not occur when this 
        /// classification group is used in a classification group.
        /// </summary>
        [DataMember(Name = "ClassificationOnlineLearningFolderId", Order = 14, IsRequired = false)]
        public string ClassificationOnlineLearningFolderId { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="ResourceAccessCollection">ResourceAccessCollection</see> object that identifies all the 
        /// resources that have access to this work item. If the object is empty, any resource has access.
        /// </summary>
        [DataMember(Name = "ResourceAccessTokens", Order = 15, IsRequired = false)]
        public ResourceAccessCollection ResourceAccessTokens
        {
            get
            {
                return resourceAccessTokens;
            }

            set
            {
                resourceAccessTokens = value;
                // Only replacing the collection notifies. Adding to it, removing from it or
                // converting into it raises nothing.
                OnPropertyChanged("ResourceAccessTokens");
            }
        }


        /// <summary>
        /// Gets or sets a <see cref="coreEnum.PermissionType">PermissionType</see> object that 
        /// identifies whether the resource access allows for read and write operations or just read operations.
        /// </summary>
        [DataMember(Name = "ResourcePermissionType", Order = 16, IsRequired = false)]
        public short ResourcePermissionType { get; set; }

        /// <summary>
        /// Gets or sets a flag specifying whether or not the Classification Group is configured to overwrite the
        /// set of document type from its Document Groups. Not to be mistaken for <see cref="OverwrittenDocumentTypes"/>.
        /// </summary>
        [DataMember(Name = "OverwriteDocumentTypes", Order = 17, IsRequired = false)]
        public bool OverwriteDocumentTypes { get; set; }

        /// <summary>
        /// If <see cref="OverwriteDocumentTypes"/> is true, contains the set of DocumentTypes the classification group should
        /// use instead of the output knowledge model it was associated with.
        /// </summary>
        [DataMember(Name = "OverwrittenDocumentTypes", Order = 18, IsRequired = false)]
        public DocumentTypeIdentityCollection OverwrittenDocumentTypes { get; set; }

        /// <summary>
        /// This field is used to allow a class decorated with the <see cref="DataContractAttribute">DataContractAttribute</see> 
        /// to forward compatible with additional data being sent from a client that has a newer schema.
        /// </summary>
        /// <value>
        /// An <see cref="ExtensionDataObject">ExtensionDataObject</see> instance.
        /// </value>

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// This method converts the ClassificationGroup to the CoreClassificationGroup model.
        /// </summary>
        /// <returns>
        /// A CoreClassificationGroup model is returned.
        /// </returns>
        public coreCM.ClassificationGroup ConvertToCoreModel()
        {
            coreCM.ClassificationGroup coreModelObject = new coreCM.ClassificationGroup();
            // Throws NullReferenceException if Identity has been set to null.
            coreModelObject.Identity = Identity.ConvertToCoreModel();
            coreModelObject.Name = Name;
            coreModelObject.Description = Description;
            // The cast does not check range, so a Status with no matching CaptureItemStatus member
            // is passed on as that raw number.
            coreModelObject.Status = (coreEnum.CaptureItemStatus)Status;
            coreModelObject.IsShared = IsShared;
            // Copied even when never set, because the constructor does not assign it; in that case
            // it is DateTime.MinValue.
            coreModelObject.LastModifiedDate = LastModifiedDate;

            // A null Category leaves the core object's Category as the core constructor left it.
            if (Category != null)
                coreModelObject.Category = Category.ConvertToCoreModel();

            // Null and empty both leave the core DocumentGroups unassigned, so the core side
            // cannot tell them apart. Otherwise the converted items are copied one by one into a
            // new core collection.
            if (DocumentGroups != null && DocumentGroups.Count > 0)
            {
                var coreDocumentGroups = DocumentGroups.ConvertToCoreModel();
                coreModelObject.DocumentGroups = new coreCM.DocumentGroupIdentityCollection();
                foreach (var item in coreDocumentGroups)
                    coreModelObject.DocumentGroups.Add(item);
            }

            if (LastModifiedUser != null)
                coreModelObject.LastModifiedUser = LastModifiedUser.ConvertToCoreModel();

            // LockedByModule travels only with a lock owner. A non-zero module with a null
            // LockedBy is dropped.
            if (LockedBy != null)
            {
                coreModelObject.LockedBy = LockedBy.ConvertToCoreModel();
                coreModelObject.LockedByModule = (coreEnum.TransConfModule)LockedByModule;
            }

            // These three are copied unconditionally, so a null or empty folder id reaches the
            // core object as is.
            coreModelObject.ClassificationMaxDocCount = ClassificationMaxDocCount;
            coreModelObject.ClassificationOnlineLearningEnabled = ClassificationOnlineLearningEnabled;
            coreModelObject.ClassificationOnlineLearningFolderId = ClassificationOnlineLearningFolderId;

            // The core object always receives a non-null access collection. A null
            // ResourceAccessTokens becomes an empty one, which counts as no restriction.
            coreResourceModel.ResourceAccessCollection coreAcessTokenCollection = new coreResourceModel.ResourceAccessCollection();
            if (ResourceAccessTokens != null)
                foreach (var accessToken in ResourceAccessTokens)
                    coreAcessTokenCollection.Add(accessToken.ConvertToCoreModel());

            coreModelObject.ResourceAccessTokens = coreAcessTokenCollection;
            // Unchecked cast, like Status: a number with no matching PermissionType member passes
            // through unchanged.
            coreModelObject.ResourcePermissionType = (coreEnum.PermissionType)ResourcePermissionType;

            // The flag is sent regardless of the list. A true flag with a null or empty
            // OverwrittenDocumentTypes reaches the core object with no list assigned.
            coreModelObject.OverwriteDocumentTypes = OverwriteDocumentTypes;

            if (OverwrittenDocumentTypes != null && OverwrittenDocumentTypes.Count > 0)
            {
                var coreOverwrittenDocumentTypes = OverwrittenDocumentTypes.ConvertToCoreModel();
                coreModelObject.OverwrittenDocumentTypes = new coreCM.DocumentTypeIdentityCollection();
                foreach (var item in coreOverwrittenDocumentTypes)
                    coreModelObject.OverwrittenDocumentTypes.Add(item);
            }

            return coreModelObject;
        }

        /// <summary>
        /// This method converts the CoreClassificationGroup model to the ClassificationGroup.
        /// </summary>
        /// <returns>
        /// A ClassificationGroup model is returned.
        /// </returns>
        public void ConvertFromCoreModel(coreCM.ClassificationGroup coreModelObject)
        {
            // Throws before any property is touched, so a null argument leaves this object
            // unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Converts into the existing Identity rather than replacing it. Any other holder of
            // that instance sees the new values.
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            Name = coreModelObject.Name;
            Description = coreModelObject.Description;
            Status = (short)coreModelObject.Status;
            IsShared = coreModelObject.IsShared;
            LastModifiedDate = coreModelObject.LastModifiedDate;

            // Members that are null on the core object keep their current values here instead of
            // being cleared. Converting into a reused instance can therefore keep an older
            // Category, DocumentGroups, LastModifiedUser, LockedBy or OverwrittenDocumentTypes.
            if (coreModelObject.Category != null)
            {
                // A new instance is assigned before converting, so a CategoryIdentity shared with
                // other objects is not modified. The Category notification fires for the empty
                // instance, before its fields are filled.
                Category = new CategoryIdentity();
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }

            if (coreModelObject.DocumentGroups != null)
            {
                DocumentGroups = new DocumentGroupIdentityCollection();
                DocumentGroups.ConvertFromCoreModel(coreModelObject.DocumentGroups);
            }

            if (coreModelObject.LastModifiedUser != null)
            {
                LastModifiedUser = new ResourceIdentity();
                LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            }

            // LockedByModule is read only together with LockedBy. When the core object is
            // unlocked, both keep their current values.
            if (coreModelObject.LockedBy != null)
            {
                LockedBy = new ResourceIdentity();
                LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
                LockedByModule = (short)coreModelObject.LockedByModule;
            }

            ClassificationMaxDocCount = coreModelObject.ClassificationMaxDocCount;
            ClassificationOnlineLearningEnabled = coreModelObject.ClassificationOnlineLearningEnabled;
            ClassificationOnlineLearningFolderId = coreModelObject.ClassificationOnlineLearningFolderId;

            // Converts into the existing collection, so ResourceAccessTokens must be non-null.
            // Because the setter is not used, no ResourceAccessTokens notification is raised.
            ResourceAccessTokens.ConvertFromCoreModel(coreModelObject.ResourceAccessTokens);
            ResourcePermissionType = (short)coreModelObject.ResourcePermissionType;

            OverwriteDocumentTypes = coreModelObject.OverwriteDocumentTypes;

            if (coreModelObject.OverwrittenDocumentTypes != null)
            {
                OverwrittenDocumentTypes = new DocumentTypeIdentityCollection();
                OverwrittenDocumentTypes.ConvertFromCoreModel(coreModelObject.OverwrittenDocumentTypes);
            }
        }

        /// <summary>
        /// The event that is called when one of the properties changed.
        /// </summary>
        /// <param name="propertyName">The name of the property that changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers nothing is raised; the check avoids invoking a null delegate.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
