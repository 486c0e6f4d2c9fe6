/*
 * Keeps asset identities unique by Id: each add method rejects a null argument, then adds an
 * identity only if Find finds no entry with an equal Id string, so the first one seen wins.
 */
#region Using

using Agility.Common.Validation;
using System.Collections.Generic;
using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Assets
{
    /// <summary>
    /// Collection of asset identity.
    /// </summary>
    [CollectionDataContract]
    public class AssetIdentityCollection : BaseCollection<AssetIdentity>
    {

        #region add unique range method
        /// <summary>
        /// Adds the unique range.
        /// </summary>
        /// <param name="assetCollection">The asset collection.</param>
        public void AddUniqueRange(IEnumerable<AssetIdentity> assetCollection)
        {
            ArgumentValidator.ValidateForNotNull("assetCollection", assetCollection);

            foreach (AssetIdentity ep in assetCollection)
            {
                // Each input is also checked against items added earlier in this loop, so repeats
                // within the sequence are dropped; reading Id may first call the asset service.
                if (this.Find(tempEp => tempEp.Id == ep.Id) == null)
                {
                    this.Add(ep);
                }
            }
        }
        #endregion

        #region add unique method
        /// <summary>
        /// Adds the unique.
        /// </summary>
        /// <param name="assetIdentity">The asset identity.</param>
        public void AddUniqueAssetIdentity(AssetIdentity assetIdentity)
        {
            ArgumentValidator.ValidateForNotNull("assetIdentity", assetIdentity);

            // The Id comparison is ordinal and case-sensitive.
            if (this.Find(ep => ep.Id == assetIdentity.Id) == null)
            {
                this.Add(assetIdentity);
            }
        }
        #endregion
    }
}
