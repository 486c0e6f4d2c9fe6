namespace Galtarix.DORDALIX.Mfp.Discovery
{
    public interface IMfpDiscoveryManager
    {
    }

    public class DiscoveryException : System.Exception
    {
    }

    public class MfpDiscoveryManager
    {
    }
}
