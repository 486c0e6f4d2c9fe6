namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Resources.ResourceExtensionFieldCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "ResourceExtensionFieldCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceExtensionFieldCollection : BaseCollection<Agility.Sdk.Model.Resources.ResourceExtensionField, DalsaTix.Core.Model.Resources.ResourceExtensionField>
    {
    }
}
