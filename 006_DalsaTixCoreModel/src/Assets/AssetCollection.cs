#region Using

using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;

#endregion

namespace DalsaTix.Core.Model.Assets
{
    /// <summary>
    /// A collection of assets.
    /// </summary>
    [CollectionDataContract]
    public class AssetCollection : BaseCollection<Asset>
    {
        #region Asset collection methods

        /// <summary>
        /// Adds the unique asset if not present in the collection.
        /// </summary>
        /// <param name="asset">The asset to be added.</param>
        public void AddUniqueAsset(Asset asset)
        {
            // Duplicates are matched by identity id. Reading Identity.Id may call the asset
            // service when an id is empty and only a name is set.
            if (this.Find(tempAsset => tempAsset.Identity.Id == asset.Identity.Id) == null)
            {
                Add(asset);
            }
        }

        /// <summary>
        /// Adds the unique range with the incoming source asset list
        /// </summary>
        /// <param name="assets">The asset list.</param>
        public void AddUniqueRange(AssetCollection assets)
        {
            // A null or empty source leaves the collection unchanged and does not throw.
            if (assets != null && assets.Count > 0)
            {
                foreach (Asset asset in assets)
                {
                    AddUniqueAsset(asset);
                }
            }
        }

        #endregion


    }
}
