using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.CCM
{
    /// <summary>
    /// Collection of letterbooks .
    /// </summary>
    [CollectionDataContract(Name = "CCMLetterbookIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMLetterbookIdentityCollection : BaseCollection <CCMLetterbookIdentity, DalsaTix.Core.Model.Integration.CCM.CCMLetterbookIdentity>
    {
        /// <summary>
        /// Initializes a new instance of the CCMLetterbookIdentityCollection class.
        /// </summary>
        public CCMLetterbookIdentityCollection() : base()
        {
        }
    }
}
