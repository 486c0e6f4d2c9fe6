/*
 * Serializable collection of volume licenses. It adds nothing to the generic base collection
 * beyond fixing its SDK item type and the matching core licensing type.
 */
using CoreModel = DalsaTix.Core.Model.Licensing;
using Agility.Common.Validation;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.License
{
    [CollectionDataContract(Name = "VolumeLicenseCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VolumeLicenseCollection : BaseCollection<VolumeLicense, DalsaTix.Core.Model.Licensing.VolumeLicense>
    {
        #region Constructor Declaration
        public VolumeLicenseCollection()
        { 
        }
        #endregion
    }
}
