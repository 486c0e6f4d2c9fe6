namespace Galtarix.DORDALIX.Utils.Globalization
{
    public class DordalixThreadCultureSwitch
    {
    }
}
