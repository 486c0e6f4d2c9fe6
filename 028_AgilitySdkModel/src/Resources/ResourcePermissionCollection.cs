namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.ResourcePermissionCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ResourcePermissionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourcePermissionCollection : BaseCollection<Agility.Sdk.Model.Resources.ResourcePermission, DalsaTix.Core.Model.Resources.ResourcePermission>
    {
    }
}
