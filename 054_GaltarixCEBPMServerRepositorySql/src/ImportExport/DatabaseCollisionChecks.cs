/*
 * Answers the import's collision questions through the storage service registered for
 * ICaptureObjectStatus. The three name checks differ only in the group type they pass. The
 * classification and extraction checks first copy id, version and name of their group identity
 * into a ProjectIdentity, so all three end in one NameExists call that also takes the category id.
 */
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Categories;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.ImportExport
{
    /// <summary>
    /// Whether an imported project meets one in the database: by identity (any version of its id)
    /// or by name among the objects of its kind in its category.
    /// </summary>
    internal static class DatabaseCollisionChecks
    {
        public static bool ProjectExistsInDatabase(ProjectIdentity projectIdentity)
        {
            // The version argument is -1 here, while the folder type import asks about the exact
            // version it is about to store.
            return StorageServiceFactory.GetService<ICaptureObjectStatus>().Exists(projectIdentity.Id, -1d);
        }

        public static bool ClassificationProjectNameExists(ClassificationGroupIdentity identity, CategoryIdentity category)
        {
            // Only Id, Version and Name are copied; no other part of the group identity reaches
            // the name check.
            return NameExists(new ProjectIdentity { Id = identity.Id, Version = identity.Version, Name = identity.Name }, category, GroupType.ClassificationGroup);
        }

        public static bool ExtractionProjectNameExists(DocumentGroupIdentity identity, CategoryIdentity category)
        {
            return NameExists(new ProjectIdentity { Id = identity.Id, Version = identity.Version, Name = identity.Name }, category, GroupType.DocumentGroup);
        }

        public static bool SharedProjectNameExists(ProjectIdentity identity, CategoryIdentity category)
        {
            return NameExists(identity, category, GroupType.Project);
        }

        /// <summary>
        /// Shared by the three public checks; the group type decides which kind of stored object
        /// the name is compared against.
        /// </summary>
        private static bool NameExists(ProjectIdentity identity, CategoryIdentity category, GroupType groupType)
        {
            return StorageServiceFactory.GetService<ICaptureObjectStatus>().NameExists(identity, category.Id, groupType);
        }
    }
}
