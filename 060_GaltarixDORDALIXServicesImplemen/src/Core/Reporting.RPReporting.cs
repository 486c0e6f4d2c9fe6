namespace Galtarix.DORDALIX.Reporting.RPReporting
{
    public class Reporting
    {
    }
}
