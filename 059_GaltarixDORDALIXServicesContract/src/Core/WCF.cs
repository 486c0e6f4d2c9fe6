using System;

namespace Galtarix.DORDALIX.WCF
{
    /// <summary>
    /// Marks a service operation and how the host treats it: SessionHandling (the operation needs
    /// a user session), TransactionHandling (it runs in a data transaction), SupportsCaching (its
    /// answer may be cached), UseAdminCookieSession (the session comes from the admin console
    /// cookie) and NoSessionStaticURL (the static resource answered when there is no session).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class DORDALIXOperationAttribute : Attribute
    {
        public bool SessionHandling { get; set; }

        public bool TransactionHandling { get; set; }

        public bool SupportsCaching { get; set; }

        public bool UseAdminCookieSession { get; set; }

        public string NoSessionStaticURL { get; set; }
    }

    /// <summary>
    /// Marks a device operation that runs in the device session of the request.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class DORDALIXSessionOperationAttribute : Attribute
    {
        public bool DeviceSessionHandling { get; set; }
    }

    public class Constants
    {
        public static class WebInvokeMethod
        {
            public const string GET = "GET";
            public const string POST = "POST";
            public const string PUT = "PUT";
            public const string DELETE = "DELETE";
        }

        /// <summary>
        /// Error codes of the RESTful device API; 0 is success.
        /// </summary>
        public static class RESTfulWebServiceErrorCodes
        {
            public const int Error = 1;
            public const int SessionIDInvalid = 2;
            public const int DestinationShortcutInvalid = 3;
            public const int JobIdInvalid = 4;
            public const int JobIdIsExisting = 5;
            public const int PageIdInvalid = 6;
            public const int PageIdInvalidNegative = 7;
            public const int PartIdInvalid = 8;
            public const int PartIdInvalidNegative = 9;
            public const int CurrentFieldInvalid = 10;
            public const int UsernameEmpty = 11;
            public const int WrongUsername = 12;
            public const int UsernameOrPasswordInvalid = 13;
            public const int ClientIdInvalid = 14;
            public const int ExistingRegistration = 15;
            public const int RegistrationNotFound = 16;
            public const int ApiKeyEmpty = 17;
            public const int ApiKeyInvalidFormat = 18;
            public const int ApikeyInvalid = 19;
        }
    }


    public static class MimeType
    {
        private static readonly global::System.Collections.Generic.Dictionary<string, string> Types = new global::System.Collections.Generic.Dictionary<string, string>(global::System.StringComparer.OrdinalIgnoreCase)
        {
            { "htm", "text/html" }, { "html", "text/html" }, { "css", "text/css" }, { "js", "application/javascript" },
            { "json", "application/json" }, { "xml", "text/xml" }, { "txt", "text/plain" }, { "png", "image/png" },
            { "gif", "image/gif" }, { "jpg", "image/jpeg" }, { "jpeg", "image/jpeg" }, { "tif", "image/tiff" },
            { "tiff", "image/tiff" }, { "bmp", "image/bmp" }, { "ico", "image/x-icon" }, { "pdf", "application/pdf" },
            { "zip", "application/zip" }, { "msi", "application/x-msi" },
        };

        /// <summary>
        /// The MIME type of a file extension (with or without its dot); application/octet-stream
        /// when unknown.
        /// </summary>
        public static string Get(string extension)
        {
            string type;
            return Types.TryGetValue((extension ?? string.Empty).TrimStart('.'), out type) ? type : "application/octet-stream";
        }
    }
}
