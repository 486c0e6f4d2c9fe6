namespace DalsaTix.Common.Logging
{
    using System.Diagnostics.CodeAnalysis;
    using System.Security;

    /// <summary>
    /// Represents the categories used for logging information in Azure.
    /// </summary>
    [SecuritySafeCritical]
    public enum LogCategory
    {
        /// <summary>
        /// Informational log category.
        /// </summary>
        Information,

        /// <summary>
        /// Error log category.
        /// </summary>
        Error,

        /// <summary>
        /// Warning log category.
        /// </summary>
        Warning,
        AIIntegration,
        AOP,
        Activity,
        Application,
        ApplicationTrace,
        Configuration,
        ConfigurationLogging,
        Current,
        Data,
        Database,
        Debug,
        DebugWithNoDbLogging,
        Diagnostic,
        DocumentService,
        EmergencyResponse,
        Evaluation,
        Exception,
        ExportRequest,
        Extended,
        F1AgentRuntimeProcessProcessing,
        Fatal,
        Finest,
        General,
        IRepository,
        Lifetime,
        None,
        OAuth,
        Operational,
        Plugin,
        ProcessModel,
        SPPEntityDefinitionIdentity,
        SdkCall,
        SecuritySystem,
        ServerDB,
        Service,
        Status,
        TenantManagement,
        Trace,
        Transaction,
        Verbose,
    }
}
