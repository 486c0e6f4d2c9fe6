namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Report field codes: what a field belongs to (the job, its activities and milestones,
    /// resources, queues, categories, custom data, metadata entities) and the data type of a
    /// custom field's values.
    /// </summary>
    internal static class ReportFieldType
    {
        public const int Job = 0;
        public const int JobActivity = 1;
        public const int JobMilestone = 2;
        public const int Resource = 3;
        public const int ResoruceData = 4;
        public const int QueueData = 5;
        public const int WorkQueueData = 6;
        public const int Category = 7;
        public const int CustomJobData = 8;
        public const int MetadataEntityFields = 9;
        public const int BooleanField = 10;
        public const int DateField = 11;
        public const int IntegerField = 12;
        public const int DoubleField = 13;
        public const int CurrencyField = 14;
        public const int StringField = 15;
        public const int NTextField = 16;
        public const int FileDefinitionField = 17;
        public const int SPPEntityField = 18;
        public const int GuidField = 19;
        public const int XMLField = 20;
        public const int VariantField = 21;
        public const int OtherField = 22;
    }

    /// <summary>
    /// The groups of standard report fields (FieldType of a report field).
    /// </summary>
    internal enum ReportFieldTypes
    {
        JobFields,
        ActivityFields,
        MilestoneFields,
        ResourceFields
    }

    /// <summary>
    /// The control a report client shows for a field (ControlTypeToDisplay).
    /// </summary>
    internal enum ReportClientControlType
    {
        Editbox,
        DropDownEditBox,
        DateTimeEditCalendar
    }
}
