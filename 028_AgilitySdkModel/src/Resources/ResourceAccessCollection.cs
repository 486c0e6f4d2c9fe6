namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;
    using Agility.Common.Settings;
    using Server = DalsaTix;

    /// <summary>
    /// defines a collection of resource access objects
    /// </summary>
    [CollectionDataContract(Name = "ResourceAccessCollection", Namespace = Constants.Sdk)]
    public class ResourceAccessCollection : BaseCollection<ResourceAccess, Server.Core.Model.Resources.ResourceAccess>
    {
    }
}
