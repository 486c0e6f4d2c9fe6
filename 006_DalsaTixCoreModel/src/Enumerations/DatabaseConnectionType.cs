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
        AllDatabases = 4,
        Archival = 8,
        ArchiveDB = 16,
        ArchiveDatabase = 32,
        ArchiveFallback = 64,
        ArchivedDatabaseOnly = 128,
        Both = 256,
        BothDBs = 512,
        BothLiveAndArchived = 1024,
        CONSTANT_ARCHIVED_COMPLETED = 2048,
        CONSTANT_LIVE = 4096,
        ConnectAll = 8192,
        Default = 16384,
        History = 32768,
        LiveAndHistory = 65536,
        LiveDBHoldJob = 131072,
        LiveDatabase = 262144,
        LiveDatabaseOnly = 524288,
        Local = 1048576,
        Main = 2097152,
        MainAndArchiveDB = 4194304,
        MainArchive = 8388608,
        MainDB = 16777216,
        None = 33554432,
        System = 67108864,
        Auto = 67108865,
        Backup = 67108866,
        HistoryConnection = 67108867,
        HistoryDB = 67108868,
        LiveDB = 67108869,
        LiveOnly = 67108870,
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
