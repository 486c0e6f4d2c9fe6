/*
 * Serializable list of LayoutColumn items as a collection data contract.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Dashboards
{
    [CollectionDataContract]
    public class LayoutColumnCollection : BaseCollection<LayoutColumn>
    {
        public LayoutColumnCollection()
        {
        }
    }
}
