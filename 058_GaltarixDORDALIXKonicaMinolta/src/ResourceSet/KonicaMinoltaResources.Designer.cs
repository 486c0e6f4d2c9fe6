namespace Galtarix.DORDALIX.KonicaMinolta.ResourceSet {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class KonicaMinoltaResources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal KonicaMinoltaResources() {
        }

        /// <summary>Returns the cached ResourceManager instance used by this class.</summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Galtarix.DORDALIX.KonicaMinolta.ResourceSet.KonicaMinoltaResources", typeof(KonicaMinoltaResources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>Overrides the current thread's CurrentUICulture property for all resource lookups.</summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>Looks up a localized string similar to Enter the user name and password for this destination, then press OK..</summary>
        internal static string AdHocAuthScreenHelpScreenContent {
            get { return ResourceManager.GetString("AdHocAuthScreenHelpScreenContent", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to This device is not registered. Log on with a user name and password to register it..</summary>
        internal static string AuthenticationRequiredForRegistration {
            get { return ResourceManager.GetString("AuthenticationRequiredForRegistration", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Choose whether to log on. To log on, enter your user name and password..</summary>
        internal static string AuthenticationScreenHelpScreenContent {
            get { return ResourceManager.GetString("AuthenticationScreenHelpScreenContent", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Logon failed. Check the user name and password..</summary>
        internal static string AuthenticationScreenLoginFailureMessage {
            get { return ResourceManager.GetString("AuthenticationScreenLoginFailureMessage", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Password.</summary>
        internal static string AuthenticationScreenPasswordControlLabel {
            get { return ResourceManager.GetString("AuthenticationScreenPasswordControlLabel", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Enter your password..</summary>
        internal static string AuthenticationScreenPasswordControlMessage {
            get { return ResourceManager.GetString("AuthenticationScreenPasswordControlMessage", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Log On.</summary>
        internal static string AuthenticationScreenTitle {
            get { return ResourceManager.GetString("AuthenticationScreenTitle", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to User Name.</summary>
        internal static string AuthenticationScreenUsernameControlLabel {
            get { return ResourceManager.GetString("AuthenticationScreenUsernameControlLabel", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Enter your user name..</summary>
        internal static string AuthenticationScreenUsernameControlMessage {
            get { return ResourceManager.GetString("AuthenticationScreenUsernameControlMessage", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Single sign-on failed..</summary>
        internal static string AuthenticationSingleSignOnFailureMessage {
            get { return ResourceManager.GetString("AuthenticationSingleSignOnFailureMessage", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Clear lookup results.</summary>
        internal static string ClearLookupResults {
            get { return ResourceManager.GetString("ClearLookupResults", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to This device is not licensed..</summary>
        internal static string ErrorMsgDeviceNotLicensed {
            get { return ResourceManager.GetString("ErrorMsgDeviceNotLicensed", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to No shortcuts are available for this user..</summary>
        internal static string ErrorMsgEmptyProfile {
            get { return ResourceManager.GetString("ErrorMsgEmptyProfile", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to There are no scan history records..</summary>
        internal static string ErrorMsgNoScanHistoryRecords {
            get { return ResourceManager.GetString("ErrorMsgNoScanHistoryRecords", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Choose to log on when you enter a user name or password..</summary>
        internal static string ErrorNoUserNameOrPassword {
            get { return ResourceManager.GetString("ErrorNoUserNameOrPassword", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to This shortcut has more than 20 fields, which the device cannot show..</summary>
        internal static string ErrorShortcut20FieldsLimit {
            get { return ResourceManager.GetString("ErrorShortcut20FieldsLimit", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to The value is not a valid {0}..</summary>
        internal static string FailFieldValidation {
            get { return ResourceManager.GetString("FailFieldValidation", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Help.</summary>
        internal static string HelpButtonLabel {
            get { return ResourceManager.GetString("HelpButtonLabel", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Help.</summary>
        internal static string HelpScreenTitle {
            get { return ResourceManager.GetString("HelpScreenTitle", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Enter the index values for this document, then press Start to scan..</summary>
        internal static string IndexScreenHelpScreenContent {
            get { return ResourceManager.GetString("IndexScreenHelpScreenContent", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Index Fields.</summary>
        internal static string IndexScreenTitle {
            get { return ResourceManager.GetString("IndexScreenTitle", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to No Index Fields.</summary>
        internal static string IndexScreenTitleNoFields {
            get { return ResourceManager.GetString("IndexScreenTitleNoFields", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to {0}: {1}.</summary>
        internal static string IndexScreenValidationErrorMessage {
            get { return ResourceManager.GetString("IndexScreenValidationErrorMessage", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Choose a shortcut to scan to..</summary>
        internal static string JobTicketsScreenHelpScreenContent {
            get { return ResourceManager.GetString("JobTicketsScreenHelpScreenContent", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Shortcuts.</summary>
        internal static string JobTicketsScreenTitle {
            get { return ResourceManager.GetString("JobTicketsScreenTitle", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Log on.</summary>
        internal static string LogonModeButtonAuthSelect {
            get { return ResourceManager.GetString("LogonModeButtonAuthSelect", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Choose whether to log on..</summary>
        internal static string LogonModeButtonMessage {
            get { return ResourceManager.GetString("LogonModeButtonMessage", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Without logon.</summary>
        internal static string LogonModeButtonNoAuthSelect {
            get { return ResourceManager.GetString("LogonModeButtonNoAuthSelect", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Logon Mode.</summary>
        internal static string LogonModeButtonTitle {
            get { return ResourceManager.GetString("LogonModeButtonTitle", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to No results found..</summary>
        internal static string LookupNoResultsFound {
            get { return ResourceManager.GetString("LookupNoResultsFound", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Scan History.</summary>
        internal static string MainMenuScanHistoryButtonLabel {
            get { return ResourceManager.GetString("MainMenuScanHistoryButtonLabel", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Choose Shortcuts to scan a document, or Scan History to see your recent scans..</summary>
        internal static string MainMenuScreenHelpScreenContent {
            get { return ResourceManager.GetString("MainMenuScreenHelpScreenContent", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Main Menu.</summary>
        internal static string MainMenuScreenTitle {
            get { return ResourceManager.GetString("MainMenuScreenTitle", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Shortcuts.</summary>
        internal static string MainMenuShortcutsButtonLabel {
            get { return ResourceManager.GetString("MainMenuShortcutsButtonLabel", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Choose a scan to see its details..</summary>
        internal static string ScanHistoryCategoryScreenHelpScreenContent {
            get { return ResourceManager.GetString("ScanHistoryCategoryScreenHelpScreenContent", resourceCulture); }
        }

        /// <summary>Looks up a localized string similar to Scan History.</summary>
        internal static string ScanHistoryCategoryScreenTitle {
            get { return ResourceManager.GetString("ScanHistoryCategoryScreenTitle", resourceCulture); }
        }
    }
}
