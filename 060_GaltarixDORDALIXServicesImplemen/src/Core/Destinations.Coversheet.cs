namespace Galtarix.DORDALIX.Destinations.Coversheet
{
    public class Coversheet
    {
        public string CreatedBy { get; set; }
        public global::System.DateTime CreatedOn { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Process.ExportPackage Package { get; set; }
    }

    public class CoversheetCreator
    {
        public static global::System.IO.Stream ReadCoversheetBlob(params object[] a) { return null; }
        public global::DummyNs.D__CoversheetCreator__CreateCoversheet CreateCoversheet(params object[] a) { return null; }
    }
}
