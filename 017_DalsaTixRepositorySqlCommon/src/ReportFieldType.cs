namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Report field codes: what a field belongs to (the job, its activities and milestones,
    /// resources, queues, categories, custom data, metadata entities) and the data type of a
    /// custom field's values.
    /// </summary>
    internal enum ReportFieldType
    {
        Job,
        JobActivity,
        JobMilestone,
        Resource,
        ResoruceData,
        QueueData,
        WorkQueueData,
        Category,
        CustomJobData,
        MetadataEntityFields,
        BooleanField,
        DateField,
        IntegerField,
        DoubleField,
        CurrencyField,
        StringField,
        NTextField,
        FileDefinitionField,
        SPPEntityField,
        GuidField,
        XMLField,
        VariantField,
        OtherField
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
