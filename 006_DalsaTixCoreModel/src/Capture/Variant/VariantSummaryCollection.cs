/*
 * Data-contract collection of VariantSummary items, adding no members of its own.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Variant
{
    [CollectionDataContract]
    public class VariantSummaryCollection : BaseCollection<VariantSummary>
    {
    }
}
