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
        // Members the repositories (017, 037, 054) name.
        Enhanced = 14,
        EntityArray = 15,
        EntityListField = 16,
        MultichoiceComboBox = 17,
        MultipleEnhanced = 18,
        Numeric = 19,
        NumericField = 20,
        StaticData = 21,
        StructuredDoton = 22,
    }
}
