namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The collection of <see cref="ResourceExtraSettingsSummary"/>
    /// </summary>
    [CollectionDataContract]
    public class ResourceExtraSettingsSummaryCollection : BaseCollection<ResourceExtraSettingsSummary>
    {
    }
}
