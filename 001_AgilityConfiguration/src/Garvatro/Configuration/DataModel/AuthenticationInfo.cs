/*
 * Plain data holder pairing an SSL flag with an authentication mode and an authentication setting.
 */
using Microsoft.Web.Administration;

namespace Agility.Configuration.DataModel
{
    public class AuthenticationInfo
    {
        public bool SslEnabled { get; set; }

        public AuthenticationMode AuthenticationMode { get; set; }

        public AuthenticationSetting AuthenticationSetting { get; set; }
    }
}
