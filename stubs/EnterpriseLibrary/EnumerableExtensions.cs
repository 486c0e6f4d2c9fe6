// Stands in for the ForEach extension of the Enterprise Library common block
// (Microsoft.Practices.EnterpriseLibrary.Common.Utility) and of the Unity 2 object builder
// (Microsoft.Practices.ObjectBuilder2), which no registry serves in those versions.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Utility
{
    public static class EnumerableExtensions
    {
        /// <summary>Runs the action for each item, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
        {
            foreach (var item in sequence)
            {
                action(item);
            }
        }
    }
}

namespace Microsoft.Practices.ObjectBuilder2
{
    public static class EnumerableExtensions
    {
        /// <summary>Runs the action for each item, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
        {
            foreach (var item in sequence)
            {
                action(item);
            }
        }
    }
}
