namespace DalsaTix.Core.TestingService2 {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "albinBinding", Namespace = "http://www.obdera.com/2005/solution.wsdl")]
    public class albinService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private base64Binary credentialsField;
        
        private System.Threading.SendOrPostCallback InputTestOperationCompleted;
        
        private System.Threading.SendOrPostCallback InputlistAddOperationCompleted;
        
        private System.Threading.SendOrPostCallback InputlistUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback InputlistResetOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFaxServerPropertiesOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetFaxUserListOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetDirectStatusOperationCompleted;
        
        private System.Threading.SendOrPostCallback DirectModeCleanupOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public albinService() {
            this.Url = global::DalsaTix.Core.Properties.Settings.Default.DalsaTix_Core_TestingService2_albinService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public base64Binary credentials {
            get {
                return this.credentialsField;
            }
            set {
                this.credentialsField = value;
            }
        }
        
        /// <remarks/>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        /// <remarks/>
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event InputTestCompletedEventHandler InputTestCompleted;
        
        /// <remarks/>
        public event InputlistAddCompletedEventHandler InputlistAddCompleted;
        
        /// <remarks/>
        public event InputlistUpdateCompletedEventHandler InputlistUpdateCompleted;
        
        /// <remarks/>
        public event InputlistResetCompletedEventHandler InputlistResetCompleted;
        
        /// <remarks/>
        public event GetStatusCompletedEventHandler GetStatusCompleted;
        
        /// <remarks/>
        public event GetFaxServerPropertiesCompletedEventHandler GetFaxServerPropertiesCompleted;
        
        /// <remarks/>
        public event GetFaxUserListCompletedEventHandler GetFaxUserListCompleted;
        
        /// <remarks/>
        public event GetDirectStatusCompletedEventHandler GetDirectStatusCompleted;
        
        /// <remarks/>
        public event DirectModeCleanupCompletedEventHandler DirectModeCleanupCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("credentials")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("albin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("input-test-res", Namespace="")]
        public inputtestres InputTest([System.Xml.Serialization.XmlElementAttribute("input-test", Namespace="")] InputSettingsType inputtest1) {
            object[] results = this.Invoke("InputTest", new object[] {
                        inputtest1});
            return ((inputtestres)(results[0]));
        }
        
        /// <remarks/>
        public void InputTestAsync(InputSettingsType inputtest1) {
            this.InputTestAsync(inputtest1, null);
        }
        
        /// <remarks/>
        public void InputTestAsync(InputSettingsType inputtest1, object userState) {
            if ((this.InputTestOperationCompleted == null)) {
                this.InputTestOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInputTestOperationCompleted);
            }
            this.InvokeAsync("InputTest", new object[] {
                        inputtest1}, this.InputTestOperationCompleted, userState);
        }
        
        private void OnInputTestOperationCompleted(object arg) {
            if ((this.InputTestCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InputTestCompleted(this, new InputTestCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("credentials")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("albin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ok", Namespace="http://www.obdera.com/XMLSchema/2004/tn")]
        public ok InputlistAdd([System.Xml.Serialization.XmlElementAttribute("inputlist-add", Namespace="")] InputSettingsType inputlistadd1) {
            object[] results = this.Invoke("InputlistAdd", new object[] {
                        inputlistadd1});
            return ((ok)(results[0]));
        }
        
        /// <remarks/>
        public void InputlistAddAsync(InputSettingsType inputlistadd1) {
            this.InputlistAddAsync(inputlistadd1, null);
        }
        
        /// <remarks/>
        public void InputlistAddAsync(InputSettingsType inputlistadd1, object userState) {
            if ((this.InputlistAddOperationCompleted == null)) {
                this.InputlistAddOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInputlistAddOperationCompleted);
            }
            this.InvokeAsync("InputlistAdd", new object[] {
                        inputlistadd1}, this.InputlistAddOperationCompleted, userState);
        }
        
        private void OnInputlistAddOperationCompleted(object arg) {
            if ((this.InputlistAddCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InputlistAddCompleted(this, new InputlistAddCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("credentials")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("albin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ok", Namespace="http://www.obdera.com/XMLSchema/2004/tn")]
        public ok InputlistUpdate([System.Xml.Serialization.XmlElementAttribute("inputlist-update", Namespace="")] InputSettingsType inputlistupdate1) {
            object[] results = this.Invoke("InputlistUpdate", new object[] {
                        inputlistupdate1});
            return ((ok)(results[0]));
        }
        
        /// <remarks/>
        public void InputlistUpdateAsync(InputSettingsType inputlistupdate1) {
            this.InputlistUpdateAsync(inputlistupdate1, null);
        }
        
        /// <remarks/>
        public void InputlistUpdateAsync(InputSettingsType inputlistupdate1, object userState) {
            if ((this.InputlistUpdateOperationCompleted == null)) {
                this.InputlistUpdateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInputlistUpdateOperationCompleted);
            }
            this.InvokeAsync("InputlistUpdate", new object[] {
                        inputlistupdate1}, this.InputlistUpdateOperationCompleted, userState);
        }
        
        private void OnInputlistUpdateOperationCompleted(object arg) {
            if ((this.InputlistUpdateCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InputlistUpdateCompleted(this, new InputlistUpdateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("credentials")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("albin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("inputlist-reset-res", Namespace="")]
        public inputlistresetres InputlistReset([System.Xml.Serialization.XmlElementAttribute("inputlist-reset", Namespace="")] object inputlistreset1) {
            object[] results = this.Invoke("InputlistReset", new object[] {
                        inputlistreset1});
            return ((inputlistresetres)(results[0]));
        }
        
        /// <remarks/>
        public void InputlistResetAsync(object inputlistreset1) {
            this.InputlistResetAsync(inputlistreset1, null);
        }
        
        /// <remarks/>
        public void InputlistResetAsync(object inputlistreset1, object userState) {
            if ((this.InputlistResetOperationCompleted == null)) {
                this.InputlistResetOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInputlistResetOperationCompleted);
            }
            this.InvokeAsync("InputlistReset", new object[] {
                        inputlistreset1}, this.InputlistResetOperationCompleted, userState);
        }
        
        private void OnInputlistResetOperationCompleted(object arg) {
            if ((this.InputlistResetCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InputlistResetCompleted(this, new InputlistResetCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("credentials")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("albin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("getstatus-res", Namespace="")]
        public getstatusres GetStatus([System.Xml.Serialization.XmlElementAttribute("getstatus", Namespace="")] object getstatus1) {
            object[] results = this.Invoke("GetStatus", new object[] {
                        getstatus1});
            return ((getstatusres)(results[0]));
        }
        
        /// <remarks/>
        public void GetStatusAsync(object getstatus1) {
            this.GetStatusAsync(getstatus1, null);
        }
        
        /// <remarks/>
        public void GetStatusAsync(object getstatus1, object userState) {
            if ((this.GetStatusOperationCompleted == null)) {
                this.GetStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetStatusOperationCompleted);
            }
            this.InvokeAsync("GetStatus", new object[] {
                        getstatus1}, this.GetStatusOperationCompleted, userState);
        }
        
        private void OnGetStatusOperationCompleted(object arg) {
            if ((this.GetStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetStatusCompleted(this, new GetStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("credentials")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("albin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("ServerProperties", Namespace="")]
        public ServerProperties GetFaxServerProperties([System.Xml.Serialization.XmlElementAttribute(Namespace="")] GetServerProperties GetServerProperties) {
            object[] results = this.Invoke("GetFaxServerProperties", new object[] {
                        GetServerProperties});
            return ((ServerProperties)(results[0]));
        }
        
        /// <remarks/>
        public void GetFaxServerPropertiesAsync(GetServerProperties GetServerProperties) {
            this.GetFaxServerPropertiesAsync(GetServerProperties, null);
        }
        
        /// <remarks/>
        public void GetFaxServerPropertiesAsync(GetServerProperties GetServerProperties, object userState) {
            if ((this.GetFaxServerPropertiesOperationCompleted == null)) {
                this.GetFaxServerPropertiesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFaxServerPropertiesOperationCompleted);
            }
            this.InvokeAsync("GetFaxServerProperties", new object[] {
                        GetServerProperties}, this.GetFaxServerPropertiesOperationCompleted, userState);
        }
        
        private void OnGetFaxServerPropertiesOperationCompleted(object arg) {
            if ((this.GetFaxServerPropertiesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFaxServerPropertiesCompleted(this, new GetFaxServerPropertiesCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("credentials")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("albin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlArrayAttribute("UserList", Namespace="")]
        [return: System.Xml.Serialization.XmlArrayItemAttribute("User", IsNullable=false)]
        public UserListUser[] GetFaxUserList([System.Xml.Serialization.XmlElementAttribute(Namespace="")] GetUserList GetUserList) {
            object[] results = this.Invoke("GetFaxUserList", new object[] {
                        GetUserList});
            return ((UserListUser[])(results[0]));
        }
        
        /// <remarks/>
        public void GetFaxUserListAsync(GetUserList GetUserList) {
            this.GetFaxUserListAsync(GetUserList, null);
        }
        
        /// <remarks/>
        public void GetFaxUserListAsync(GetUserList GetUserList, object userState) {
            if ((this.GetFaxUserListOperationCompleted == null)) {
                this.GetFaxUserListOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetFaxUserListOperationCompleted);
            }
            this.InvokeAsync("GetFaxUserList", new object[] {
                        GetUserList}, this.GetFaxUserListOperationCompleted, userState);
        }
        
        private void OnGetFaxUserListOperationCompleted(object arg) {
            if ((this.GetFaxUserListCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetFaxUserListCompleted(this, new GetFaxUserListCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("credentials")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("albin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("DirectStatus", Namespace="")]
        public DirectStatus GetDirectStatus([System.Xml.Serialization.XmlElementAttribute("GetDirectStatus", Namespace="")] GetDirectStatus GetDirectStatus1) {
            object[] results = this.Invoke("GetDirectStatus", new object[] {
                        GetDirectStatus1});
            return ((DirectStatus)(results[0]));
        }
        
        /// <remarks/>
        public void GetDirectStatusAsync(GetDirectStatus GetDirectStatus1) {
            this.GetDirectStatusAsync(GetDirectStatus1, null);
        }
        
        /// <remarks/>
        public void GetDirectStatusAsync(GetDirectStatus GetDirectStatus1, object userState) {
            if ((this.GetDirectStatusOperationCompleted == null)) {
                this.GetDirectStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetDirectStatusOperationCompleted);
            }
            this.InvokeAsync("GetDirectStatus", new object[] {
                        GetDirectStatus1}, this.GetDirectStatusOperationCompleted, userState);
        }
        
        private void OnGetDirectStatusOperationCompleted(object arg) {
            if ((this.GetDirectStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetDirectStatusCompleted(this, new GetDirectStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("credentials")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("albin", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Bare)]
        [return: System.Xml.Serialization.XmlElementAttribute("DirectModeCleanupResponse", Namespace="")]
        public DirectModeCleanupResponse DirectModeCleanup([System.Xml.Serialization.XmlElementAttribute("DirectModeCleanup", Namespace="")] DirectModeCleanup DirectModeCleanup1) {
            object[] results = this.Invoke("DirectModeCleanup", new object[] {
                        DirectModeCleanup1});
            return ((DirectModeCleanupResponse)(results[0]));
        }
        
        /// <remarks/>
        public void DirectModeCleanupAsync(DirectModeCleanup DirectModeCleanup1) {
            this.DirectModeCleanupAsync(DirectModeCleanup1, null);
        }
        
        /// <remarks/>
        public void DirectModeCleanupAsync(DirectModeCleanup DirectModeCleanup1, object userState) {
            if ((this.DirectModeCleanupOperationCompleted == null)) {
                this.DirectModeCleanupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDirectModeCleanupOperationCompleted);
            }
            this.InvokeAsync("DirectModeCleanup", new object[] {
                        DirectModeCleanup1}, this.DirectModeCleanupOperationCompleted, userState);
        }
        
        private void OnDirectModeCleanupOperationCompleted(object arg) {
            if ((this.DirectModeCleanupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DirectModeCleanupCompleted(this, new DirectModeCleanupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.w3.org/2001/XMLSchema")]
    [System.Xml.Serialization.XmlRootAttribute("credentials", Namespace="http://www.obdera.com/XMLSchema/2004/tn", IsNullable=false)]
    public class base64Binary : System.Web.Services.Protocols.SoapHeader {
        
        private string[] textField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string[] Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }

    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class InputSettingsType {
        
        private InputSettingsTypeGeneral generalField;
        
        private SpecificSettingsType specificField;
        
        /// <remarks/>
        public InputSettingsTypeGeneral general {
            get {
                return this.generalField;
            }
            set {
                this.generalField = value;
            }
        }
        
        /// <remarks/>
        public SpecificSettingsType specific {
            get {
                return this.specificField;
            }
            set {
                this.specificField = value;
            }
        }
    }
}
