namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.CaptureInfo"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CaptureInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.CaptureInfo>
    {
        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        [DataMember(Name = "FolderId", Order = 1, IsRequired = false)]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets the document id.
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 2, IsRequired = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the add page to existing document.
        /// </summary>
        [DataMember(Name = "AddPageToExistingDocument", Order = 3, IsRequired = false)]
        public bool AddPageToExistingDocument { get; set; }

        /// <summary>
        /// Gets or sets the save document to file system.
        /// </summary>
        [DataMember(Name = "SaveDocumentToFileSystem", Order = 4, IsRequired = false)]
        public bool SaveDocumentToFileSystem { get; set; }

        /// <summary>
        /// Gets or sets the document type identity.
        /// </summary>
        [DataMember(Name = "DocumentTypeIdentity", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentTypeIdentity DocumentTypeIdentity { get; set; }

        /// <summary>
        /// Gets or sets the folder type identity.
        /// </summary>
        [DataMember(Name = "FolderTypeIdentity", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FolderTypeIdentity FolderTypeIdentity { get; set; }

        /// <summary>
        /// Gets or sets the add pages to existing document.
        /// </summary>
        [DataMember(Name = "AddPagesToExistingDocument", Order = 7, IsRequired = false)]
        public bool AddPagesToExistingDocument { get; set; }

        /// <summary>
        /// Gets or sets the insert index.
        /// </summary>
        [DataMember(Name = "InsertIndex", Order = 8, IsRequired = false)]
        public int InsertIndex { get; set; }

        /// <summary>
        /// Gets or sets the source file name.
        /// </summary>
        [DataMember(Name = "SourceFileName", Order = 9, IsRequired = false)]
        public string SourceFileName { get; set; }

        /// <summary>
        /// Gets or sets the station id.
        /// </summary>
        [DataMember(Name = "StationId", Order = 10, IsRequired = false)]
        public string StationId { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.CaptureInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.CaptureInfo();
            coreModelObject.FolderId = this.FolderId;
            coreModelObject.DocumentId = this.DocumentId;
            coreModelObject.AddPageToExistingDocument = this.AddPageToExistingDocument;
            coreModelObject.SaveDocumentToFileSystem = this.SaveDocumentToFileSystem;
            if (this.DocumentTypeIdentity != null)
            {
                coreModelObject.DocumentTypeIdentity = this.DocumentTypeIdentity.ConvertToCoreModel();
            }
            if (this.FolderTypeIdentity != null)
            {
                coreModelObject.FolderTypeIdentity = this.FolderTypeIdentity.ConvertToCoreModel();
            }
            coreModelObject.AddPagesToExistingDocument = this.AddPagesToExistingDocument;
            coreModelObject.InsertIndex = this.InsertIndex;
            coreModelObject.SourceFileName = this.SourceFileName;
            coreModelObject.StationId = this.StationId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.CaptureInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.FolderId = coreModelObject.FolderId;
            this.DocumentId = coreModelObject.DocumentId;
            this.AddPageToExistingDocument = coreModelObject.AddPageToExistingDocument;
            this.SaveDocumentToFileSystem = coreModelObject.SaveDocumentToFileSystem;
            if (coreModelObject.DocumentTypeIdentity != null)
            {
                this.DocumentTypeIdentity = new Agility.Sdk.Model.Capture.DocumentTypeIdentity();
                this.DocumentTypeIdentity.ConvertFromCoreModel(coreModelObject.DocumentTypeIdentity);
            }
            if (coreModelObject.FolderTypeIdentity != null)
            {
                this.FolderTypeIdentity = new Agility.Sdk.Model.Capture.FolderTypeIdentity();
                this.FolderTypeIdentity.ConvertFromCoreModel(coreModelObject.FolderTypeIdentity);
            }
            this.AddPagesToExistingDocument = coreModelObject.AddPagesToExistingDocument;
            this.InsertIndex = coreModelObject.InsertIndex;
            this.SourceFileName = coreModelObject.SourceFileName;
            this.StationId = coreModelObject.StationId;
        }
    }
}
