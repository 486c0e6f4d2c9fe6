namespace Galtarix.DORDALIX.DataModel.Common.Settings.Scan
{



    public class ScanSettingsUserOverride
    {
        public global::System.Collections.Generic.ICollection<global::Galtarix.DORDALIX.DataModel.Helpers.DestinationField> GetRuntimeFields(params object[] a) { return null; }
        public global::DummyNs.D__ScanSettingsUserOverride__CacheFields CacheFields(params object[] a) { return null; }
        public global::System.Collections.Generic.ICollection<global::Galtarix.DORDALIX.DataModel.Helpers.DestinationField> UncacheFields(params object[] a) { return null; }
        public static global::DummyNs.D__ScanSettingsUserOverride__IsUserOverride IsUserOverride(params object[] a) { return null; }
        public global::System.Collections.Generic.ICollection<global::Galtarix.DORDALIX.DataModel.Helpers.DestinationField> ValidateOnSubmission(params object[] a) { return null; }
    }

    public class RESTfulScanSettingsHelper
    {
        public global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminScanSetting Convert(params object[] a) { return null; }
    }

    public enum ScanPageErrorCodes
    {
        ScanSuccess,
    }
}
