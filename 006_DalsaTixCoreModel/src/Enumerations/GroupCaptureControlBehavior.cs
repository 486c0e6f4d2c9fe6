/*
 * Says when a group capture control is expanded. AlwaysOpen is 0 and the default, then
 * AlwaysCollapsed, OpenWhenInvalid and OpenWhenFilled follow as 1 to 3.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum GroupCaptureControlBehavior
    {
        [EnumMember]
        AlwaysOpen = 0,
        [EnumMember]
        AlwaysCollapsed,
        [EnumMember]
        OpenWhenInvalid,
        [EnumMember]
        OpenWhenFilled
    }
}
