/*
 * Display kinds for a target, numbered 0 to 9 by position from Gauge. An unset value reads as
 * Gauge, and inserting a member shifts every later number.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TargetDisplayType
    {
        [EnumMember]
        Gauge,
        [EnumMember]
        Meter,
        [EnumMember]
        Odometer,
        [EnumMember]
        PieGauge,
        [EnumMember]
        RingGauge,
        [EnumMember]
        SimpleMeter,
        [EnumMember]
        Slider,
        [EnumMember]
        Counter,
        [EnumMember]
        BarChart,
        [EnumMember]
        PieChart
    }
}
