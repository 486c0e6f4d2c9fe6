namespace Galtarix.DORDALIX.DataModel.WCF._api.Response
{
    public class RESTfulCustomIconResponse
    {
        public string Image { get; set; }
    }

    public class RESTfulGetGlobalShortcutsResponse
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool CanRetry { get; set; }
        public string SessionID { get; set; }
        public int AutoLogoutTime { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.RESTfulShortcutDestination> Shortcuts { get; set; }
    }

    public class RESTfulGetIndexFieldsResponse
    {
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
    }

    public class RESTfulGetJobHistoryLogsResponse
    {
        public global::DummyNs.D__RESTfulGetJobHistoryLogsResponse__LogItems LogItems { get; set; }
    }

    public class RESTfulGetJobStatusResponse
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.RESTfulStatusTypeItem Status { get; set; }
    }

    public class RESTfulGetPersonalShortcutsResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.RESTfulShortcutDestination> Shortcuts { get; set; }
    }

    public class RESTfulGetScanSettingsResponse
    {
        public global::DummyNs.D__RESTfulGetScanSettingsResponse__ScanSettings ScanSettings { get; set; }
    }

    public class RESTfulGetShortcutResponse
    {
        public global::DummyNs.D__RESTfulGetShortcutResponse__IndexFields IndexFields { get; set; }
        public global::DummyNs.D__RESTfulGetShortcutResponse__ScanSettings ScanSettings { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.RESTfulShortcutDestination ShortcutDestination { get; set; }
    }

    public class RESTfulGetShortcutVersionResponse
    {
        public global::DummyNs.D__RESTfulGetShortcutVersionResponse__Version Version { get; set; }
    }

    public class RESTfulLogResponse
    {
    }

    public class RESTfulLookupResponse
    {
        public global::DummyNs.D__RESTfulLookupResponse__SearchResults SearchResults { get; set; }
    }

    public class RESTfulResponse
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public bool CanRetry { get; set; }
    }

    public class RESTfulStartJobResponse
    {
        public string JobID { get; set; }
    }

    public class RESTfulUserLoginResponse
    {
        public string CorrectCaseUserName { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string SessionID { get; set; }
    }

    public class RESTfulValidateFieldResponse
    {
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
        public bool IsValidateOnly { get; set; }
    }

    public class RESTfulValidateFormResponse
    {
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
        public bool IsValid { get; set; }
    }
}
