// Stand-in for the mobile licence server (not here): every licence request is refused.
using Galtarix.DORDALIX.Utils.Error;
using Galtarix.MobileTransformation.Licensing;

namespace Galtarix.DORDALIX.Security
{
    /// <summary>
    /// Stand-in for the licence server that answers the mobile licence requests: there is none
    /// here, so every request is refused.
    /// </summary>
    public class LicenseProcessor
    {
        public LicenseResults ProcessLicenseRequest(string sessionId, LicenseRequest request)
        {
            throw new DORDALIXException("The licence request was refused: no licence server is available.");
        }
    }
}
