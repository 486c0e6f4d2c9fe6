namespace Galtarix.DORDALIX.DataModel.Common.Settings.Scan
{
    public class RESTfulScanSettingsHelper
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting Convert(params object[] a) { return null; }
    }
}
