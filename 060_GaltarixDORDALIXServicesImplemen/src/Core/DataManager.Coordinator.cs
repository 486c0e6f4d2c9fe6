namespace Galtarix.DORDALIX.DataManager.Coordinator
{
    public class DordalixLicenseFactory
    {
        public static global::Galtarix.DORDALIX.DataModel.Common.Security.IDordalixLicenseManager GetLicenseManager(params object[] a) { return null; }
    }

    public interface ITransactionContext
    {
        global::DummyNs.D__ITransactionContext__Commit Commit(params object[] a);
        global::DummyNs.D__ITransactionContext__Flush Flush(params object[] a);
        global::DummyNs.D__ITransactionContext__Rollback Rollback(params object[] a);
    }

    public class TransactionContextFactory
    {
        public static global::Galtarix.DORDALIX.DataManager.Coordinator.ITransactionContext CreateTransactionContext(params object[] a) { return null; }
    }
}
