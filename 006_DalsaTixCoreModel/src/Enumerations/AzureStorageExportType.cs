namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Determines the type of export to perform.
    /// </summary>
    [DataContract]
    public enum AzureStorageExportType
    {
        /// <summary>
        /// Exports the document and optionally it's resources as a folder.
        /// </summary>
        [EnumMember]
        Folder, // 0

        /// <summary>
        /// Exports a document and optinally it's resources as individual blobs.
        /// </summary>
        [EnumMember]
        IndividualDocuments, // 1
        [EnumMember]
        CaptureFields,

        /// <summary>
        /// Exports an owner's folder as one zip archive.
        /// </summary>
        [EnumMember]
        OwnerExport,
        [EnumMember]
        Zip,
    }
}
