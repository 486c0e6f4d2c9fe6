using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Activities
{
    [DataContract]
    public class CompletedActivitiesFilter
    {
        public CompletedActivitiesFilter()
        {
        }

        /// <summary>
        /// Filter completed activities based on connection type
        /// This can be whether the completed activities must be fetched from archived, 
        /// transactional or both the databases
        /// </summary>
        [DataMember]
        public DatabaseConnectionType DatabaseConnectionType { get; set; }

        /// <summary>
        /// This is nullable, so "no date" can be told apart from a given date, unlike
        /// WorkSummaryFilter.Date.
        /// </summary>
        [DataMember]
        public DateTime? Date { get; set; }
    }
}
