using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.CCM
{
    /// <summary>
    /// Collection of letterbooks .
    /// </summary>
    [CollectionDataContract(Name = "CCMLetterbookIdentityCollection", Namespace = SDKConstants.sdkNamespace)]
    public class CCMLetterbookIdentityCollection : BaseCollection <CCMLetterbookIdentity, Server.Core.Model.Integration.CCM.CCMLetterbookIdentity>
    {
        /// <summary>
        /// Initializes a new instance of the CCMLetterbookIdentityCollection class.
        /// </summary>
        public CCMLetterbookIdentityCollection() : base()
        {
        }
    }
}
