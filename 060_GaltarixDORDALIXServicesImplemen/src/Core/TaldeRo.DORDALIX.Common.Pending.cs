namespace Galtarix.TaldeRo.DORDALIX.Common
{
    public class DocumentServicesHelper
    {
        public static global::DummyNs.D__DocumentServicesHelper__GetDocumentServiceAtomic GetDocumentServiceAtomic(params object[] a) { return null; }
    }
}
