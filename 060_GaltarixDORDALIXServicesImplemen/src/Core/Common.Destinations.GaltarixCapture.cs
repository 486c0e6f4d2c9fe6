namespace Galtarix.Common.Destinations.GaltarixCapture
{
}
