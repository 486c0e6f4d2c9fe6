using System.Collections.Generic;
using System.Linq;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Common
{
    /// <summary>
    /// Value comparisons of collections held by the session data.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// True when both lists are null, or hold equal items in the same order.
        /// </summary>
        public static bool Equals<T>(IList<T> left, IList<T> right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            if (left == null || right == null)
            {
                return false;
            }
            return left.SequenceEqual(right);
        }

        /// <summary>
        /// True when both dictionaries are null, or map the same keys to equal values.
        /// </summary>
        public static bool Equals<TKey, TValue>(IDictionary<TKey, TValue> left, IDictionary<TKey, TValue> right)
        {
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            if (left == null || right == null || left.Count != right.Count)
            {
                return false;
            }
            TValue value;
            return left.All(kvp => right.TryGetValue(kvp.Key, out value) && EqualityComparer<TValue>.Default.Equals(kvp.Value, value));
        }
    }
}
