using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Queries
{
    /// <summary>
    /// Collection of QueryInfo objects
    /// </summary>
    [CollectionDataContract]
    public class QueryInfoCollection : BaseCollection<QueryInfo>
    {
        /// <summary>
        /// Add a unique QueryInfo item based on its identity (Id)
        /// </summary>
        public void AddUnique(QueryInfo queryInfo)
        {
            // Duplicates are judged by Identity.Id only, so an item whose Id is already present is
            // silently dropped even if its other details differ. Both Identity values must be
            // non-null, or this throws.
            if (Find(x => x.Identity.Id == queryInfo.Identity.Id) == null)
            {
                Add(queryInfo);
            }
        }

        /// <summary>
        /// Add each unique QueryInfo item from the collection to the end of the QueryInfoCollection
        /// </summary>
        public void AddUniqueRange(QueryInfoCollection queryInfoCollection)
        {
            // A null or empty source is ignored rather than rejected.
            if (queryInfoCollection != null && queryInfoCollection.Count > 0)
            {
                foreach (QueryInfo queryInfo in queryInfoCollection)
                {
                    // Items are checked one at a time, so duplicates within the source itself are
                    // also dropped and the first occurrence wins.
                    AddUnique(queryInfo);
                }
            }
        }
    }
}
