namespace Agility.Sdk.Model.AzureStorage
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.AzureStorage.AzureStorageExportSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AzureStorageExportSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AzureStorageExportSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.AzureStorage.AzureStorageExportSettings>
    {
        /// <summary>
        /// Gets or sets the integration site identity.
        /// </summary>
        [DataMember(Name = "IntegrationSiteIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Integration.IntegrationSiteIdentity IntegrationSiteIdentity { get; set; }

        /// <summary>
        /// Gets or sets the container name.
        /// </summary>
        [DataMember(Name = "ContainerName", Order = 2, IsRequired = false)]
        public string ContainerName { get; set; }

        /// <summary>
        /// Gets or sets the folder id.
        /// </summary>
        [DataMember(Name = "FolderId", Order = 3, IsRequired = false)]
        public string FolderId { get; set; }

        /// <summary>
        /// Gets or sets the action if blob exists.
        /// </summary>
        [DataMember(Name = "ActionIfBlobExists", Order = 4, IsRequired = false)]
        public Int16 ActionIfBlobExists { get; set; }

        /// <summary>
        /// Gets or sets the blob name.
        /// </summary>
        [DataMember(Name = "BlobName", Order = 5, IsRequired = false)]
        public string BlobName { get; set; }

        /// <summary>
        /// Gets or sets the job id.
        /// </summary>
        [DataMember(Name = "JobId", Order = 6, IsRequired = false)]
        public string JobId { get; set; }

        /// <summary>
        /// Gets or sets the document id.
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 7, IsRequired = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// Gets or sets the mime type.
        /// </summary>
        [DataMember(Name = "MimeType", Order = 8, IsRequired = false)]
        public string MimeType { get; set; }

        /// <summary>
        /// Gets or sets the input source.
        /// </summary>
        [DataMember(Name = "InputSource", Order = 9, IsRequired = false)]
        public string InputSource { get; set; }

        /// <summary>
        /// Gets or sets the input source type.
        /// </summary>
        [DataMember(Name = "InputSourceType", Order = 10, IsRequired = false)]
        public int InputSourceType { get; set; }

        /// <summary>
        /// Gets or sets the field data format.
        /// </summary>
        [DataMember(Name = "FieldDataFormat", Order = 11, IsRequired = false)]
        public Int16 FieldDataFormat { get; set; }

        /// <summary>
        /// Gets or sets the export type.
        /// </summary>
        [DataMember(Name = "ExportType", Order = 12, IsRequired = false)]
        public Int16 ExportType { get; set; }

        /// <summary>
        /// Gets or sets the blob name type.
        /// </summary>
        [DataMember(Name = "BlobNameType", Order = 13, IsRequired = false)]
        public Int16 BlobNameType { get; set; }

        /// <summary>
        /// Gets or sets the export pages and source file.
        /// </summary>
        [DataMember(Name = "ExportPagesAndSourceFile", Order = 14, IsRequired = false)]
        public bool ExportPagesAndSourceFile { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.AzureStorage.AzureStorageExportSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.AzureStorage.AzureStorageExportSettings();
            if (this.IntegrationSiteIdentity != null)
            {
                coreModelObject.IntegrationSiteIdentity = this.IntegrationSiteIdentity.ConvertToCoreModel();
            }
            coreModelObject.ContainerName = this.ContainerName;
            coreModelObject.FolderId = this.FolderId;
            coreModelObject.ActionIfBlobExists = (DalsaTix.Core.Model.Enumerations.ActionIfBlobExists)this.ActionIfBlobExists;
            coreModelObject.BlobName = this.BlobName;
            coreModelObject.JobId = this.JobId;
            coreModelObject.DocumentId = this.DocumentId;
            coreModelObject.MimeType = this.MimeType;
            coreModelObject.InputSource = this.InputSource;
            coreModelObject.InputSourceType = (DalsaTix.Core.Model.Enumerations.VariableType)this.InputSourceType;
            coreModelObject.FieldDataFormat = (DalsaTix.Core.Model.Enumerations.ExportCaptureFieldDataFormat)this.FieldDataFormat;
            coreModelObject.ExportType = (DalsaTix.Core.Model.Enumerations.AzureStorageExportType)this.ExportType;
            coreModelObject.BlobNameType = (DalsaTix.Core.Model.Enumerations.AzureStorageBlobNameType)this.BlobNameType;
            coreModelObject.ExportPagesAndSourceFile = this.ExportPagesAndSourceFile;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.AzureStorage.AzureStorageExportSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.IntegrationSiteIdentity != null)
            {
                this.IntegrationSiteIdentity = new Agility.Sdk.Model.Integration.IntegrationSiteIdentity();
                this.IntegrationSiteIdentity.ConvertFromCoreModel(coreModelObject.IntegrationSiteIdentity);
            }
            this.ContainerName = coreModelObject.ContainerName;
            this.FolderId = coreModelObject.FolderId;
            this.ActionIfBlobExists = (Int16)coreModelObject.ActionIfBlobExists;
            this.BlobName = coreModelObject.BlobName;
            this.JobId = coreModelObject.JobId;
            this.DocumentId = coreModelObject.DocumentId;
            this.MimeType = coreModelObject.MimeType;
            this.InputSource = coreModelObject.InputSource;
            this.InputSourceType = (int)coreModelObject.InputSourceType;
            this.FieldDataFormat = (Int16)coreModelObject.FieldDataFormat;
            this.ExportType = (Int16)coreModelObject.ExportType;
            this.BlobNameType = (Int16)coreModelObject.BlobNameType;
            this.ExportPagesAndSourceFile = coreModelObject.ExportPagesAndSourceFile;
        }
    }
}
