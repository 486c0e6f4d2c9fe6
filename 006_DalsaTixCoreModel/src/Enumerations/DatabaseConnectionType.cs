namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Database connection type
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1714:UseDataBase is singular, change it to plural form", Justification = "UseDataBase is Singular")]
    [System.Flags]
    [System.Runtime.Serialization.DataContract]
    public enum DatabaseConnectionType
    {
        /// <summary>
        /// Database connection type is Live
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Live = 1,

        /// <summary>
        /// Database connection type is Archive
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Archive = 2,

        /// <summary>
        /// Database connection type is both
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        LiveAndArchive = 3,
        // Members the repositories (017, 037, 054) name.
        AllDatabases = LiveAndArchive,
        ArchiveFallback = 64,
        CONSTANT_ARCHIVED_COMPLETED = 2048,
        ConnectAll = 8192,
        Default = 16384,
        History = Archive,
        LiveAndHistory = LiveAndArchive,
        LiveDBHoldJob = 131072,
        Local = Live,
        MainArchive = 8388608,
        None = 33554432,
        System = 67108864,
        Auto = 67108865,
        Backup = 67108866,
        HistoryConnection = 67108867,
        HistoryDB = 67108868,
        ReadOnly = 67108871,
        Session = 67108872,
        All = 67108873,
        Business = 67108874,
        Commit = 67108875,
        Current = 67108876,
        LiveAndHistoryViews = 67108877,
        LiveViews = 67108878,
        NonTransactional = 67108879,
        NormalConnection = 67108880,
        PersistAndHistory = 67108881,
        ReadWrite = 67108882,
        Reporting = 67108883,
        Runtime = 67108884,
        Shared = 67108885,
        Started = 67108886,
        Transactional = 67108887,
        Workflow = 67108888,
    }
}
