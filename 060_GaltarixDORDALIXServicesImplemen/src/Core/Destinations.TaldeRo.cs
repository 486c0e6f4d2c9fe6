namespace Galtarix.DORDALIX.Destinations.TaldeRo
{
    public class TaldeRoException : System.Exception
    {
    }
}
