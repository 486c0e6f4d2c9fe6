/*
 * Data-contract types for process data. Members through Currency are implicit (0 to 12), and from
 * EntityCollection on each new value is pinned. Boolean and Text alias YesNo (4) and
 * SingleLineOfText (0), and a separate block runs from Undefined at 247 to Collection at 256.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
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
        [EnumMember]
        Enhanced = 14,
        [EnumMember]
        EntityArray = 15,
        [EnumMember]
        EntityListField = 16,
        [EnumMember]
        MultichoiceComboBox = 17,
        [EnumMember]
        MultipleEnhanced = 18,
        /// <summary>
        /// Numeric (19) and NumericField (20) are new values, not aliases of Number (2).
        /// </summary>
        [EnumMember]
        Numeric = 19,
        [EnumMember]
        NumericField = 20,
        [EnumMember]
        StaticData = 21,
        [EnumMember]
        StructuredDoton = 22,
        [EnumMember]
        Array = 23,
        /// <summary>
        /// Boolean reuses YesNo's 4, and Decimal is pinned to 25, so 24 has no member.
        /// </summary>
        [EnumMember]
        Boolean = YesNo,
        [EnumMember]
        Decimal = 25,
        /// <summary>
        /// Dropdownlist is 26 and ExternalMetadata 28, leaving 27 without a member.
        /// </summary>
        [EnumMember]
        Dropdownlist = 26,
        [EnumMember]
        ExternalMetadata = 28,
        [EnumMember]
        Link = 29,
        [EnumMember]
        MultilineText = 30,
        [EnumMember]
        StaticList = 31,
        /// <summary>
        /// Text reuses SingleLineOfText's 0, so 32 has no member, while Bool (35) and String (45)
        /// are distinct values rather than aliases of YesNo or SingleLineOfText.
        /// </summary>
        [EnumMember]
        Text = SingleLineOfText,
        [EnumMember]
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
        /// <summary>
        /// Undefined starts a block at 247, leaving 47 to 246 without a member.
        /// </summary>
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
        /// <summary>
        /// Collection is 256, one past EntityXML's 255, which the enum's default int underlying
        /// type holds without overflow.
        /// </summary>
        [EnumMember]
        Collection = 256,
    }
}
