using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Hourly is pinned to 5 so that Daily can stay 0 and Weekly through Annually keep 1 to 4.
    /// </summary>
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
        Annually,
        // Members the repositories (017, 037, 054) name.
        DAILY = 6,
        Day = 7,
        EveryDay = 8,
        EveryHour = 9,
        EveryMonth = 10,
        EveryQuarter = 11,
        EveryWeek = 12,
        EveryYear = 13,
        HOURLY = 14,
        Hour = 15,
        MONTHLY = 16,
        Month = 17,
        QUARTERLY = 18,
        Quarter = 19,
        WEEKLY = 20,
        Week = 21,
        YEARLY = 22,
        Year = 23,
    }
}
