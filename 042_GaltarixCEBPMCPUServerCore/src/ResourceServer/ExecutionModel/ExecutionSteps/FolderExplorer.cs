using System;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.ExecutionModel.ExecutionSteps
{
    /// <summary>
    /// Walks a folder tree of the repository.
    /// </summary>
    public static class FolderExplorer
    {
        /// <summary>
        /// Calls the action for every document of the folder, then for those of its subfolders, depth first.
        /// </summary>
        public static void FindAllDocuments(IFolder folder, Action<IDocument> action)
        {
            if (folder == null) throw new ArgumentNullException("folder");
            if (action == null) throw new ArgumentNullException("action");

            foreach (IDocument document in folder.Documents)
            {
                action(document);
            }

            foreach (IFolder subfolder in folder.Subfolders)
            {
                FindAllDocuments(subfolder, action);
            }
        }
    }
}
