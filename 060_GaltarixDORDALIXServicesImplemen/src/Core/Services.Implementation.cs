namespace Galtarix.DORDALIX.Services.Implementation
{
    public class ClientButtonConverter
    {
    }

    public class DORDALIXException : System.Exception
    {
    }

    public class TaldeRoScanJobService
    {
    }
}
