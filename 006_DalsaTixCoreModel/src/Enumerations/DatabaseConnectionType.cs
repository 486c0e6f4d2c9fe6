/*
 * Chooses which database a connection targets, as a Flags enum whose base bits are Live (1) and
 * Archive (2), with LiveAndArchive (3) their union. Most later members are aliases for 1, 2 or 3,
 * so they compare equal to those and add no new bit; the rest use large explicit numbers. Because
 * many names share a value, turning a value back into a name, for example with ToString, can yield
 * any of its aliases.
 */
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
        ArchiveFallback = LiveAndArchive,
        [System.Runtime.Serialization.EnumMember]
        CONSTANT_ARCHIVED_COMPLETED = Archive,
        /// <summary>
        /// 8192 is a single bit, 2 to the 13th, outside Live and Archive, so HasFlag(Live) is false
        /// for ConnectAll.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ConnectAll = 8192,
        [System.Runtime.Serialization.EnumMember]
        Default = LiveAndArchive,
        [System.Runtime.Serialization.EnumMember]
        History = Archive,
        [System.Runtime.Serialization.EnumMember]
        LiveAndHistory = LiveAndArchive,
        [System.Runtime.Serialization.EnumMember]
        LiveDBHoldJob = Live,
        [System.Runtime.Serialization.EnumMember]
        Local = Live,
        [System.Runtime.Serialization.EnumMember]
        MainArchive = LiveAndArchive,
        /// <summary>
        /// None is 33554432, not 0, so it is not an empty flag set, and a value of 0 has no name
        /// here.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        None = 33554432,
        [System.Runtime.Serialization.EnumMember]
        System = 67108864,
        /// <summary>
        /// 67108865 is System (67108864) plus 1, so Auto has the Live bit set, and HasFlag(Live)
        /// and HasFlag(System) are both true for it.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Auto = 67108865,
        [System.Runtime.Serialization.EnumMember]
        Backup = LiveAndArchive,
        [System.Runtime.Serialization.EnumMember]
        HistoryConnection = Archive,
        [System.Runtime.Serialization.EnumMember]
        HistoryDB = LiveAndArchive,
        /// <summary>
        /// 67108871 is System plus 7, which sets Live, Archive and a bit 4 that has no name of its
        /// own.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ReadOnly = 67108871,
        [System.Runtime.Serialization.EnumMember]
        Session = Live,
        [System.Runtime.Serialization.EnumMember]
        All = LiveAndArchive,
        [System.Runtime.Serialization.EnumMember]
        Business = Live,
        [System.Runtime.Serialization.EnumMember]
        Commit = Live,
        [System.Runtime.Serialization.EnumMember]
        Current = Live,
        [System.Runtime.Serialization.EnumMember]
        LiveAndHistoryViews = LiveAndArchive,
        [System.Runtime.Serialization.EnumMember]
        LiveViews = Live,
        [System.Runtime.Serialization.EnumMember]
        NonTransactional = Live,
        [System.Runtime.Serialization.EnumMember]
        NormalConnection = 67108880,
        [System.Runtime.Serialization.EnumMember]
        PersistAndHistory = LiveAndArchive,
        [System.Runtime.Serialization.EnumMember]
        ReadWrite = Live,
        [System.Runtime.Serialization.EnumMember]
        Reporting = 67108883,
        [System.Runtime.Serialization.EnumMember]
        Runtime = 67108884,
        [System.Runtime.Serialization.EnumMember]
        Shared = Live,
        [System.Runtime.Serialization.EnumMember]
        Started = 67108886,
        [System.Runtime.Serialization.EnumMember]
        Transactional = Live,
        [System.Runtime.Serialization.EnumMember]
        Workflow = Live,
    }
}
