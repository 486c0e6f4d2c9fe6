#region Using

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Assets
{
    /// <summary>
    /// A collection of asset summary.
    /// </summary>
    [CollectionDataContract]
    public class AssetSummaryCollection : BaseCollection<AssetSummary>
    {
        #region Populate Assets method

        /// <summary>
        /// Populates the assets.
        /// </summary>
        /// <param name="assets">The assets to poulate in.</param>
        public void PopulateAssets(AssetCollection assets)
        {
            // A null source adds nothing. Existing entries are kept and no duplicate check is
            // made.
            if (assets != null)
            {
                foreach (Asset asset in assets)
                {
                    AssetSummary summary = new AssetSummary();
                    // The identity and category objects are shared with the source asset rather
                    // than copied. AssemblyDotNetVersion stays null.
                    summary.Identity = asset.Identity;
                    summary.Category = asset.Category;
                    summary.Description = asset.Description;

                    Add(summary);
                }
            }
        }
        #endregion

    }
}
