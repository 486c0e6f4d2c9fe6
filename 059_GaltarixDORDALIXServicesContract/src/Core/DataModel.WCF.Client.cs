namespace Galtarix.DORDALIX.DataModel.WCF.Client
{
    public class ClientButton
    {
    }
}
