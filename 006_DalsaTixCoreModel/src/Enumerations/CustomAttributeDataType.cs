namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Data type of a custom attribute field of a report.
    /// </summary>
    [DataContract]
    public enum CustomAttributeDataType
    {
        [EnumMember]
        Text = 0,

        [EnumMember]
        Number = 1,

        [EnumMember]
        Date = 2,

        [EnumMember]
        Boolean = 3,
    }
}
