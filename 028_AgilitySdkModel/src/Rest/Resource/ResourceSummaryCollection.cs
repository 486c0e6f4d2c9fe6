namespace Agility.Sdk.Model.Rest.Resource
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model;

    /// <summary>
    /// Represents a DataContract for a Web Service response.
    /// </summary>
    [CollectionDataContract]
    public class ResourceSummaryCollection : BaseCollection<ResourceSummary>
    {
    }
}
