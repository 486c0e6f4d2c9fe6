/*
 * Strategies for choosing one date among candidates, running from 0 for the first valid date in
 * the list to 3 for the nearest valid future date.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum HandleDateFormat
    {
        [EnumMember]
        FirstValidDateInList = 0,
        [EnumMember]
        NearestValidDateFromToday,
        [EnumMember]
        NearestValidDateInPast,
        [EnumMember]
        NearestValidDateInFuture,        
    }
}
