/*
 * Carries one document for runtime capture processing and maps it to and from the core-model
 * RuntimeDocument. It holds a file path, MIME type, byte data, Base64 text, runtime fields, page
 * images, page data, the fields to return, folder and document type ids, a document group and two
 * flags. The constructor creates every collection and the DocumentGroup so that
 * ConvertFromCoreModel can fill them in place. ConvertToCoreModel instead builds a fresh core
 * object, copies the scalars, then appends converted items to that object's collections.
 * OnPropertyChanged is public and no setter here calls it, so PropertyChanged fires only when
 * outside code invokes it.
 */
#define CODE_ANALYSIS
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Capture
{
    [DataContract(Name = "RuntimeDocument", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeDocument : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.RuntimeDocument>
    {
    
        /// <summary>
        /// Data is the one reference member left null, and the strings start empty.
        /// DataContractSerializer skips this constructor, so collections omitted from a payload are
        /// null after deserialization. ConvertToCoreModel skips null collections, while
        /// ConvertFromCoreModel requires them to be set.
        /// </summary>
        public RuntimeDocument()
        {
            RuntimeFields = new RuntimeFieldCollection();
            PageImages = new PageImageDataCollection();
            FieldsToReturn = new RuntimeFieldIdentityCollection();
            DocumentGroup = new DocumentGroupIdentity();
            PageDataList = new PageDataCollection();
            FilePath = string.Empty;
            MimeType = string.Empty;
            FolderId = string.Empty;
            DocumentTypeId = string.Empty;
            FolderTypeId = string.Empty;
            Base64Data = string.Empty;
            DocumentTypeName = string.Empty;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion // INotifyPropertyChanged

        [DataMember(Name = "FilePath", Order = 1, IsRequired = false)]
        public string FilePath {get;set;}

        [DataMember(Name = "MimeType", Order = 2, IsRequired = false)]
        public string MimeType {get;set;}

        /// <summary>
        /// The #define CODE_ANALYSIS at the top keeps this SuppressMessage attribute in the
        /// compiled output, since the attribute is conditional on that symbol.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Required byte[]")]
        [DataMember(Name = "Data", Order = 3, IsRequired = false)]
        public Byte[] Data {get;set;}

        [DataMember(Name = "RuntimeFields", Order = 4, IsRequired = false)]
        public RuntimeFieldCollection RuntimeFields {get;set;}

        [DataMember(Name = "FolderId", Order = 5, IsRequired = false)]
        public string FolderId {get;set;}

        [DataMember(Name = "DocumentTypeId", Order = 6, IsRequired = false)]
        public string DocumentTypeId {get;set;}

        [DataMember(Name = "FolderTypeId", Order = 7, IsRequired = false)]
        public string FolderTypeId {get;set;}

        [DataMember(Name = "Base64Data", Order = 8, IsRequired = false)]
        public string Base64Data {get;set;}

        /// <summary>
        /// The wire name PageImageDataCollection differs from the property name, so serialized data
        /// must use the wire name.
        /// </summary>
        [DataMember(Name = "PageImageDataCollection", Order = 9, IsRequired = false)]
        public PageImageDataCollection PageImages {get;set;}

        [DataMember(Name = "FieldsToReturn", Order = 10, IsRequired = false)]
        public RuntimeFieldIdentityCollection FieldsToReturn {get;set;}

        [DataMember(Name = "ReturnAllFields", Order = 11, IsRequired = false)]
        public Boolean ReturnAllFields {get;set;}

        [DataMember(Name = "PageDataList", Order = 12, IsRequired = false)]
        public PageDataCollection PageDataList {get;set;}

        [DataMember(Name = "DeleteDocument", Order = 13, IsRequired = false)]
        public Boolean DeleteDocument {get;set;}

        [DataMember(Name = "DocumentTypeName", Order = 14, IsRequired = false)]
        public string DocumentTypeName {get;set;}

        [DataMember(Name = "DocumentGroup", Order = 15, IsRequired = false)]
        public DocumentGroupIdentity DocumentGroup {get;set;}

        #region IExtensibleDataObject
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible
    
        public DalsaTix.Core.Model.Capture.RuntimeDocument ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.RuntimeDocument();
            coreModelObject.FilePath = FilePath;
            coreModelObject.MimeType = MimeType;
            // The array reference is assigned, so the core object and this instance share the same
            // bytes, and later changes to the array's contents are seen through both.
            coreModelObject.Data = Data;
            coreModelObject.FolderId = FolderId;
            coreModelObject.DocumentTypeId = DocumentTypeId;
            coreModelObject.FolderTypeId = FolderTypeId;
            coreModelObject.Base64Data = Base64Data;
            coreModelObject.ReturnAllFields = ReturnAllFields;
            coreModelObject.DeleteDocument = DeleteDocument;
            coreModelObject.DocumentTypeName = DocumentTypeName;
            // Each null collection is skipped, which leaves the matching core collection
            // untouched. Otherwise converted items are added one by one; for example, two runtime
            // fields here add two items to coreModelObject.RuntimeFields.
            if (RuntimeFields != null)
            {
                foreach (var item in RuntimeFields.ConvertToCoreModel())
                {
                    coreModelObject.RuntimeFields.Add(item);
                }
            }
            if (PageImages != null)
            {
                foreach (var item in PageImages.ConvertToCoreModel())
                {
                    coreModelObject.PageImages.Add(item);
                }
            }
            if (FieldsToReturn != null)
            {
                foreach (var item in FieldsToReturn.ConvertToCoreModel())
                {
                    coreModelObject.FieldsToReturn.Add(item);
                }
            }
            // A null DocumentGroup leaves the core object's DocumentGroup unset by this method.
            if (DocumentGroup != null)
            {
                coreModelObject.DocumentGroup = this.DocumentGroup.ConvertToCoreModel();
            }
            if (PageDataList != null)
            {
                foreach (var item in PageDataList.ConvertToCoreModel())
                {
                    coreModelObject.PageDataList.Add(item);
                }
            }
            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.RuntimeDocument coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			
            FilePath = coreModelObject.FilePath;
            MimeType = coreModelObject.MimeType;
            Data = coreModelObject.Data;
            FolderId = coreModelObject.FolderId;
            DocumentTypeId = coreModelObject.DocumentTypeId;
            FolderTypeId = coreModelObject.FolderTypeId;
            Base64Data = coreModelObject.Base64Data;
            DocumentTypeName = coreModelObject.DocumentTypeName;
            // These calls dereference RuntimeFields, PageImages, FieldsToReturn and PageDataList
            // without checks, so each must be non-null. They keep the existing collection objects
            // and pass the core collections to them.
            RuntimeFields.ConvertFromCoreModel(coreModelObject.RuntimeFields);
            PageImages.ConvertFromCoreModel(coreModelObject.PageImages);
            FieldsToReturn.ConvertFromCoreModel(coreModelObject.FieldsToReturn);
            ReturnAllFields = coreModelObject.ReturnAllFields;
            DeleteDocument = coreModelObject.DeleteDocument;
            PageDataList.ConvertFromCoreModel(coreModelObject.PageDataList);
            // Only a non-null core DocumentGroup is copied. A null one leaves this instance's
            // current DocumentGroup and its values unchanged.
            if (coreModelObject.DocumentGroup != null)
            {
                DocumentGroup.ConvertFromCoreModel(coreModelObject.DocumentGroup);
            }
        }
        #endregion ICoreModelConvertible


        #region INotifyPropertyChanged implementation
        /// <summary>
        /// Called when a property is changed.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        public void OnPropertyChanged(string propertyName)
        {
        	// Taking a local copy of the delegate avoids a null call if the last handler is
        	// removed on another thread after the test.
        	PropertyChangedEventHandler handler = PropertyChanged;
        	if(handler != null)
        	{
        		handler(this, new PropertyChangedEventArgs(propertyName));
        	}
        }
        #endregion // INotifyPropertyChanged implementation
    }
}
