namespace Galtarix.DORDALIX.Services.Implementation.Legacy.Util
{
    public class JavaDeviceSSOUtil
    {
    }
}
