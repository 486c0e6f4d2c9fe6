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
        [EnumMember]
        PdfGeneration = PdfGenerationProfile,
        [EnumMember]
        Separation = SeparationProfile,
        [EnumMember]
        QuickApps = QuickAppsSettings,
        [EnumMember]
        Server_ActivityResetLimit = 43,
        [EnumMember]
        Server_MaximumLoopCount_Activities = 44,
        [EnumMember]
        AIProvierRegionSettings = AIProviderRegionSettings,
        [EnumMember]
        AIProxyServiceRegion = AIProviderRegionSettings,
        [EnumMember]
        AIProxyServiceRegionSettings = AIProviderRegionSettings,
        [EnumMember]
        Acl = CustomFormsAcl,
        [EnumMember]
        ActivityFormsSettings = ActivityForms,
        [EnumMember]
        ApiKeys = LicenseServer,
        [EnumMember]
        AutoArrangeSettings = ProcessAutoArrangeSetting,
        [EnumMember]
        BusinessProcessExceptions = ProcessExceptions,
        [EnumMember]
        CaptureConfigurableHotKeyMapping = CaptureConfigureKeys,
        [EnumMember]
        CaptureProjectSettings = CaptureProjects,
        [EnumMember]
        ChunkingSettings = DocumentChunkingSettings,
        [EnumMember]
        ConfigureCaptureGroups = CaptureProjects,
        [EnumMember]
        DBSettings = DatabaseSettings,
        [EnumMember]
        Database = DatabaseSettings,
        [EnumMember]
        EmailSettings = Email,
        [EnumMember]
        FormsSettings = Forms,
        [EnumMember]
        IntegrationVault = IntegrationVaultSettings,
        [EnumMember]
        LicenseServerSection = LicenseServer,
        [EnumMember]
        MFASettings = MultifactorAuthentication,
        [EnumMember]
        Mfa = MultifactorAuthentication,
        [EnumMember]
        Miscellaneous = RetentionPolicy,
        [EnumMember]
        MultiFactorAuthentication = MultifactorAuthentication,
        [EnumMember]
        PasswordLogon = PasswordLogOn,
        [EnumMember]
        PasswordLogonSettings = PasswordLogOn,
        [EnumMember]
        PasswordWindowsLogon = PasswordLogOn,
        [EnumMember]
        PdfConversionProfile = PdfGenerationProfile,
        [EnumMember]
        ProcessAutoArrange = ProcessAutoArrangeSetting,
        [EnumMember]
        QueryDefaultSettings = QueryDefault,
        [EnumMember]
        QuickAppSettings = QuickAppsSettings,
        [EnumMember]
        Reporting = ReportingServer,
        [EnumMember]
        ReportingSettings = ReportingServer,
        [EnumMember]
        ResourceExtensionId = ResourceExtension,
        [EnumMember]
        ScanFormsSettings = ScanForms,
        [EnumMember]
        ScanLogin = ScanForms,
        [EnumMember]
        ScanVRSProfile = ScanVrsProfile,
        [EnumMember]
        SplitProfile = SeparationProfile,
        [EnumMember]
        TiffConversionProfile = ScanVrsProfile,
        [EnumMember]
        WhiteList = Whitelist,
        [EnumMember]
        WhitelistSettings = Whitelist,
    }
}
