/*
 * Request types for the legacy Java MFP protocol. Every type derives from JavaMfpRequest, directly
 * or through JavaMfpSubmitRequest or JavaMfpUserAuthRequest, so each carries device identity,
 * language, license model, user, password and session alongside its own fields. Several types add
 * no members and differ from their base only by type. The submit types carry an image in numbered
 * parts, either as a string or as a stream, with a Done flag. Their one method maps ImageType to a
 * file extension.
 */
namespace Galtarix.DORDALIX.DataModel.WCF.Legacy.Request
{
    /// <summary>
    /// MaxWidth and MaxHeight are plain ints; the icon is named by FileName and the button context.
    /// </summary>
    public class JavaMfpCustomIconRequest : JavaMfpRequest
    {
        public string FileName { get; set; }
        public int ButtonContext { get; set; }
        public int MaxWidth { get; set; }
        public int MaxHeight { get; set; }
    }

    /// <summary>
    /// Adds nothing to the base; the type alone distinguishes it, as with the other empty request
    /// types.
    /// </summary>
    public class JavaMfpDocTrackingRequest : JavaMfpRequest
    {
    }

    public class JavaMfpGetAdvancedSettingsRequest : JavaMfpRequest
    {
        public string AdvancedSettingsKey { get; set; }
        public string AdvancedSettingsNamespace { get; set; }
    }

    public class JavaMfpGetAllUsersRequest : JavaMfpRequest
    {
    }

    /// <summary>
    /// Sends the full set of index fields together with the one CurrentField, in the given Context
    /// and ButtonContext.
    /// </summary>
    public class JavaMfpGetDynamicFieldsAndValidateRequest : JavaMfpRequest
    {
        public int Context { get; set; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField CurrentField { get; set; }
        public int ButtonContext { get; set; }
        public string GlobalID { get; set; }
        public string DeviceType { get; set; }
        public string UserName { get; set; }
    }

    public class JavaMfpGetIndexFieldsRequest : JavaMfpRequest
    {
        public int ButtonContext { get; set; }
        public string GlobalID { get; set; }
        public string DeviceType { get; set; }
    }

    public class JavaMfpGetJobStatusRequest : JavaMfpRequest
    {
        public string JobID { get; set; }
    }

    public class JavaMfpGetProfileRequest : JavaMfpRequest
    {
        public global::System.Collections.Generic.IEnumerable<string> CurrentProfileCategoryPath { get; set; }
    }

    public class JavaMfpGetScanSettingsRequest : JavaMfpRequest
    {
        public string ShortcutID { get; set; }
        public int ButtonContext { get; set; }
    }

    public class JavaMfpLicenseCheckRequest : JavaMfpRequest
    {
    }

    public class JavaMfpLogRequest : JavaMfpRequest
    {
        public string Severity { get; set; }
        public string Message { get; set; }
        public string StackTrace { get; set; }
    }

    /// <summary>
    /// Carries the current field name, a lookup list name and the search string, plus all index
    /// fields of the button.
    /// </summary>
    public class JavaMfpLookupRequest : JavaMfpRequest
    {
        public string ButtonID { get; set; }
        public int ButtonContext { get; set; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
        public string CurrentFieldName { get; set; }
        public string LookupListName { get; set; }
        public string SearchString { get; set; }
    }

    public class JavaMfpPingRequest : JavaMfpRequest
    {
    }

    /// <summary>
    /// Base of every request type in this namespace; its properties describe the device and the
    /// user session making the call.
    /// </summary>
    public class JavaMfpRequest
    {
        public string Language { get; set; }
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
        /// <summary>
        /// The password travels in every request alongside User and SessionID, since each derived
        /// request inherits it.
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// Where on the device a request comes from.
        /// </summary>
        public enum RequestContext
        {
            /// <summary>
            /// Nested in JavaMfpRequest, so it is written JavaMfpRequest.RequestContext; by default
            /// numbering ButtonBar is 0 and IndexFields 1.
            /// </summary>
            ButtonBar,
            IndexFields,
        }
    }

    /// <summary>
    /// Derives straight from the base rather than from JavaMfpSubmitRequest, so it has the cancel
    /// and abort flags but no image or part fields.
    /// </summary>
    public class JavaMfpScanActivityPostActionRequest : JavaMfpRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaShortcutDestination ShortcutDestination { get; set; }
        public string JobID { get; set; }
        public bool Canceled { get; set; }
        public bool Aborted { get; set; }
        public string AbortReason { get; set; }
        public string EventType { get; set; }
    }

    /// <summary>
    /// Adds only the shortcut destination to the inherited image, part and job fields;
    /// JavaMfpSendToInboxRequest adds nothing.
    /// </summary>
    public class JavaMfpSendImagesRequest : JavaMfpSubmitRequest
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaShortcutDestination ShortcutDestination { get; set; }
    }

    public class JavaMfpSendToInboxRequest : JavaMfpSubmitRequest
    {
    }

    public class JavaMfpStartScanJobRequest : JavaMfpRequest
    {
        public string JobID { get; set; }
    }

    /// <summary>
    /// An image arrives in parts: PartNumber and ImagePartNumber number the piece, Done marks the
    /// last one, and the data comes either in Image or in ImageStream.
    /// </summary>
    public class JavaMfpSubmitRequest : JavaMfpRequest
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
            // Only 0 maps to ".tif"; any other value, such as 1 or -1, gives ".jpg".
            return ImageType == 0 ? ".tif" : ".jpg";
        }
        public string DocumentNote { get; set; }
        public string AbortReason { get; set; }
        public string DeviceType { get; set; }
        public string PageList { get; set; }
    }

    public class JavaMfpUserAuthRequest : JavaMfpRequest
    {
        public global::System.Collections.Generic.IEnumerable<string> CategoryPath { get; set; }
    }

    /// <summary>
    /// Inherits CategoryPath through JavaMfpUserAuthRequest and adds no members.
    /// </summary>
    public class JavaMfpUserAuthSSORequest : JavaMfpUserAuthRequest
    {
    }

    public class JavaMfpValidateFormRequest : JavaMfpRequest
    {
        public string UserName { get; set; }
        public int Context { get; set; }
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
        public int ButtonContext { get; set; }
        public string ButtonID { get; set; }
        public string DeviceType { get; set; }
    }

    public class JavaMfpValidateUserNameRequest : JavaMfpRequest
    {
        /// <summary>
        /// The user ID to check travels separately from the inherited User of the requesting
        /// session.
        /// </summary>
        public string UserIDToValidate { get; set; }
    }
}
