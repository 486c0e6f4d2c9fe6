/*
 * Typed collection of PageIndex items. ConvertToList copies each item's Index into a new List<int>
 * in enumeration order, and an empty collection gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class PageIndexCollection : BaseCollection<PageIndex>
    {
        public List<int> ConvertToList()
        {
            var indexList = new List<int>();

            foreach (var pageIndex in this)
            {
                indexList.Add(pageIndex.Index);
            }

            return indexList;
        }
    }
}
