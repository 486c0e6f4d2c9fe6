namespace Galtarix.DORDALIX.Reporting
{
    public interface IRPReportingClient
    {
    }
}
