namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    using System.Linq;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
    using Extension;
    using Interfaces;

    /// <summary>
    /// Folder type load.
    /// </summary>
    internal class FolderTypeLoad : BaseRepository
    {
        /// <summary>
        /// Declaring the logger for this class
        /// </summary>
        private static readonly Logger Log = Logger.GetTransConfLogger();

        #region Public Methods

        /// <summary>
        /// Loads the specific folder type.
        /// </summary>
        /// <param name="folderTypeIdentity">
        /// The folder type identity.
        /// </param>
        /// <param name="requestedVersion">
        /// Requested version
        /// </param>
        /// <returns>
        /// Folder Type which corresponds to the folder type identity.
        /// </returns>
        public FolderType LoadSpecificFolder(FolderTypeIdentity folderTypeIdentity, RequestedVersion requestedVersion)
        {
            // Find the root folder
            FolderType rootFolderType = this.LoadRootFolder(folderTypeIdentity, requestedVersion);

            // Check whether the root folder is required one
            if (Compare.GuidsAreEqual(folderTypeIdentity.Id, rootFolderType.Identity.Id))
            {
                // Only a root folder is returned with its whole sorted descendant chain.
                Log.LogInfo("The requested folder type is the root folder type. Returning folder type {0}", rootFolderType.PrettyPrintInfo());
                return rootFolderType;
            }

            // If the requested folder type is not a root folder then find the child folder type and it's children
            Log.LogInfo("The requested folder type is not the root folder type. Select the child folder type with id '{0}'", folderTypeIdentity.Id);

            // select our requested folder type from child folder types and select its children
            FolderType folderType = rootFolderType.ChildFolderTypes.FirstOrDefault(ft => Compare.GuidsAreEqual(ft.Identity.Id, folderTypeIdentity.Id));
            // The requested id must be among the descendants of its own root; otherwise it is
            // reported as not found.
            if (folderType == null)
            {
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.FolderTypeNotFound);
            }

            // Children of a non-root folder are taken from the already loaded root tree rather
            // than queried again.
            folderType.ChildFolderTypes = this.SelectFolderTypeChildren(rootFolderType.ChildFolderTypes, folderType.Identity);

            return folderType;
        }

        /// <summary>
        /// Loads the root folder type identified by the given parameter.
        /// </summary>
        /// <param name="folderTypeIdentity">
        /// The folder type identity.
        /// The Id must refer to the desired root folder type, the version identifies which version to load.
        /// </param>
        /// <param name="requestedVersion">
        /// Requested version
        /// </param>
        /// <returns>
        /// The folder type with all children and root identifier.
        /// </returns>
        public FolderType LoadRootFolder(FolderTypeIdentity folderTypeIdentity, RequestedVersion requestedVersion)
        {
            // An empty result is treated as the requested folder itself being the root.
            string rootFolderId = this.FindRootFolderId(requestedVersion, folderTypeIdentity);
            if (string.IsNullOrEmpty(rootFolderId))
            {
                rootFolderId = folderTypeIdentity.Id;
            }

            using (Log.StartNewActivity("Loading the root folder type with id '{0}' for folder type {1} in version {2}", rootFolderId, folderTypeIdentity.PrettyPrintInfo(), requestedVersion))
            {
                // get the folder type, its data, properties, children and all the other stuff.
                return this.GetSortedRootFolder(requestedVersion, rootFolderId, folderTypeIdentity.Version);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the sorted root folder.
        /// </summary>
        /// <param name="requestedVersion">
        /// Requested version
        /// </param>
        /// <param name="rootFolderId">
        /// The root folder id.
        /// </param>
        /// <param name="version">
        /// The requested root folder version
        /// </param>
        /// <returns>
        /// The root folder type. <see cref="FolderType"/>.
        /// </returns>
        /// <exception cref="UserException"> UserException. </exception>
        private FolderType GetSortedRootFolder(RequestedVersion requestedVersion, string rootFolderId, double version)
        {
            // A null result from the reader means no matching version exists and becomes a user
            // exception.
            FolderType rootFolderType = StorageServiceFactory.GetService<IFolderTypeDatabaseReader>().GetRootFolder(requestedVersion, rootFolderId, version);

            if (rootFolderType == null)
            {
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.FolderTypeNotFound);
            }

            return this.SortFolderChildren(rootFolderType);
        }

        /// <summary>
        /// Selects the folder type children.
        /// </summary>
        /// <param name="childFolderTypes">The child folder types to select from.</param>
        /// <param name="parentFolderTypeIdentity">The parent folder type identity.</param>
        /// <returns>Collection of folder types that match the parent filter.</returns>
        private FolderTypeCollection SelectFolderTypeChildren(FolderTypeCollection childFolderTypes, FolderTypeIdentity parentFolderTypeIdentity)
        {
            // The children form a single chain: each step takes the one child of the previous
            // folder, and the loop stops at the first folder with no child.
            FolderTypeCollection folderTypes = new FolderTypeCollection();

            // Actually it is possible to find all children by parent id directly, but for good performance the whole tree
            // is loaded in the GetSortedRootFolder function.

            for (FolderType folderType = childFolderTypes.GetChildOf(parentFolderTypeIdentity); folderType != null;
                folderType = childFolderTypes.GetChildOf(folderType.Identity))
            {
                folderTypes.Add(folderType);
            }

            return folderTypes;
        }

        /// <summary>
        /// Finds the root folder id.
        /// </summary>
        /// <param name="requestedVersion">
        /// Requested version
        /// </param>
        /// <param name="folderTypeIdentity">
        /// The folder type identity.
        /// </param>
        /// <returns>
        /// The root folder Ideitifier <see cref="T:string"/>.
        /// </returns>
        private string FindRootFolderId(RequestedVersion requestedVersion, FolderTypeIdentity folderTypeIdentity)
        {
            return StorageServiceFactory.GetService<IFolderTypeDatabaseReader>().FindRootFolderId(requestedVersion, folderTypeIdentity);
        }

        /// <summary>
        /// Sorts the folder children.
        /// </summary>
        /// <param name="rootFolderType">The folder with the children to sort</param>
        /// <returns>The modified folder type</returns>
        private FolderType SortFolderChildren(FolderType rootFolderType)
        {
            // Rebuilds the children as one parent-to-child chain starting at the root. Folders not
            // on that chain are dropped, and only the first child of each parent is followed.
            FolderType child = rootFolderType.ChildFolderTypes.FirstOrDefault(ft => Compare.GuidsAreEqual(ft.ParentFolderType.Id, rootFolderType.Identity.Id));

            FolderTypeCollection childCollection = new FolderTypeCollection();
            while (child != null)
            {
                childCollection.Add(child);
                child = rootFolderType.ChildFolderTypes.FirstOrDefault(ft => Compare.GuidsAreEqual(ft.ParentFolderType.Id, child.Identity.Id));
            }

            rootFolderType.ChildFolderTypes = childCollection;
            return rootFolderType;
        }

        #endregion
    }
}
