namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Read-only health counts over reporting tables, each returned as an int. IsETLProcessingIssue
    /// also returns a count despite its name, so callers test it against zero rather than treating
    /// it as a flag.
    /// </summary>
    public interface IReportingRepository
    {
        /// <summary>
        /// Gets count of object_audit table
        /// </summary>
        /// <returns>Count</returns>
        int GetObjectAuditCount();

        /// <summary>
        /// Gets count of event_data table
        /// </summary>
        /// <returns>Count</returns>
        int GetEventDataCount();

        /// <summary>
        /// Gets count of doc_sess table
        /// </summary>
        /// <returns>Count</returns>
        int GetDocSessCount();

        /// <summary>
        /// Gets count of field_accum table
        /// </summary>
        /// <returns>Count</returns>
        int GetFieldAccumCount();

        /// <summary>
        /// Returns a count of objects in an ETL processing state the last 48 hours, based on object_audit history. 
        /// </summary>
        /// <returns>Count</returns>
        int IsETLProcessingIssue();
    }
}
