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
        Auto = 4,
        Backup = 8,
        Both = 16,
        HistoryConnection = 32,
        HistoryDB = 64,
        LiveDB = 128,
        LiveOnly = 256,
        ReadOnly = 512,
        Session = 1024,
    }
}
