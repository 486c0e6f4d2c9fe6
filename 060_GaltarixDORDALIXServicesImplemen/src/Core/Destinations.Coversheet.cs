namespace Galtarix.DORDALIX.Destinations.Coversheet
{
    public class Coversheet
    {
    }

    public class CoversheetCreator
    {
    }
}
