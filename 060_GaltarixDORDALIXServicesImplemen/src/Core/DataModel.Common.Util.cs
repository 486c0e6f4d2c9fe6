namespace Galtarix.DORDALIX.DataModel.Common.Util
{
    public class TransactionUtil
    {
        public static int GetTransactionPageCount(params object[] a) { return null; }
    }
}
