/*
 * All through ThisYear count up implicitly from 0 to 6, and the later members carry explicit
 * numbers 11 and 14 to 20, so 7 to 10, 12 and 13 belong to no member.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum DueDateFilter
    {
        [EnumMember]
        All = 0,
        [EnumMember]
        Since, 
        [EnumMember]
        Between, 
        [EnumMember]
        Today, 
        [EnumMember]
        ThisWeek, 
        [EnumMember]
        ThisMonth, 
        [EnumMember]
        ThisYear,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        InvalidDueDateFilter = 11,
        [EnumMember]
        Future = 14,
        [EnumMember]
        Last7Days = 15,
        [EnumMember]
        MonthToDate = 16,
        /// <summary>
        /// None is 17, not 0, so an unset filter reads as All rather than None.
        /// </summary>
        [EnumMember]
        None = 17,
        [EnumMember]
        Past = 18,
        [EnumMember]
        YearToDate = 19,
        [EnumMember]
        OnOrBefore = 20,
    }
}
