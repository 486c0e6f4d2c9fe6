namespace Galtarix.Common.Destinations.GaltarixCapture
{
    public class GaltarixCaptureDestination
    {
    }
}
