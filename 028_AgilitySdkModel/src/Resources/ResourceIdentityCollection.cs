namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;
    using Agility.Common.Settings;
    using Server = DalsaTix;

    /// <summary>
    /// Collection of resource identity objects
    /// </summary>
    [CollectionDataContract(Name = "ResourceIdentityCollection", Namespace = Constants.Sdk)]
    public class ResourceIdentityCollection : BaseCollection<ResourceIdentity, Server.Core.Model.Resources.ResourceIdentity>
    {
    }
}
