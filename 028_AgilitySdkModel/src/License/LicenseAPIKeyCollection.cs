/*
 * Serializable collection of SDK license API keys. It declares no members, so item storage and
 * conversion to the core licensing type come from its generic base class.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.License
{
    [CollectionDataContract(Name = "LicenseAPIKeyCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseAPIKeyCollection : BaseCollection<LicenseAPIKey, DalsaTix.Core.Model.Licensing.LicenseAPIKey>
    {
        #region Constructor Declaration
        public LicenseAPIKeyCollection()
        { 
        }
        #endregion
    }
}
