namespace Galtarix.DORDALIX.Mfp.Discovery
{

    public class DiscoveryException : System.Exception
    {
    }

}
