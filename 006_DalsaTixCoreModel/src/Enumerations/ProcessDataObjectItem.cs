/*
 * Selectors for which process data object items to use, with Descriptions that match the names;
 * SummariesOnly is pinned to 5, so 4 has no member and SummariesOnly has no Description.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace DalsaTix.Core.Model.Enumerations
{
    public enum ProcessDataObjectItem
    {
        [EnumMember]
        [Description("Single")]
        Single,
        [EnumMember]
        [Description("All")]
        All,
        [EnumMember]
        [Description("First")]
        First,
        [EnumMember]
        [Description("Last")]
        Last,
        [EnumMember]
        SummariesOnly = 5,
    }
}
