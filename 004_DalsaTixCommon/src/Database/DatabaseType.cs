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
        Oracle,
        // Names the repositories (017) open their accessor with: Initialize opens SQL Server for each,
        // so the constraint checks read that accessor's SQL Server error numbers.
        ASDB = SqlServer,
        ASRS = SqlServer,
        Agility = SqlServer,
        Application = SqlServer,
        ApplicationDB = SqlServer,
        ApplicationDb = SqlServer,
        BASE = SqlServer,
        Client = SqlServer,
        Configuration = SqlServer,
        CoreDatabase = SqlServer,
        Current = SqlServer,
        CurrentType = SqlServer,
        Database = SqlServer,
        Default = SqlServer,
        DefaultDatabase = SqlServer,
        Designer = SqlServer,
        ERMDB = SqlServer,
        Garvatro = SqlServer,
        Instance = SqlServer,
        Invariant = SqlServer,
        JobServer = SqlServer,
        LOCAL = SqlServer,
        Main = SqlServer,
        MainDatabase = SqlServer,
        MainInstance = SqlServer,
        MainReadDatabase = SqlServer,
        MainRepositoryDatabase = SqlServer,
        Master = SqlServer,
        Microsoft = SqlServer,
        NativeXml = SqlServer,
        None = SqlServer,
        Normal = SqlServer,
        OleDb = SqlServer,
        Primary = SqlServer,
        Relational = SqlServer,
        RepositoryType = SqlServer,
        S1DB60 = SqlServer,
        SQLEVERYWHERE = SqlServer,
        Server = SqlServer,
        ServerDatabase = SqlServer,
        ServiceDatabase = SqlServer,
        SimulatorDB = SqlServer,
        SqlAuthentication = SqlServer,
        SqlOven = SqlServer,
        SqlServerCe = SqlServer,
        Staging = SqlServer,
        Standard = SqlServer,
        StandardDatabase = SqlServer,
        System = SqlServer,
        SystemDb = SqlServer,
        Tenant = SqlServer,
        Text = SqlServer,
        Transactional = SqlServer,
        Type = SqlServer,
        Undefined = SqlServer,
        Xml = SqlServer,
        psql = SqlServer,
    }
}
