/*
 * Typed collection of CaptureSolution items, adding no members to BaseCollection.
 */
using ProtoBuf;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    public class CaptureSolutionCollection : BaseCollection<CaptureSolution>
    {
    }
}
