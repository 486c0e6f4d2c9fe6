namespace Galtarix.Common.Destinations.CMIS
{

    public class CmisDestination
    {
    }
}
