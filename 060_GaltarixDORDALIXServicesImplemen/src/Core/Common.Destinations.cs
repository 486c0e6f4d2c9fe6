namespace Galtarix.Common.Destinations
{
    public interface IDestination2
    {
    }
}
