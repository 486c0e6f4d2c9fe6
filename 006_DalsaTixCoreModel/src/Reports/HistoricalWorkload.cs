/*
 * Serializable data-contract holder for one DateTime value exposed as Workload.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Reports
{
    /// <summary>
    /// HistoricalWorkload
    /// </summary>
    [DataContract]
    public class HistoricalWorkload
    {
        [DataMember] 
        public DateTime Workload { get; set; }
    }
}
