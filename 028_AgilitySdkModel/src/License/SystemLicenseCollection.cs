/*
 * Serializable collection of system licenses. It only fixes the generic base collection to the SDK
 * system license type and its core licensing counterpart, and has no behaviour of its own.
 */
using CoreModel = DalsaTix.Core.Model.Licensing;
using Agility.Common.Validation;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.License
{
    [CollectionDataContract(Name = "SystemLicenseCollection",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SystemLicenseCollection : BaseCollection<SystemLicense, DalsaTix.Core.Model.Licensing.SystemLicense>
    {
        #region Constructor Declaration
        public SystemLicenseCollection()
        { 
        }
        #endregion
    }
}
