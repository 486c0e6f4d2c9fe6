/*
 * Defines the short status codes the service layer returns, extending the base WCF constants: one
 * user-authentication failure value plus error codes 0 through 7.
 */
using System;

namespace Galtarix.DORDALIX.Services.Implementation
{
    internal class Constants : Galtarix.DORDALIX.WCF.Constants
    {
        /// <summary>
        /// Passing true to Obsolete makes any use of this field a compile-time error, not just a
        /// warning.
        /// </summary>
        [Obsolete("This is no longer used.  Sounds like the correct response, but clients check for ERROR_NONE", true)]
        public static short USER_AUTH_OK = 1;
        public static short USER_AUTH_FAILED = -1;

        public static short ERROR_NONE = 0;
        public static short ERROR_UNKNOWN_OPERATION = 1;
        public static short ERROR_SERVER_ERROR = 2;
        public static short ERROR_MODEL_EXCEPTION = 3;
        public static short ERROR_REQUEST_FORMAT = 4;
        public static short ERROR_NO_LICENSE = 5;
        public static short ERROR_NO_DEVICE_ID = 6;
        public static short ERROR_USER_AUTH_FAILED = 7;
    }
}
