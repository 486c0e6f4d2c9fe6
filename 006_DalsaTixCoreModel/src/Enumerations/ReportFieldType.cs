namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// What a report field belongs to (FieldType of a report field). The values are the report
    /// repository's field codes; Custom is its custom job data, Checklist is the code the report SQL
    /// generator reads for checklist fields (Constants.CHECKLIST_FIELDS).
    /// </summary>
    [DataContract]
    public enum ReportFieldType
    {
        [EnumMember]
        Job = 0,
        [EnumMember]
        JobActivity = 1,
        [EnumMember]
        JobMilestone = 2,
        [EnumMember]
        Resource = 3,
        [EnumMember]
        Category = 7,
        [EnumMember]
        Custom = 8,
        [EnumMember]
        Checklist = 6,
    }
}
