/*
 * Makes storage keys from the type name, "$" and a new GUID, and tells whether a key starts with a
 * given type's prefix.
 */
namespace Galtarix.TaldeRo.DocumentServices.Context.Implementation.LocalContext
{
    using System;

    using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;

    /// <summary>
    /// Generate storage keys for local context storages.
    /// </summary>
    internal static class StorageKeyGenerator
    {
        public static string GenerateStorageKey(string storageType, string tenantId, string deploymentType)
        {
            return storageType + "$" + Guid.NewGuid().ToString("D");
        }

        public static bool BelongsToType(string storageType, string key)
        {
            // Null or blank keys never match; the "$" stops type "A" from matching a key such as
            // "AB$...".
            return !string.IsNullOrWhiteSpace(key) && key.StartsWith(storageType + "$");
        }
    }
}
