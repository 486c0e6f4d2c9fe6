/*
 * A collection of regular expression identities that accepts an item only when its Id is present
 * and not already held.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [CollectionDataContract]
    public class RegularExpressionIdentityCollection : BaseCollection<RegularExpressionIdentity>
    {
        /// <summary>
        /// Skips a null item, an Id that is null, empty or whitespace, and an Id equal to an
        /// existing one by case-sensitive string comparison.
        /// </summary>
        public void AddUnique(RegularExpressionIdentity identity)
        {
            if (identity != null && !string.IsNullOrWhiteSpace(identity.Id) && this.Find(x => x.Id == identity.Id) == null)
            {
                this.Add(identity);
            }
        }

        /// <summary>
        /// Passes each item through AddUnique, so with "a" held, adding "a", "b", "b" appends a
        /// single "b"; a null or empty argument does nothing.
        /// </summary>
        public void AddUniqueRange(RegularExpressionIdentityCollection collection)
        {
            if (collection != null && collection.Count > 0)
            {
                foreach (RegularExpressionIdentity val in collection)
                {
                    this.AddUnique(val);
                }
            }
        }
    }
}
