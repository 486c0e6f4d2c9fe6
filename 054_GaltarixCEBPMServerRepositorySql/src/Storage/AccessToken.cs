/*
 * Static helpers that pass resource access token reads, writes and deletes to a security
 * repository from RepositoryFactory, keyed by an owner id and a version. They also decide which
 * permission types count as write access. UpdateAccessTokens combines the delete and add calls,
 * and AddAccessTokens can insert a default token before saving.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal static class AccessToken
    {
        /// <summary>
        /// Creates a new security repository on each call and returns that repository's token
        /// collection for the owner at the given version.
        /// </summary>
        public static ResourceAccessCollection GetAccessTokens(string ownerId, double version)
        {
            return RepositoryFactory.CreateSecurityRepository().GetResourceAccessTokens(ownerId, version);
        }

        public static PermissionType GetResourcePermissionType(ResourceIdentity resourceIdentity,
            AccessType accessType, string groupId, double version)
        {
            return RepositoryFactory.CreateSecurityRepository().GetResourceArtifactPermission(resourceIdentity, accessType, groupId, version);
        }

        /// <summary>
        /// A null collection returns at once, with no repository call. When createDefaultAccess is
        /// set and the collection is empty, the token from CreateDefaultAccessToken is added first.
        /// That way an owner saved with no tokens still gets one Write/Promote entry.
        /// </summary>
        public static void AddAccessTokens(string ownerId, double version, ResourceAccessCollection resourceAccessTokens, bool createDefaultAccess)
        {
            if (resourceAccessTokens == null)
            {
                return;
            }

            if (createDefaultAccess && resourceAccessTokens.Count == 0)
            {
                resourceAccessTokens.Add(CreateDefaultAccessToken());
            }

            RepositoryFactory.CreateSecurityRepository().AddResourceAccessTokens(resourceAccessTokens, ownerId, version);
            // The caller's collection is emptied after the repository call, so it cannot be used
            // afterwards to see what was stored.
            resourceAccessTokens.Clear();
        }

        public static void DeleteAccessTokens(string ownerId, double version, bool deletePreviousVersions)
        {
            RepositoryFactory.CreateSecurityRepository().DeleteResourceAccessTokens(ownerId, version, deletePreviousVersions);
        }

        /// <summary>
        /// Tokens are removed only for previousVersion, with earlier versions left in place, and
        /// then the new set is stored under version. When version equals previousVersion, this
        /// replaces the set for that version.
        /// </summary>
        public static void UpdateAccessTokens(string ownerId, double version, ResourceAccessCollection resourceAccessTokens, double previousVersion, bool createDefaultAccess)
        {
            // delete the access tokens is better performance than traversing against all access tokens
            DeleteAccessTokens(ownerId, previousVersion, false);
            AddAccessTokens(ownerId, version, resourceAccessTokens, createDefaultAccess);
        }

        /// <summary>
        /// Promote, Full and OnlineLearning are the only types treated as write access. Any other
        /// value, None included, gives false.
        /// </summary>
        public static bool IsWriteAllowed(PermissionType permissionType)
        {
            return permissionType == PermissionType.Promote ||
                   permissionType == PermissionType.Full ||
                   permissionType == PermissionType.OnlineLearning;
        }

        /// <summary>
        /// Creates the default access token, assigns Everyone as resource identity, Promote as permission type and Write access type
        /// </summary>
        /// <returns>the default access token</returns>
        private static ResourceAccess CreateDefaultAccessToken()
        {
            return new ResourceAccess
            {
                ResourceIdentity = new ResourceIdentity {Id = "7DF43CCDF24611D2804B00104B71BD15"},
                AccessType = AccessType.Write,
                PermissionType = PermissionType.Promote
            };
        }
    }
}
