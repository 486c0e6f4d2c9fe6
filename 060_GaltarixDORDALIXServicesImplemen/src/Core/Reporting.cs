namespace Galtarix.DORDALIX.Reporting
{
    public interface IRPReportingClient
    {
        global::DummyNs.D__IRPReportingClient__Logon Logon(params object[] a);
    }
}
