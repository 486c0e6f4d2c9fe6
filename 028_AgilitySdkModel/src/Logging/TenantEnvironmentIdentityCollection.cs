namespace Agility.Sdk.Model.Logging
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Logging.TenantEnvironmentIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "TenantEnvironmentIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantEnvironmentIdentityCollection : BaseCollection<Agility.Sdk.Model.Logging.TenantEnvironmentIdentity, DalsaTix.Core.Model.Logging.TenantEnvironmentIdentity>
    {
    }
}
