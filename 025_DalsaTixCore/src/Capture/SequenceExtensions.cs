using System;
using System.Collections.Generic;
using System.Linq;

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Sequence helpers of the capture processors.
    /// </summary>
    internal static class SequenceExtensions
    {
        /// <summary>
        /// The items of the sequence, with each item that matches replaced by the replacement.
        /// </summary>
        public static IEnumerable<T> Replace<T>(this IEnumerable<T> source, Func<T, bool> match, T replacement)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            return source.Select(item => match(item) ? replacement : item).ToList();
        }
    }
}
