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
        ASDB,
        ASRS,
        Agility,
        Application,
        ApplicationDB,
        ApplicationDb,
        BASE,
        Client,
        Configuration,
        CoreDatabase,
        Current,
        CurrentType,
        Database,
        Default,
        DefaultDatabase,
        Designer,
        ERMDB,
        Garvatro,
        Instance,
        Invariant,
        JobServer,
        LOCAL,
        Main,
        MainDatabase,
        MainInstance,
        MainReadDatabase,
        MainRepositoryDatabase,
        Master,
        Microsoft,
        NativeXml,
        None,
        Normal,
        OleDb,
        Primary,
        Relational,
        RepositoryType,
        S1DB60,
        SQLEVERYWHERE,
        Server,
        ServerDatabase,
        ServiceDatabase,
        SimulatorDB,
        SqlAuthentication,
        SqlOven,
        SqlServerCe,
        Staging,
        Standard,
        StandardDatabase,
        System,
        SystemDb,
        Tenant,
        Text,
        Transactional,
        Type,
        Undefined,
        Xml,
        psql,
    }
}
