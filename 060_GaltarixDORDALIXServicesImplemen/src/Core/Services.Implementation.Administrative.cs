namespace Galtarix.DORDALIX.Services.Implementation.Administrative
{
    public class AdminDeviceService
    {
    }

    public class AdminProfileService
    {
    }
}
