namespace DalsaTix.Core.Model.Server
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using DalsaTix.Common;
    using DalsaTix.Core.Model.AIProxyServices;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.ManageConfigurableKeys;
    using DalsaTix.Core.Model.CaptureSolutions;
    using DalsaTix.Core.Model.Email;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Integration.AI;
    using DalsaTix.Core.Model.Integration.GenerativeAI;
    using DalsaTix.Core.Model.Licensing;
    using DalsaTix.Core.Model.Management;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Queries;
    using DalsaTix.Core.Model.QuickApps;
    using DalsaTix.Core.Model.RetentionPolicy;

    /// <summary>
    /// No Name or Namespace is given, so the wire contract name comes from the class name and CLR
    /// namespace. Renaming or moving the type changes the contract. Members carry no Order, so they
    /// serialize alphabetically and declaration order has no effect on the wire.
    /// </summary>
    [DataContract]
    public class ServerSettingsServerEntity
    {             
        #region Constructor

        /// <summary>
        /// The constructor and OnDeserializing share Initialize, so a new instance and a
        /// deserialized one start from the same defaults.
        /// </summary>
        public ServerSettingsServerEntity()
        {
            Initialize();
        }

        #endregion

        #region Properties

        [SuppressMessage("Microsoft.Naming", "CA1704:Correct the spelling", Justification = "Name is correct")]
        [DataMember]
        public string FacebookAppId { get; set; }
        
        /// <summary>
        /// Not set in Initialize, so this is null until a caller or payload supplies it.
        /// </summary>
        [DataMember]
        public string UploadLocation { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1704:Correct the spelling", Justification = "Name is correct")]
        [DataMember]
        public string FacebookAppSecret { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "valid term for us")]
        [DataMember]
        public SLAStatusCollection SLA { get; set; }

        /// <summary>
        /// Gets or sets the resources extension id.
        /// </summary>
        /// <value>
        /// The resource extension id.
        /// </value>
        [DataMember]
        public string ResourceExtensionId { get; set; }

        /// <summary>
        /// Gets or Sets Email settings
        /// </summary>
        [DataMember]
        public EmailServerSettings Email { get; set; }        
        
        /// <summary>
        /// Gets or Sets Capture Profiles
        /// </summary>
        [DataMember]
        public CaptureProfiles CaptureProfiles { get; set; }

        /// <summary>
        /// Gets or sets the limited user session id.
        /// </summary>
        /// <value>
        /// The limited user session id.
        /// </value>
        [DataMember]
        public string LimitedUserSessionId { get; set; }

        /// <summary>
        /// Gets or sets the license threshold settings.
        /// </summary>
        /// <value>
        /// The license threshold settings.
        /// </value>
        [DataMember]
        public LicenseVolumeThresholdSettings LicenseThresholdSettings { get; set; }

        /// <summary>
        /// Gets or sets the batch timeout interval in mins.
        /// </summary>
        /// <value>
        /// The batch timeout interval in mins.
        /// </value>
        [DataMember(IsRequired = false)]
        public int BatchTimeoutIntervalInMins { get; set; }

        /// <summary>
        /// Gets or sets the base image URL.
        /// </summary>
        /// <value>
        /// The base image URL.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Not Required")]
        [DataMember]
        public string BaseImageUrl { get; set; }

        /// <summary>
        /// Gets or sets the image refresh duration in minutes.
        /// </summary>
        /// <value>
        /// The image refresh duration in minutes.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Not Required")]
        [DataMember]
        public int ImageRefreshDurationInMinutes { get; set; }

        /// <summary>
        /// Gets or sets the custom page refresh duration in minutes.
        /// </summary>
        /// <value>
        /// The custom page refresh duration in minutes.
        /// </value>
        [DataMember]
        public int CustomPageRefreshDurationInMinutes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow save].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow save]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool AllowSave { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [allow complete and next].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow complete and next]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool AllowCompleteAndNext { get; set; }

        /// <summary>
        /// Gets or sets the retention policy server settings.
        /// </summary>
        /// <value>
        /// The retention policy server settings.
        /// </value>
        [DataMember]
        public RetentionPolicyServerSettings RetentionPolicyServerSettings { get; set; }

        /// <summary>
        /// Gets or sets the capture configurable hot key mapping collection.
        /// </summary>
        /// <value>
        /// The capture configurable hot key mapping collection.
        /// </value>
        [DataMember]
        public HotKeyMappingCollection CaptureConfigurableHotKeyMappingCollection { get; set; }

        /// <summary>
        /// Gets or sets the password regular expression.
        /// </summary>
        /// <value>
        /// The password regular expression.
        /// </value>
        [DataMember]
        public RegularExpression PasswordRegularExpression { get; set; }

        /// <summary>
        /// Gets or sets the unsuccessful logon settings.
        /// </summary>
        /// <value>
        /// The unsuccessful logon settings.
        /// </value>
        [DataMember]
        public UnsuccessfulLogonSettings UnsuccessfulLogonSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enforce unique email for resources].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enforce unique email for resources]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false)]
        public bool EnforceUniqueEmailForResources { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable multilingual processes].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable multilingual processes]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool EnableMultilingualProcesses { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use multi factor authentication for internal users].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use multi factor authentication for internal users]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool UseMultiFactorAuthenticationForInternalUsers { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use multi factor authentication for external users].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use multi factor authentication for external users]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool UseMultiFactorAuthenticationForExternalUsers { get; set; }

        /// <summary>
        /// Gets or sets the MFA settings for internal users.
        /// </summary>
        [DataMember]
        public MultiFactorAuthenticationSettingsWithGroup MFASettingsForInternalUsers { get; set; }

        /// <summary>
        /// Gets or sets the MFA settings for external users.
        /// </summary>
        [DataMember]
        public MultiFactorAuthenticationSettings MFASettingsForExternalUsers { get; set; }

        /// <summary>
        /// Starts as a new instance from Initialize. A payload that carries this member replaces
        /// the whole object rather than merging into it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public LogonStateFormSettings LogonStateFormSettings { get; set; }

        /// <summary>
        /// Gets or sets the reset password notification process.
        /// </summary>
        /// <value>
        /// The reset password notification process.
        /// </value>
        [DataMember]
        public ProcessIdentity ResetPasswordNotificationProcess { get; set; }

        /// <summary>
        /// Gets or sets the password hashing algorithm.
        /// </summary>
        /// <value>
        /// The password hashing algorithm.
        /// </value>
        [DataMember(IsRequired = false)]
        public PasswordHashingAlgorithm PasswordHashingAlgorithm { get; set; }

        /// <summary>
        /// Gets or sets the default password for changed password hashing algorithm.
        /// </summary>
        /// <value>
        /// The default password for changed password hashing algorithm.
        /// </value>
        [DataMember(IsRequired = false)]
        public string DefaultPasswordForChangedHashingAlgorithm { get; set; }

        /// <summary>
        /// Created in Initialize. An xsi:nil element in the payload sets it back to null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public EndOfActivityBehavior EndOfActivityBehaviors { get; set; }

        [DataMember(IsRequired = false)]
        public FormCacheSettings FormCacheSettings { get; set; }

        /// <summary>
        /// Gets or sets the form control settings.
        /// </summary>
        /// <value>
        /// The form control settings.
        /// </value>
        [DataMember(IsRequired = false)]
        public FormControlSettings FormControlSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Log on without password is allowed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if Log on without password is disabled; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool DisableLogOnWithoutPassword { get; set; }

        [DataMember(IsRequired = false)]
        public string SecurityKey { get; set; }

        [DataMember(IsRequired = false)]
        public string TelemetryAPIKey { get; set; }

        [DataMember(IsRequired = false)]
        public string CloudExtractClientSecret { get; set; }

        /// <summary>
        /// Not set in Initialize, so an omitted member reads as false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool TelemetryDataOptOut { get; set; }

        /// <summary>
        /// Not set in Initialize, so this defaults to false.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ocr", Justification = "Required")]
        [DataMember]
        public bool AllowPreserveOcrDataOnRotate { get; set; }

        /// <summary>
        /// Starts as an empty collection. A payload that carries the member replaces it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public CaptureProjects CaptureProjectsToPreload { get; set; }

        /// <summary>
        /// Initialize sets this to true, unlike most flags here, so an omitted member reads as
        /// true.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ThumbnailPanelMultipleDisplayMode { get; set; }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool RejectDocumentsOnExceptions { get; set; }

        /// <summary>
        /// Initialize sets this to 5. As a short, it cannot exceed 32767.
        /// </summary>
        [DataMember(IsRequired = false)]
        public short SessionTimeoutWarningPeriod { get; set; }

        /// <summary>
        /// The default points at the fixed form identity built in Initialize.
        /// </summary>
        [DataMember(IsRequired = false)]
        public MappedForm SessionTimeoutForm { get; set; }

        /// <summary>
        /// Starts empty, never null, unless the payload sends nil.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DeviceSettingCollection DeviceSettings { get; set; }

        /// <summary>
        /// Default 10240 KB per chunk, which is 10 × 1024, i.e. 10 MB.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Kb", Justification = "Required")]
        [DataMember(IsRequired = false)]
        public int MaximumBinaryChunkSizeKb { get; set; }

        /// <summary>
        /// Defaults to 2.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int MaximumNumberOfUploadRequests { get; set; }

        /// <summary>
        /// Not set in Initialize, so this defaults to false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool UseBackgroundDocumentLoading { get; set; }

        /// <summary>
        /// Gets or sets the custom sorting settings.
        /// </summary>
        [DataMember(IsRequired = false)]
        public CustomSorting CustomSorting { get; set; }

        /// <summary>
        /// Gets or sets the activity reset limit.
        /// </summary>
        [DataMember]
        public short ActivityResetLimit { get; set; }

        /// <summary>
        /// Starts as an empty collection.
        /// </summary>
        [DataMember(IsRequired = false)]
        public NodeColorCollection NodeColors { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance use galtarix vrs elite profile.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance use galtarix vrs elite profile; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "ok")]
        [DataMember(IsRequired = false)]
        public bool UseGaltarixVrsEliteProfile { get; set; }

        /// <summary>
        /// Gets or sets the DAS oracle object filter.
        /// </summary>
        /// <value>
        /// The DAS oracle object filter.
        /// </value>
        [DataMember(IsRequired = false)]
        public DASOracleObjectFilter DASOracleObjectFilter { get; set; }  

        /// <summary>
        /// Starts as a new instance, never null after construction or deserialization unless the
        /// payload sends nil.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Whitelists Whitelists { get; set; }

        /// <summary>
        /// Gets or sets the maximum loop count.
        /// </summary>
        /// <value>
        /// The maximum loop count.
        /// </value>
        [DataMember]
        public short MaximumLoopCount { get; set; }

        /// <summary>
        /// Gets or sets the form control width mode.
        /// </summary>
        /// <value>
        /// The form control width mode.
        /// </value>
        [DataMember(IsRequired = false)]
        public FormLayout FormWidthMode { get; set; }

        /// <summary>
        /// Starts as an empty collection.
        /// </summary>
        [DataMember(IsRequired = false)]
        public ServerSettingsSectionIdentityCollection ServerSettingsSectionIdentityCollection { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether confirmation/validation is done with Tab key.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ConfirmOrValidateWithTabKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Ocr data is auto validated after lassoing.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ocr", Justification = "Required")]
        [DataMember(IsRequired = false)]
        public bool AutoValidateAfterOcrLassoing { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the full capture field is highlighted or not.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool HighlightEntireCaptureField { get; set; }

        /// <summary>
        /// Gets or sets default desktop theme.
        /// </summary>
        /// <value>
        /// Default desktop theme.
        /// </value>
        [DataMember(IsRequired = false)]
        public DesktopTheme DefaultDesktopTheme { get; set; }

        /// <summary>
        /// Gets or sets default touch theme.
        /// </summary>
        /// <value>
        /// Default touch theme.
        /// </value>
        [DataMember(IsRequired = false)]
        public TouchTheme DefaultTouchTheme { get; set; }

        /// <summary>
        /// Gets or sets image viewer scrolling setting.
        /// </summary>
        /// <value>
        /// Image viewer scrolling setting.
        /// </value>
        [DataMember(IsRequired = false)]
        public bool ScrollImageViewerWithMouseWheel { get; set; }

        /// <summary>
        /// Gets or sets the web capture element (used to download the web capture control in the browser) download URL.
        /// </summary>
        /// <value>
        /// The web capture element download URL.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "ok")]
        [DataMember(IsRequired = false)]
        public string WebCaptureDownloadUrl { get; set; }

        /// <summary>
        /// Gets or sets the non system task retry count.
        /// </summary>
        /// <value>
        /// The non system task retry count.
        /// </value>
        [DataMember(IsRequired = false)]
        public short NonSystemTaskRetryCount { get; set; }

        /// <summary>
        /// Gets or sets the heartbeat inactive interval.
        /// </summary>
        /// <value>
        /// The heartbeat inactive interval.
        /// </value>
        [DataMember(IsRequired = false)]
        public short HeartbeatInactiveInterval { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Web Capture compatibility mode].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [Web Capture compatibility mode]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false)]
        public bool WebCaptureCompatibilityMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to skip the Web Capture compatibility mode alert.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [skip the Web Capture compatibility mode alert]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false)]
        public bool WebCaptureSkipCompatibilityModeAlert { get; set; }

        /// <summary>
        /// Gets or sets the maximum number of job rows to be displayed.
        /// </summary>
        /// <value>
        /// the maximum number of job rows to be displayed.
        /// </value>
        [DataMember(IsRequired = false)]
        public short MaximumJobRows { get; set; }

        /// <summary>
        /// Gets or sets the capture storage settings.
        /// </summary>
        /// <value>
        /// The capture storage settings.
        /// </value>
        [DataMember(IsRequired = false)]
        public CaptureStorageSettings CaptureStorageSettings { get; set; }

        /// <summary>
        /// Gets or sets the QuickApps settings.
        /// </summary>
        /// <value>
        /// The quickApps settings.
        /// </value>
        [DataMember(IsRequired = false)]
        public QuickAppSettings QuickAppsSettings { get; set; }

        /// <summary>
        /// Gets or sets the QuickCapture settings.
        /// </summary>
        /// <value>
        /// The QuickCapture settings.
        /// </value>
        [DataMember(IsRequired = false)]
        public CaptureSolutionSettings QuickCaptureSettings { get; set; }

        /// <summary>
        /// The favIconName
        /// </summary>
        /// <value>
        /// The Favicon Name.
        /// </value>
        [DataMember(IsRequired = false)]
        public string FavIconName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [Ignore MaximumJobRows] has been set [WorkQueue Job List].
        /// </summary>
        /// <value>
        /// <c>true</c> if [Ignore MaximumJobRows] must be set [WorkQueue Job List]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false)]
        public bool IgnoreWQJobListMaxRows { get; set; }

        /// <summary>
        /// Gets or sets the capture data cleanup worker time limit.
        /// </summary>
        /// <value>
        /// The capture data cleanup worker time limit.
        /// </value>
        [DataMember(IsRequired = false)]
        public TimePeriod CaptureDataCleanUpWorkerTimeLimit { get; set; }

        /// <summary>
        /// Gets or sets the capture data cleanup worker chunk size that denotes the size of bacth to be cleanup at a time.
        /// </summary>
        /// <value>
        /// The chunk size.
        /// </value>
        [DataMember(IsRequired = false)]
        public int CaptureDataCleanUpWorkerChunkSize { get; set; }

        /// <summary>
        /// Starts as an empty collection.
        /// </summary>
        [DataMember(IsRequired = false)]
        public WorkerTaskHistorySettingsCollection WorkerTaskHistoryRetention { get; set; }

        /// <summary>
        /// Gets or sets the refresh time in seconds for service profile.
        /// </summary>
        /// <value>
        /// The number of seconds to refresh service profile.
        /// </value>
        [DataMember(IsRequired = false)]
        public int ServiceProfileRefreshInSeconds { get; set; }

        /// <summary>
        /// Gets or sets the capture thumbnail settings.
        /// </summary>
        /// <value>
        /// The capture thumbnail setttings.
        /// </value>
        [DataMember(IsRequired = false)]
        public CaptureThumbnailSettings CaptureThumbnailSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether automatic arrangement of TBA is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [Automatic arrangement of TBA]; otherwise, <c>false</c>. The default value is false.
        /// </value>
        [DataMember(IsRequired = false)]
        public bool ProcessAutoArrange { get; set; }

        /// <summary>
        /// Gets or sets the setting to enable or disable the AI feature for Product Designer.
        /// </summary>
        /// <value>
        ///   <c>true</c> if TBC AI is enabled; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false)]
        public bool EnableDigitalAssistant { get; set; }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool AllowSolutionRollback { get; set; }

        /// <summary>
        /// Gets or sets a processes that manage the storage of information in a custom, secure storage location.
        /// </summary>
        /// <value>
        ///   A processes that manage the storage of information in a custom, secure storage location.
        /// </value>
        [DataMember(IsRequired = false)]
        public CustomSecureStorageProcesses CustomSecureStorageProcesses { get; set; }

        /// <summary>
        /// Gets or sets RTTS Warm up settings
        /// </summary>
        /// <value>
        /// Value indicates whether RTTS Warmup is enabled, number of background threads to warm up RTTS Profiles.
        /// </value>
        [DataMember(IsRequired = false)]
        public RTTSWarmUpSettings RTTSWarmUpSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the API keys added in admin console which is used to validate against the license certificate.
        /// </summary>
        /// <value>
        /// List of key and is active. Default is true.
        /// </value>
        [DataMember]
        public LicenseAPIKeyCollection LicenseAPIKeys { get; set; }

        /// <summary>
        /// Gets or sets recovery mode configuration session id
        /// </summary>
        /// <value>
        /// Recovery mode configuration session id
        /// </value>
        [DataMember(IsRequired = false)]
        public string RecoveryModeSessionId { get; set; }

        /// <summary>
        /// Gets or sets inactive machine retention 
        /// </summary>
        /// <value>
        /// Inactive machine retention settings
        /// </value>
        [DataMember(IsRequired = false)]
        public short InactiveMachineRetentionInDays { get; set; }

        /// <summary>
        /// Gets or sets the configuration value: if the session id must be included in a cookie (value TRUE), or 
        /// the SessionId must be appended to every URI requested  by the client (value FALSE). 
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool SessionIdStoredAsCookie { get; set; }

        /// <summary>
        /// Gets or sets the user resources passwords: if they are generated using the securityKey (true), 
        /// or if the generation ignores the securityKey and therefore the resources password is permanent.
        /// </summary>
        /// <value>
        ///   <c>true</c> if use security key for resource passwords; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false)]
        public bool UseSecurityKeyForResourcePasswords { get; set; }

        /// <summary>
        /// Gets or sets the old security key.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string OldSecurityKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether when scrolling at the bottom-most or top-most page of a document, the viewer scrolls to 
        /// the next or previous documents.
        /// </summary>
        /// <value>
        ///   <c>true</c> if scrolling occurs across documents; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false)]
        public bool ScrollAcrossPagesAndDocuments { get; set; }

        /// <summary>
        /// Gets or sets the gen ai settings.
        /// </summary>
        /// <value>
        /// The gen ai settings.
        /// </value>
        [DataMember(IsRequired = false)]
        [XmlArray(ElementName = "GenerativeAISettings")]
        public AISettingsCollection AISettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the type of form CSS and JS files to use.
        /// </summary>
        [DataMember(IsRequired = false)]
        public FormMinificationType FormMinificationType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the form control errors should be displayed as alerts.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool UseAlertsForCaptureFieldErrors { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the form should include context info in the action bar.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool ActivityFormDisplayInActionBar { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the requests are automated with the automation rules.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool AllowRequestAutomationRule { get; set; }

        /// <summary>
        /// Defaults to 3 days.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int ScanSessionsRetentionIntervalInDays { get; set; }

        /// <summary>
        /// Default identity with a fixed Id only. Name stays null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public QueryIdentity DefaultJobListQueryIdentity { get; set; }

        /// <summary>
        /// This default Id differs from the job list default only in its final character. Swapping
        /// them swaps the two defaults.
        /// </summary>
        [DataMember(IsRequired = false)]
        public QueryIdentity DefaultWorkQueueQueryIdentity { get; set; }

        /// <summary>
        /// XmlArray affects only XmlSerializer. DataContractSerializer ignores it and uses the
        /// DataMember name.
        /// </summary>
        [DataMember(IsRequired = false)]
        [XmlArray(ElementName = "CustomFormsAcl")]
        public CustomFormAclCollection CustomFormsAcl { get; set; }

        /// <summary>
        /// Starts as a new instance.
        /// </summary>
        [DataMember(IsRequired = false)]
        public GenAIControlStyleSettings GenAIControlStyleSettings { get; set; }

        /// <summary>
        /// Starts as a new instance.
        /// </summary>
        [DataMember(IsRequired = false)]
        public AIRagSettings AIRagSettings { get; set; }

        /// <summary>
        /// Defaults to false.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool EnableAutomaticDocumentTypeImprovement { get; set; }

        /// <summary>
        /// The explicit Name pins the wire name, so renaming the property keeps the contract.
        /// IsRequired is still false by default. Initialize sets 1000.
        /// </summary>
        [DataMember(Name = "DesignerListPageSize")]
        public int DesignerListPageSize { get; set; }

        /// <summary>
        /// Not set in Initialize, so this is null unless the payload supplies it.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string AIProxyServiceRegion { get; set; }

        /// <summary>
        /// Starts as an empty collection.
        /// </summary>
        [DataMember(IsRequired = false)]
        public AIProxyServiceCollection AIProxyServices { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether duplicate activities should be hidden.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool HideDuplicateActivities { get; set; }

        /// <summary>
        /// Not set in Initialize, so this is null by default.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string AIProxyServiceAPIKey { get; set; }

        /// <summary>
        /// Starts as an empty identity rather than null, so readers can dereference it without a
        /// null check.
        /// </summary>
        [DataMember(IsRequired = false)]
        public AIProviderIdentity SecondaryAIProvider { get; set; }
        
        /// <summary>
        /// Defaults to true, so an omitted member reads as true.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool EnableAbandonedSessions { get; set; }

        /// <summary>
        /// Starts as a new instance.
        /// </summary>
        [DataMember(IsRequired = false)]
        public QueryServerSettings QuerySettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether UploadControl should require a valid SessionId.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool RequireSessionIdForUploadControl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the WordCloudControl is enabled.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool EnableWordCloudControl { get; set; }

        /// <summary>
        /// Gets or sets the AuditRecorder for LicenseUsageSummary
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool AuditRecordLicenseUsage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating if AI Proxy service should make asynchronous calls.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool AIProxyServiceUseAsyncCalls { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Assigns every default. On deserialization this runs before payload members are read, so
        /// an absent member keeps the value set here and a present one overwrites it. Nested
        /// objects and collections are replaced whole, so their own missing fields take their own
        /// type's defaults, not anything set here. The explicit false and null assignments match
        /// the CLR defaults on a fresh instance and only spell them out. Members not listed here
        /// stay false, null or 0.
        /// </summary>
        void Initialize()
        {
            // Each assignment stands alone, so the order of the lines has no effect.
            SLA = new SLAStatusCollection();
            Email = new EmailServerSettings();
            CaptureProfiles = new CaptureProfiles();
            // A fixed default id. A payload carrying this member replaces it.
            LimitedUserSessionId = "C640521793431F4486D4EF1586672385";
            LicenseThresholdSettings = new LicenseVolumeThresholdSettings();
            FormControlSettings = new FormControlSettings();

            // 30 minutes.
            BatchTimeoutIntervalInMins = 30;
            // 120 minutes, i.e. 2 hours. The custom page refresh below uses the same value.
            ImageRefreshDurationInMinutes = 120;
            CustomPageRefreshDurationInMinutes = 120;
            // 1000 fits the short range, which tops out at 32767.
            MaximumLoopCount = 1000;
            RetentionPolicyServerSettings = new RetentionPolicyServerSettings();
            CaptureConfigurableHotKeyMappingCollection = new HotKeyMappingCollection();
            PasswordRegularExpression = new RegularExpression();
            UnsuccessfulLogonSettings = new UnsuccessfulLogonSettings();
            // True, unlike most flags here.
            EnforceUniqueEmailForResources = true;
            EnableMultilingualProcesses = false;
            LogonStateFormSettings = new LogonStateFormSettings();
            ResetPasswordNotificationProcess = new ProcessIdentity();
            // The default hashing algorithm when the payload omits this member.
            PasswordHashingAlgorithm = PasswordHashingAlgorithm.kSHA256;
            DefaultPasswordForChangedHashingAlgorithm = null;
            EndOfActivityBehaviors = new EndOfActivityBehavior();
            FormCacheSettings = new FormCacheSettings();
            // True means log on without a password is disabled by default.
            DisableLogOnWithoutPassword = true;
            UseSecurityKeyForResourcePasswords = false;
            ThumbnailPanelMultipleDisplayMode = true;
            CaptureProjectsToPreload = new CaptureProjects();
            RejectDocumentsOnExceptions = false;
            // 5. Must stay within short range.
            SessionTimeoutWarningPeriod = 5;
            // Built inline with both Id and Name. Both values travel in the payload and are
            // replaced together when the member is present.
            SessionTimeoutForm = new MappedForm { TargetForm = new FormIdentity { Id = "15D15EAE7C7C492BB2A0CC5EF1FFF37E", Name = "SessionTimeout" }};
            DeviceSettings = new DeviceSettingCollection();
            // 10240 KB = 10 × 1024 KB = 10 MB per chunk.
            MaximumBinaryChunkSizeKb = 10240;
            // At most 2 upload requests by default.
            MaximumNumberOfUploadRequests = 2;
            // 3 days.
            ScanSessionsRetentionIntervalInDays = 3;
            CustomSorting = new CustomSorting();
            // Short. Default 5.
            ActivityResetLimit = 5;
            NodeColors = new NodeColorCollection();
            Whitelists = new Whitelists();
            ServerSettingsSectionIdentityCollection = new ServerSettingsSectionIdentityCollection();
            ConfirmOrValidateWithTabKey = false;
            AutoValidateAfterOcrLassoing = false;
            HighlightEntireCaptureField = false;
            DefaultDesktopTheme = DesktopTheme.TaldeRoWorkspace;
            DefaultTouchTheme = TouchTheme.TaldeRoWorkspace;
            ScrollImageViewerWithMouseWheel = false;
            // 5 retries by default.
            NonSystemTaskRetryCount = 5;
            // 60. Short.
            HeartbeatInactiveInterval = 60;
            // 365 days, about one year. Short, so values above 32767 cannot be stored.
            InactiveMachineRetentionInDays = 365;
            WebCaptureCompatibilityMode = false;
            WebCaptureSkipCompatibilityModeAlert = false;
            // 200 rows by default.
            MaximumJobRows = 200;
            IgnoreWQJobListMaxRows = false;
            CaptureStorageSettings = new CaptureStorageSettings();
            QuickAppsSettings = new QuickAppSettings();
            QuickCaptureSettings = new CaptureSolutionSettings();

            // Only Hours is set. Other TimePeriod fields keep their type defaults, giving a 2-hour
            // limit.
            CaptureDataCleanUpWorkerTimeLimit = new TimePeriod { Hours = 2 };
            // 500 items per cleanup batch.
            CaptureDataCleanUpWorkerChunkSize = 500;
            WorkerTaskHistoryRetention = new WorkerTaskHistorySettingsCollection();

            CaptureThumbnailSettings = new CaptureThumbnailSettings();
            ProcessAutoArrange = false;
            EnableDigitalAssistant = false;
            AllowSolutionRollback = false;
            CustomSecureStorageProcesses = new CustomSecureStorageProcesses();
            LicenseAPIKeys = new LicenseAPIKeyCollection();
            ScrollAcrossPagesAndDocuments = false;
            AISettings = new AISettingsCollection();
            FormMinificationType = FormMinificationType.Normal;
            UseAlertsForCaptureFieldErrors = false;
            ActivityFormDisplayInActionBar = false;
            AllowRequestAutomationRule = false;
            // A fixed default query Id.
            DefaultJobListQueryIdentity = new QueryIdentity { Id = "5DE2227103254234961B25E2A9639AED" };
            // Differs from the job list default Id above only in the final character.
            DefaultWorkQueueQueryIdentity = new QueryIdentity { Id = "5DE2227103254234961B25E2A9639AEB" };
            CustomFormsAcl = new CustomFormAclCollection();
            GenAIControlStyleSettings = new GenAIControlStyleSettings();
            AIRagSettings = new AIRagSettings();
            EnableAutomaticDocumentTypeImprovement = false;
            // 1000 items per page.
            DesignerListPageSize = 1000;
            AIProxyServices = new AIProxyServiceCollection();
            SecondaryAIProvider = new AIProviderIdentity();
            // True, so an omitted member reads as true.
            EnableAbandonedSessions = true;
            QuerySettings = new QueryServerSettings();
            RequireSessionIdForUploadControl = false;
            EnableWordCloudControl = false;
            AIProxyServiceUseAsyncCalls = false;
        }

        /// <summary>
        /// DataContractSerializer does not run constructors. Without this hook, a deserialized
        /// instance would have null collections and zero or false values for every member the
        /// payload omits. It runs before any member is read.
        /// </summary>
        [OnDeserializing()]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
