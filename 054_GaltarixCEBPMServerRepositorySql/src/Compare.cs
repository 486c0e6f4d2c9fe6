/*
 * Tolerant equality checks for identities: ids are compared as parsed GUIDs and versions within a
 * small tolerance. Every IdentitiesAreEqual overload combines the two checks in the same way for
 * its own identity type, and both must hold.
 */
using System;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    static class Compare
    {
        public static bool VersionsAreEqual(double version1, double version2)
        {
            // Versions count as equal when they differ by less than 0.0001, so 2.0 and 2.00005
            // match while 2.0 and 2.0002 do not.
            return Math.Abs(version1 - version2) < 0.0001;
        }

        /// <summary>
        /// Because both strings are parsed, differences in letter case or in braces and dashes
        /// don't matter. If either string is null or not a valid GUID the result is false, so two
        /// identical unparseable strings still compare unequal.
        /// </summary>
        public static bool GuidsAreEqual(string guid1, string guid2)
        {
            Guid guidval1;
            if (!Guid.TryParse(guid1, out guidval1))
            {
                return false;
            }

            Guid guidval2;
            if (!Guid.TryParse(guid2, out guidval2))
            {
                return false;
            }

            return guidval1.Equals(guidval2);
        }

        public static bool IdentitiesAreEqual(ClassificationGroupIdentity identity1, ClassificationGroupIdentity identity2)
        {
            return GuidsAreEqual(identity1.Id, identity2.Id) && VersionsAreEqual(identity1.Version, identity2.Version);
        }

        public static bool IdentitiesAreEqual(ProjectIdentity identity1, ProjectIdentity identity2)
        {
            return GuidsAreEqual(identity1.Id, identity2.Id) && VersionsAreEqual(identity1.Version, identity2.Version);
        }

        public static bool IdentitiesAreEqual(FolderTypeIdentity identity1, FolderTypeIdentity identity2)
        {
            return GuidsAreEqual(identity1.Id, identity2.Id) && VersionsAreEqual(identity1.Version, identity2.Version);
        }

        public static bool IdentitiesAreEqual(DocumentGroupIdentity identity1, DocumentGroupIdentity identity2)
        {
            return GuidsAreEqual(identity1.Id, identity2.Id) && VersionsAreEqual(identity1.Version, identity2.Version);
        }

        public static bool IdentitiesAreEqual(DocumentTypeIdentity identity1, DocumentTypeIdentity identity2)
        {
            return GuidsAreEqual(identity1.Id, identity2.Id) && VersionsAreEqual(identity1.Version, identity2.Version);
        }
    }
}
