using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Queries
{
    /// <summary>
    /// Collection of QueryIdentity objects
    /// </summary>
    [CollectionDataContract]
    public class QueryIdentityCollection : BaseCollection<QueryIdentity>
    {
    }
}
