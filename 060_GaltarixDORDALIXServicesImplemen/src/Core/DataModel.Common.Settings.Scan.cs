using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.Services.Implementation.Resources;

namespace Galtarix.DORDALIX.DataModel.Common.Settings.Scan
{
    /// <summary>
    /// Scan settings as the RESTful device API gives them (texts of the legacy device service).
    /// </summary>
    public class RESTfulScanSettingsHelper : ScanSettingHelper
    {
        public RESTfulScanSettingsHelper()
            : base(LegacyService.ResourceManager)
        {
        }
    }

    public enum ScanPageErrorCodes
    {
        ScanSuccess,
    }
}
