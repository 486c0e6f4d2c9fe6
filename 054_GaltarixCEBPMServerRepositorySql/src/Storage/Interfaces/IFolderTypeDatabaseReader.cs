/*
 * Contract for reading folder types: finding a folder type's root folder id, and loading a root
 * folder by id and version.
 */
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces
{
    internal interface IFolderTypeDatabaseReader : IDatabaseService
    {
        FolderType GetRootFolder(RequestedVersion requestedVersion, string rootFolderId, double version);
        string FindRootFolderId(RequestedVersion requestedVersion, FolderTypeIdentity folderTypeIdentity);
    }
}
