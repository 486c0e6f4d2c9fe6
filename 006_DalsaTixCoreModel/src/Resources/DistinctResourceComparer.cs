namespace DalsaTix.Core.Model.Resources
{
    using Agility.Common.Validation;
    using System.Collections.Generic;

    /// <summary>
    /// Resource Comparer
    /// </summary>
    public class DistinctResourceComparer : IEqualityComparer<Resource>
    {
        /// <summary>
        /// Check if <see cref="Resource.Identity.Id"/> are equals
        /// </summary>
        /// <param name="x">A <see cref="Resource"/> type obj</param>
        /// <param name="y">A <see cref="Resource"/> type obj</param>
        /// <returns>True if x.Identity.Id == y.Identity.Id</returns>
        public bool Equals(Resource x, Resource y)
        {
            // Null arguments are rejected rather than treated as equal, so collections holding
            // null resources cannot use this comparer.
            ArgumentValidator.ValidateForNotNull(nameof(x), x);
            ArgumentValidator.ValidateForNotNull(nameof(y), y);
            return x.Identity.Id == y.Identity.Id;
        }

        /// <summary>
        /// Returns <see cref="Resource.Identity.Id"></see>
        /// </summary>
        /// <param name="obj">A <see cref="Resource"/> type object</param>
        /// <returns>A <see cref="Resource.Identity.Id"/></returns>
        public int GetHashCode(Resource obj)
        {
            ArgumentValidator.ValidateForNotNull(nameof(obj), obj);

            // The hash must come from the same id that Equals compares, so that resources with
            // equal ids land in the same bucket and Distinct removes the duplicates.
            return obj.Identity.Id.GetHashCode();
        }
    }
}
