namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    /// <summary>
    /// The Subordinate collection.
    /// </summary>
    [CollectionDataContract]
    public class SubordinateCollection : BaseCollection<Subordinate>
    {
        /// <summary>
        /// Add Unique Subordinates.
        /// </summary>
        /// <param name="subordinate">
        /// Subordinate to be added.
        /// </param>
        public void AddUnique(Subordinate subordinate)
        {
            // Ids are matched ignoring case, so "G1" and "g1" count as the same subordinate and
            // only the first one added is kept.
            if (this.Find(fld => fld.Identity.Id.Equals(subordinate.Identity.Id, System.StringComparison.OrdinalIgnoreCase)) == null)
            {
                this.Add(subordinate);
            }
        }

        /// <summary>
        /// Adds unique subordinates.
        /// </summary>
        /// <param name="subordinates">
        /// Subordinates.
        /// </param>
        public void AddUniqueRange(SubordinateCollection subordinates)
        {
            // A null source collection is rejected up front rather than being treated as an empty
            // range.
            ArgumentValidator.ValidateForNotNull("subordinates", subordinates);

            // Items already held, or repeated within the source, are skipped, and the order of
            // first occurrence is kept.
            foreach (var subordinate in subordinates)
            {
                this.AddUnique(subordinate);
            }
        }
    }
}
