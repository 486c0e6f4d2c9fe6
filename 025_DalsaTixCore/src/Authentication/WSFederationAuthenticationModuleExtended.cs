/*
 * Overrides WS-Federation sign-in detection so that requests whose path contains the configured
 * proxy URL are never treated as sign-in responses, while every other request goes through the
 * base module's check.
 */
using DalsaTix.Common.Configuration;

namespace DalsaTix.Core.Authentication
{
    using System;
    using System.IdentityModel.Services;
    using System.Web;

    [CLSCompliant(false)]
    public class WSFederationAuthenticationModuleExtended : WSFederationAuthenticationModule
    {
        private readonly string ccmProxyLocation = ApplicationSettings.CCMProxyURL;

        public override bool IsSignInResponse(HttpRequestBase request)
        {
            // An empty proxy setting turns this exclusion off, and the match is a case-sensitive
            // substring test on the path.
            if (request != null && !string.IsNullOrEmpty(this.ccmProxyLocation) && request.Path.Contains(this.ccmProxyLocation))
            {
                return false;
            }

            return base.IsSignInResponse(request);
        }
    }
}
