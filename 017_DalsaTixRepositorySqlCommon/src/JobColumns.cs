namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Column ordinals of the job position query on JOB_HISTORY.
    /// </summary>
    internal enum JobPositionDetailsColumns
    {
        PROCESS_ID = 0,
        VERSION = 1,
        EMBEDDED_PROCESS_COUNT = 2,
        NODE_ID = 3,
        RESOURCE_ID = 4,
        SET_TIME = 5,
        USE_ADV_WORKFLOW_RULES = 6,
        SET_TIME_MILLISECS = 7,
        PROCESS_NAME = 8
    }

    /// <summary>
    /// Column ordinals of the job position query on JOB (PROCESS_ID, VERSION, CREATOR, PROCESS_NAME).
    /// </summary>
    internal enum JobSearchResultColumns
    {
        PROCESS_ID = 0,
        VERSION = 1,
        CREATOR_ID = 2,
        PROCESS_NAME = 3
    }

    /// <summary>
    /// Column ordinals of the job role query on JOB_ROLES.
    /// </summary>
    internal enum JobRoleColumns
    {
        DYNAMIC_ROLE_ID = 0
    }

    /// <summary>
    /// Column ordinals of the queries that read job ids only.
    /// </summary>
    internal enum JobGenericColumns
    {
        JOB_ID = 0
    }
}
