namespace Agility.Sdk.Model.AzureStorage
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.AzureStorage.BlobIndexTagFiltersCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "BlobIndexTagFiltersCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BlobIndexTagFiltersCollection : BaseCollection<Agility.Sdk.Model.AzureStorage.BlobIndexTagFilters, DalsaTix.Core.Model.AzureStorage.BlobIndexTagFilters>
    {
    }
}
