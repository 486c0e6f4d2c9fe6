/*
 * Response shapes for the legacy Java device API. Every class here except JavaMfpResponse derives
 * from it, so each reply carries the shared result code, error message, device address and retry
 * flag next to its own payload. The classes hold only auto-properties with no logic or checks, so
 * anything left unset keeps the CLR default: null references, zero numbers and false flags.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Legacy.Response
{
    public class JavaMfpCustomIconResponse : JavaMfpResponse
    {
        public string Image { get; set; }
    }

    public class JavaMfpGetAdvancedSettingsResponse : JavaMfpResponse
    {
        public string AdvancedSettingsValue { get; set; }
    }

    public class JavaMfpGetAllUsersResponse : JavaMfpResponse
    {
        public global::System.Collections.Generic.List<string> Users { get; set; }
    }

    public class JavaMfpGetDynamicFieldsAndValidateResponse : JavaMfpResponse
    {
        public bool ValidateOnly { get; set; }
        /// <summary>
        /// IndexFields is an IList here and in JavaMfpValidateFormResponse but a List in
        /// JavaMfpGetIndexFieldsResponse; a List can be assigned to any of them.
        /// </summary>
        public global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
    }

    public class JavaMfpGetIndexFieldsResponse : JavaMfpResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
    }

    public class JavaMfpGetJobStatusResponse : JavaMfpResponse
    {
        public bool Received { get; set; }
    }

    public class JavaMfpGetProfileResponse : JavaMfpResponse
    {
        public string ProfileID { get; set; }
        public long ProfileTimestamp { get; set; }
        public string SessionID { get; set; }
        public int AutoLogoutTime { get; set; }
        public int LoginMethod { get; set; }
        public bool IsNotTrimString { get; set; }
        /// <summary>
        /// Destinations is an array, whereas JavaMfpUserAuthResponse exposes the same element type
        /// as an IList named Shortcuts.
        /// </summary>
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaShortcutDestination[] Destinations { get; set; }
    }

    public class JavaMfpGetScanSettingsResponse : JavaMfpResponse
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaScanSettings ScanSettings { get; set; }
    }

    public class JavaMfpLogResponse : JavaMfpResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.Common.Process.JobHistoryLogItem> Logs { get; set; }
    }

    public class JavaMfpLookupResponse : JavaMfpResponse
    {
        public global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Setup.JavaSearchListEntry> SearchResults { get; set; }
    }

    /// <summary>
    /// Base of every response in this namespace. A fresh instance has Result 0, ErrorMessage and
    /// DeviceIP null and RetryOk false, so a subclass returned without setting these reads with
    /// exactly those values.
    /// </summary>
    public class JavaMfpResponse
    {
        /// <summary>
        /// Result is a short, while the RESTful and scan job responses use an int ErrorCode; code
        /// that copies between them narrows or widens the value, and an int above 32767 does not
        /// fit here.
        /// </summary>
        public short Result { get; set; }
        public string ErrorMessage { get; set; }
        public string DeviceIP { get; set; }
        public bool RetryOk { get; set; }
    }

    public class JavaMfpStartScanJobResponse : JavaMfpResponse
    {
        public string JobID { get; set; }
    }

    public class JavaMfpUserAuthResponse : JavaMfpResponse
    {
        public string CorrectCaseUserName { get; set; }
        public global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaShortcutDestination> Shortcuts { get; set; }
        public string CorrectCaseUserDisplayName { get; set; }
        public string SessionID { get; set; }
    }

    public class JavaMfpValidateFormResponse : JavaMfpResponse
    {
        public global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
    }

    public class JavaMfpValidateUserNameResponse : JavaMfpResponse
    {
        public bool Valid { get; set; }
        public string CorrectCaseUserName { get; set; }
    }
}
