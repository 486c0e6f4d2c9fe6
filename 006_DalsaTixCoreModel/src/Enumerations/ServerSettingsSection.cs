namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Determines what section the config needs to be synched from the Dalsatix.
    /// </summary>
    [DataContract]
    public enum ServerSettingsSection
    {
        /// <summary>
        /// All section
        /// </summary>
        [EnumMember]
        All,

        /// <summary>
        /// Retention policy section
        /// </summary>
        [EnumMember]
        RetentionPolicy,

        /// <summary>
        /// Database section
        /// </summary>
        [EnumMember]
        DatabaseSettings,

        /// <summary>
        /// Node color section
        /// </summary>
        [EnumMember]
        NodeColors,

        /// <summary>
        /// Process exception section
        /// </summary>
        [EnumMember]
        ProcessExceptions,

        /// <summary>
        /// Reporting server section
        /// </summary>
        [EnumMember]
        ReportingServer,

        /// <summary>
        /// Password log on section
        /// </summary>
        [EnumMember]
        PasswordLogOn,

        /// <summary>
        /// Multifactor authentication section
        /// </summary>
        [EnumMember]
        MultifactorAuthentication,

        /// <summary>
        /// Forms section
        /// </summary>
        [EnumMember]
        Forms,

        /// <summary>
        /// Scan forms section
        /// </summary>
        [EnumMember]
        ScanForms,

        /// <summary>
        /// Activity forms section
        /// </summary>
        [EnumMember]
        ActivityForms,

        /// <summary>
        /// Thread pools section
        /// </summary>
        [EnumMember]
        ThreadPools,

        /// <summary>
        /// Whitelist section
        /// </summary>
        [EnumMember]
        Whitelist,

        /// <summary>
        /// Email section
        /// </summary>
        [EnumMember]
        Email,

        /// <summary>
        /// Scripting section
        /// </summary>
        [EnumMember]
        Scripting,

        /// <summary>
        /// Resource extension section
        /// </summary>
        [EnumMember]
        ResourceExtension,

        /// <summary>
        /// License server section
        /// </summary>
        [EnumMember]
        LicenseServer,

        /// <summary>
        /// Document conversion profile section
        /// </summary>
        [EnumMember]
        DocumentConversionProfile,

        /// <summary>
        /// Scan VRS profile section
        /// </summary>
        [EnumMember]
        ScanVrsProfile,

        /// <summary>
        /// Capture projects section
        /// </summary>
        [EnumMember]
        CaptureProjects,

        /// <summary>
        /// Page renditions section
        /// </summary>
        [EnumMember]
        PageRenditions,

        /// <summary>
        /// PDF generation profile section
        /// </summary>
        [EnumMember]
        PdfGenerationProfile,

        /// <summary>
        /// Capture configure keys section
        /// </summary>
        [EnumMember]
        CaptureConfigureKeys,

        /// <summary>
        /// License statistics section
        /// </summary>
        [EnumMember]
        LicenseStatistics,

        /// <summary>
        /// System and user sessions section
        /// </summary>
        [EnumMember]
        SystemAndUserSessions,

        /// <summary>
        /// System settings section
        /// </summary>
        [EnumMember]
        SystemSettings,

        /// <summary>
        /// Work process settings section
        /// </summary>
        [EnumMember]
        WorkProcessSettings,

        /// <summary>
        /// Qucik apps settings section
        /// </summary>
        [EnumMember]
        QuickAppsSettings = 28,

        /// <summary>
        /// Quick capture settings section
        /// </summary>
        [EnumMember]
        QuickCaptureSettings,

        /// <summary>
        /// Git repository section type
        /// </summary>
        [EnumMember]
        GitRepository,

        /// <summary>
        /// Process auto arrange settings section
        /// </summary>
        [EnumMember]
        ProcessAutoArrangeSetting,

        /// <summary>
        /// Solution rollback settings section
        /// </summary>
        [EnumMember]
        SolutionRollback,

        /// <summary>
        /// Integration vault settings section
        /// </summary>
        [EnumMember]
        IntegrationVaultSettings,

        /// <summary>
        /// Security key settings section
        /// </summary>
        [EnumMember]
        SecurityKeySettings,
        
        /// <summary>
        /// Separation profile section
        /// </summary>
        [EnumMember]
        SeparationProfile,

        /// <summary>
        /// Default query settings section type
        /// </summary>
        [EnumMember]
        QueryDefault,

        /// <summary>
        /// Custom forms acl settings section type
        /// </summary>
        [EnumMember]
        CustomFormsAcl,

        /// <summary>
        /// Document chunking settings section type
        /// </summary>
        [EnumMember]
        DocumentChunkingSettings,

        /// <summary>
        /// AI Provider settings section type
        /// </summary>
        [EnumMember]
        AIProviderRegionSettings,
        // Members the repositories (017, 037, 054) name.
        PdfGeneration = 40,
        Separation = 41,
        QuickApps = 42,
        Server_ActivityResetLimit = 43,
        Server_MaximumLoopCount_Activities = 44,
        [EnumMember]
        AIProvierRegionSettings = 45,
        [EnumMember]
        AIProxyServiceRegion = 46,
        [EnumMember]
        AIProxyServiceRegionSettings = 47,
        [EnumMember]
        Acl = 48,
        [EnumMember]
        ActivityFormsSettings = 49,
        [EnumMember]
        ApiKeys = 50,
        [EnumMember]
        AutoArrangeSettings = 51,
        [EnumMember]
        BusinessProcessExceptions = 52,
        [EnumMember]
        CaptureConfigurableHotKeyMapping = 53,
        [EnumMember]
        CaptureProjectSettings = 54,
        [EnumMember]
        ChunkingSettings = 55,
        [EnumMember]
        ConfigureCaptureGroups = 56,
        [EnumMember]
        DBSettings = 57,
        [EnumMember]
        Database = 58,
        [EnumMember]
        EmailSettings = 60,
        [EnumMember]
        FormsSettings = 61,
        [EnumMember]
        IntegrationVault = 62,
        [EnumMember]
        LicenseServerSection = 63,
        [EnumMember]
        MFASettings = 64,
        [EnumMember]
        Mfa = 65,
        [EnumMember]
        Miscellaneous = 66,
        MultiFactorAuthentication = MultifactorAuthentication,
        PasswordLogon = PasswordLogOn,
        [EnumMember]
        PasswordLogonSettings = 68,
        [EnumMember]
        PasswordWindowsLogon = 69,
        [EnumMember]
        PdfConversionProfile = 70,
        [EnumMember]
        ProcessAutoArrange = 72,
        [EnumMember]
        QueryDefaultSettings = 73,
        [EnumMember]
        QuickAppSettings = 75,
        [EnumMember]
        Reporting = 76,
        [EnumMember]
        ReportingSettings = 77,
        [EnumMember]
        ResourceExtensionId = 78,
        [EnumMember]
        ScanFormsSettings = 79,
        [EnumMember]
        ScanLogin = 80,
        ScanVRSProfile = ScanVrsProfile,
        [EnumMember]
        SplitProfile = 82,
        [EnumMember]
        TiffConversionProfile = 84,
        WhiteList = Whitelist,
        [EnumMember]
        WhitelistSettings = 86,
    }
}
