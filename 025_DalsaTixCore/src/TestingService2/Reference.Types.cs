namespace DalsaTix.Core.TestingService2 {
    // The types of the albin (message connector input list) service that its client proxy in
    // Reference.cs names: the completion events of the asynchronous calls, and the request and
    // reply elements with the members that the import callers use.
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void InputTestCompletedEventHandler(object sender, InputTestCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InputTestCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal InputTestCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public inputtestres Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((inputtestres)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void InputlistAddCompletedEventHandler(object sender, InputlistAddCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InputlistAddCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal InputlistAddCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ok Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ok)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void InputlistUpdateCompletedEventHandler(object sender, InputlistUpdateCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InputlistUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal InputlistUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ok Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ok)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void InputlistResetCompletedEventHandler(object sender, InputlistResetCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class InputlistResetCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal InputlistResetCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public inputlistresetres Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((inputlistresetres)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void GetStatusCompletedEventHandler(object sender, GetStatusCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public getstatusres Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((getstatusres)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void GetFaxServerPropertiesCompletedEventHandler(object sender, GetFaxServerPropertiesCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetFaxServerPropertiesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetFaxServerPropertiesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public ServerProperties Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((ServerProperties)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void GetFaxUserListCompletedEventHandler(object sender, GetFaxUserListCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetFaxUserListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetFaxUserListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public UserListUser[] Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((UserListUser[])(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void GetDirectStatusCompletedEventHandler(object sender, GetDirectStatusCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetDirectStatusCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetDirectStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public DirectStatus Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((DirectStatus)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void DirectModeCleanupCompletedEventHandler(object sender, DirectModeCleanupCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class DirectModeCleanupCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal DirectModeCleanupCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public DirectModeCleanupResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((DirectModeCleanupResponse)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class ok {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class inputtestres {
        
        /// <remarks/>
        public MbStatusType status { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class MbStatusType {
        
        /// <remarks/>
        public MbStatusTypeStatus Status { get; set; }
        
        /// <remarks/>
        public string ErrorString { get; set; }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public enum MbStatusTypeStatus {
        
        /// <remarks/>
        ok,
        
        /// <remarks/>
        error,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class inputlistresetres {
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class getstatusres {
        
        /// <remarks/>
        public InputSettingsTypeGeneral[] input { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class GetServerProperties {
        
        /// <remarks/>
        public ServerInfoType ServerInfo { get; set; }
        
        /// <remarks/>
        public string User { get; set; }
        
        /// <remarks/>
        public string Password { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class ServerProperties {
        
        /// <remarks/>
        public ServerInfoType ServerInfo { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class GetUserList {
        
        /// <remarks/>
        public GetUserListFaxserver faxserver { get; set; }
        
        /// <remarks/>
        public string User { get; set; }
        
        /// <remarks/>
        public string Password { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class GetUserListFaxserver {
        
        /// <remarks/>
        public ServerInfoType ServerInfo { get; set; }
        
        /// <remarks/>
        public string Group { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class UserListUser {
        
        /// <remarks/>
        public string UserId { get; set; }
        
        /// <remarks/>
        public string[] ExtensionList { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class ServerInfoType {
        
        /// <remarks/>
        public string Path { get; set; }
        
        /// <remarks/>
        public ServerInfoTypeType Type { get; set; }
        
        /// <remarks/>
        public bool TypeSpecified { get; set; }
        
        /// <remarks/>
        public ServerInfoTypeMode Mode { get; set; }
        
        /// <remarks/>
        public bool ModeSpecified { get; set; }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public enum ServerInfoTypeType {
        
        /// <remarks/>
        FaxServer,
        
        /// <remarks/>
        CapiFaxQueue,
        
        /// <remarks/>
        AdminFaxQueue,
        
        /// <remarks/>
        Info,
        
        /// <remarks/>
        TCOSS,
        
        /// <remarks/>
        BISCOM,
        
        /// <remarks/>
        RightFax,
        
        /// <remarks/>
        RightFaxRest,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public enum ServerInfoTypeMode {
        
        /// <remarks/>
        Standard,
        
        /// <remarks/>
        Extended,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class GetDirectStatus {
        
        /// <remarks/>
        public string InputId { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class DirectStatus {
        
        /// <remarks/>
        public MbStatusType status { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class DirectModeCleanup {
        
        /// <remarks/>
        public string InputId { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class DirectModeCleanupResponse {
        
        /// <remarks/>
        public MbStatusType status { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class InputSettingsTypeGeneral {
        
        /// <remarks/>
        public string DisplayName { get; set; }
        
        /// <remarks/>
        public string IdlePollCycle { get; set; }
        
        /// <remarks/>
        public string PassiveInputId { get; set; }
        
        /// <remarks/>
        public int AuthType { get; set; }
        
        /// <remarks/>
        public bool EnableOAuth2 { get; set; }
        
        /// <remarks/>
        public bool EnableOAuth2Specified { get; set; }
        
        /// <remarks/>
        public string credentials { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class SpecificSettingsType {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("faxserver", typeof(FaxServerType))]
        [System.Xml.Serialization.XmlElementAttribute("mailserver", typeof(MbMailServerType))]
        [System.Xml.Serialization.XmlElementAttribute("watchedfolder", typeof(WatchedFolderType))]
        public object Item { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class FaxServerType {
        
        /// <remarks/>
        public ServerInfoType ServerInfo { get; set; }
        
        /// <remarks/>
        public FilterType Filter { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class FilterType {
        
        /// <remarks/>
        public string[] UserIdList { get; set; }
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class MbMailServerType {
        
        /// <remarks/>
        public string Host { get; set; }
        
        /// <remarks/>
        public string Port { get; set; }
        
        /// <remarks/>
        public MbMailServerTypeProtocol Protocol { get; set; }
        
        /// <remarks/>
        public bool PollSubFolders { get; set; }
        
        /// <remarks/>
        public bool EnableImpersonation { get; set; }
        
        /// <remarks/>
        public bool EwsEnableNTLM { get; set; }
        
        /// <remarks/>
        public bool LeaveMessagesUnread { get; set; }
        
        /// <remarks/>
        public string PollFolder { get; set; }
        
        /// <remarks/>
        public MbMailServerTypeTsl Tsl { get; set; }
        
        /// <remarks/>
        public bool KeepOnServer { get; set; }
        
        /// <remarks/>
        public string ProcessedFolder { get; set; }
        
        /// <remarks/>
        public MbMailServerTypeMode Mode { get; set; }
        
        /// <remarks/>
        public string ClientId { get; set; }
        
        /// <remarks/>
        public string TenantId { get; set; }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public enum MbMailServerTypeProtocol {
        
        /// <remarks/>
        POP3,
        
        /// <remarks/>
        IMAP,
        
        /// <remarks/>
        EWS,
        
        /// <remarks/>
        MSGraph,
        
        /// <remarks/>
        POP,
        
        /// <remarks/>
        ewstp,
        
        /// <remarks/>
        GraphEmail,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public enum MbMailServerTypeTsl {
        
        /// <remarks/>
        NO,
        
        /// <remarks/>
        YES,
        
        /// <remarks/>
        STARTTSL,
        
        /// <remarks/>
        Never,
        
        /// <remarks/>
        Always,
        
        /// <remarks/>
        OnRequest,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public enum MbMailServerTypeMode {
        
        /// <remarks/>
        Standard,
        
        /// <remarks/>
        OAuth2,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class WatchedFolderType {
        
        /// <remarks/>
        public string WatchedPath { get; set; }
        
        /// <remarks/>
        public uint MaxSubfolderLevel { get; set; }
        
        /// <remarks/>
        public bool DeleteEmptyFolderStructures { get; set; }
        
        /// <remarks/>
        public WatchedFolderTypeSubfolderProcessing SubfolderProcessing { get; set; }
        
        /// <remarks/>
        public string FileSearchMask { get; set; }
        
        /// <remarks/>
        public WatchedFolderTypeFileDetectionMode FileDetectionMode { get; set; }
        
        /// <remarks/>
        public WatchedFolderTypeFileImportMode FileImportMode { get; set; }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public enum WatchedFolderTypeSubfolderProcessing {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        All,
        
        /// <remarks/>
        AllSubfolders,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class WatchedFolderTypeFileDetectionMode {
        
        /// <remarks/>
        public WatchedFolderTypeFileDetectionModeMode Mode { get; set; }
        
        /// <remarks/>
        public uint SecondsToAllow { get; set; }
        
        /// <remarks/>
        public string TriggerChangeToExtension { get; set; }
        
        /// <remarks/>
        public bool IncludeTriggerFileContent { get; set; }
        
        /// <remarks/>
        public bool IncludeTriggerFileContentSpecified { get; set; }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public enum WatchedFolderTypeFileDetectionModeMode {
        
        /// <remarks/>
        ExtensionBased,
        
        /// <remarks/>
        FileMaskPostEvaluationTriggerEvaluation,
        
        /// <remarks/>
        FileMaskPreEvaluationTriggerEvaluation,
        
        /// <remarks/>
        FileMaskNoTriggerEvaluation,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    public partial class WatchedFolderTypeFileImportMode {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.FlagsAttribute()]
    public enum Event {
        
        /// <remarks/>
        docNum = 1,
        
        /// <remarks/>
        batchStart = 2,
        
        /// <remarks/>
        batchEnd = 4,
        
        /// <remarks/>
        docEnd = 8,
        
        /// <remarks/>
        newPage = 16,
        
        /// <remarks/>
        pageArrived = 32,
        
        /// <remarks/>
        scannerState = 64,
        
        /// <remarks/>
        scannerOrder = 128,
    }
}
