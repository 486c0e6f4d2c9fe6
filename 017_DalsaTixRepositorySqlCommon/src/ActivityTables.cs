namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Tables and columns of the activity statements, named by Enum.GetName where the statements
    /// are put together.
    /// </summary>
    internal enum ActivityTable
    {
        ACTIVITY,
        PROCESS_ID,
        VERSION,
        NODE_ID,
        ACTIVITY_NAME,
        PRIORITY,
        DELAY_TIME_IN_SECONDS,
        NEGATIVELAG,
        TARGET_TIME_IN_SECONDS,
        TARGET_TIME_VARID,
        USE_DUE_DATE_VARID
    }

    internal enum LiveActivityTable
    {
        LIVE_ACTIVITY,
        JOB_ID,
        EMBEDDED_PROCESS_COUNT,
        NODE_ID,
        SUB_NODE_ID,
        ACTIVITY_STATUS,
        PERFORMING_RESOURCE_ID,
        USE_ADV_WORKFLOW_RULES
    }

    internal enum LiveActivityResourceTable
    {
        LIVE_ACTIVITY_RESOURCE,
        JOB_ID,
        EMBEDDED_PROCESS_COUNT,
        NODE_ID,
        SUB_NODE_ID,
        RESOURCE_ID,
        STATUS
    }
}
