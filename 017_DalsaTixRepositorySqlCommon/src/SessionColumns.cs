namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Column ordinals of the session update on AW_LOGGEDON_USER (OUTPUT INSERTED.RESOURCE_ID).
    /// </summary>
    internal enum SessionColumns
    {
        ResourceId = 0
    }

    /// <summary>
    /// Column ordinals of the logged-on user query on AW_LOGGEDON_USER (RESOURCE_ID, SESSION_ID).
    /// </summary>
    internal enum LoggedOnUserColumns
    {
        ResourceId = 0,
        SessionId = 1
    }
}
