/*
 * Declares the serialized collection contract for DataCenter items; all behaviour comes from
 * BaseCollection, typed with the SDK item and its core model counterpart.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
    [CollectionDataContract(Name = "DataCenterCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataCenterCollection : BaseCollection<DataCenter, DalsaTix.Core.Model.Tenants.DataCenter>
    {
    }
}
