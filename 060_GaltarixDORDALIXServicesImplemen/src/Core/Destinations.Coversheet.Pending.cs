namespace Galtarix.DORDALIX.Destinations.Coversheet
{
    public class CoversheetCreator
    {
        public static global::System.IO.Stream ReadCoversheetBlob(params object[] a) { return null; }
        public global::DummyNs.D__CoversheetCreator__CreateCoversheet CreateCoversheet(params object[] a) { return null; }
    }
}
