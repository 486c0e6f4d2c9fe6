namespace Galtarix.Common.Utils.Wcf
{
    public class WcfClient<T>
    {
        public global::Galtarix.DORDALIX.Services.Contracts.IDordalixUpdateService OpenChannel(params object[] a) { return null; }
        public global::DummyNs.D__WcfClient__Dispose Dispose(params object[] a) { return null; }
    }
}
