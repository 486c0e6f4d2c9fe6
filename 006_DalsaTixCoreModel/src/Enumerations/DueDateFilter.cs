using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Only All has an explicit value; the rest count up from it (Since = 1 … ThisYear = 6). New
    /// members belong at the end so stored numbers keep their meaning.
    /// </summary>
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
        AfterDueDate = 7,
        BetweenDueDate = 8,
        Future = 9,
        Last7Days = 10,
        MonthToDate = 11,
        None = 12,
        Past = 13,
        YearToDate = 14,
    }
}
