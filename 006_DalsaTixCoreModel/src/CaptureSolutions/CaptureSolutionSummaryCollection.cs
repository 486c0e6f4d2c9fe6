/*
 * Typed collection of CaptureSolutionSummary items, adding no members to BaseCollection.
 */
using ProtoBuf;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    public class CaptureSolutionSummaryCollection : BaseCollection<CaptureSolutionSummary>
    {
    }
}
