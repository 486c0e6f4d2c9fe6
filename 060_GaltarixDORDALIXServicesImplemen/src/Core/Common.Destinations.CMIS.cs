namespace Galtarix.Common.Destinations.CMIS
{
    public class CmisCloudHelper
    {
    }

    public class CmisDestination
    {
    }
}
