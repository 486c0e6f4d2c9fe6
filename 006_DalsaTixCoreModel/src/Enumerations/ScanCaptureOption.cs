namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    ///     Provides scan capture option
    /// </summary>
    [DataContract]
	public enum ScanCaptureOption
    {
        /// <summary>
        ///     Value representing default
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        ///     Value representing create new document
        /// </summary>
        [EnumMember]
        CreateNewDocument,

        /// <summary>
        ///     Value representing add new document to existing folder
        /// </summary>
        [EnumMember]
        AddNewDocumentToExistingFolder,

        /// <summary>
        ///     Value representing add pages to existing document
        /// </summary>
        [EnumMember]
        AddPagesToExistingDocument,

        /// <summary>
        ///     Value representing add documents pages to existing folder
        /// </summary>
        [EnumMember]
        AddDocumentsPagesToExistingFolder,

        /// <summary>
        ///     Value representing create new folder and add documents
        /// </summary>
        [EnumMember]
        CreateNewFolderAndAddDocuments,

        /// <summary>
        ///     Value representing create new subfolder and add documents
        /// </summary>
        [EnumMember]
        CreateNewSubfolderAndAddDocuments,
        [EnumMember]
        Create,
        [EnumMember]
        Folder,
    }
}
