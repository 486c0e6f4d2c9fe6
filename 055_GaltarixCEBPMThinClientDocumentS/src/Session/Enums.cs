namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
    /// <summary>
    /// State of a session
    /// </summary>
    public enum SessionState
    {
        /// <summary>
        /// The session was completed
        /// </summary>
        Completed = 0,

        /// <summary>
        /// The session was cancelled
        /// </summary>
        Cancelled,

        /// <summary>
        /// The session has timed out
        /// </summary>
        TimedOut,

        /// <summary>
        /// The session was transfered to another host server
        /// </summary>
        Transferred,

        /// <summary>
        /// The session was committed
        /// </summary>
        Committed = Completed,

        /// <summary>
        /// The session was abandoned
        /// </summary>
        Abandoned = 5,

        /// <summary>
        /// The session is new
        /// </summary>
        New,
        Unloaded = 7,
        SessionEnded = 8,
    }

    /// <summary>
    /// Session store options
    /// </summary>
    public enum SessionStoreOption
    {
        /// <summary>
        /// Sessions will not be stored
        /// </summary>
        None = 0,

        /// <summary>
        /// Sessions will be stored in the database that backs the Galtarix CEBPM system
        /// </summary>
        /// <remarks>
        ///     NOTE: For performance reasons, this session store option should be avoided when possible,
        ///     use Windows Server AppFabric instead.
        /// </remarks>
        DatabaseSessionStore,

        /// <summary>
        /// Sessions will be stored in Windows Server AppFabric
        /// </summary>
        AppFabricSessionStore,

        /// <summary>
        /// Sessions will be stored in the server memory (NOT USED BY GALTARIX CEBPM SOFTWARE)
        /// </summary>
        MemorySessionStore,

        /// <summary>
        /// Sessions will be stored in the ASP.NET runtime cache (NOT USED BY GALTARIX CEBPM SOFTWARE)
        /// </summary>
        WebSessionStore,

        /// <summary>
        /// Sessions will be stored in the database that backs the Galtarix CEBPM software
        /// </summary>
        LocalDatabaseSessionStore,

        /// <summary>
        /// No session store or cache: the same as None
        /// </summary>
        NoCache = None,

        /// <summary>
        /// Sessions are stored by the session data manager itself, not by the reporting manager
        /// </summary>
        UseSessionDataManager,

        /// <summary>
        /// Sessions live in a single web request and are not stored
        /// </summary>
        SingleWeb
    }
}
