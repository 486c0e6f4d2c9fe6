using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Skins
{
    /// <summary>
    /// Collection of skin summaries.
    /// </summary>
    [CollectionDataContract]
    public class SkinSummary2Collection : BaseCollection<SkinSummary2>
    {
    }
}
