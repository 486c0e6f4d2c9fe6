/*
 * Serializable data-contract form of a batch capture request that mirrors a core model BatchInfo
 * field for field: ids, page-adding and saving flags, document and folder type identities, an
 * insert index and a source file name. ConvertToCoreModel builds and returns a new core object,
 * while ConvertFromCoreModel fills this existing instance in place from a core object. Both hand
 * the two nested identities to those identities' own conversion methods.
 */
using System.Runtime.Serialization;

using CoreModel = DalsaTix.Core.Model.Capture;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    [DataContract(Name = "BatchInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BatchInfo : IExtensibleDataObject, ICoreModelConvertible<CoreModel::BatchInfo>
    {
        public BatchInfo()
        {
        }

        /// <summary>
        /// Members marked IsRequired = true must be present in incoming data or the data contract
        /// serializer rejects it. Order fixes each member's position in the serialized form, so
        /// renumbering changes the wire layout.
        /// </summary>
        [DataMember(Name = "BatchId", Order = 1, IsRequired = true)]
        public string BatchId { get; set; }

        [DataMember(Name = "FolderId", Order = 2, IsRequired = true)]
        public string FolderId { get; set; }

        [DataMember(Name = "DocumentId", Order = 3, IsRequired = true)]
        public string DocumentId { get; set; }

        [DataMember(Name = "AddPageToExistingDocument", Order = 4, IsRequired = true)]
        public bool AddPageToExistingDocument { get; set; }

        [DataMember(Name = "SaveDocumentToFileSystem", Order = 5, IsRequired = true)]
        public bool SaveDocumentToFileSystem { get; set; }

        [DataMember(Name = "DocumentTypeIdentity", Order = 6, IsRequired = true)]
        public DocumentTypeIdentity DocumentTypeIdentity { get; set; }

        [DataMember(Name = "FolderTypeIdentity", Order = 7, IsRequired = true)]
        public FolderTypeIdentity FolderTypeIdentity { get; set; }

        /// <summary>
        /// The members from here on are optional. Data without them deserializes with InsertIndex
        /// 0, AddPagesToExistingDocument false and SourceFileName null.
        /// </summary>
        [DataMember(Name = "InsertIndex", Order = 8, IsRequired = false)]
        public int InsertIndex { get; set; }

        [DataMember(Name = "AddPagesToExistingDocument", Order = 9, IsRequired = false)]
        public bool AddPagesToExistingDocument { get; set; }

        [DataMember(Name = "SourceFileName", Order = 10, IsRequired = false)]
        public string SourceFileName { get; set; }
        
        /// <summary>
        /// Holds incoming elements this contract does not recognize, so they survive a read
        /// followed by a write. Neither conversion method copies it.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
        public CoreModel::BatchInfo ConvertToCoreModel()
        {
            CoreModel::BatchInfo bInfo =   new CoreModel::BatchInfo();
            bInfo.BatchId = BatchId;
            bInfo.FolderId = FolderId;
            bInfo.DocumentId = DocumentId;
            bInfo.AddPageToExistingDocument = AddPageToExistingDocument;
            bInfo.SaveDocumentToFileSystem = SaveDocumentToFileSystem;
            // A null identity is skipped, so the core object's identity stays at whatever its
            // constructor sets.
            if(this.DocumentTypeIdentity!= null)
                bInfo.DocumentTypeIdentity = this.DocumentTypeIdentity.ConvertToCoreModel();

            if (this.FolderTypeIdentity != null)
                bInfo.FolderTypeIdentity = this.FolderTypeIdentity.ConvertToCoreModel();

            bInfo.InsertIndex = this.InsertIndex;
            bInfo.AddPagesToExistingDocument = this.AddPagesToExistingDocument;
            bInfo.SourceFileName = this.SourceFileName;
            return bInfo;         
        }

        public void ConvertFromCoreModel(CoreModel::BatchInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.BatchId = coreModelObject.BatchId;
            this.FolderId = coreModelObject.FolderId;
            this.DocumentId = coreModelObject.DocumentId;
            this.AddPageToExistingDocument = coreModelObject.AddPageToExistingDocument;
            this.SaveDocumentToFileSystem = coreModelObject.SaveDocumentToFileSystem;
            // When the core object has no identity, this instance keeps its current one rather
            // than clearing it, so a reused instance can retain an older identity.
            if(coreModelObject.DocumentTypeIdentity!=null)
            {
                this.DocumentTypeIdentity = new DocumentTypeIdentity();
                this.DocumentTypeIdentity.ConvertFromCoreModel(coreModelObject.DocumentTypeIdentity);
            }

            if (coreModelObject.FolderTypeIdentity != null)
            {
                this.FolderTypeIdentity = new FolderTypeIdentity();
                this.FolderTypeIdentity.ConvertFromCoreModel(coreModelObject.FolderTypeIdentity);
            }

            this.InsertIndex = coreModelObject.InsertIndex;
            this.AddPagesToExistingDocument = coreModelObject.AddPagesToExistingDocument;
            this.SourceFileName = coreModelObject.SourceFileName;
        }
    }
}
