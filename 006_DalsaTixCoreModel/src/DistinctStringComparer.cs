using System.Collections.Generic;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// Class for comparing strings.
    /// </summary>
    public class DistinctStringComparer : IEqualityComparer<string>
    {
        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>True if the specified objects are equal; otherwise, false.</returns>
        public bool Equals(string x, string y)
        {
            // Unlike the default string comparer, null is rejected here rather than treated as
            // equal to null, so a set or dictionary built with this comparer cannot hold a null
            // key.
            ArgumentValidator.ValidateForNotNull("x", x);
            ArgumentValidator.ValidateForNotNull("y", y);
            // The == operator is ordinal and case-sensitive, so "Map" and "map" count as distinct.
            return x == y;
        }

        /// <summary>
        /// Returns hashcode of the passed string
        /// </summary>
        /// <param name="obj">string to be hashed.</param>
        /// <returns>Hash key</returns>
        public int GetHashCode(string obj)
        {
            ArgumentValidator.ValidateForNotNull("obj", obj);
            // Must agree with Equals: the hash is ordinal and case-sensitive, matching the == test
            // above.
            return obj.GetHashCode();
        }
    }
}
