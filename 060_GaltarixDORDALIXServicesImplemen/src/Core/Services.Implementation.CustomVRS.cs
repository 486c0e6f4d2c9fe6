namespace Galtarix.DORDALIX.Services.Implementation.CustomVRS
{
    public class CustomVrsMapping
    {
    }
}
