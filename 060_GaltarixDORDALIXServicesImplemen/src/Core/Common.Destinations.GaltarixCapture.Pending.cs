namespace Galtarix.Common.Destinations.GaltarixCapture
{
    public class GaltarixCaptureDestination
    {
        public static global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminForm> GetAllFormTypes(params object[] a) { return null; }
        public global::DummyNs.D__GaltarixCaptureDestination__FilterDestinations FilterDestinations(params object[] a) { return null; }
        public global::DummyNs.D__GaltarixCaptureDestination__FilterShortcuts FilterShortcuts(params object[] a) { return null; }
        public static global::DummyNs.D__GaltarixCaptureDestination__QualifiedFormTypeName QualifiedFormTypeName(params object[] a) { return null; }
        public global::DummyNs.D__GaltarixCaptureDestination__GetPageLevelBarcodes GetPageLevelBarcodes(params object[] a) { return null; }
        public global::DummyNs.D__GaltarixCaptureDestination__PerformPageLevelBarcodes PerformPageLevelBarcodes(params object[] a) { return null; }
    }
}
