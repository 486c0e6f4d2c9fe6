using System.Configuration;
using System.Net;
using DalsaTix.Common.Configuration;

namespace DalsaTix.Common.Security
{
    /// <summary>
    /// Applies the certificate policy for outgoing web service calls.
    /// </summary>
    public static class CertificateHelper
    {
        /// <summary>
        /// When the IgnoreCertificateError application setting is present and true, server certificate errors
        /// are accepted; otherwise the default validation stays in force.
        /// </summary>
        public static void ApplyCertificateCheck()
        {
            bool ignoreCertificateError;
            if (bool.TryParse(ConfigurationManager.AppSettings[ConfigSetting.IgnoreCertificateError.ToString()], out ignoreCertificateError) && ignoreCertificateError)
            {
                ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => true;
            }
        }
    }
}
