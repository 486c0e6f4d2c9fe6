using System;
using System.Runtime.CompilerServices;

namespace DalsaTix.Core.Model.Milestones
{
    // @@PROTOGEN Collection<MilestoneSummary>
    /// <summary>
    /// A collection of MilestoneSummary
    /// </summary>
    [Serializable]
    public class MilestoneSummaryCollection : BaseCollection<MilestoneSummary>
    {
    }
}
