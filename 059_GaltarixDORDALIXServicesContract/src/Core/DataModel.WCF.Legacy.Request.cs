namespace Galtarix.DORDALIX.DataModel.WCF.Legacy.Request
{
    public class JavaMfpCustomIconRequest
    {
        public string User { get; set; }
        public string FileName { get; set; }
        public string ButtonContext { get; set; }
        public string DeviceVendor { get; set; }
        public int MaxWidth { get; set; }
        public int MaxHeight { get; set; }
    }

    public class JavaMfpDocTrackingRequest
    {
        public string User { get; set; }
    }

    public class JavaMfpGetAdvancedSettingsRequest
    {
        public string AdvancedSettingsKey { get; set; }
        public string AdvancedSettingsNamespace { get; set; }
    }

    public class JavaMfpGetAllUsersRequest
    {
        public string User { get; set; }
    }

    public class JavaMfpGetDynamicFieldsAndValidateRequest
    {
        public string User { get; set; }
        public string Language { get; set; }
        public int Context { get; set; }
        public string DeviceID { get; set; }
        public string SessionID { get; set; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField CurrentField { get; set; }
        public int ButtonContext { get; set; }
        public string GlobalID { get; set; }
        public string DeviceType { get; set; }
        public string UserName { get; set; }
        public string DeviceHostname { get; set; }
        public string DeviceIP { get; set; }
    }

    public class JavaMfpGetIndexFieldsRequest
    {
        public string User { get; set; }
        public string SessionID { get; set; }
        public int ButtonContext { get; set; }
        public string GlobalID { get; set; }
        public string DeviceID { get; set; }
        public string Language { get; set; }
        public string DeviceType { get; set; }
        public string DeviceHostname { get; set; }
        public string DeviceIP { get; set; }
    }

    public class JavaMfpGetJobStatusRequest
    {
        public string JobID { get; set; }
    }

    public class JavaMfpGetProfileRequest
    {
        public string User { get; set; }
        public string Language { get; set; }
        public string SessionID { get; set; }
        public global::System.Collections.Generic.IEnumerable<string> CurrentProfileCategoryPath { get; set; }
        public string DeviceVendor { get; set; }
    }

    public class JavaMfpGetScanSettingsRequest
    {
        public string User { get; set; }
        public string ShortcutID { get; set; }
        public string ButtonContext { get; set; }
    }

    public class JavaMfpLicenseCheckRequest
    {
        public string User { get; set; }
        public string SessionID { get; set; }
        public string Language { get; set; }
    }

    public class JavaMfpLogRequest
    {
        public string DeviceVendor { get; set; }
        public string DeviceName { get; set; }
        public string DeviceIP { get; set; }
        public string Severity { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
        public string DeviceMac { get; set; }
        public string DeviceHostname { get; set; }
        public string Language { get; set; }
    }

    public class JavaMfpLookupRequest
    {
        public string User { get; set; }
        public string ButtonID { get; set; }
        public int ButtonContext { get; set; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
        public string CurrentFieldName { get; set; }
        public string LookupListName { get; set; }
        public string SearchString { get; set; }
        public string SessionID { get; set; }
        public string DeviceID { get; set; }
        public string DeviceHostname { get; set; }
        public string DeviceIP { get; set; }
        public string Language { get; set; }
    }

    public class JavaMfpPingRequest
    {
        public string User { get; set; }
        public string Language { get; set; }
    }

    public class JavaMfpRequest
    {
        public string DeviceIP { get; set; }
        public string DeviceID { get; set; }
        public string DeviceMac { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceVendor { get; set; }
        public string ClientVersion { get; set; }
        public string DeviceHostname { get; set; }
        public string DeviceName { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.DeviceLicenseType LicenseModel { get; set; }
        public string User { get; set; }
        public string SessionID { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Where on the device a request comes from.
        /// </summary>
        public enum RequestContext
        {
            ButtonBar,
            IndexFields,
        }
    }

    public class JavaMfpScanActivityPostActionRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaShortcutDestination ShortcutDestination { get; set; }
        public string JobID { get; set; }
        public string DeviceID { get; set; }
        public bool Canceled { get; set; }
        public bool Aborted { get; set; }
        public string AbortReason { get; set; }
        public string Language { get; set; }
        public string EventType { get; set; }
    }

    public class JavaMfpSendImagesRequest
    {
        public global::System.IO.Stream ImageStream { get; set; }
        public string DeviceIP { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaShortcutDestination ShortcutDestination { get; set; }
        public string User { get; set; }
        public string DeviceMac { get; set; }
        public string DeviceID { get; set; }
        public string DeviceHostname { get; set; }
        public string JobID { get; set; }
        public string Image { get; set; }
        public int ImagePartNumber { get; set; }
        public int PartNumber { get; set; }
        public string DocumentNote { get; set; }
        public string SessionID { get; set; }
        public bool Done { get; set; }
        public string Language { get; set; }
        public string DeviceType { get; set; }
        public string Password { get; set; }
    }

    public class JavaMfpSendToInboxRequest
    {
        public string User { get; set; }
    }

    public class JavaMfpStartScanJobRequest
    {
        public string User { get; set; }
        public string Language { get; set; }
        public string JobID { get; set; }
    }

    public class JavaMfpSubmitRequest
    {
        public int PartNumber { get; set; }
        public int ImagePartNumber { get; set; }
        public bool Done { get; set; }
        public string Image { get; set; }
        public global::System.IO.Stream ImageStream { get; set; }
        public bool Canceled { get; set; }
        public bool Aborted { get; set; }
        public string JobID { get; set; }
        public int ImageType { get; set; }
        /// <summary>
        /// The file extension of the image type (0 is TIFF, else JPEG).
        /// </summary>
        public string GetFileExtension()
        {
            return ImageType == 0 ? ".tif" : ".jpg";
        }
        public string DocumentNote { get; set; }
        public string DeviceID { get; set; }
        public string DeviceMac { get; set; }
        public string DeviceIP { get; set; }
        public string AbortReason { get; set; }
        public string Language { get; set; }
        public string DeviceType { get; set; }
        public string PageList { get; set; }
        public string DeviceVendor { get; set; }
        public string DeviceHostname { get; set; }
        public string SessionID { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
    }

    public class JavaMfpUserAuthRequest
    {
        public string User { get; set; }
        public string Language { get; set; }
        public string Password { get; set; }
        public string SessionID { get; set; }
        public global::System.Collections.Generic.IEnumerable<string> CategoryPath { get; set; }
        public string DeviceID { get; set; }
        public string DeviceVendor { get; set; }
    }

    public class JavaMfpUserAuthSSORequest
    {
        public string User { get; set; }
        public string Password { get; set; }
    }

    public class JavaMfpValidateFormRequest
    {
        public string User { get; set; }
        public string UserName { get; set; }
        public int Context { get; set; }
        public string DeviceID { get; set; }
        public string Language { get; set; }
        public string SessionID { get; set; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
        public int ButtonContext { get; set; }
        public string ButtonID { get; set; }
        public string DeviceType { get; set; }
        public string DeviceMac { get; set; }
        public string DeviceHostname { get; set; }
        public string DeviceIP { get; set; }
    }

    public class JavaMfpValidateUserNameRequest
    {
        public string User { get; set; }
        public string UserIDToValidate { get; set; }
    }
}
