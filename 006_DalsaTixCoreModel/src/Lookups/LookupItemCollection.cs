using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Lookups
{
    /// <summary>
    /// Collection class to hold the <see> LookupItem</see>
    /// </summary>
    [CollectionDataContract]
    public class LookupItemCollection : BaseCollection<LookupItem>
    {
    }
}
