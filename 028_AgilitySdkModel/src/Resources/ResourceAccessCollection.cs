namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;
    using Server = DalsaTix;

    /// <summary>
    /// defines a collection of resource access objects
    /// </summary>
    [CollectionDataContract(Name = "ResourceAccessCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceAccessCollection : BaseCollection<ResourceAccess, DalsaTix.Core.Model.Resources.ResourceAccess>
    {
    }
}
