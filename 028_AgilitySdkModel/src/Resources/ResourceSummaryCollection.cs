namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;
    using Server = DalsaTix;

    /// <summary>
    /// Collection of resource summary objects
    /// </summary>
    [CollectionDataContract(Name = "ResourceSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceSummaryCollection : BaseCollection<ResourceSummary, DalsaTix.Core.Model.Resources.ResourceSummary>
    {
    }
}
