namespace Galtarix.DORDALIX.Services.Implementation
{
    public class ClientButtonConverter
    {
        public static global::DummyNs.D__ClientButtonConverter__CreatePathForCategory CreatePathForCategory(params object[] a) { return null; }
        public static global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Client.ClientButton> Convert(params object[] a) { return null; }
        public static string GetLocalizedDestinationName(params object[] a) { return null; }
        public static global::DummyNs.D__ClientButtonConverter__HasValidationScript HasValidationScript(params object[] a) { return null; }
    }

    public class TaldeRoScanJobService
    {
        public global::DummyNs.D__TaldeRoScanJobService__ScanPage ScanPage(params object[] a) { return null; }
        public static global::DummyNs.D__TaldeRoScanJobService__TerminateJob TerminateJob(params object[] a) { return null; }
        public static global::DummyNs.D__TaldeRoScanJobService__SendEmailNotification SendEmailNotification(params object[] a) { return null; }
    }
}
