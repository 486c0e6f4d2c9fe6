using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Only the first members count up implicitly: Smaller = 0, Larger = 1 … Large = 5.
    /// </summary>
    [DataContract]
    public enum FontSize
    {
        [EnumMember]
        Smaller = 0,
        [EnumMember]
        Larger,
        [EnumMember]
        XXSmall,
        [EnumMember]
        XSmall,
        [EnumMember]
        Medium,
        [EnumMember]
        Large,
        [EnumMember]
        XLarge = 0,
        [EnumMember]
        XXLarge = 0
    }
}
