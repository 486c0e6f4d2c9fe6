/*
 * Serializable collection of product license server entries. It has no members of its own and only
 * binds the generic base collection to the SDK item type and its core licensing counterpart.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Licensing;

namespace Agility.Sdk.Model.License
{
    [CollectionDataContract(Name = "ProductLicenseServersCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProductLicenseServersCollection : BaseCollection<ProductLicenseServers, DalsaTix.Core.Model.Licensing.ProductLicenseServers>
    {
        #region Constructor Declaration
        public ProductLicenseServersCollection()
        { 
        }
        #endregion
    }
}
