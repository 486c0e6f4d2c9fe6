/*
 * Declares the serialized collection contract for DataCenterIdentity items, with all behaviour
 * supplied by BaseCollection, typed with the SDK item and its core counterpart.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
    [CollectionDataContract(Name = "DataCenterIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataCenterIdentityCollection : BaseCollection<DataCenterIdentity, DalsaTix.Core.Model.Tenants.DataCenterIdentity>
    {
    }
}
