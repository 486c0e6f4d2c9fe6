namespace DalsaTix.Common.Database
{
    /// <summary>
    /// Represents a database type
    /// </summary>
    public enum DatabaseType
    {
        /// <summary>
        /// SqlServer
        /// </summary>
        SqlServer,

        /// <summary>
        /// Oracle
        /// </summary>
        Oracle
    }
}
