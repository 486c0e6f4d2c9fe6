/*
 * Serializable collection of station license allocations. It adds no members and relies on the
 * generic base collection, bound to the SDK allocation type and its core counterpart, for storage
 * and conversion.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.License
{
    [CollectionDataContract(Name = "StationLicenseAllocationCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StationLicenseAllocationCollection : BaseCollection<StationLicenseAllocation, DalsaTix.Core.Model.Licensing.StationLicenseAllocation>
    {
        #region Constructor Declaration
        public StationLicenseAllocationCollection()
        { 
        }
        #endregion
    }
}
