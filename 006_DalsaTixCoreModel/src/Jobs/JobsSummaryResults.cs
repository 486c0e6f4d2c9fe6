/*
 * Job summary query results, with a total count kept separately from the returned list.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class JobsSummaryResults
    {
        [DataMember]
        public JobsSummary2Collection QueryResults { get; set; }

        [DataMember]
        public int TotalCount { get; set; }
    }
}
