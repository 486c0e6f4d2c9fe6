namespace Galtarix.DORDALIX.DataModel.Common.Settings.Scan
{
    public class DestinationOptionsXml
    {
    }

    public class ScanSettingHelper
    {
    }

    public class ScanSettingsXml
    {
    }

    public class ScanSettingsUserOverride
    {
    }

    public class RESTfulScanSettingsHelper
    {
    }

    public class ScanPageErrorCodes
    {
    }
}
