namespace Galtarix.DORDALIX.Utils.Error
{
    public class TASvrErrors
    {
    }
}
