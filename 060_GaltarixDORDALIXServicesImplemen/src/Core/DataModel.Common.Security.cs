namespace Galtarix.DORDALIX.DataModel.Common.Security
{











    public class AzureEnvironment
    {
        public static bool IsAzureEnvironment { get; set; }
    }


    public enum DordalixRestErrorCodes
    {
        GenericSuccess,
    }






}
namespace Galtarix.DORDALIX.DataModel.Common.Security
{
    using System.Web;

    /// <summary>
    /// Starts the Windows sign-in handshake of a browser that is not signed in: answers 401 with
    /// the Negotiate (and, when allowed, NTLM) challenge; the caller writes the login page, at
    /// LoginPagePath, as the body the browser shows when it cannot take part.
    /// </summary>
    public class IntegratedWindowsAuthenticationListener
    {
        public IntegratedWindowsAuthenticationListener(string loginPagePath, string loginPageUrl, bool allowNtlm)
        {
            LoginPagePath = loginPagePath;
            LoginPageUrl = loginPageUrl;
            AllowNtlm = allowNtlm;
        }

        public string LoginPagePath { get; private set; }

        public string LoginPageUrl { get; private set; }

        public bool AllowNtlm { get; private set; }

        public void Negotiate(HttpContext context)
        {
            context.Response.StatusCode = 401;
            context.Response.AppendHeader("WWW-Authenticate", "Negotiate");
            if (AllowNtlm)
            {
                context.Response.AppendHeader("WWW-Authenticate", "NTLM");
            }
            context.Response.AppendHeader("Content-Location", LoginPageUrl);
        }
    }
}
