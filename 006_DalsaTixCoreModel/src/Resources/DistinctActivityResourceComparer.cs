namespace DalsaTix.Core.Model.Resources
{
    using System;
    using System.Collections.Generic;
    using Agility.Common.Validation;

    /// <summary>
    /// A custom implementation of the IEqualityComparer interface that compares ActivityResource object.
    /// </summary>
    public class DistinctActivityResourceComparer : IEqualityComparer<ActivityResource>
    {
        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>
        /// true if the specified objects are equal; otherwise, false.
        /// </returns>
        public bool Equals(ActivityResource x, ActivityResource y)
        {
            ArgumentValidator.ValidateForNotNull("x", x);
            ArgumentValidator.ValidateForNotNull("y", y);
            // AssignedResource.Id takes part only when both sides have an assigned resource whose
            // non-empty Id differs from their own Id. Example: x {Id A, assigned B} and y {Id A,
            // assigned C} are not equal. If y has no assigned resource, they are equal.
            if (x.AssignedResource != null && !String.IsNullOrEmpty(x.AssignedResource.Id) && x.AssignedResource.Id != x.Id
                && y.AssignedResource != null && !String.IsNullOrEmpty(y.AssignedResource.Id) && y.AssignedResource.Id != y.Id)
            {
                return x.Id == y.Id && x.AssignedResource.Id == y.AssignedResource.Id;
            }
            return x.Id == y.Id; ;
        }

        /// <summary>
        /// Returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> for which a hash code is to be returned.</param>
        /// <returns>A hash code for the specified object.</returns>
        /// <exception cref="T:System.ArgumentNullException">The type of <paramref name="obj"/> is a reference type and <paramref name="obj"/> is null.</exception>
        public int GetHashCode(ActivityResource obj)
        {
            // The hash uses Id alone. This stays consistent with Equals, because equal items
            // always share the same Id.
            ArgumentValidator.ValidateForNotNull("obj", obj);
            return obj.Id.GetHashCode();
        }
    }
}
