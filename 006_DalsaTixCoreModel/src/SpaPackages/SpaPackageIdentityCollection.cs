/*
 * Keeps a collection of package identities in which no two entries share both Id and Version;
 * adding a range goes through the single-item add.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    ///  A collection of SpaPackageIdentity class.
    /// </summary>
    [CollectionDataContract]
    public class SpaPackageIdentityCollection : BaseCollection<SpaPackageIdentity>
    {
        /// <inheritdoc />
        public void AddUnique(SpaPackageIdentity package)
        {
            if (package == null)
                return;

            // A match needs both Id and Version equal, so the same Id with another Version is
            // still added.
            if ((Find(x => x.Id == package.Id && x.Version == package.Version) == null))
                Add(package);
        }

        /// <inheritdoc />
        public void AddUniqueRange(SpaPackageIdentityCollection packages)
        {
            if (packages == null || packages.Count <= 0) return;

            foreach (var item in packages)
            {
                // Duplicates inside the incoming collection are dropped too, and null items are
                // skipped.
                AddUnique(item);
            }
        }
    }
}
