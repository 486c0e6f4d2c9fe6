using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Skins
{
    /// <summary>
    /// Collection of skin Identities.
    /// </summary>
    [CollectionDataContract]
    public class SkinIdentityCollection : BaseCollection<SkinIdentity>
    {
        /// <summary>
        /// Adds the specified skin, if it doesn't exit in the collection.
        /// </summary>
        /// <param name="skin">The skin.</param>
        public void AddUnique(SkinIdentity skin)
        {
            // A null skin is silently ignored rather than rejected, unlike
            // SkinCollection.AddUnique, which validates its argument.
            if (skin != null)
            {
                // Uniqueness is by Id and Version together, so two versions of the same skin are
                // both kept.
                var foundSkin = Find(x => x.Id == skin.Id && x.Version == skin.Version);
                if (foundSkin == null)
                {
                    Add(skin);
                }
            }
        }

        /// <summary>
        /// Attempt to adds the given list of skins to this collection.
        /// </summary>
        /// <param name="skins">The skins.</param>
        public void AddUniqueRange(IEnumerable<SkinIdentity> skins)
        {
            // A null sequence is treated like an empty one and adds nothing.
            if (skins == null)
                return;

            foreach (var skin in skins)
            {
                // Duplicates within the given sequence are also dropped, because each add checks
                // against items already in the collection.
                AddUnique(skin);
            }
        }
    }
}
