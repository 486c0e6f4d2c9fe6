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
        // Other names of the members above, which callers use.
        DAILY = Daily,
        Day = Daily,
        EveryDay = Daily,
        EveryHour = Hourly,
        EveryMonth = Monthly,
        EveryQuarter = Quarterly,
        EveryWeek = Weekly,
        EveryYear = Annually,
        HOURLY = Hourly,
        Hour = Hourly,
        MONTHLY = Monthly,
        Month = Monthly,
        QUARTERLY = Quarterly,
        Quarter = Quarterly,
        WEEKLY = Weekly,
        Week = Weekly,
        YEARLY = Annually,
        Year = Annually
    }
}
