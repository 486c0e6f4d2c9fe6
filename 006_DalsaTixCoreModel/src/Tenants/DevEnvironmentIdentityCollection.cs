namespace DalsaTix.Core.Model.Tenants
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Sent over WCF as a plain list of development environment identities.
    /// </summary>
    [CollectionDataContract]
    public class DevEnvironmentIdentityCollection : BaseCollection<DevEnvironmentIdentity> 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DevEnvironmentIdentityCollection"/> class.
        /// </summary>
        public DevEnvironmentIdentityCollection()
            : base()
        {
        }
    }
}
