namespace Galtarix.DORDALIX.Destinations.Coordinator
{
    public class DestinationCoordinator
    {
        public global::DummyNs.D__DestinationCoordinator__AvailableDestinations AvailableDestinations { get; set; }
    }
}
