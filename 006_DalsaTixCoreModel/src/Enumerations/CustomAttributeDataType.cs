namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Data type of a custom attribute field of a report: the report data type codes (DataType of a
    /// report field) that the report service gives them.
    /// </summary>
    [DataContract]
    public enum CustomAttributeDataType
    {
        [EnumMember]
        Text = 6,

        [EnumMember]
        Number = 4,

        [EnumMember]
        Date = 2,

        [EnumMember]
        Boolean = 1,
    }
}
