/*
 * Recurrence intervals. Daily is 0 and so the default, Weekly through Annually count up implicitly
 * to 4, and Hourly sits at 5 after them.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum Frequency
    {
        [EnumMember]
        Hourly = 5,
        [EnumMember]
        Daily = 0,
        [EnumMember]
        Weekly,
        [EnumMember]
        Monthly,
        [EnumMember]
        Quarterly,
        [EnumMember]
        Annually
    }
}
