/*
 * Request bodies for the RESTful device API. Every request here carries a Locale string. Seven of
 * them also carry ClientID and SessionID: end job, lookup, both image sends, start job and both
 * validations. The login request has a ClientID but no SessionID, while register, device info
 * update and log carry neither.
 */
namespace Galtarix.DORDALIX.DataModel.WCF._api.Request
{
    public class RESTfulEndJobRequest
    {
        public string Locale { get; set; }
        public string ClientID { get; set; }
        public string SessionID { get; set; }
        public string ShortcutID { get; set; }
        /// <summary>
        /// Cancelled, Done and Aborted are independent flags, so any combination can arrive. Note
        /// the spelling Cancelled here against Canceled in the scan job requests, which matters
        /// when mapping by name.
        /// </summary>
        public bool Cancelled { get; set; }
        public bool Done { get; set; }
        public bool Aborted { get; set; }
        public string AbortedReason { get; set; }
    }

    public class RESTfulLogRequest
    {
        public string Locale { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Severity is a free string; no set of accepted values is defined here.
        /// </summary>
        public string Severity { get; set; }
    }

    public class RESTfulLookupRequest
    {
        public string Locale { get; set; }
        public string ClientID { get; set; }
        public string SessionID { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> IndexFields { get; set; }
        public string LookupType { get; set; }
    }

    /// <summary>
    /// Carries the same device description fields as RESTfulUpdateDeviceInfoRequest, plus APIKey,
    /// Reserved, UserName and Password.
    /// </summary>
    public class RESTfulRegisterRequest
    {
        public string Locale { get; set; }
        public string APIKey { get; set; }
        public string Reserved { get; set; }
        public string MACAddress { get; set; }
        public string IPAddress { get; set; }
        public string Name { get; set; }
        public string HostName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Model { get; set; }
        public string Vendor { get; set; }
    }

    /// <summary>
    /// Like RESTfulSendImagesRequest but with a Done flag added. Both carry the image as a string
    /// rather than a Stream or byte array, so binary image data has to be text-encoded to fit.
    /// </summary>
    public class RESTfulSendImagesByPartRequest
    {
        public string Locale { get; set; }
        public string ClientID { get; set; }
        public string SessionID { get; set; }
        public string ShortcutID { get; set; }
        public string Image { get; set; }
        public string DocumentNote { get; set; }
        public bool Done { get; set; }
    }

    public class RESTfulSendImagesRequest
    {
        public string SessionID { get; set; }
        public string ShortcutID { get; set; }
        public string ClientID { get; set; }
        public string DocumentNote { get; set; }
        public string Image { get; set; }
        public string Locale { get; set; }
    }

    public class RESTfulStartJobRequest
    {
        public string Locale { get; set; }
        public string ClientID { get; set; }
        public string SessionID { get; set; }
        public string ShortcutID { get; set; }
        /// <summary>
        /// The start request carries a JobID of its own, in addition to the one
        /// RESTfulStartJobResponse returns.
        /// </summary>
        public string JobID { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> IndexFields { get; set; }
    }

    public class RESTfulUpdateDeviceInfoRequest
    {
        public string Locale { get; set; }
        public string HostName { get; set; }
        public string IPAddress { get; set; }
        public string MACAddress { get; set; }
        public string Model { get; set; }
        public string Name { get; set; }
        public string Vendor { get; set; }
    }

    public class RESTfulUserLoginRequest
    {
        public string Locale { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ClientID { get; set; }
    }

    public class RESTfulValidateFieldRequest
    {
        public string Locale { get; set; }
        public string ClientID { get; set; }
        public string SessionID { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> IndexFields { get; set; }
    }

    /// <summary>
    /// Has exactly the same fields as RESTfulValidateFieldRequest; only the type tells the two
    /// operations apart.
    /// </summary>
    public class RESTfulValidateFormRequest
    {
        public string Locale { get; set; }
        public string ClientID { get; set; }
        public string SessionID { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> IndexFields { get; set; }
    }
}
