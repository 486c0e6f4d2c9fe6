namespace Galtarix.DORDALIX.DataModel.Common.Operation
{
    public class OperationAuditBase
    {
        public global::DummyNs.D__OperationAuditBase__Logon Logon(params object[] a) { return null; }
    }
}
