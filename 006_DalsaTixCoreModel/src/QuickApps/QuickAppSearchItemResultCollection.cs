/*
 * Typed collection of QuickAppSearchItemResult items, marked CollectionDataContract so data
 * contract serialization treats it as a list.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.QuickApps
{
    [CollectionDataContract]
    public class QuickAppSearchItemResultCollection : BaseCollection<QuickAppSearchItemResult> 
    {
        public QuickAppSearchItemResultCollection() { }
    }
}
