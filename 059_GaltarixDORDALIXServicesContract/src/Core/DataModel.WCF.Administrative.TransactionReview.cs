namespace Galtarix.DORDALIX.DataModel.WCF.Administrative.TransactionReview
{
    public class TransactionInfo
    {
    }

    public class UserTransactionInfo
    {
    }
}
