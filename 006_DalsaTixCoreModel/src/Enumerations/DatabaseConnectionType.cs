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
        [System.Runtime.Serialization.EnumMember]
        AllDatabases = LiveAndArchive,
        [System.Runtime.Serialization.EnumMember]
        ArchiveFallback = 64,
        [System.Runtime.Serialization.EnumMember]
        CONSTANT_ARCHIVED_COMPLETED = 2048,
        [System.Runtime.Serialization.EnumMember]
        ConnectAll = 8192,
        [System.Runtime.Serialization.EnumMember]
        Default = 16384,
        [System.Runtime.Serialization.EnumMember]
        History = Archive,
        [System.Runtime.Serialization.EnumMember]
        LiveAndHistory = LiveAndArchive,
        [System.Runtime.Serialization.EnumMember]
        LiveDBHoldJob = 131072,
        [System.Runtime.Serialization.EnumMember]
        Local = Live,
        [System.Runtime.Serialization.EnumMember]
        MainArchive = 8388608,
        [System.Runtime.Serialization.EnumMember]
        None = 33554432,
        [System.Runtime.Serialization.EnumMember]
        System = 67108864,
        [System.Runtime.Serialization.EnumMember]
        Auto = 67108865,
        [System.Runtime.Serialization.EnumMember]
        Backup = 67108866,
        [System.Runtime.Serialization.EnumMember]
        HistoryConnection = 67108867,
        [System.Runtime.Serialization.EnumMember]
        HistoryDB = 67108868,
        [System.Runtime.Serialization.EnumMember]
        ReadOnly = 67108871,
        [System.Runtime.Serialization.EnumMember]
        Session = 67108872,
        [System.Runtime.Serialization.EnumMember]
        All = 67108873,
        [System.Runtime.Serialization.EnumMember]
        Business = 67108874,
        [System.Runtime.Serialization.EnumMember]
        Commit = 67108875,
        [System.Runtime.Serialization.EnumMember]
        Current = 67108876,
        [System.Runtime.Serialization.EnumMember]
        LiveAndHistoryViews = 67108877,
        [System.Runtime.Serialization.EnumMember]
        LiveViews = 67108878,
        [System.Runtime.Serialization.EnumMember]
        NonTransactional = 67108879,
        [System.Runtime.Serialization.EnumMember]
        NormalConnection = 67108880,
        [System.Runtime.Serialization.EnumMember]
        PersistAndHistory = 67108881,
        [System.Runtime.Serialization.EnumMember]
        ReadWrite = 67108882,
        [System.Runtime.Serialization.EnumMember]
        Reporting = 67108883,
        [System.Runtime.Serialization.EnumMember]
        Runtime = 67108884,
        [System.Runtime.Serialization.EnumMember]
        Shared = 67108885,
        [System.Runtime.Serialization.EnumMember]
        Started = 67108886,
        [System.Runtime.Serialization.EnumMember]
        Transactional = 67108887,
        [System.Runtime.Serialization.EnumMember]
        Workflow = 67108888,
    }
}
