/*
 * Serializable date filter ranges, exchanged by member name, with values following declaration
 * order.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Date filter range
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DateFilterRangeType
    {
        /// <summary>
        /// None is 0, so an unset field of this type holds None.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        None,

        [System.Runtime.Serialization.EnumMember]
        Today,

        [System.Runtime.Serialization.EnumMember]
        WeekToDate,

        [System.Runtime.Serialization.EnumMember]
        MonthToDate,

        [System.Runtime.Serialization.EnumMember]
        QuarterToDate,

        [System.Runtime.Serialization.EnumMember]
        YearToDate,

    }
}
