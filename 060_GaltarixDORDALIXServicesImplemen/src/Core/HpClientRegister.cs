namespace Galtarix.DORDALIX.HpClientRegister
{
    public class HpClientRegister
    {
    }
}
