/*
 * Serializable collection of station licenses. It declares nothing beyond a constructor, so
 * everything it does comes from the generic base collection, parameterized with the SDK and core
 * station license types.
 */
using CoreModel = DalsaTix.Core.Model.Licensing;
using Agility.Common.Validation;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.License
{
    [CollectionDataContract(Name = "StationLicenseCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StationLicenseCollection : BaseCollection<StationLicense, DalsaTix.Core.Model.Licensing.StationLicense>
    {
        #region Constructor Declaration
        public StationLicenseCollection()
        { 
        }
        #endregion
    }
}
