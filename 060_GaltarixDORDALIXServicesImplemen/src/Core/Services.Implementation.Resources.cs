namespace Galtarix.DORDALIX.Services.Implementation.Resources
{
    public static class DataLayerSettings
    {
    }

    public class CommonResources
    {
    }

    public class ServiceResources
    {
    }
}
