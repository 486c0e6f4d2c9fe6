namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Values of a job's ArchiveFinishedJob flag (ARCHIVE_FINISHED_JOB).
    /// </summary>
    public enum JobArchivedStatus : short
    {
        NotArchived = 0,

        ShouldBeArchived = 1,
    }
}
