namespace Galtarix.DORDALIX.Reporting.RPReporting
{
    public class Reporting
    {
        public static global::DummyNs.D__Reporting__CreateAdminAudit CreateAdminAudit(params object[] a) { return null; }
        public static global::DummyNs.D__Reporting__CreateOperationAudit CreateOperationAudit(params object[] a) { return null; }
    }
}
