/*
 * Response bodies for the RESTful device API. Every class here derives from RESTfulResponse and
 * repeats the same two constructors. The parameterless one keeps the base defaults, and the other
 * forwards an error code, message and optional retry flag to the base. That second form builds an
 * error reply in one expression and leaves every payload property null or zero. Payload properties
 * are set separately after construction, and nothing ties them to the error code.
 */
namespace Galtarix.DORDALIX.DataModel.WCF._api.Response
{
    public class RESTfulCustomIconResponse : RESTfulResponse
    {
        public RESTfulCustomIconResponse()
        {
        }

        /// <summary>
        /// canRetry defaults to false. For example, new RESTfulCustomIconResponse(5, "msg") yields
        /// ErrorCode 5, ErrorMessage "msg", CanRetry false and a null Image.
        /// </summary>
        public RESTfulCustomIconResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

        public string Image { get; set; }
    }

    public class RESTfulGetGlobalShortcutsResponse : RESTfulResponse
    {
        public RESTfulGetGlobalShortcutsResponse()
        {
        }

        public RESTfulGetGlobalShortcutsResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

        /// <summary>
        /// Besides the shortcut list, the global shortcut response returns the session ID and
        /// auto-logout time; the personal shortcut response returns only the list.
        /// </summary>
        public string SessionID { get; set; }
        public int AutoLogoutTime { get; set; }
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.RESTfulShortcutDestination> Shortcuts { get; set; }
    }

    public class RESTfulGetIndexFieldsResponse : RESTfulResponse
    {
        public RESTfulGetIndexFieldsResponse()
        {
        }

        public RESTfulGetIndexFieldsResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

        /// <summary>
        /// An IEnumerable, as in the two validate responses. If a lazily evaluated sequence is
        /// assigned, it is evaluated again each time it is enumerated.
        /// </summary>
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
    }

    public class RESTfulGetJobHistoryLogsResponse : RESTfulResponse
    {
        public RESTfulGetJobHistoryLogsResponse()
        {
        }

        public RESTfulGetJobHistoryLogsResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

        /// <summary>
        /// Named LogItems here but Logs in GetJobHistoryLogsResponse and JavaMfpLogResponse, all
        /// with the same element type, so copying between them is by hand.
        /// </summary>
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.Common.Process.JobHistoryLogItem> LogItems { get; set; }
    }

    public class RESTfulGetJobStatusResponse : RESTfulResponse
    {
        public RESTfulGetJobStatusResponse()
        {
        }

        public RESTfulGetJobStatusResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

        /// <summary>
        /// Status is a name/value pair of strings, where JavaMfpGetJobStatusResponse reports only a
        /// bool Received.
        /// </summary>
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.RESTfulStatusTypeItem Status { get; set; }
    }

    public class RESTfulGetPersonalShortcutsResponse : RESTfulResponse
    {
        public RESTfulGetPersonalShortcutsResponse()
        {
        }

        public RESTfulGetPersonalShortcutsResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.RESTfulShortcutDestination> Shortcuts { get; set; }
    }

    public class RESTfulGetScanSettingsResponse : RESTfulResponse
    {
        public RESTfulGetScanSettingsResponse()
        {
        }

        public RESTfulGetScanSettingsResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

        /// <summary>
        /// Uses AdminScanSetting, not the JavaScanSettings of the legacy scan settings response.
        /// </summary>
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting ScanSettings { get; set; }
    }

    public class RESTfulGetShortcutResponse : RESTfulResponse
    {
        public RESTfulGetShortcutResponse()
        {
        }

        public RESTfulGetShortcutResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

        /// <summary>
        /// Bundles one shortcut's index fields, scan settings and destination as three separate
        /// references, all null after the error constructor.
        /// </summary>
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> IndexFields { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting ScanSettings { get; set; }
        public global::Galtarix.DORDALIX.DataModel.WCF.Legacy.RESTfulShortcutDestination ShortcutDestination { get; set; }
    }

    public class RESTfulGetShortcutVersionResponse : RESTfulResponse
    {
        public RESTfulGetShortcutVersionResponse()
        {
        }

        public RESTfulGetShortcutVersionResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

        /// <summary>
        /// Version is a plain string, so any comparison made on it is textual unless the reader
        /// parses it.
        /// </summary>
        public string Version { get; set; }
    }

    public class RESTfulLogResponse : RESTfulResponse
    {
        public RESTfulLogResponse()
        {
        }

        /// <summary>
        /// Adds no members, so a log reply consists only of the base error code, message and retry
        /// flag.
        /// </summary>
        public RESTfulLogResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

    }

    public class RESTfulLookupResponse : RESTfulResponse
    {
        public RESTfulLookupResponse()
        {
        }

        public RESTfulLookupResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

        /// <summary>
        /// A List of SearchListEntry from the Client.Lookup namespace, whereas
        /// JavaMfpLookupResponse holds an IList of JavaSearchListEntry.
        /// </summary>
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Client.Lookup.SearchListEntry> SearchResults { get; set; }
    }

    /// <summary>
    /// The answer of the RESTful device API: an error code (0 for success), its message and
    /// whether the client may retry.
    /// </summary>
    public class RESTfulResponse
    {
        /// <summary>
        /// Leaves ErrorCode 0, ErrorMessage null and CanRetry false. Because 0 means success, a
        /// response built this way reads as a success.
        /// </summary>
        public RESTfulResponse()
        {
        }

        /// <summary>
        /// Copies the arguments into the properties with no checks, so a null message, or a nonzero
        /// code with CanRetry true, is kept exactly as given.
        /// </summary>
        public RESTfulResponse(int errorCode, string errorMessage, bool canRetry = false)
        {
            ErrorCode = errorCode;
            ErrorMessage = errorMessage;
            CanRetry = canRetry;
        }

        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>
        /// The legacy and scan job responses call their retry flag RetryOk instead.
        /// </summary>
        public bool CanRetry { get; set; }
    }

    public class RESTfulStartJobResponse : RESTfulResponse
    {
        public RESTfulStartJobResponse()
        {
        }

        public RESTfulStartJobResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

        public string JobID { get; set; }
    }

    public class RESTfulUserLoginResponse : RESTfulResponse
    {
        public RESTfulUserLoginResponse()
        {
        }

        public RESTfulUserLoginResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

        /// <summary>
        /// The same user-name property as JavaMfpUserAuthResponse, which also returns a SessionID,
        /// but without that type's shortcut list.
        /// </summary>
        public string CorrectCaseUserName { get; set; }
        public string SessionID { get; set; }
    }

    public class RESTfulValidateFieldResponse : RESTfulResponse
    {
        public RESTfulValidateFieldResponse()
        {
        }

        public RESTfulValidateFieldResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
        /// <summary>
        /// Corresponds to ValidateOnly in JavaMfpGetDynamicFieldsAndValidateResponse, under a
        /// different name.
        /// </summary>
        public bool IsValidateOnly { get; set; }
    }

    public class RESTfulValidateFormResponse : RESTfulResponse
    {
        public RESTfulValidateFormResponse()
        {
        }

        public RESTfulValidateFormResponse(int errorCode, string errorMessage, bool canRetry = false)
            : base(errorCode, errorMessage, canRetry)
        {
        }

        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> IndexFields { get; set; }
        /// <summary>
        /// IsValid is separate from ErrorCode, so a response can carry code 0 with IsValid false;
        /// nothing here links the two.
        /// </summary>
        public bool IsValid { get; set; }
    }
}
