namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.DocumentSourceFile"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentSourceFile", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentSourceFile : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentSourceFile>
    {
        /// <summary>
        /// Gets or sets the mime type.
        /// </summary>
        [DataMember(Name = "MimeType", Order = 1, IsRequired = false)]
        public string MimeType { get; set; }

        /// <summary>
        /// Gets or sets the source file id.
        /// </summary>
        [DataMember(Name = "SourceFileId", Order = 2, IsRequired = false)]
        public string SourceFileId { get; set; }

        /// <summary>
        /// Gets or sets the source file.
        /// </summary>
        [DataMember(Name = "SourceFile", Order = 3, IsRequired = false)]
        public System.IO.Stream SourceFile { get; set; }

        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        [DataMember(Name = "FilePath", Order = 4, IsRequired = false)]
        public string FilePath { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 5, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        [DataMember(Name = "FileName", Order = 6, IsRequired = false)]
        public string FileName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.DocumentSourceFile ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.DocumentSourceFile();
            coreModelObject.MimeType = this.MimeType;
            coreModelObject.SourceFileId = this.SourceFileId;
            coreModelObject.SourceFile = this.SourceFile;
            coreModelObject.FilePath = this.FilePath;
            coreModelObject.DisplayName = this.DisplayName;
            coreModelObject.FileName = this.FileName;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentSourceFile coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.MimeType = coreModelObject.MimeType;
            this.SourceFileId = coreModelObject.SourceFileId;
            this.SourceFile = coreModelObject.SourceFile;
            this.FilePath = coreModelObject.FilePath;
            this.DisplayName = coreModelObject.DisplayName;
            this.FileName = coreModelObject.FileName;
        }
    }
}
