/*
 * Typed collection of CaptureSolutionIdentity items, adding no members to BaseCollection.
 */
using DalsaTix.Common;

namespace DalsaTix.Core.Model.CaptureSolutions
{
    public class CaptureSolutionIdentityCollection : BaseCollection<CaptureSolutionIdentity>
    {
    }
}
