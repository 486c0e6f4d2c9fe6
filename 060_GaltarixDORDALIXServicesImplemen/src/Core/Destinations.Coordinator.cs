namespace Galtarix.DORDALIX.Destinations.Coordinator
{
}
