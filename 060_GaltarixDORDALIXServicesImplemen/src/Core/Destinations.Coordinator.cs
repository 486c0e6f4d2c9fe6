namespace Galtarix.DORDALIX.Destinations.Coordinator
{
    public class DestinationCoordinator
    {
    }
}
