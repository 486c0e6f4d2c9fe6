namespace Agility.Sdk.Model.Categories
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Categories.CategoryIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "CategoryIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CategoryIdentityCollection : BaseCollection<Agility.Sdk.Model.Categories.CategoryIdentity, DalsaTix.Core.Model.Categories.CategoryIdentity>
    {
    }
}
