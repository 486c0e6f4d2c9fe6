/*
 * Serializable collection of version summaries with no members of its own.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [CollectionDataContract]
    public class VersionSummaryCollection : BaseCollection<VersionSummary>
    {
    }
}
