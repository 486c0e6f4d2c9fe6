namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;
    using Agility.Common.Settings;
    using Server = DalsaTix;

    /// <summary>
    /// Collection of resource summary objects
    /// </summary>
    [CollectionDataContract(Name = "ResourceSummaryCollection", Namespace = Constants.Sdk)]
    public class ResourceSummaryCollection : BaseCollection<ResourceSummary, Server.Core.Model.Resources.ResourceSummary>
    {
    }
}
