namespace Galtarix.DORDALIX.DataManager.Coordinator
{
    public class DordalixLicenseFactory
    {
    }

    public interface ITransactionContext
    {
    }

    public class TransactionContextFactory
    {
    }
}
