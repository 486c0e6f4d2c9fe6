using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Data types for process fields; values follow declaration order.
    /// </summary>
    [DataContract]
    public enum ProcessDataType
    {
        [EnumMember]
        SingleLineOfText,
        [EnumMember]
        MultipleLinesOfText,
        [EnumMember]
        Number,
        [EnumMember]
        DateTime,
        [EnumMember]
        YesNo,
        [EnumMember]
        Choice,
        [EnumMember]
        Lookups,
        [EnumMember]
        List,
        [EnumMember]
        Document,
        [EnumMember]
        Entity,
        [EnumMember]
        EntityList,
        [EnumMember]
        Label,
        [EnumMember]
        Currency,
        [EnumMember] EntityCollection = 13,
        Array = 14,
        Boolean = 15,
        Decimal = 16,
        Dropdownlist = 17,
        EntityListItems = 18,
        ExternalMetadata = 19,
        Link = 20,
        MultilineText = 21,
        StaticList = 22,
        Text = 23,
        Unknown = 24,
    }
}
