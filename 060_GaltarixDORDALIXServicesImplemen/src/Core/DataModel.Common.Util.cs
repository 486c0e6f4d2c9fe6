namespace Galtarix.DORDALIX.DataModel.Common.Util
{
    public class TransactionUtil
    {
    }
}
