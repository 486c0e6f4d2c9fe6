/*
 * Serializable collection of volume license allocations. It declares only a constructor and takes
 * its storage and conversion from the generic base bound to the SDK and core allocation types.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.License
{
    [CollectionDataContract(Name = "VolumeLicenseAllocationCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VolumeLicenseAllocationCollection : BaseCollection<VolumeLicenseAllocation, DalsaTix.Core.Model.Licensing.VolumeLicenseAllocation>
    {
        #region Constructor Declaration
        public VolumeLicenseAllocationCollection()
        {
        }
        #endregion
    }
}
