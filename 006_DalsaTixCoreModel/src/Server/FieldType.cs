namespace DalsaTix.Core.Model.Server
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Kind of a report's display field (REPORT_FIELD.FIELD_TYPE): a system field of the job
    /// tables, a meta-data field, or a field of an entity.
    /// </summary>
    [DataContract]
    public enum FieldType
    {
        [EnumMember]
        SystemField = 0,

        [EnumMember]
        MetaDataField = 1,

        [EnumMember]
        EntityField = 2,
    }
}
