namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides source data type
    /// </summary>
    [DataContract]
    public enum SourceDataType
    {
        /// <summary>
        /// Data type as string
        /// </summary>
        [EnumMember]
        String,

        /// <summary>
        /// Data type as decimal
        /// </summary>
        [EnumMember]
        Decimal,

        /// <summary>
        /// Data type as currency
        /// </summary>
        [EnumMember]
        Currency,

        /// <summary>
        /// Data type as date
        /// </summary>
        [EnumMember]
        Date,

        /// <summary>
        /// Data type as numeric
        /// </summary>
        [EnumMember]
        Numeric,

        /// <summary>
        /// Data type as boolean
        /// </summary>
        [EnumMember]
        Boolean,

        /// <summary>
        /// Data type as password
        /// </summary>
        [EnumMember]
        Password,

        /// <summary>
        /// Data type as array
        /// </summary>
        [EnumMember]
        Array,

        /// <summary>
        /// Data type as data object
        /// </summary>
        [EnumMember]
        DataObject,
        [EnumMember] DateTime = 9,
        [EnumMember] Float = 10,
        [EnumMember] Integer = 11,
        [EnumMember] Long = 12,
        [EnumMember] Text = 13,
        [EnumMember]
        BooleanVariable = Boolean,
        [EnumMember]
        DateTimeOffset = 15,
        [EnumMember]
        System_Boolean = Boolean,
        [EnumMember]
        System_String = String,
    }
}
