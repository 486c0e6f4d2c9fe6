/*
 * Data-contract type carrying one serializable flag, ReadFromSharedProperties.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessCalendars
{
    [DataContract]
    public class BusinessCalendarData
    {
        [DataMember]
        public bool ReadFromSharedProperties { get; set; }
    }
}
