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
        Array = 23,
        Boolean = 24,
        Decimal = 25,
        Dropdownlist = 26,
        ExternalMetadata = 28,
        Link = 29,
        MultilineText = 30,
        StaticList = 31,
        Text = 32,
        Unknown = 33,
        [EnumMember]
        Binary = 34,
        [EnumMember]
        Bool = 35,
        [EnumMember]
        Date = 36,
        [EnumMember]
        EntityInstance = 37,
        [EnumMember]
        EntityInstanceCollection = 38,
        [EnumMember]
        Image = 39,
        [EnumMember]
        Integer = 40,
        [EnumMember]
        Money = 41,
        [EnumMember]
        MultiChoice = 42,
        [EnumMember]
        Picture = 43,
        [EnumMember]
        SelectedItem = 44,
        [EnumMember]
        String = 45,
        [EnumMember]
        Table = 46,
        [EnumMember]
        Undefined = 247,
        [EnumMember]
        Custom = 248,
        [EnumMember]
        XMLFormat = 249,
        [EnumMember]
        XMLDocument = 250,
        [EnumMember]
        Outcome = 251,
        [EnumMember]
        Maps = 252,
        [EnumMember]
        Log = 253,
        [EnumMember]
        VBScript = 254,
        [EnumMember]
        EntityXML = 255,
        [EnumMember]
        Collection = 256,
    }
}
