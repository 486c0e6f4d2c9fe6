/*
 * Extension helpers for folder types. GetChildOf looks up a folder by its parent's id.
 * AddChildFolder appends a new subfolder to the root's child list.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Integration.Common.Xml;
using DalsaTix.Common.Utilities;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Extension
{
    internal static class FolderTypeExtensions
    {
        public static FolderType GetChildOf(this FolderTypeCollection folderTypeCollection, FolderTypeIdentity parentFolderIdentity)
        {
            if (parentFolderIdentity == null)
            {
                throw new ArgumentNullException(nameof(parentFolderIdentity), "A null identity cannot have a child.");
            }

            // Returns the first folder whose parent id matches, or null when none does.
            return folderTypeCollection.FirstOrDefault(f => Compare.GuidsAreEqual(f.ParentFolderType.Id, parentFolderIdentity.Id));
        }
        
        public static FolderType AddChildFolder(this FolderType rootFolderType, string name = "")
        {
            // Picks a child that no other child names as parent, which is a leaf. For example,
            // with A under the root and B under A, the result is B. With no children, the root
            // itself is used.
            var parentFolder = rootFolderType.ChildFolderTypes.FirstOrDefault(c => rootFolderType.ChildFolderTypes.All(x => !Compare.GuidsAreEqual(x.ParentFolderType.Id, c.Identity.Id)))?.Identity ?? rootFolderType.Identity;
            var newFolder = new FolderType { Identity = { Id = BinaryConverter.GenerateGuid() } };
            // An empty name gives, with two existing children, "std subfolder 3".
            newFolder.Name = (string.IsNullOrEmpty(name) ? "std" : name) + $" subfolder {rootFolderType.ChildFolderTypes.Count + 1}";
            newFolder.ParentFolderType = parentFolder;
            newFolder.Category = rootFolderType.Category;
            rootFolderType.ChildFolderTypes.Add(newFolder);
            // Returns the root, not the new folder, so calls can be chained.
            return rootFolderType;
        }
    }
}
