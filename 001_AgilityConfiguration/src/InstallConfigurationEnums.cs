namespace Agility.Configuration
{
    /// <summary>
    /// Enum for InstallType.
    /// </summary>
    public enum InstallType
    {
        /// <summary>
        /// WebServer
        /// </summary>
        WebServer,
        /// <summary>
        /// Application Server
        /// </summary>
        ApplicationServer,
        /// <summary>
        /// WebServer and Application Server
        /// </summary>
        Both,
        /// <summary>
        /// RTTS
        /// </summary>
        RTTS,
        /// <summary>
        /// Transformation Server
        /// </summary>
        TransformationServer,
        /// <summary>
        /// Data Worker Server
        /// </summary>
        DataWorkerServer
    }

    /// <summary>
    /// Enum for DatabaseServerType.
    /// </summary>
    public enum DatabaseServerType
    {
        /// <summary>
        /// Azure SQL
        /// </summary>
        [System.ComponentModel.Description("SQL Azure")]
        SQLAzure,

        /// <summary>
        /// Sql Server with NonSSL
        /// </summary>
        [System.ComponentModel.Description("SQL Server NonSSL")]
        SQLServerNonSSL,

        /// <summary>
        /// Sql Server 2008 or later
        /// </summary>
        [System.ComponentModel.Description("SQL Server")]
        SqlServer2008,
    }

    /// <summary>
    /// Enum for AuthenticationMode
    /// </summary>
    public enum AuthenticationMode
    {
        /// <summary>
        /// Windows Authentication
        /// </summary>
        Windows,
        /// <summary>
        /// Anonymous Authentication
        /// </summary>
        Anonymous
    }

    /// <summary>
    /// Enum for Authentication Setting
    /// </summary>
    public enum AuthenticationSetting
    {
        /// <summary>
        /// Manual Logon with HTTP
        /// </summary>
        HTTPManualLogon,
        /// <summary>
        /// Manual Logon with HTTPS
        /// </summary>
        HTTPSManualLogon,
        /// <summary>
        /// Windows Authentication with HTTP
        /// </summary>
        HTTPWindowsAuthentication,
        /// <summary>
        /// Windows Authentication with HTTPS
        /// </summary>
        HTTPSWindowsAuthentication
    }

    /// <summary>
    /// Installed Type of KTA
    /// </summary>
    public enum InstalledKTAType
    {
        /// <summary>
        /// No KTA in machine
        /// </summary>
        None,
        /// <summary>
        /// Installed KTA is On-Premise
        /// </summary>
        OnPremise,
        /// <summary>
        /// Installed KTA is OPMT with TMS
        /// </summary>
        OPMTWithTMS,
        /// <summary>
        /// Installed KTA is OPMT without TMS
        /// </summary>
        OPMTWithoutTMS,
        /// <summary>
        /// Installed KTA is integration server
        /// </summary>
        IntegrationServer,
        /// <summary>
        /// Installed KTA is TS
        /// </summary>
        TransformationServer,
        /// <summary>
        /// Installed KTA is TMS
        /// </summary>
        TMS
    }

    /// <summary>
    /// The databases of a DatabaseEntityCollection, by their slot in it.
    /// </summary>
    public enum DatabaseType
    {
        Main,
        Audit,
        FinishedJobs,
        DataLayer,
        Simulator,
        ReportingAnalytics,
        ReportingStaging
    }

    /// <summary>
    /// The databases of the on-premise settings, by their slot; Invalid counts the slots.
    /// </summary>
    public enum KTADatabaseType
    {
        MainDB,
        AuditDB,
        FinishedJobsDB,
        DataLayerDB,
        SimulatorDB,
        ReportingAnalyticsDB,
        ReportingStagingDB,
        Invalid
    }
}
