namespace Galtarix.DORDALIX.DataModel.WCF
{
    public class ResponseBase
    {
    }
}
