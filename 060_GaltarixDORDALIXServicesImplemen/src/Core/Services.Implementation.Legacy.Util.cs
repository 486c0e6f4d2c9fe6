using System.Collections.Generic;
using Galtarix.DORDALIX.DataModel.WCF.Legacy.Request;

namespace Galtarix.DORDALIX.Services.Implementation.Legacy.Util
{
    /// <summary>
    /// Single sign-on of device users: a device that signed its user in itself sends a
    /// JavaMfpUserAuthSSORequest, whose user then needs no password.
    /// </summary>
    public static class JavaDeviceSSOUtil
    {
        public static bool ValidateSSOBypass(JavaMfpUserAuthRequest request)
        {
            return request is JavaMfpUserAuthSSORequest && !string.IsNullOrEmpty(request.User);
        }

        public static string GetSSOUser(JavaMfpUserAuthRequest request)
        {
            return request.User;
        }

        /// <summary>
        /// The directory attributes the device mapped for the user (none are sent).
        /// </summary>
        public static Dictionary<string, string> GetSSOMappedActiveDirectoryAttributes(JavaMfpUserAuthRequest request)
        {
            return new Dictionary<string, string>();
        }
    }
}
