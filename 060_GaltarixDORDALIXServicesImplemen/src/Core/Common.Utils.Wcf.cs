namespace Galtarix.Common.Utils.Wcf
{
    public class WcfClient<T>
    {
    }
}
