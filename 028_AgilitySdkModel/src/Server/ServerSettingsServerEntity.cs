namespace Agility.Sdk.Model.Server
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines the server-wide settings.
    /// </summary>
    [DataContract(Name = "ServerSettingsServerEntity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "maintainable despite its large number of dependencies on other types")]
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Already documented in the corresponding Sdk Service")]
    public class ServerSettingsServerEntity : IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Server.ServerSettingsServerEntity>
    {
        /// <summary>
        /// Instances read off the wire by DataContractSerializer skip this class's constructor and
        /// field initializers. Any member missing from the message therefore keeps its type
        /// default: null for nested settings, false for flags and 0 for numbers. It does not get
        /// the defaults set in the constructor, such as DisableLogOnWithoutPassword true,
        /// MaximumLoopCount 1000 or ThumbnailPanelMultipleDisplayMode true.
        /// </summary>
        private string uploadLocation;
        private string facebookAppId;
        private string facebookAppSecret;
        private Forms.FormCacheSettings formCacheSettings;
        private bool disableLogOnWithoutPassword;
        private bool enforceUniqueEmailForResources;
        private bool enableMultilingualProcesses;
        private string baseImageUrl;
        private int imageRefreshDurationInMinutes;
        private int customPageRefreshDurationInMinutes;
        private bool allowPreserveOcrDataOnRotate;
        private bool allowSave;
        private bool allowCompleteAndNext;
        private Email.EmailServerSettings email;
        private RetentionPolicy.RetentionPolicyServerSettings retentionPolicyServerSettings;
        private Processes.ProcessIdentity resetPasswordNotificationProcess;
        private bool useMultiFactorAuthenticationForInternalUsers;
        private bool useMultiFactorAuthenticationForExternalUsers;
        private MultiFactorAuthenticationSettingsWithGroup mfaSettingsForInternalUsers;
        private MultiFactorAuthenticationSettings mfaSettingsForExternalUsers;
        private bool rejectDocumentsOnExceptions;
        private int maximumBinaryChunkSizeKb;
        private int maximumNumberOfUploadRequests;
        private CustomSorting customSorting;
        private NodeColorCollection nodeColors;
        private bool useGaltarixVrsEliteProfile;
        private Whitelists whitelists;
        private short maximumLoopCount;
        private short formWidthMode;
        private bool confirmOrValidateWithTabKey;
        private bool autoValidateAfterOcrLassoing;
        private bool highlightEntireCaptureField;
        private short defaultDesktopTheme;
        private short defaultTouchTheme;
        private bool useBackgroundDocumentLoading;
        private string webCaptureDownloadUrl;
        private bool webCaptureCompatibilityMode;
        private bool webCaptureSkipCompatibilityModeAlert;
        private short maximumJobRows;
        private string favIconName;
        /// <summary>
        /// The field initializer runs only for instances created with new, so a deserialized
        /// instance missing this member starts as false.
        /// </summary>
        private bool thumbnailPanelMultipleDisplayMode = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerSettingsServerEntity"/> class.
        /// </summary>
        public ServerSettingsServerEntity()
        {
            // The constructor creates nested settings so that ConvertFromCoreModel can convert
            // into them. Some are left null: the hot key mappings, UnsuccessfulLogonSettings,
            // SessionTimeoutForm, CaptureDataCleanUpWorkerTimeLimit, RTTSWarmUpSettings,
            // AIRagSettings and AIProxyServices. Properties set here raise PropertyChanged, but no
            // handler can be attached yet, so nothing is notified.
            this.SLA = new SLAStatusCollection();
            this.Email = new Email.EmailServerSettings();
            this.CaptureProfiles = new Capture.CaptureProfiles();
            this.LicenseThresholdSettings = new License.LicenseVolumeThresholdSettings();
            this.RetentionPolicyServerSettings = new RetentionPolicy.RetentionPolicyServerSettings();
            this.PasswordRegularExpression = new RegularExpression2();
            this.LogonStateFormSettings = new LogonStateFormSettings();
            this.ResetPasswordNotificationProcess = new Processes.ProcessIdentity();
            this.MFASettingsForExternalUsers = new MultiFactorAuthenticationSettings();
            this.MFASettingsForInternalUsers = new MultiFactorAuthenticationSettingsWithGroup();
            this.EndOfActivityBehaviors = new EndOfActivityBehavior();
            this.FormCacheSettings = new Forms.FormCacheSettings();
            this.FormControlSettings = new Forms.FormControlSettings();
            // Set through the field rather than the property. During construction no handler is
            // attached, so the result is the same either way. A true default means logon needs a
            // password unless it is switched off.
            this.disableLogOnWithoutPassword = true;
            this.CaptureProjectsToPreload = new Capture.CaptureProjects();
            this.CustomSorting = new CustomSorting();
            this.NodeColors = new NodeColorCollection();
            this.Whitelists = new Whitelists();
            // The value is a short, so the limit can go no higher than 32767.
            this.MaximumLoopCount = 1000;
            this.NonSystemTaskRetryCount = 5;
            // The theme defaults are core enum values stored as shorts. ConvertToCoreModel casts
            // them back, so the numbers must stay aligned with those enums.
            this.DefaultDesktopTheme = (short)DalsaTix.Core.Model.Enumerations.DesktopTheme.Bootstrap;
            this.DefaultTouchTheme = (short)DalsaTix.Core.Model.Enumerations.TouchTheme.SilverBlue;
            this.CaptureStorageSettings = new Capture.CaptureStorageSettings();
            this.QuickAppsSettings = new QuickApps.QuickAppSettings();
            this.QuickCaptureSettings = new CaptureSolutions.CaptureSolutionSettings();
            // These explicit false assignments match the bool default and change nothing at
            // runtime.
            this.IgnoreWQJobListMaxRows = false;
            this.ProcessAutoArrange = false;
            this.EnableDigitalAssistant = false;
            this.WorkerTaskHistoryRetention = new Management.WorkerTaskHistorySettingsCollection();
            this.CaptureThumbnailSettings = new CaptureThumbnailSettings();
            this.CustomSecureStorageProcesses = new CustomSecureStorageProcesses();
            this.LicenseAPIKeys = new License.LicenseAPIKeyCollection();
            this.AISettings = new Integration.GenerativeAI.AISettingsCollection();
            // A new instance points the Jobs and Work Queue grids at fixed query Ids.
            // ConvertFromCoreModel overwrites them only when the core object supplies identities.
            this.DefaultJobListQueryIdentity = new Queries.QueryIdentity { Id = "5DE2227103254234961B25E2A9639AED" };
            this.DefaultWorkQueueQueryIdentity = new Queries.QueryIdentity { Id = "5DE2227103254234961B25E2A9639AEB" };
            this.CustomFormsAcl = new CustomFormAclCollection();
            this.GenAIControlStyleSettings = new GenAIControlStyleSettings();
            this.DesignerListPageSize = 1000;
            // The region defaults to "US". ConvertFromCoreModel copies the core value without a
            // null check, so a null core region replaces this default.
            this.AIProxyServiceRegion = "US";
            this.SecondaryAIProvider = new Integration.GenerativeAI.AIProviderIdentity();
            this.QuerySettings = new QueryServerSettings();
            this.RequireSessionIdForUploadControl = false;
        }

        /// <inheritdoc/>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets web site url to reach server for settings in integration projects.
        /// </summary>
        [DataMember(Name = "Id", Order = 2, IsRequired = false)]
        public string UploadLocation
        {
            // This property travels under the contract name "Id", not "UploadLocation". Renaming
            // the property leaves the wire format unchanged, but changing the DataMember name
            // breaks existing clients. With Order 2 it is written after FacebookAppId (Order 1),
            // whatever the declaration order.
            get
            {
                return this.uploadLocation;
            }

            set
            {
                this.uploadLocation = value;
            }
        }

        /// <summary>
        /// Gets or sets fB integration application id.
        /// </summary>
        [DataMember(Name = "FacebookAppId", Order = 1, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct the spelling", Justification = "Name is correct")]
        public string FacebookAppId
        {
            get
            {
                return this.facebookAppId;
            }

            set
            {
                this.facebookAppId = value;
            }
        }

        /// <summary>
        /// Gets or sets fB integration application secret.
        /// </summary>
        [DataMember(Name = "FacebookAppSecret", Order = 3, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct the spelling", Justification = "Name is correct")]
        public string FacebookAppSecret
        {
            get
            {
                return this.facebookAppSecret;
            }

            set
            {
                this.facebookAppSecret = value;
            }
        }

        /// <summary>
        /// Gets or sets the SLA statuses.
        /// </summary>
        [DataMember(Name = "SLA", Order = 4, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "valid term for us")]
        public SLAStatusCollection SLA { get; set; }

        /// <summary>
        /// Gets or sets resource the extension ID.
        /// </summary>
        [DataMember(Name = "ResourceExtensionId", Order = 5, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "valid term for us")]
        public string ResourceExtensionId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets email sever settings.
        /// </summary>
        [DataMember(Name = "Email", Order = 6, IsRequired = false)]
        public Email.EmailServerSettings Email
        {
            get
            {
                return this.email;
            }

            set
            {
                this.email = value;
                // Assigning null is accepted. ConvertToCoreModel then leaves the core default in
                // place, and ConvertFromCoreModel skips the Email branch.
                this.OnPropertyChanged("Email");
            }
        }

        /// <summary>
        /// Gets or sets capture Profiles.
        /// </summary>
        [DataMember(Name = "CaptureProfiles", Order = 7, IsRequired = false)]
        public Capture.CaptureProfiles CaptureProfiles { get; set; }

        /// <summary>
        /// Gets or sets limited userID, which is used to access activity and analytics web service for a limited user.
        /// </summary>
        [DataMember(Name = "LimitedUserSessionId", Order = 8, IsRequired = false)]
        public string LimitedUserSessionId { get; set; }

        /// <summary>
        /// Gets or sets threshold settings for the server (feature/function) based licensing.
        /// </summary>
        [DataMember(Name = "LicenseThresholdSettings", Order = 9, IsRequired = false)]
        public License.LicenseVolumeThresholdSettings LicenseThresholdSettings { get; set; }

        /// <summary>
        /// Gets or sets base image URL of the server.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Not Required")]
        [DataMember(Name = "BaseImageUrl", Order = 10, IsRequired = false)]
        public string BaseImageUrl
        {
            get
            {
                return this.baseImageUrl;
            }

            set
            {
                this.baseImageUrl = value;
                this.OnPropertyChanged("BaseImageUrl");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow save].
        /// </summary>
        [DataMember(Name = "AllowSave", Order = 11, IsRequired = false)]
        public bool AllowSave
        {
            get
            {
                return this.allowSave;
            }

            set
            {
                this.allowSave = value;
                this.OnPropertyChanged("AllowSave");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow complete and next].
        /// </summary>
        [DataMember(Name = "AllowCompleteAndNext", Order = 12, IsRequired = false)]
        public bool AllowCompleteAndNext
        {
            get
            {
                return this.allowCompleteAndNext;
            }

            set
            {
                this.allowCompleteAndNext = value;
                this.OnPropertyChanged("AllowCompleteAndNext");
            }
        }

        /// <summary>
        /// Gets or sets image refresh duration in minutes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Not Required")]
        [DataMember(Name = "ImageRefreshDurationInMinutes", Order = 13, IsRequired = false)]
        public int ImageRefreshDurationInMinutes
        {
            get
            {
                return this.imageRefreshDurationInMinutes;
            }

            set
            {
                this.imageRefreshDurationInMinutes = value;
                this.OnPropertyChanged("ImageRefreshDurationInMinutes");
            }
        }

        /// <summary>
        /// Gets or sets batch timeout interval in mins.
        /// </summary>
        [DataMember(Name = "BatchTimeoutIntervalInMins", Order = 14, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Mins", Justification = "needed")]
        public int BatchTimeoutIntervalInMins { get; set; }

        /// <summary>
        /// Gets or sets custom page refresh duration in minutes.
        /// </summary>
        [DataMember(Name = "CustomPageRefreshDurationInMinutes", Order = 15, IsRequired = false)]
        public int CustomPageRefreshDurationInMinutes
        {
            get
            {
                return this.customPageRefreshDurationInMinutes;
            }

            set
            {
                this.customPageRefreshDurationInMinutes = value;
                this.OnPropertyChanged("CustomPageRefreshDurationInMinutes");
            }
        }

        /// <summary>
        /// Gets or sets retention Policy settings.
        /// </summary>
        [DataMember(Name = "RetentionPolicyServerSettings", Order = 15, IsRequired = false)]
        public RetentionPolicy.RetentionPolicyServerSettings RetentionPolicyServerSettings
        {
            get
            {
                return this.retentionPolicyServerSettings;
            }

            set
            {
                this.retentionPolicyServerSettings = value;
                this.OnPropertyChanged("RetentionPolicyServerSettings");
            }
        }

        /// <summary>
        /// Gets or sets the configurable capture hot key mappings.
        /// </summary>
        [DataMember(Name = "CaptureConfigurableHotKeyMappingCollection", Order = 18, IsRequired = false)]
        public Capture.ManageConfigurableKeys.HotKeyMappingCollection CaptureConfigurableHotKeyMappingCollection { get; set; }

        /// <summary>
        /// Gets or sets the password regular expression the server will require against all users.
        /// </summary>
        [DataMember(Name = "PasswordRegularExpression", Order = 19, IsRequired = false)]
        public RegularExpression2 PasswordRegularExpression { get; set; }

        /// <summary>
        /// Gets or sets unsuccessful logon settings.
        /// </summary>
        [DataMember(Name = "UnsuccessfulLogonSettings", Order = 20, IsRequired = false)]
        public UnsuccessfulLogonSettings UnsuccessfulLogonSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user enforce unique email for resources.
        /// </summary>
        [DataMember(Name = "EnforceUniqueEmailForResources", Order = 21, IsRequired = false)]
        public bool EnforceUniqueEmailForResources
        {
            get
            {
                return this.enforceUniqueEmailForResources;
            }

            set
            {
                this.enforceUniqueEmailForResources = value;
                this.OnPropertyChanged("EnforceUniqueEmailForResources");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether multilingual processes are enabled.
        /// </summary>
        [DataMember(Name = "EnableMultilingualProcesses", Order = 22, IsRequired = false)]
        public bool EnableMultilingualProcesses
        {
            get
            {
                return this.enableMultilingualProcesses;
            }

            set
            {
                this.enableMultilingualProcesses = value;
                this.OnPropertyChanged("EnableMultilingualProcesses");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [Multi-Factor Authentication for internal users].
        /// </summary>
        [DataMember(Name = "UseMultiFactorAuthenticationForInternalUsers", Order = 23, IsRequired = false)]
        public bool UseMultiFactorAuthenticationForInternalUsers
        {
            get
            {
                return this.useMultiFactorAuthenticationForInternalUsers;
            }

            set
            {
                this.useMultiFactorAuthenticationForInternalUsers = value;
                this.OnPropertyChanged("UseMultiFactorAuthenticationForInternalUsers");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [Multi-Factor Authentication for external users].
        /// </summary>
        [DataMember(Name = "UseMultiFactorAuthenticationForExternalUsers", Order = 24, IsRequired = false)]
        public bool UseMultiFactorAuthenticationForExternalUsers
        {
            get
            {
                return this.useMultiFactorAuthenticationForExternalUsers;
            }

            set
            {
                this.useMultiFactorAuthenticationForExternalUsers = value;
                this.OnPropertyChanged("UseMultiFactorAuthenticationForExternalUsers");
            }
        }

        /// <summary>
        /// Gets or sets settings for multi-factor authentication for internal users.
        /// </summary>
        [DataMember(Name = "MFASettingsForInternalUsers", Order = 25, IsRequired = false)]
        public MultiFactorAuthenticationSettingsWithGroup MFASettingsForInternalUsers
        {
            get
            {
                return this.mfaSettingsForInternalUsers;
            }

            set
            {
                this.mfaSettingsForInternalUsers = value;
                this.OnPropertyChanged("MFASettingsForInternalUsers");
            }
        }

        /// <summary>
        /// Gets or sets settings for multi-factor authentication for external-users.
        /// </summary>
        [DataMember(Name = "MFASettingsForExternalUsers", Order = 26, IsRequired = false)]
        public MultiFactorAuthenticationSettings MFASettingsForExternalUsers
        {
            get
            {
                return this.mfaSettingsForExternalUsers;
            }

            set
            {
                this.mfaSettingsForExternalUsers = value;
                this.OnPropertyChanged("MFASettingsForExternalUsers");
            }
        }

        /// <summary>
        /// Gets or sets logon state form settings.
        /// </summary>
        [DataMember(Name = "LogonStateFormSettings", Order = 27, IsRequired = false)]
        public LogonStateFormSettings LogonStateFormSettings { get; set; }

        /// <summary>
        /// Gets or sets reset password notification process.
        /// </summary>
        [DataMember(Name = "ResetPasswordNotificationProcess", Order = 28, IsRequired = false)]
        public Processes.ProcessIdentity ResetPasswordNotificationProcess
        {
            get
            {
                return this.resetPasswordNotificationProcess;
            }

            set
            {
                this.resetPasswordNotificationProcess = value;
                this.OnPropertyChanged("ResetPasswordNotificationProcess");
            }
        }

        /// <summary>
        /// Gets or sets the hashing algorithm to use for passwords.
        /// </summary>
        [DataMember(Name = "PasswordHashingAlgorithm", Order = 29, IsRequired = false)]
        public short PasswordHashingAlgorithm { get; set; }

        /// <summary>
        /// Gets or sets the default password to use when changing the hashing algorithm.
        /// </summary>
        [DataMember(Name = "DefaultPasswordForChangedHashingAlgorithm", Order = 30, IsRequired = false)]
        public string DefaultPasswordForChangedHashingAlgorithm { get; set; }

        /// <summary>
        /// Gets or sets end of activity behavior.
        /// </summary>
        [DataMember(Name = "EndOfActivityBehaviors", Order = 31, IsRequired = false)]
        public EndOfActivityBehavior EndOfActivityBehaviors { get; set; }

        /// <summary>
        /// Gets or sets server side caching setting for forms.
        /// </summary>
        [DataMember(Name = "FormCacheSettings", Order = 32, IsRequired = false)]
        public Forms.FormCacheSettings FormCacheSettings
        {
            get
            {
                return this.formCacheSettings;
            }

            set
            {
                this.formCacheSettings = value;
                this.OnPropertyChanged("FormCacheSettings");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether logon is only possible if a password is supplied.
        /// </summary>
        /// <remarks>The default is <c>true</c>.</remarks>
        [DataMember(Name = "DisableLogOnWithoutPassword", Order = 33, IsRequired = false)]
        public bool DisableLogOnWithoutPassword
        {
            get
            {
                return this.disableLogOnWithoutPassword;
            }

            set
            {
                this.disableLogOnWithoutPassword = value;
                this.OnPropertyChanged("DisableLogOnWithoutPassword");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether OCR data could be preserved when document pages are rotated.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ocr", Justification = "Required")]
        [DataMember(Name = "AllowPreserveOcrDataOnRotate", Order = 34, IsRequired = false)]
        public bool AllowPreserveOcrDataOnRotate
        {
            get
            {
                return this.allowPreserveOcrDataOnRotate;
            }

            set
            {
                this.allowPreserveOcrDataOnRotate = value;
                this.OnPropertyChanged("AllowPreserveOcrDataOnRotate");
            }
        }

        /// <summary>
        /// Gets or sets projects that requires to be pre-loaded by the velocity server.
        /// </summary>
        [DataMember(Name = "CaptureProjects", Order = 35, IsRequired = false)]
        public Capture.CaptureProjects CaptureProjectsToPreload { get; set; }

        /// <summary>
        /// Gets or sets a page display mode for the Capture Thumbnail Panel.  Multiple pages will be shown
        /// in Multiple mode (a grid).   Only one page will be shown in Single mode (single thumbnail).
        /// </summary>
        [DataMember(Name = "ThumbnailPanelMultipleDisplayMode", Order = 36, IsRequired = false)]
        public bool ThumbnailPanelMultipleDisplayMode
        {
            get
            {
                return this.thumbnailPanelMultipleDisplayMode;
            }

            set
            {
                this.thumbnailPanelMultipleDisplayMode = value;
                this.OnPropertyChanged("ThumbnailPanelMultipleDisplayMode");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [reject documents on exceptions].
        /// </summary>
        [DataMember(Name = "RejectDocumentsOnExceptions", Order = 37, IsRequired = false)]
        public bool RejectDocumentsOnExceptions
        {
            get
            {
                return this.rejectDocumentsOnExceptions;
            }

            set
            {
                this.rejectDocumentsOnExceptions = value;
                this.OnPropertyChanged("RejectDocumentsOnExceptions");
            }
        }

        /// <summary>
        /// Gets or sets the session timeout warning period.
        /// </summary>
        [DataMember(Name = "SessionTimeoutWarningPeriod", Order = 38, IsRequired = false)]
        public short SessionTimeoutWarningPeriod { get; set; }

        /// <summary>
        /// Gets or sets custom form to show on session time out warning (optional).
        /// </summary>
        [DataMember(Name = "SessionTimeoutForm", Order = 39, IsRequired = false)]
        public MappedForm SessionTimeoutForm { get; set; }

        /// <summary>
        /// Gets or sets maximum binary chunk size.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Kb", Justification = "Required")]
        [DataMember(Name = "MaximumBinaryChunkSizeKb", Order = 40, IsRequired = false)]
        public int MaximumBinaryChunkSizeKb
        {
            get
            {
                return this.maximumBinaryChunkSizeKb;
            }

            set
            {
                this.maximumBinaryChunkSizeKb = value;
                this.OnPropertyChanged("MaximumBinaryChunkSizeKb");
            }
        }

        /// <summary>
        /// Gets or sets maximum number of upload requests.
        /// </summary>
        [DataMember(Name = "MaximumNumberOfUploadRequests", Order = 41, IsRequired = false)]
        public int MaximumNumberOfUploadRequests
        {
            get
            {
                return this.maximumNumberOfUploadRequests;
            }

            set
            {
                this.maximumNumberOfUploadRequests = value;
                this.OnPropertyChanged("MaximumNumberOfUploadRequests");
            }
        }

        /// <summary>
        /// Gets or sets custom sorting settings.
        /// </summary>
        [DataMember(Name = "CustomSorting", Order = 42, IsRequired = false)]
        public CustomSorting CustomSorting
        {
            get
            {
                return this.customSorting;
            }

            set
            {
                this.customSorting = value;
                this.OnPropertyChanged("CustomSorting");
            }
        }

        /// <summary>
        /// Gets or sets activity Reset Limit.
        /// </summary>
        [DataMember(Name = "ActivityResetLimit", Order = 43, IsRequired = false)]
        public short ActivityResetLimit { get; set; }

        /// <summary>
        /// Gets or sets the node colors.
        /// </summary>
        [DataMember(Name = "NodeColors", Order = 44, IsRequired = false)]
        public NodeColorCollection NodeColors
        {
            get
            {
                return this.nodeColors;
            }

            set
            {
                this.nodeColors = value;
                this.OnPropertyChanged("NodeColors");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Galtarix Vrs Elite profile is enabled.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Galtarix", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "ok")]
        [DataMember(Name = "UseGaltarixVrsEliteProfile", Order = 45, IsRequired = false)]
        public bool UseGaltarixVrsEliteProfile
        {
            get
            {
                return this.useGaltarixVrsEliteProfile;
            }

            set
            {
                this.useGaltarixVrsEliteProfile = value;
                this.OnPropertyChanged("UseGaltarixVrsEliteProfile");
            }
        }

        /// <summary>
        /// Gets or sets whitelists.
        /// </summary>
        [DataMember(Name = "Whitelists", Order = 47, IsRequired = false)]
        public Whitelists Whitelists
        {
            get
            {
                return this.whitelists;
            }

            set
            {
                this.whitelists = value;
                this.OnPropertyChanged("Whitelists");
            }
        }

        /// <summary>
        /// Gets or sets maximum number of sub-procedure calls allowed per process thread.
        /// </summary>
        [DataMember(Name = "MaximumLoopCount", Order = 48, IsRequired = false)]
        public short MaximumLoopCount
        {
            get
            {
                return this.maximumLoopCount;
            }

            set
            {
                this.maximumLoopCount = value;
                this.OnPropertyChanged("MaximumLoopCount");
            }
        }

        /// <summary>
        /// Gets or sets a form width mode indicates whether the capture form's width should be as per the reviewed content or to maximum.
        /// </summary>
        [DataMember(Name = "FormWidthMode", Order = 49, IsRequired = false)]
        public short FormWidthMode
        {
            get
            {
                return this.formWidthMode;
            }

            set
            {
                this.formWidthMode = value;
                this.OnPropertyChanged("FormWidthMode");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Validate at server side when Data entry user presses tab key.
        /// </summary>
        [DataMember(Name = "ConfirmOrValidateWithTabKey", Order = 50, IsRequired = false)]
        public bool ConfirmOrValidateWithTabKey
        {
            get
            {
                return this.confirmOrValidateWithTabKey;
            }

            set
            {
                this.confirmOrValidateWithTabKey = value;
                this.OnPropertyChanged("ConfirmOrValidateWithTabKey");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the capture review window will auto-validate the capture field content
        /// automatically after applying a machine-read result from OCR.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ocr", Justification = "Required")]
        [DataMember(Name = "AutoValidateAfterOcrLassoing", Order = 51, IsRequired = false)]
        public bool AutoValidateAfterOcrLassoing
        {
            get
            {
                return this.autoValidateAfterOcrLassoing;
            }

            set
            {
                this.autoValidateAfterOcrLassoing = value;
                this.OnPropertyChanged("AutoValidateAfterOcrLassoing");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the capture form field will be in focused state for full text selection
        /// when moving through fields via keyboard.
        /// </summary>
        [DataMember(Name = "HighlightEntireCaptureField", Order = 52, IsRequired = false)]
        public bool HighlightEntireCaptureField
        {
            get
            {
                return this.highlightEntireCaptureField;
            }

            set
            {
                this.highlightEntireCaptureField = value;
                this.OnPropertyChanged("HighlightEntireCaptureField");
            }
        }

        /// <summary>
        /// Gets or sets the default theme to set for web desktop UI for this Velocity server.
        /// </summary>
        [DataMember(Name = "DefaultDesktopTheme", Order = 53, IsRequired = false)]
        public short DefaultDesktopTheme
        {
            get
            {
                return this.defaultDesktopTheme;
            }

            set
            {
                this.defaultDesktopTheme = value;
                this.OnPropertyChanged("DefaultDesktopTheme");
            }
        }

        /// <summary>
        /// Gets or sets the default theme to set Web Capture TOUCH/ PAD/ Responsive client for current Velocity server.
        /// </summary>
        [DataMember(Name = "DefaultTouchTheme", Order = 54, IsRequired = false)]
        public short DefaultTouchTheme
        {
            get
            {
                return this.defaultTouchTheme;
            }

            set
            {
                this.defaultTouchTheme = value;
                this.OnPropertyChanged("DefaultTouchTheme");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether browser client will load image data on background for Capture Review projects.
        /// </summary>
        [DataMember(Name = "UseBackgroundDocumentLoading", Order = 55, IsRequired = false)]
        public bool UseBackgroundDocumentLoading
        {
            get
            {
                return this.useBackgroundDocumentLoading;
            }

            set
            {
                this.useBackgroundDocumentLoading = value;
                this.OnPropertyChanged("UseBackgroundDocumentLoading");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether browser client will use mouse wheel to scroll between pages.
        /// </summary>
        [DataMember(Name = "ScrollImageViewerWithMouseWheel", Order = 56, IsRequired = false)]
        public bool ScrollImageViewerWithMouseWheel { get; set; }

        /// <summary>
        /// Gets or sets the Velocity Capture Legacy Windows Client download URL location in the system when Vrs control is not supported/detected (ActiveX/NPAPI).
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "ok")]
        [DataMember(Name = "WebCaptureDownloadUrl", Order = 57, IsRequired = false)]
        public string WebCaptureDownloadUrl
        {
            get
            {
                return this.webCaptureDownloadUrl;
            }

            set
            {
                this.webCaptureDownloadUrl = value;
                this.OnPropertyChanged("WebCaptureDownloadUrl");
            }
        }

        /// <summary>
        /// Gets or sets non-system task retry count.
        /// </summary>
        [DataMember(Name = "NonSystemTaskRetryCount", Order = 58, IsRequired = false)]
        public short NonSystemTaskRetryCount { get; set; }

        /// <summary>
        /// Gets or sets the number of seconds of client inactivity before the session is unloaded.
        /// </summary>
        [DataMember(Name = "HeartbeatInactiveInterval", Order = 59, IsRequired = false)]
        public short HeartbeatInactiveInterval { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Velocity Capture Web Client Vrs (Image viewer control) should be loaded in compatibility mode.
        /// (Primarily for HTML Thumbnail)
        /// </summary>
        [DataMember(Name = "WebCaptureCompatibilityMode", Order = 60, IsRequired = false)]
        public bool WebCaptureCompatibilityMode
        {
            get
            {
                return this.webCaptureCompatibilityMode;
            }

            set
            {
                this.webCaptureCompatibilityMode = value;
                this.OnPropertyChanged("WebCaptureCompatibilityMode");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Web Client should skip the alert on Compatibility Mode.
        /// </summary>
        [DataMember(Name = "WebCaptureSkipCompatibilityModeAlert", Order = 61, IsRequired = false)]
        public bool WebCaptureSkipCompatibilityModeAlert
        {
            get
            {
                return this.webCaptureSkipCompatibilityModeAlert;
            }

            set
            {
                this.webCaptureSkipCompatibilityModeAlert = value;
                this.OnPropertyChanged("WebCaptureSkipCompatibilityModeAlert");
            }
        }

        /// <summary>
        /// Gets or sets maximum rows in the Jobs tab.
        /// </summary>
        [DataMember(Name = "MaximumJobRows", Order = 62, IsRequired = false)]
        public short MaximumJobRows
        {
            get
            {
                return this.maximumJobRows;
            }

            set
            {
                this.maximumJobRows = value;
                this.OnPropertyChanged("MaximumJobRows");
            }
        }

        /// <summary>
        /// Gets or sets the capture data storage policies.
        /// </summary>
        [DataMember(Name = "CaptureStorageSettings", Order = 63, IsRequired = false)]
        public Capture.CaptureStorageSettings CaptureStorageSettings { get; set; }

        /// <summary>
        /// Gets or sets settings for the Quick Apps feature.
        /// </summary>
        [DataMember(Name = "QuickAppsSettings", Order = 64, IsRequired = false)]
        public QuickApps.QuickAppSettings QuickAppsSettings { get; set; }

        /// <summary>
        /// Gets or sets settings for the Quick Capture feature.
        /// </summary>
        [DataMember(Name = "QuickCaptureSettings", Order = 65, IsRequired = false)]
        public CaptureSolutions.CaptureSolutionSettings QuickCaptureSettings { get; set; }

        /// <summary>
        /// Gets or sets the name of the Favorite Icon (non-system).
        /// </summary>
        [DataMember(Name = "FavIconName", Order = 66, IsRequired = false)]
        public string FavIconName
        {
            get
            {
                return this.favIconName;
            }

            set
            {
                this.favIconName = value;
                this.OnPropertyChanged("FavIconName");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether ignores WQ job list max rows.
        /// </summary>
        [DataMember(Name = "IgnoreWQJobListMaxRows", Order = 67, IsRequired = false)]
        public bool IgnoreWQJobListMaxRows { get; set; }

        /// <summary>
        /// Gets or sets the Capture data cleanUp worker time limit.
        /// </summary>
        [DataMember(Name = "CaptureDataCleanUpWorkerTimeLimit", Order = 68, IsRequired = false)]
        public TimePeriod CaptureDataCleanUpWorkerTimeLimit { get; set; }

        /// <summary>
        /// Gets or sets the capture data clean up worker chunk size.
        /// </summary>
        [DataMember(Name = "CaptureDataCleanUpWorkerChunkSize", Order = 69, IsRequired = false)]
        public int CaptureDataCleanUpWorkerChunkSize { get; set; }

        /// <summary>
        /// Gets or sets the settings for the Form Control feature in the WDSDK.
        /// </summary>
        [DataMember(Name = "FormControlSettings", Order = 70, IsRequired = false)]
        public Forms.FormControlSettings FormControlSettings { get; set; }

        /// <summary>
        /// Gets or sets worker task history records retention in days.
        /// </summary>
        [DataMember(Name = "WorkerTaskHistoryRetention", Order = 71, IsRequired = false)]
        public Management.WorkerTaskHistorySettingsCollection WorkerTaskHistoryRetention { get; set; }

        /// <summary>
        /// Gets or sets refresh time for server to look for new profiles to be loaded in seconds.
        /// </summary>
        [DataMember(Name = "ServiceProfileRefreshInSeconds", Order = 72, IsRequired = false)]
        public int ServiceProfileRefreshInSeconds { get; set; }

        /// <summary>
        /// Gets or sets thumbnail settings.
        /// </summary>
        [DataMember(Name = "CaptureThumbnailSettings", Order = 73, IsRequired = false)]
        public CaptureThumbnailSettings CaptureThumbnailSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether process trees should automatically reformat as they are opened.
        /// </summary>
        [DataMember(Name = "ProcessAutoArrange", Order = 74, IsRequired = false)]
        public bool ProcessAutoArrange { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether digital assistance is enabled.
        /// </summary>
        [DataMember(Name = "EnableDigitalAssistant", Order = 75, IsRequired = false)]
        public bool EnableDigitalAssistant { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether solution rollback is allowed.
        /// </summary>
        [DataMember(Name = "AllowSolutionRollback", Order = 76, IsRequired = false)]
        public bool AllowSolutionRollback { get; set; }

        /// <summary>
        /// Gets or sets custom Secure Storage Processes.
        /// </summary>
        [DataMember(Name = "CustomSecureStorageProcesses", Order = 77, IsRequired = false)]
        public CustomSecureStorageProcesses CustomSecureStorageProcesses { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether telemetry should be disabled.
        /// </summary>
        [DataMember(Name = "TelemetryDataOptOut", Order = 78, IsRequired = false)]
        public bool TelemetryDataOptOut { get; set; }

        /// <summary>
        /// Gets or sets the RTTS warm-up settings.
        /// </summary>
        [DataMember(Name = "RTTSWarmUpSettings", Order = 79, IsRequired = false)]
        public RTTSWarmUpSettings RTTSWarmUpSettings { get; set; }

        /// <summary>
        /// Gets or sets the API Keys for various services used when processing activities, such as TextRecognition.
        /// </summary>
        [DataMember(Name = "LicenseAPIKeys", Order = 80, IsRequired = false)]
        public License.LicenseAPIKeyCollection LicenseAPIKeys { get; set; }

        /// <summary>
        /// Gets or sets a valid Recovery Mode SessionId.
        /// </summary>
        [DataMember(Name = "RecoveryModeSessionId", Order = 81, IsRequired = false)]
        public string RecoveryModeSessionId { get; set; }

        /// <summary>
        /// Gets or sets number of days after which an inactive machine would be considered as a candidate to be archived.
        /// </summary>
        [DataMember(Name = "InactiveMachineRetentionInDays", Order = 82, IsRequired = false)]
        public short InactiveMachineRetentionInDays { get; set; }

        /// <summary>
        /// Gets or sets client secret for CloudExtract client-id.
        /// </summary>
        [DataMember(Name = "CloudExtractClientSecret", Order = 83, IsRequired = false)]
        public string CloudExtractClientSecret { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether session id is stored as a cookie.
        /// </summary>
        [DataMember(Name = "SessionIdStoredAsCookie", Order = 84, IsRequired = false)]
        public bool SessionIdStoredAsCookie { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use shared secure store key for encrypting resource passwords.
        /// </summary>
        [DataMember(Name = "UseSecurityKeyForResourcePasswords", Order = 85, IsRequired = false)]
        public bool UseSecurityKeyForResourcePasswords { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the server is enabled for page wheel scrolling across pages and documents in Web Capture round/desktop Client.
        /// </summary>
        [DataMember(Name = "ScrollAcrossPagesAndDocuments", Order = 86, IsRequired = false)]
        public bool ScrollAcrossPagesAndDocuments { get; set; }

        /// <summary>
        /// Gets or sets settings for the supported AI Providers and their features.
        /// </summary>
        [DataMember(Name = "AISettings", Order = 87, IsRequired = false)]
        public Integration.GenerativeAI.AISettingsCollection AISettings { get; set; }

        /// <summary>
        /// Gets or sets the type of span elements to use to minify the forms.
        /// </summary>
        [DataMember(Name = "FormMinificationType", Order = 88, IsRequired = false)]
        public short FormMinificationType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether alerts are used for capture field errors.
        /// </summary>
        [DataMember(Name = "UseAlertsForCaptureFieldErrors", Order = 89, IsRequired = false)]
        public bool UseAlertsForCaptureFieldErrors { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the activity form is in the forms action bar or in the document region.
        /// </summary>
        [DataMember(Name = "ActivityFormDisplayInActionBar", Order = 90, IsRequired = false)]
        public bool ActivityFormDisplayInActionBar { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether requesting automation rules is allowed.
        /// </summary>
        [DataMember(Name = "AllowRequestAutomationRule", Order = 91, IsRequired = false)]
        public bool AllowRequestAutomationRule { get; set; }

        /// <summary>
        /// Gets or sets the retention period for scan sessions (transient capture data).
        /// </summary>
        [DataMember(Name = "ScanSessionsRetentionIntervalInDays", Order = 92, IsRequired = false)]
        public int ScanSessionsRetentionIntervalInDays { get; set; }

        /// <summary>
        /// Gets or sets Query used by the Jobs feature grid.
        /// </summary>
        [DataMember(Name = "DefaultJobListQueryIdentity", Order = 93, IsRequired = false)]
        public Queries.QueryIdentity DefaultJobListQueryIdentity { get; set; }

        /// <summary>
        /// Gets or sets Query used by the Work Queue feature grid.
        /// </summary>
        [DataMember(Name = "DefaultWorkQueueQueryIdentity", Order = 94, IsRequired = false)]
        public Queries.QueryIdentity DefaultWorkQueueQueryIdentity { get; set; }

        /// <summary>
        /// Gets or sets a list of form controls to which to grant form designers additional access.
        /// </summary>
        [DataMember(Name = "CustomFormsAcl", Order = 95, IsRequired = false)]
        public CustomFormAclCollection CustomFormsAcl { get; set; }

        /// <summary>
        /// Gets or sets the style to use when surrounding a form control that a 'reasoning' model has set or suggested a result for.
        /// </summary>
        [DataMember(Name = "GenAIControlStyleSettings", Order = 96, IsRequired = false)]
        public GenAIControlStyleSettings GenAIControlStyleSettings { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the server automatically suggests future document type improvements based on human document type selections.
        /// </summary>
        [DataMember(Name = "EnableAutomaticDocumentTypeImprovement", Order = 97, IsRequired = false)]
        public bool EnableAutomaticDocumentTypeImprovement { get; set; }

        /// <summary>
        /// Gets or sets settings for AI RAG (semantic search) features.
        /// </summary>
        [DataMember(Name = "AIRagSettings", Order = 98, IsRequired = false)]
        public Integration.GenerativeAI.AIRagSettings AIRagSettings { get; set; }

        /// <summary>
        /// Gets or sets number of items per designer list page (searchable grids).
        /// </summary>
        [DataMember(Name = "DesignerListPageSize", Order = 99, IsRequired = false)]
        public int DesignerListPageSize { get; set; }

        /// <summary>
        /// Gets or sets the configured Galtarix VRS AI Proxy Service region.
        /// </summary>
        [DataMember(Name = "AIProxyServiceRegion", Order = 100, IsRequired = false)]
        public string AIProxyServiceRegion { get; set; }

        /// <summary>
        /// Gets or sets the services configured to use VRS AI Proxy.
        /// </summary>
        [DataMember(Name = "AIProxyServices", Order = 101, IsRequired = false)]
        public Agility.Sdk.Model.AIProxyServices.AIProxyServiceCollection AIProxyServices { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the server hides duplicate activities.
        /// </summary>
        [DataMember(Name = "HideDuplicateActivities", Order = 102, IsRequired = false)]
        public bool HideDuplicateActivities { get; set; }

        /// <summary>
        /// Gets or sets the key used for Galtarix VRS AI Proxy.
        /// </summary>
        [DataMember(Name = "AIProxyServiceAPIKey", Order = 103, IsRequired = false)]
        public string AIProxyServiceAPIKey { get; set; }

        /// <summary>
        /// Gets or sets the identity of the secondary 'reasoning' AI provider to use when RAG queries ultimately fail.
        /// </summary>
        [DataMember(Name = "SecondaryAIProvider", Order = 104, IsRequired = false)]
        public Integration.GenerativeAI.AIProviderIdentity SecondaryAIProvider { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether abandoned sessions are enabled/disabled.
        /// </summary>
        [DataMember(Name = "EnableAbandonedSessions", Order = 105, IsRequired = false)]
        public bool EnableAbandonedSessions { get; set; }

        /// <summary>
        /// Gets or sets settings for Galtarix VRS Query Designer feature.
        /// </summary>
        [DataMember(Name = "QuerySettings", Order = 106, IsRequired = false)]
        public QueryServerSettings QuerySettings { get; set; }

        /// <summary>
        /// Gets or sets value indicating whether session id required to use uploadFile method in web service.
        /// </summary>
        [DataMember(Name = "RequireSessionIdForUploadControl", Order = 107, IsRequired = false)]
        public bool RequireSessionIdForUploadControl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether license usage is recorded in the audit.
        /// </summary>
        [DataMember(Name = "AuditRecordLicenseUsage", Order = 108, IsRequired = false)]
        public bool AuditRecordLicenseUsage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether async calls are enabled for AI Proxy service.
        /// </summary>
        [DataMember(Name = "AIProxyServiceUseAsyncCalls", Order = 109, IsRequired = false)]
        public bool AIProxyServiceUseAsyncCalls { get; set; }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData
        {
            // Holds members received that this contract does not know, so they are written back
            // out on re-serialization. Neither conversion copies them to or from the core model.
            get;
            set;
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "its required")]
        public DalsaTix.Core.Model.Server.ServerSettingsServerEntity ConvertToCoreModel()
        {
            // Starts from a new core object on every call. Wherever a nested value here is null,
            // the core object keeps its own default instead of being set to null. Collections are
            // appended into the core object's own collections rather than assigned: SLA, hot key
            // mappings, node colors, worker task history, license API keys, AI settings, custom
            // form ACLs and AI proxy services. This relies on those collections existing once the
            // core object is constructed.
            DalsaTix.Core.Model.Server.ServerSettingsServerEntity coreObject = new DalsaTix.Core.Model.Server.ServerSettingsServerEntity();

            coreObject.FacebookAppId = this.FacebookAppId;
            coreObject.UploadLocation = this.UploadLocation;
            coreObject.FacebookAppSecret = this.FacebookAppSecret;
            coreObject.LimitedUserSessionId = this.LimitedUserSessionId;
            // SLA entries are added one by one into the core object's existing collection. A null
            // SLA here adds nothing and leaves that collection as constructed.
            if (this.SLA != null)
            {
                foreach (var entitySLA in this.SLA.ConvertToCoreModel())
                {
                    coreObject.SLA.Add(entitySLA);
                }
            }

            coreObject.ResourceExtensionId = this.ResourceExtensionId;
            if (this.Email != null)
            {
                coreObject.Email = this.Email.ConvertToCoreModel();
            }

            if (this.CaptureProfiles != null)
            {
                // Replaces the core object's CaptureProfiles with the converted instance. A null
                // value here leaves the core default.
                coreObject.CaptureProfiles = this.CaptureProfiles.ConvertToCoreModel();
            }

            if (this.LicenseThresholdSettings != null)
            {
                coreObject.LicenseThresholdSettings = this.LicenseThresholdSettings.ConvertToCoreModel();
            }

            coreObject.BaseImageUrl = this.BaseImageUrl;
            coreObject.AllowSave = this.AllowSave;
            coreObject.AllowCompleteAndNext = this.AllowCompleteAndNext;
            coreObject.ImageRefreshDurationInMinutes = this.ImageRefreshDurationInMinutes;
            coreObject.EnableMultilingualProcesses = this.EnableMultilingualProcesses;
            coreObject.BatchTimeoutIntervalInMins = this.BatchTimeoutIntervalInMins;
            coreObject.CustomPageRefreshDurationInMinutes = this.CustomPageRefreshDurationInMinutes;
            if (this.PasswordRegularExpression != null)
            {
                coreObject.PasswordRegularExpression = this.PasswordRegularExpression.ConvertToCoreModel();
            }

            if (this.RetentionPolicyServerSettings != null)
            {
                coreObject.RetentionPolicyServerSettings = this.RetentionPolicyServerSettings.ConvertToCoreModel();
            }

            // This collection is null on a new instance, so nothing is added unless it was set or
            // filled by ConvertFromCoreModel.
            if (this.CaptureConfigurableHotKeyMappingCollection != null)
            {
                foreach (var entityMapping in this.CaptureConfigurableHotKeyMappingCollection.ConvertToCoreModel())
                {
                    coreObject.CaptureConfigurableHotKeyMappingCollection.Add(entityMapping);
                }
            }

            if (this.UnsuccessfulLogonSettings != null)
            {
                coreObject.UnsuccessfulLogonSettings = this.UnsuccessfulLogonSettings.ConvertToCoreModel();
            }

            coreObject.EnforceUniqueEmailForResources = this.EnforceUniqueEmailForResources;
            coreObject.UseMultiFactorAuthenticationForInternalUsers = this.UseMultiFactorAuthenticationForInternalUsers;
            // MFA settings cross over only while the matching flag is on. With the flag off, the
            // core object keeps whatever MFA settings it was constructed with, and any values
            // edited here are not carried across. With the flag on, MFASettingsForInternalUsers
            // must not be null, because it is dereferenced without a check.
            if (this.UseMultiFactorAuthenticationForInternalUsers)
            {
                // Only the internal-user MFA settings carry the group information, because they
                // use MultiFactorAuthenticationSettingsWithGroup.
                coreObject.MFASettingsForInternalUsers = this.MFASettingsForInternalUsers.ConvertToCoreModel();
            }

            coreObject.UseMultiFactorAuthenticationForExternalUsers = this.UseMultiFactorAuthenticationForExternalUsers;
            // Same rule as for internal users. External MFA settings are converted only when
            // UseMultiFactorAuthenticationForExternalUsers is true, and then
            // MFASettingsForExternalUsers must not be null.
            if (this.UseMultiFactorAuthenticationForExternalUsers)
            {
                coreObject.MFASettingsForExternalUsers = this.MFASettingsForExternalUsers.ConvertToCoreModel();
            }

            if (this.LogonStateFormSettings != null)
            {
                coreObject.LogonStateFormSettings = this.LogonStateFormSettings.ConvertToCoreModel();
            }

            if (this.ResetPasswordNotificationProcess != null)
            {
                coreObject.ResetPasswordNotificationProcess = this.ResetPasswordNotificationProcess.ConvertToCoreModel();
            }

            // A short is cast to the core enum without a range check. Any short value passes
            // through: 99, for example, becomes a PasswordHashingAlgorithm whose numeric value is
            // 99 even if no named member has it.
            coreObject.PasswordHashingAlgorithm = (DalsaTix.Common.PasswordHashingAlgorithm)this.PasswordHashingAlgorithm;
            coreObject.DefaultPasswordForChangedHashingAlgorithm = this.DefaultPasswordForChangedHashingAlgorithm;
            coreObject.DisableLogOnWithoutPassword = this.DisableLogOnWithoutPassword;
            if (this.EndOfActivityBehaviors != null)
            {
                coreObject.EndOfActivityBehaviors = this.EndOfActivityBehaviors.ConvertToCoreModel();
            }

            if (this.FormCacheSettings != null)
            {
                coreObject.FormCacheSettings = this.FormCacheSettings.ConvertToCoreModel();
            }

            if (this.FormControlSettings != null)
            {
                coreObject.FormControlSettings = this.FormControlSettings.ConvertToCoreModel();
            }

            coreObject.AllowPreserveOcrDataOnRotate = this.AllowPreserveOcrDataOnRotate;
            if (this.CaptureProjectsToPreload != null)
            {
                coreObject.CaptureProjectsToPreload = this.CaptureProjectsToPreload.ConvertToCoreModel();
            }

            coreObject.ThumbnailPanelMultipleDisplayMode = this.ThumbnailPanelMultipleDisplayMode;
            coreObject.RejectDocumentsOnExceptions = this.RejectDocumentsOnExceptions;
            coreObject.SessionTimeoutWarningPeriod = this.SessionTimeoutWarningPeriod;
            if (this.SessionTimeoutForm != null)
            {
                coreObject.SessionTimeoutForm = this.SessionTimeoutForm.ConvertToCoreModel();
            }

            coreObject.MaximumBinaryChunkSizeKb = this.MaximumBinaryChunkSizeKb;
            coreObject.MaximumNumberOfUploadRequests = this.MaximumNumberOfUploadRequests;
            coreObject.UseBackgroundDocumentLoading = this.UseBackgroundDocumentLoading;
            if (this.CustomSorting != null)
            {
                coreObject.CustomSorting = this.CustomSorting.ConvertToCoreModel();
            }

            coreObject.ActivityResetLimit = this.ActivityResetLimit;
            if (this.NodeColors != null)
            {
                // Node colors are appended to the core collection rather than replacing it.
                foreach (var coreModelNodeColor in this.NodeColors.ConvertToCoreModel())
                {
                    coreObject.NodeColors.Add(coreModelNodeColor);
                }
            }

            coreObject.UseGaltarixVrsEliteProfile = this.UseGaltarixVrsEliteProfile;
            // MaximumLoopCount is copied as a short. The constructor default of 1000 applies only
            // to instances created with new.
            coreObject.MaximumLoopCount = this.MaximumLoopCount;
            // FormWidthMode is stored as a short and cast to FormLayout here without validation.
            // The numbers used on this side must stay aligned with that enum.
            coreObject.FormWidthMode = (DalsaTix.Core.Model.Enumerations.FormLayout)this.FormWidthMode;
            if (this.Whitelists != null)
            {
                coreObject.Whitelists = this.Whitelists.ConvertToCoreModel();
            }

            coreObject.ConfirmOrValidateWithTabKey = this.ConfirmOrValidateWithTabKey;
            coreObject.AutoValidateAfterOcrLassoing = this.AutoValidateAfterOcrLassoing;
            coreObject.HighlightEntireCaptureField = this.HighlightEntireCaptureField;
            // Like the touch theme below, the desktop theme is cast from short to the core enum
            // unchecked. The constructor default comes from the same enum, so the default always
            // maps back to a named member.
            coreObject.DefaultDesktopTheme = (DalsaTix.Core.Model.Enumerations.DesktopTheme)this.defaultDesktopTheme;
            coreObject.DefaultTouchTheme = (DalsaTix.Core.Model.Enumerations.TouchTheme)this.DefaultTouchTheme;
            coreObject.ScrollImageViewerWithMouseWheel = this.ScrollImageViewerWithMouseWheel;
            coreObject.WebCaptureDownloadUrl = this.WebCaptureDownloadUrl;
            // A new instance sends 5 here, while a deserialized instance with no value sends 0.
            coreObject.NonSystemTaskRetryCount = this.NonSystemTaskRetryCount;
            coreObject.HeartbeatInactiveInterval = this.HeartbeatInactiveInterval;
            coreObject.WebCaptureCompatibilityMode = this.WebCaptureCompatibilityMode;
            coreObject.WebCaptureSkipCompatibilityModeAlert = this.WebCaptureSkipCompatibilityModeAlert;
            coreObject.MaximumJobRows = this.MaximumJobRows;
            coreObject.FavIconName = this.FavIconName;
            coreObject.IgnoreWQJobListMaxRows = this.IgnoreWQJobListMaxRows;
            coreObject.ProcessAutoArrange = this.ProcessAutoArrange;
            coreObject.EnableDigitalAssistant = this.EnableDigitalAssistant;
            coreObject.AllowSolutionRollback = this.AllowSolutionRollback;
            coreObject.ActivityFormDisplayInActionBar = this.ActivityFormDisplayInActionBar;
            if (this.CaptureStorageSettings != null)
            {
                coreObject.CaptureStorageSettings = this.CaptureStorageSettings.ConvertToCoreModel();
            }

            // The Quick Apps and Quick Capture conversions sit in helpers in both directions. Only
            // the to-core helpers skip null values.
            this.ConvertQuickAppsSettingsToCore(coreObject);
            this.ConvertQuickCaptureSettingsToCore(coreObject);
            if (this.CaptureDataCleanUpWorkerTimeLimit != null)
            {
                coreObject.CaptureDataCleanUpWorkerTimeLimit = this.CaptureDataCleanUpWorkerTimeLimit.ConvertToCoreModel();
            }

            coreObject.CaptureDataCleanUpWorkerChunkSize = this.CaptureDataCleanUpWorkerChunkSize;
            if (this.WorkerTaskHistoryRetention != null)
            {
                // Worker task history settings are appended entry by entry to the core object's
                // collection.
                foreach (var coreModelWorkerTaskHistorySettings in this.WorkerTaskHistoryRetention.ConvertToCoreModel())
                {
                    coreObject.WorkerTaskHistoryRetention.Add(coreModelWorkerTaskHistorySettings);
                }
            }

            coreObject.ServiceProfileRefreshInSeconds = this.ServiceProfileRefreshInSeconds;
            if (this.CaptureThumbnailSettings != null)
            {
                coreObject.CaptureThumbnailSettings = this.CaptureThumbnailSettings.ConvertToCoreModel();
            }

            if (this.CustomSecureStorageProcesses != null)
            {
                coreObject.CustomSecureStorageProcesses = this.CustomSecureStorageProcesses.ConvertToCoreModel();
            }

            coreObject.TelemetryDataOptOut = this.TelemetryDataOptOut;
            if (this.RTTSWarmUpSettings != null)
            {
                coreObject.RTTSWarmUpSettings = this.RTTSWarmUpSettings.ConvertToCoreModel();
            }

            if (this.LicenseAPIKeys != null)
            {
                // Appends the converted keys to the core object's own collection. Because the core
                // object is new on each call, keys are not duplicated across calls.
                coreObject.LicenseAPIKeys.AddRange(this.LicenseAPIKeys.ConvertToCoreModel());
            }

            coreObject.RecoveryModeSessionId = this.RecoveryModeSessionId;
            coreObject.InactiveMachineRetentionInDays = this.InactiveMachineRetentionInDays;
            coreObject.CloudExtractClientSecret = this.CloudExtractClientSecret;
            coreObject.SessionIdStoredAsCookie = this.SessionIdStoredAsCookie;
            coreObject.UseSecurityKeyForResourcePasswords = this.UseSecurityKeyForResourcePasswords;
            coreObject.ScrollAcrossPagesAndDocuments = this.ScrollAcrossPagesAndDocuments;
            coreObject.UseAlertsForCaptureFieldErrors = this.UseAlertsForCaptureFieldErrors;
            if (this.AISettings != null)
            {
                // AI settings entries are appended to the core object's existing collection.
                foreach (var coreModelAISettings in this.AISettings.ConvertToCoreModel())
                {
                    coreObject.AISettings.Add(coreModelAISettings);
                }
            }

            // FormMinificationType is cast from short unchecked. Out-of-range numbers reach the
            // core object as unnamed enum values.
            coreObject.FormMinificationType = (DalsaTix.Common.FormMinificationType)this.FormMinificationType;
            coreObject.AllowRequestAutomationRule = this.AllowRequestAutomationRule;
            coreObject.ScanSessionsRetentionIntervalInDays = this.ScanSessionsRetentionIntervalInDays;
            if (this.DefaultJobListQueryIdentity != null)
            {
                coreObject.DefaultJobListQueryIdentity = this.DefaultJobListQueryIdentity.ConvertToCoreModel();
            }

            if (this.DefaultWorkQueueQueryIdentity != null)
            {
                coreObject.DefaultWorkQueueQueryIdentity = this.DefaultWorkQueueQueryIdentity.ConvertToCoreModel();
            }

            if (this.CustomFormsAcl != null)
            {
                foreach (var customFormAcl in this.CustomFormsAcl.ConvertToCoreModel())
                {
                    coreObject.CustomFormsAcl.Add(customFormAcl);
                }
            }

            if (this.GenAIControlStyleSettings != null)
            {
                coreObject.GenAIControlStyleSettings = this.GenAIControlStyleSettings.ConvertToCoreModel();
            }

            coreObject.EnableAutomaticDocumentTypeImprovement = this.EnableAutomaticDocumentTypeImprovement;
            if (this.AIRagSettings != null)
            {
                coreObject.AIRagSettings = this.AIRagSettings.ConvertToCoreModel();
            }

            // The constructor default of 1000 items per page is sent unless overwritten. A
            // deserialized instance lacking the member sends 0.
            coreObject.DesignerListPageSize = this.DesignerListPageSize;
            coreObject.HideDuplicateActivities = this.HideDuplicateActivities;
            coreObject.AIProxyServiceRegion = this.AIProxyServiceRegion;
            if (this.AIProxyServices != null)
            {
                // AI proxy services are appended one by one. A null collection here, the default
                // for a new instance, adds nothing.
                foreach (var aiProxyService in this.AIProxyServices.ConvertToCoreModel())
                {
                    coreObject.AIProxyServices.Add(aiProxyService);
                }
            }

            coreObject.AIProxyServiceAPIKey = this.AIProxyServiceAPIKey;
            if (this.SecondaryAIProvider != null)
            {
                coreObject.SecondaryAIProvider = this.SecondaryAIProvider.ConvertToCoreModel();
            }

            coreObject.EnableAbandonedSessions = this.EnableAbandonedSessions;
            if (this.QuerySettings != null)
            {
                coreObject.QuerySettings = this.QuerySettings.ConvertToCoreModel();
            }

            coreObject.RequireSessionIdForUploadControl = this.RequireSessionIdForUploadControl;
            coreObject.AuditRecordLicenseUsage = this.AuditRecordLicenseUsage;
            coreObject.AIProxyServiceUseAsyncCalls = this.AIProxyServiceUseAsyncCalls;
            return coreObject;
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.ServerSettingsServerEntity coreModelObject)
        {
            // Fills this instance in place and does not start from a fresh one. Many nested
            // settings are converted into the objects the constructor created: SLA,
            // LicenseThresholdSettings, PasswordRegularExpression, RetentionPolicyServerSettings,
            // ResetPasswordNotificationProcess, the MFA settings, EndOfActivityBehaviors, the form
            // settings, CaptureProjectsToPreload, CustomSorting, NodeColors, Whitelists,
            // WorkerTaskHistoryRetention, CaptureThumbnailSettings, CustomSecureStorageProcesses,
            // LicenseAPIKeys, AISettings, the default query identities, CustomFormsAcl and
            // GenAIControlStyleSettings. So this method expects an instance built with the
            // constructor whose nested settings have not been set to null. Where the core value of
            // a nested object is null, the property here is left as it was, not cleared. Plain
            // string, number and flag assignments copy the core value as it is, including null
            // strings.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            this.FacebookAppId = coreModelObject.FacebookAppId;
            this.UploadLocation = coreModelObject.UploadLocation;
            this.FacebookAppSecret = coreModelObject.FacebookAppSecret;
            this.LimitedUserSessionId = coreModelObject.LimitedUserSessionId;
            if (coreModelObject.SLA != null)
            {
                // Converts into the SLA collection the constructor created. SLA must still be
                // non-null here whenever the core object carries SLA statuses.
                this.SLA.ConvertFromCoreModel(coreModelObject.SLA);
            }

            this.ResourceExtensionId = coreModelObject.ResourceExtensionId;
            // Email and CaptureProfiles are the only in-place targets checked for null on both
            // sides. Setting either to null before this call skips it instead of dereferencing it.
            // The other in-place targets have no such guard.
            if ((coreModelObject.Email != null) && (this.Email != null))
            {
                this.Email.ConvertFromCoreModel(coreModelObject.Email);
            }

            if ((coreModelObject.CaptureProfiles != null) && (this.CaptureProfiles != null))
            {
                this.CaptureProfiles.ConvertFromCoreModel(coreModelObject.CaptureProfiles);
            }

            if (coreModelObject.LicenseThresholdSettings != null)
            {
                this.LicenseThresholdSettings.ConvertFromCoreModel(coreModelObject.LicenseThresholdSettings);
            }

            this.BaseImageUrl = coreModelObject.BaseImageUrl;
            this.AllowSave = coreModelObject.AllowSave;
            this.AllowCompleteAndNext = coreModelObject.AllowCompleteAndNext;
            this.ImageRefreshDurationInMinutes = coreModelObject.ImageRefreshDurationInMinutes;
            this.BatchTimeoutIntervalInMins = coreModelObject.BatchTimeoutIntervalInMins;
            this.CustomPageRefreshDurationInMinutes = coreModelObject.CustomPageRefreshDurationInMinutes;
            this.EnableMultilingualProcesses = coreModelObject.EnableMultilingualProcesses;
            if (coreModelObject.PasswordRegularExpression != null)
            {
                // Converts into the constructor's PasswordRegularExpression. It must still be
                // non-null whenever the core object has a pattern.
                this.PasswordRegularExpression.ConvertFromCoreModel(coreModelObject.PasswordRegularExpression);
            }

            if (coreModelObject.RetentionPolicyServerSettings != null)
            {
                this.RetentionPolicyServerSettings.ConvertFromCoreModel(coreModelObject.RetentionPolicyServerSettings);
            }

            if (coreModelObject.CaptureConfigurableHotKeyMappingCollection != null)
            {
                // The hot key collection is not created by the constructor. It is replaced with a
                // fresh one here, so earlier entries are dropped rather than merged. When the core
                // value is null, the property stays as it was, which for a new instance is null.
                this.CaptureConfigurableHotKeyMappingCollection = new Capture.ManageConfigurableKeys.HotKeyMappingCollection();
                this.CaptureConfigurableHotKeyMappingCollection.ConvertFromCoreModel(coreModelObject.CaptureConfigurableHotKeyMappingCollection);
            }

            if (coreModelObject.UnsuccessfulLogonSettings != null)
            {
                // UnsuccessfulLogonSettings is never created by the constructor. It stays null
                // unless the core object supplies one, and ConvertToCoreModel then skips it.
                this.UnsuccessfulLogonSettings = new UnsuccessfulLogonSettings();
                this.UnsuccessfulLogonSettings.ConvertFromCoreModel(coreModelObject.UnsuccessfulLogonSettings);
            }

            this.EnforceUniqueEmailForResources = coreModelObject.EnforceUniqueEmailForResources;
            if (coreModelObject.LogonStateFormSettings != null)
            {
                // Replaces the LogonStateFormSettings instance the constructor made instead of
                // converting into it.
                this.LogonStateFormSettings = new LogonStateFormSettings();
                this.LogonStateFormSettings.ConvertFromCoreModel(coreModelObject.LogonStateFormSettings);
            }

            this.UseMultiFactorAuthenticationForInternalUsers = coreModelObject.UseMultiFactorAuthenticationForInternalUsers;
            // The condition reads the flag from the core object. With it off, this instance keeps
            // its current internal MFA settings: the constructor's empty ones, or whatever an
            // earlier conversion left. With it on, both this instance's
            // MFASettingsForInternalUsers and the core value are used without a null check.
            if (coreModelObject.UseMultiFactorAuthenticationForInternalUsers)
            {
                this.MFASettingsForInternalUsers.ConvertFromCoreModel(coreModelObject.MFASettingsForInternalUsers);
            }

            this.UseMultiFactorAuthenticationForExternalUsers = coreModelObject.UseMultiFactorAuthenticationForExternalUsers;
            // Mirrors the internal-user branch. External MFA settings are copied only when the
            // core flag is set, and they are written into the existing MFASettingsForExternalUsers
            // instance.
            if (coreModelObject.UseMultiFactorAuthenticationForExternalUsers)
            {
                this.MFASettingsForExternalUsers.ConvertFromCoreModel(coreModelObject.MFASettingsForExternalUsers);
            }

            if (coreModelObject.ResetPasswordNotificationProcess != null)
            {
                // Converts into the ProcessIdentity the constructor created, which is not
                // replaced.
                this.ResetPasswordNotificationProcess.ConvertFromCoreModel(coreModelObject.ResetPasswordNotificationProcess);
            }

            // Narrows the core enum to short. If the enum's underlying values exceed -32768..32767
            // they wrap in the default unchecked context; 40000, for example, becomes -25536. So a
            // round trip keeps the value only inside the short range.
            this.PasswordHashingAlgorithm = (short)coreModelObject.PasswordHashingAlgorithm;
            this.DefaultPasswordForChangedHashingAlgorithm = coreModelObject.DefaultPasswordForChangedHashingAlgorithm;
            if (coreModelObject.EndOfActivityBehaviors != null)
            {
                this.EndOfActivityBehaviors.ConvertFromCoreModel(coreModelObject.EndOfActivityBehaviors);
            }

            if (coreModelObject.FormCacheSettings != null)
            {
                this.FormCacheSettings.ConvertFromCoreModel(coreModelObject.FormCacheSettings);
            }

            if (coreModelObject.FormControlSettings != null)
            {
                this.FormControlSettings.ConvertFromCoreModel(coreModelObject.FormControlSettings);
            }

            this.DisableLogOnWithoutPassword = coreModelObject.DisableLogOnWithoutPassword;
            this.AllowPreserveOcrDataOnRotate = coreModelObject.AllowPreserveOcrDataOnRotate;
            if (coreModelObject.CaptureProjectsToPreload != null)
            {
                this.CaptureProjectsToPreload.ConvertFromCoreModel(coreModelObject.CaptureProjectsToPreload);
            }

            this.ThumbnailPanelMultipleDisplayMode = coreModelObject.ThumbnailPanelMultipleDisplayMode;
            this.RejectDocumentsOnExceptions = coreModelObject.RejectDocumentsOnExceptions;
            this.SessionTimeoutWarningPeriod = coreModelObject.SessionTimeoutWarningPeriod;
            if (coreModelObject.SessionTimeoutForm != null)
            {
                // SessionTimeoutForm is optional and starts out null. It is created only when the
                // core object has one.
                this.SessionTimeoutForm = new MappedForm();
                this.SessionTimeoutForm.ConvertFromCoreModel(coreModelObject.SessionTimeoutForm);
            }

            this.MaximumBinaryChunkSizeKb = coreModelObject.MaximumBinaryChunkSizeKb;
            this.MaximumNumberOfUploadRequests = coreModelObject.MaximumNumberOfUploadRequests;
            this.UseBackgroundDocumentLoading = coreModelObject.UseBackgroundDocumentLoading;
            if (coreModelObject.CustomSorting != null)
            {
                this.CustomSorting.ConvertFromCoreModel(coreModelObject.CustomSorting);
            }

            this.ActivityResetLimit = coreModelObject.ActivityResetLimit;
            if (coreModelObject.NodeColors != null)
            {
                this.NodeColors.ConvertFromCoreModel(coreModelObject.NodeColors);
            }

            this.UseGaltarixVrsEliteProfile = coreModelObject.UseGaltarixVrsEliteProfile;
            if (coreModelObject.Whitelists != null)
            {
                // Converts into the existing Whitelists instance. Setting Whitelists to null
                // beforehand makes this line fail whenever the core object has whitelists.
                this.Whitelists.ConvertFromCoreModel(coreModelObject.Whitelists);
            }

            this.MaximumLoopCount = coreModelObject.MaximumLoopCount;
            // FormWidthMode is stored as a short, so values of the core enum must fit that range
            // to survive the round trip.
            this.FormWidthMode = (short)coreModelObject.FormWidthMode;
            this.ConfirmOrValidateWithTabKey = coreModelObject.ConfirmOrValidateWithTabKey;
            this.AutoValidateAfterOcrLassoing = coreModelObject.AutoValidateAfterOcrLassoing;
            this.HighlightEntireCaptureField = coreModelObject.HighlightEntireCaptureField;
            this.DefaultDesktopTheme = (short)coreModelObject.DefaultDesktopTheme;
            this.DefaultTouchTheme = (short)coreModelObject.DefaultTouchTheme;
            this.ScrollImageViewerWithMouseWheel = coreModelObject.ScrollImageViewerWithMouseWheel;
            this.WebCaptureDownloadUrl = coreModelObject.WebCaptureDownloadUrl;
            this.NonSystemTaskRetryCount = coreModelObject.NonSystemTaskRetryCount;
            this.HeartbeatInactiveInterval = coreModelObject.HeartbeatInactiveInterval;
            this.WebCaptureCompatibilityMode = coreModelObject.WebCaptureCompatibilityMode;
            this.WebCaptureSkipCompatibilityModeAlert = coreModelObject.WebCaptureSkipCompatibilityModeAlert;
            this.MaximumJobRows = coreModelObject.MaximumJobRows;
            this.FavIconName = coreModelObject.FavIconName;
            this.IgnoreWQJobListMaxRows = coreModelObject.IgnoreWQJobListMaxRows;
            this.ProcessAutoArrange = coreModelObject.ProcessAutoArrange;
            this.EnableDigitalAssistant = coreModelObject.EnableDigitalAssistant;
            this.AllowSolutionRollback = coreModelObject.AllowSolutionRollback;
            this.ActivityFormDisplayInActionBar = coreModelObject.ActivityFormDisplayInActionBar;
            if (coreModelObject.CaptureStorageSettings != null)
            {
                // Replaces the CaptureStorageSettings instance the constructor created. Anything
                // set on the old instance is lost.
                this.CaptureStorageSettings = new Capture.CaptureStorageSettings();
                this.CaptureStorageSettings.ConvertFromCoreModel(coreModelObject.CaptureStorageSettings);
            }

            // Called before the cleanup and history settings. The order has no effect, because
            // each helper touches only its own property.
            this.ConvertQuickAppsSettingsFromCore(coreModelObject);
            this.ConvertQuickCaptureSettingsFromCore(coreModelObject);
            if (coreModelObject.CaptureDataCleanUpWorkerTimeLimit != null)
            {
                // The cleanup time limit has no constructor default. It stays null until the core
                // object supplies one.
                this.CaptureDataCleanUpWorkerTimeLimit = new TimePeriod();
                this.CaptureDataCleanUpWorkerTimeLimit.ConvertFromCoreModel(coreModelObject.CaptureDataCleanUpWorkerTimeLimit);
            }

            this.CaptureDataCleanUpWorkerChunkSize = coreModelObject.CaptureDataCleanUpWorkerChunkSize;
            if (coreModelObject.WorkerTaskHistoryRetention != null)
            {
                this.WorkerTaskHistoryRetention.ConvertFromCoreModel(coreModelObject.WorkerTaskHistoryRetention);
            }

            if (coreModelObject.CaptureThumbnailSettings != null)
            {
                this.CaptureThumbnailSettings.ConvertFromCoreModel(coreModelObject.CaptureThumbnailSettings);
            }

            if (coreModelObject.CustomSecureStorageProcesses != null)
            {
                this.CustomSecureStorageProcesses.ConvertFromCoreModel(coreModelObject.CustomSecureStorageProcesses);
            }

            this.ServiceProfileRefreshInSeconds = coreModelObject.ServiceProfileRefreshInSeconds;
            this.TelemetryDataOptOut = coreModelObject.TelemetryDataOptOut;
            if (coreModelObject.RTTSWarmUpSettings != null)
            {
                // RTTSWarmUpSettings is not created by the constructor. It is built here only when
                // the core object carries it.
                this.RTTSWarmUpSettings = new RTTSWarmUpSettings();
                this.RTTSWarmUpSettings.ConvertFromCoreModel(coreModelObject.RTTSWarmUpSettings);
            }

            if (coreModelObject.LicenseAPIKeys != null)
            {
                // Converts into the LicenseAPIKeys collection the constructor created, which must
                // therefore still be non-null.
                this.LicenseAPIKeys.ConvertFromCoreModel(coreModelObject.LicenseAPIKeys);
            }

            this.RecoveryModeSessionId = coreModelObject.RecoveryModeSessionId;
            this.InactiveMachineRetentionInDays = coreModelObject.InactiveMachineRetentionInDays;
            this.CloudExtractClientSecret = coreModelObject.CloudExtractClientSecret;
            this.SessionIdStoredAsCookie = coreModelObject.SessionIdStoredAsCookie;
            this.UseSecurityKeyForResourcePasswords = coreModelObject.UseSecurityKeyForResourcePasswords;
            this.ScrollAcrossPagesAndDocuments = coreModelObject.ScrollAcrossPagesAndDocuments;
            this.UseAlertsForCaptureFieldErrors = coreModelObject.UseAlertsForCaptureFieldErrors;
            if (coreModelObject.AISettings != null)
            {
                this.AISettings.ConvertFromCoreModel(coreModelObject.AISettings);
            }

            this.FormMinificationType = (short)coreModelObject.FormMinificationType;
            this.AllowRequestAutomationRule = coreModelObject.AllowRequestAutomationRule;
            this.ScanSessionsRetentionIntervalInDays = coreModelObject.ScanSessionsRetentionIntervalInDays;
            if (coreModelObject.DefaultJobListQueryIdentity != null)
            {
                // Writes into the preset query identity, so the core Id replaces the constructor's
                // fixed Id. A null core value keeps the preset.
                this.DefaultJobListQueryIdentity.ConvertFromCoreModel(coreModelObject.DefaultJobListQueryIdentity);
            }

            if (coreModelObject.DefaultWorkQueueQueryIdentity != null)
            {
                // Same rule as the job list query. A null core value leaves the preset work queue
                // query identity in place.
                this.DefaultWorkQueueQueryIdentity.ConvertFromCoreModel(coreModelObject.DefaultWorkQueueQueryIdentity);
            }

            if (coreModelObject.CustomFormsAcl != null)
            {
                this.CustomFormsAcl.ConvertFromCoreModel(coreModelObject.CustomFormsAcl);
            }

            if (coreModelObject.GenAIControlStyleSettings != null)
            {
                this.GenAIControlStyleSettings.ConvertFromCoreModel(coreModelObject.GenAIControlStyleSettings);
            }

            this.EnableAutomaticDocumentTypeImprovement = coreModelObject.EnableAutomaticDocumentTypeImprovement;
            if (coreModelObject.AIRagSettings != null)
            {
                // AIRagSettings has no constructor default. It remains null, and is skipped by
                // ConvertToCoreModel, unless the core object supplies it.
                this.AIRagSettings = new Integration.GenerativeAI.AIRagSettings();
                this.AIRagSettings.ConvertFromCoreModel(coreModelObject.AIRagSettings);
            }

            this.DesignerListPageSize = coreModelObject.DesignerListPageSize;
            this.AIProxyServiceRegion = coreModelObject.AIProxyServiceRegion;
            this.HideDuplicateActivities = coreModelObject.HideDuplicateActivities;
            if (coreModelObject.AIProxyServices != null)
            {
                // The proxy service collection is rebuilt from scratch on each conversion that has
                // a core value, so entries do not accumulate across calls.
                this.AIProxyServices = new Agility.Sdk.Model.AIProxyServices.AIProxyServiceCollection();
                this.AIProxyServices.ConvertFromCoreModel(coreModelObject.AIProxyServices);
            }

            this.AIProxyServiceAPIKey = coreModelObject.AIProxyServiceAPIKey;
            if (coreModelObject.SecondaryAIProvider != null)
            {
                // Replaces the empty provider identity the constructor created with a new one
                // filled from the core object.
                this.SecondaryAIProvider = new Integration.GenerativeAI.AIProviderIdentity();
                this.SecondaryAIProvider.ConvertFromCoreModel(coreModelObject.SecondaryAIProvider);
            }

            this.EnableAbandonedSessions = coreModelObject.EnableAbandonedSessions;
            if (coreModelObject.QuerySettings != null)
            {
                // QuerySettings is replaced rather than converted in place. References held to the
                // previous instance stop reflecting the current settings.
                this.QuerySettings = new QueryServerSettings();
                this.QuerySettings.ConvertFromCoreModel(coreModelObject.QuerySettings);
            }

            this.RequireSessionIdForUploadControl = coreModelObject.RequireSessionIdForUploadControl;
            this.AuditRecordLicenseUsage = coreModelObject.AuditRecordLicenseUsage;
            this.AIProxyServiceUseAsyncCalls = coreModelObject.AIProxyServiceUseAsyncCalls;
        }

        /// <summary>
        /// Only setters that call this method raise PropertyChanged. Auto-properties such as SLA,
        /// CaptureProfiles, PasswordHashingAlgorithm or the AI settings change silently, so
        /// bindings to them are not refreshed. The event fires on every set, even when the new
        /// value equals the old one, so ConvertFromCoreModel raises it once for each notifying
        /// property.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first. If another thread unsubscribes between the
            // null check and the call, the local still holds the delegate, so the call cannot hit
            // a null event.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                System.ComponentModel.PropertyChangedEventArgs eventArg = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, eventArg);
            }
        }

        private void ConvertQuickAppsSettingsFromCore(DalsaTix.Core.Model.Server.ServerSettingsServerEntity coreModelObject)
        {
            // Always replaces QuickAppsSettings with a new instance, which discards the one the
            // constructor created and anything set on it. Unlike ConvertQuickAppsSettingsToCore,
            // this helper has no null guard: the core value is passed on as it is.
            this.QuickAppsSettings = new QuickApps.QuickAppSettings();
            this.QuickAppsSettings.ConvertFromCoreModel(coreModelObject.QuickAppsSettings);
        }

        private void ConvertQuickCaptureSettingsFromCore(DalsaTix.Core.Model.Server.ServerSettingsServerEntity coreModelObject)
        {
            // Same pattern as the Quick Apps helper. QuickCaptureSettings is always replaced, and
            // the core value is handed over without a null check.
            this.QuickCaptureSettings = new CaptureSolutions.CaptureSolutionSettings();
            this.QuickCaptureSettings.ConvertFromCoreModel(coreModelObject.QuickCaptureSettings);
        }

        private void ConvertQuickAppsSettingsToCore(DalsaTix.Core.Model.Server.ServerSettingsServerEntity coreModelObject)
        {
            // A null QuickAppsSettings leaves the core object's own default in place.
            if (this.QuickAppsSettings != null)
            {
                coreModelObject.QuickAppsSettings = this.QuickAppsSettings.ConvertToCoreModel();
            }
        }

        private void ConvertQuickCaptureSettingsToCore(DalsaTix.Core.Model.Server.ServerSettingsServerEntity coreModelObject)
        {
            if (this.QuickCaptureSettings != null)
            {
                coreModelObject.QuickCaptureSettings = this.QuickCaptureSettings.ConvertToCoreModel();
            }
        }
    }
}
