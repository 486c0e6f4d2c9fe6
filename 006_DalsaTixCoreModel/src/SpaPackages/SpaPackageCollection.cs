using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Package collection class.
    /// </summary>
    [CollectionDataContract(Name = "SpaPackageCollection",
                               ItemName = "SpaPackagesEntry",
                               Namespace = StringConstants.SchemaNamespace)]
    public class SpaPackageCollection : BaseCollection<SpaPackage>
    {
        /// <summary>
        /// AddUnique method
        /// </summary>
        /// <param name="package"> package </param>
        public void AddUnique(SpaPackage package)
        {
            if (package != null)
            {
                var existingPackage = this.Find(
                    delegate (SpaPackage x) { return x.SpaPackageIdentity.Id == package.SpaPackageIdentity.Id && x.SpaPackageIdentity.Version == package.SpaPackageIdentity.Version; });
                if (existingPackage == null)
                {
                    this.Add(package);
                }
            }
        }

        /// <summary>
        /// Adds unique package collection to the collection.
        /// </summary>
        /// <param name="packages">Package collection to be added.</param>
        public void AddUniqueRange(SpaPackageCollection packages)
        {
            if (packages != null && packages.Count > 0)
            {
                foreach (var item in packages)
                {
                    this.AddUnique(item);
                }
            }
        }
    }
}
