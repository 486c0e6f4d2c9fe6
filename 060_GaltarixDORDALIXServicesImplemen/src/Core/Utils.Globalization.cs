namespace Galtarix.DORDALIX.Utils.Globalization
{
    public class DordalixThreadCultureSwitch
    {
        public static global::Galtarix.DORDALIX.Utils.Globalization.DordalixThreadCultureSwitch PushCulture(params object[] a) { return null; }
        public static global::DummyNs.D__DordalixThreadCultureSwitch__Current Current { get; set; }
        public static global::DummyNs.D__DordalixThreadCultureSwitch__PushInvariantCulture PushInvariantCulture(params object[] a) { return null; }
        public global::System.Globalization.CultureInfo SupportedCulture { get; set; }
    }
}
