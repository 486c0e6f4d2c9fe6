namespace Galtarix.DORDALIX.Destinations.Coversheet
{
    public class Coversheet
    {
        public string CreatedBy { get; set; }
        public global::System.DateTime CreatedOn { get; set; }
        public global::Galtarix.DORDALIX.DataModel.Common.Process.ExportPackage Package { get; set; }
    }

}
