namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
    public class DeviceReservedHelper
    {
        public global::DummyNs.D__DeviceReservedHelper__Checksum Checksum { get; set; }
        public global::DummyNs.D__DeviceReservedHelper__CalculateSha1Hash CalculateSha1Hash(params object[] a) { return null; }
        public global::Galtarix.DORDALIX.DataModel.Common.Setup.DeviceType DeviceType { get; set; }
    }

    public class RESTfulAdminIndexFieldHelper
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Administrative.AdminDestinationField> Convert(params object[] a) { return null; }
    }

    public class RESTfulDestinationHelper
    {
        public global::DummyNs.D__RESTfulDestinationHelper__Convert Convert(params object[] a) { return null; }
    }

    public class RESTfulGetJobHistoryLogsHelper
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.Common.Process.JobHistoryLogItem> Convert(params object[] a) { return null; }
    }

    public class RESTfulIndexFieldHelper
    {
        public global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.JavaIndexField> Convert(params object[] a) { return null; }
    }

    public class RESTfulSearchListEntryHelper
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Client.Lookup.SearchListEntry> Convert(params object[] a) { return null; }
    }

    public class RESTfulShortcutDestinationHelper
    {
        public global::System.Collections.Generic.List<global::Galtarix.DORDALIX.DataModel.WCF.Legacy.RESTfulShortcutDestination> Convert(params object[] a) { return null; }
    }

    public class RESTfulShortcutHelper
    {
        public global::DummyNs.D__RESTfulShortcutHelper__Convert Convert(params object[] a) { return null; }
    }
}
