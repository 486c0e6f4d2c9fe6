namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Column ordinals of the job history queries (live and archive). SKIN_ID stands only when the
    /// skin is asked for; the target process id then moves one place on (TARGET_PROC_ID instead of
    /// WEB_SERVICE_PROCESS_ID).
    /// </summary>
    internal enum JobHistoryColumns
    {
        NODE_NAME = 0,
        RESOURCE_NAME = 1,
        MACHINE = 2,
        SET_TIME = 3,
        PROCESS_NAME = 4,
        VERSION = 5,
        PERFORMED = 6,
        COST = 7,
        TIME = 8,
        WORKING_TIME = 9,
        NODE_ID = 10,
        NODE_ID_AFTR_DECN = 11,
        PROCESS_ID = 12,
        SUB_JOB_ID = 13,
        STARTED_SUB_JOB_ID = 14,
        EMBEDDED_PROCESS_COUNT = 15,
        RESOURCE_ID = 16,
        ACTIVITY_TYPE = 17,
        NODE_TYPE = 18,
        DUE_DATE = 19,
        MACHINE_ID = 20,
        AUTO_TYPE = 21,
        COMPLETED_BY_AI = 22,
        PENDING = 23,
        JOB_ID = 24,
        SKIN_ID = 25,
        WEB_SERVICE_PROCESS_ID = 26,
        TARGET_PROC_ID = 27,
    }
}
