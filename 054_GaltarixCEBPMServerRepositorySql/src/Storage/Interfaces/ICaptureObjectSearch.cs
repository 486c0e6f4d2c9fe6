/*
 * Contract for querying capture object summaries by group type and filter, or the latest one for a
 * group.
 */
using System.Collections.ObjectModel;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage.Interfaces
{
    internal interface ICaptureObjectSearch : IDatabaseService
    {
        Collection<CaptureObjectSummary> GetSummaryCollection(GroupType groupType, GeneralFilter filter);
        /// <summary>
        /// By default the latest summary is taken whatever its release state.
        /// </summary>
        CaptureObjectSummary GetLatestSummary(string groupId, bool latestReleased = false);
    }
}
