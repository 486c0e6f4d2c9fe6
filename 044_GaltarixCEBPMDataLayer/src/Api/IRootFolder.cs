namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Folder contains documents or subfolders.
    /// </summary>
    public interface IRootFolder : IFolder, IFolderInfo, IRepositoryObjectInfo, IExtendedDataInfo, IExtendedData
    {
        /// <summary>
        /// Sets FolderType from xml definition.
        /// </summary>
        /// <param name="xmlDefinition">Xml definition applied to folder.</param>
        void SetFolderTypeFromXml(string xmlDefinition);

        /// <summary>
        /// Drops FolderType, sets it to null.
        /// </summary>
        void DropFolderType();
    }
}
