namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// What a field of a report query belongs to; a report field keeps it as its FieldType number
    /// (a field that was never given one belongs to the job).
    /// </summary>
    public static class ReportQueryObject
    {
        public enum ReportQueryFieldType
        {
            Job = 0,
            JobData,
            Activity,
            Worker,
            Metadata,
            Milestone,
            Checklist,
            Entity,
            Resource,
            // Members the repositories (017, 037, 054) name.
            JobData1 = 9,
            JobData2 = 10,
        }
    }
}
