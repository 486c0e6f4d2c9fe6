namespace Galtarix.DORDALIX.Mfp.Discovery
{
    public interface IMfpDiscoveryManager
    {
        global::DummyNs.D__IMfpDiscoveryManager__Refresh Refresh(params object[] a);
        global::System.Collections.Generic.IEnumerable<global::Galtarix.DORDALIX.DataModel.Common.Setup.MFPDevice> DiscoverMfpDevices(params object[] a);
    }

    public class MfpDiscoveryManager
    {
        public static global::Galtarix.DORDALIX.Mfp.Discovery.IMfpDiscoveryManager GetInstance(params object[] a) { return null; }
    }
}
