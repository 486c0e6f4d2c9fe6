namespace DalsaTix.Core.Model.Enumerations
{
    using System.ComponentModel;
    using System.Runtime.Serialization;

    /// <summary>
    /// Enumerates the data types used in Sharepoint properties.
    /// Each of the properties has a unique value
    /// </summary>
    [DataContract]
    public enum SPPDataType
    {
        /// <summary>
        /// Returns the data type as none for the invalid type values of the properties
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Returns the data type as short for the type value 2
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        Short = 2,

        /// <summary>
        /// Returns the data type as long for the type value 3
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        Long = 3,

        /// <summary>
        /// Returns the data type as float for the type value 4
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        Float = 4,

        /// <summary>
        /// Returns the data type as double for the type value 5
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        Double = 5,

        /// <summary>
        /// Returns the data type as currency for the type value 6
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        Currency = 6,

        /// <summary>
        /// Returns the data type as datetime for the type value 7
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        Date = 7,

        /// <summary>
        /// Returns the data type as binrary for the type value 8
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        BinaryString = 8,

        /// <summary>
        /// Returns the data type as boolean for the type value 11
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        Bool = 11,

        /// <summary>
        /// Returns the data type as decimal for the type value 14
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        Decimal = 14,

        /// <summary>
        /// Returns the data type as byte for the type value 17
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        Byte = 17,

        /// <summary>
        /// Returns the data type as duynamic complex for the type value 8204
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        DynamicComplex = 8204,

        /// <summary>
        /// Returns the data type as xml for the type value 32767
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        XML = 32767,

        /// <summary>
        ///     Value representing a nullable date
        /// </summary>
        [EnumMember]
        NullableDate = 32763,

        /// <summary>
        /// Returns the data type as nullablestring for the type value 32762
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        NullableString = 32762,

        /// <summary>
        /// Returns the data type as databackbone for the type value 32750
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        DataBackbone = 32750,

        /// <summary>
        /// Returns the data type as dataobject for the type value 32748
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        DataObject = 32748,

        /// <summary>
        /// Returns the data type as unknown for the invalid type values of the properties
        /// </summary>
        [EnumMember]
        [Description("NotAProperty")]
        Unknown = -1,
        [EnumMember]
        AppGroup = 32768,
        [EnumMember]
        Boolean = 32769,
        [EnumMember]
        Complex = 32770,
        [EnumMember]
        Datatable = 32771,
        [EnumMember]
        DateGT = 32772,
        [EnumMember]
        Dynamic = 32773,
        [EnumMember]
        Integer = 32774,
        [EnumMember]
        Money = 32775,
        [EnumMember]
        OXml = 32776,
        [EnumMember]
        ReadGroup = 32777,
        [EnumMember]
        String = 32778,
    }
}
