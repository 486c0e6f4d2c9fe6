#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// A List of contained elements with added functionality
    /// </summary>
    /// <typeparam name="T">the type of the contained element</typeparam>
    [Serializable]
    [CollectionDataContract]
    public class BaseCollection<T> : List<T>
    {
        #region Constructors

        public BaseCollection() : base() { }

        public BaseCollection(IEnumerable<T> collection)
            : base(collection)
        { }

        #endregion

        /// <summary>
        /// replaces equal item with new item - use for caching to update objects from different type categories
        /// instead of overwriting properties
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0",
                         Justification = "Checked")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1",
                        Justification = "Checked")]
        public void Replace(T sourceItem, T targetItem)
        {
            // Does nothing when either argument is null or sourceItem is absent. Only the first
            // element equal to sourceItem by Equals is replaced, and it keeps its position.
            if (sourceItem != null && targetItem != null)
            {
                int index = IndexOf(sourceItem);
                if (index >= 0)
                {
                    this[index] = targetItem;
                }
            }
        }
    }
}
