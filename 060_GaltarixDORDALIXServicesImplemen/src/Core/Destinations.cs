namespace Galtarix.DORDALIX.Destinations
{
    public class DordalixDestinationContext
    {
    }
}
