using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Members count up implicitly: Smaller = 0, Larger = 1 … Large = 5, XLarge = 6, XXLarge = 7.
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
        XLarge,
        [EnumMember]
        XXLarge
    }
}
