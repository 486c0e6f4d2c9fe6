using System;
using System.Collections.Generic;
using System.Linq;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Loading of folders with load options, and of the parts of a folder information on demand.
    /// </summary>
    public static class FolderLoadExtensions
    {
        /// <summary>
        /// Opens a folder; with options that need no whole documents only its structure is loaded.
        /// </summary>
        public static IFolder GetFolderById(this IRepository repository, string folderId, FolderLockType lockType, string lockId, FolderLoadOptions options)
        {
            return options != null && !options.NeedsDocuments
                ? repository.GetFolderStructureById(folderId, lockType, lockId)
                : repository.GetFolderById(folderId, lockType, lockId);
        }

        /// <summary>
        /// Opens the online learning folder for the time of a batch of operations on its documents;
        /// disposing the result releases the lock taken on it.
        /// </summary>
        public static IDisposable GetOnlineLearningFolderById(this IRepository repository, string folderId, FolderLockType lockType, string lockId, FolderLoadOptions options)
        {
            var folder = repository.GetFolderById(folderId, lockType, lockId, options);
            return new FolderScope(repository, folder, lockType);
        }

        /// <summary>
        /// Loads the subfolders of a folder.
        /// </summary>
        public static IList<IFolderInfo> LoadSubfolders(this IFolderInfo folderInfo)
        {
            var folder = folderInfo as IFolder;
            return folder != null
                ? folder.Subfolders.Cast<IFolderInfo>().ToList()
                : new List<IFolderInfo>();
        }

        /// <summary>
        /// Loads a binary extension of a folder; null when the folder has none of that name.
        /// </summary>
        public static IBinaryData LoadBinaryExtension(this IFolderInfo folderInfo, string name)
        {
            var folder = folderInfo as IFolder;
            return folder != null && folder.ExtensionNames.Contains(name) ? folder.GetBinaryDataExtension(name) : null;
        }

        private sealed class FolderScope : IDisposable
        {
            private readonly IRepository _repository;
            private readonly IFolder _folder;
            private readonly FolderLockType _lockType;

            public FolderScope(IRepository repository, IFolder folder, FolderLockType lockType)
            {
                _repository = repository;
                _folder = folder;
                _lockType = lockType;
            }

            public void Dispose()
            {
                if (_lockType != FolderLockType.None)
                {
                    _repository.UnlockFolder(_folder);
                }
            }
        }
    }
}
