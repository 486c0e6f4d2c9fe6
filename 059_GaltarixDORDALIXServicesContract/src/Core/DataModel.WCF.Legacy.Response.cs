namespace Galtarix.DORDALIX.DataModel.WCF.Legacy.Response
{
    public class JavaMfpCustomIconResponse
    {
        public string Image { get; set; }
        public int Result { get; set; }
        public global::DummyNs.D__JavaMfpCustomIconResponse__ErrorMessage ErrorMessage { get; set; }
        public global::DummyNs.D__JavaMfpCustomIconResponse__RetryOk RetryOk { get; set; }
    }

    public class JavaMfpGetAdvancedSettingsResponse
    {
        public string AdvancedSettingsValue { get; set; }
        public string ErrorMessage { get; set; }
        public short Result { get; set; }
    }

    public class JavaMfpGetAllUsersResponse
    {
        public global::DummyNs.D__JavaMfpGetAllUsersResponse__Users Users { get; set; }
    }

    public class JavaMfpGetDynamicFieldsAndValidateResponse
    {
        public bool ValidateOnly { get; set; }
        public global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
        public string ErrorMessage { get; set; }
        public short Result { get; set; }
        public global::DummyNs.D__JavaMfpGetDynamicFieldsAndValidateResponse__RetryOk RetryOk { get; set; }
    }

    public class JavaMfpGetIndexFieldsResponse
    {
        public global::DummyNs.D__JavaMfpGetIndexFieldsResponse__IndexFields IndexFields { get; set; }
        public string ErrorMessage { get; set; }
        public short Result { get; set; }
        public global::DummyNs.D__JavaMfpGetIndexFieldsResponse__RetryOk RetryOk { get; set; }
    }

    public class JavaMfpGetJobStatusResponse
    {
        public bool Received { get; set; }
    }

    public class JavaMfpGetProfileResponse
    {
        public short Result { get; set; }
        public string ErrorMessage { get; set; }
        public string ProfileID { get; set; }
        public long ProfileTimestamp { get; set; }
        public string SessionID { get; set; }
        public global::DummyNs.D__JavaMfpGetProfileResponse__AutoLogoutTime AutoLogoutTime { get; set; }
        public int LoginMethod { get; set; }
        public bool IsNotTrimString { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaShortcutDestination[] Destinations { get; set; }
    }

    public class JavaMfpGetScanSettingsResponse
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaScanSettings ScanSettings { get; set; }
    }

    public class JavaMfpLogResponse
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.Common.Process.JobHistoryLogItem> Logs { get; set; }
        public short Result { get; set; }
        public string ErrorMessage { get; set; }
        public global::DummyNs.D__JavaMfpLogResponse__RetryOk RetryOk { get; set; }
    }

    public class JavaMfpLookupResponse
    {
        public global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.Common.Setup.JavaSearchListEntry> SearchResults { get; set; }
        public global::DummyNs.D__JavaMfpLookupResponse__ErrorMessage ErrorMessage { get; set; }
        public global::DummyNs.D__JavaMfpLookupResponse__RetryOk RetryOk { get; set; }
        public int Result { get; set; }
    }

    public class JavaMfpResponse
    {
        public short Result { get; set; }
        public string ErrorMessage { get; set; }
        public string DeviceIP { get; set; }
        public bool RetryOk { get; set; }
    }

    public class JavaMfpStartScanJobResponse
    {
        public short Result { get; set; }
        public string ErrorMessage { get; set; }
        public global::DummyNs.D__JavaMfpStartScanJobResponse__JobID JobID { get; set; }
    }

    public class JavaMfpUserAuthResponse
    {
        public string CorrectCaseUserName { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaShortcutDestination> Shortcuts { get; set; }
        public short Result { get; set; }
        public string CorrectCaseUserDisplayName { get; set; }
        public string ErrorMessage { get; set; }
        public string SessionID { get; set; }
    }

    public class JavaMfpValidateFormResponse
    {
        public global::System.Collections.Generic.IList<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
        public string ErrorMessage { get; set; }
        public short Result { get; set; }
        public global::DummyNs.D__JavaMfpValidateFormResponse__RetryOk RetryOk { get; set; }
    }

    public class JavaMfpValidateUserNameResponse
    {
        public bool Valid { get; set; }
        public global::DummyNs.D__JavaMfpValidateUserNameResponse__CorrectCaseUserName CorrectCaseUserName { get; set; }
    }
}
