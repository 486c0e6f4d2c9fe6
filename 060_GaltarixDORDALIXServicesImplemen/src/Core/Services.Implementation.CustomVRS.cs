namespace Galtarix.DORDALIX.Services.Implementation.CustomVRS
{
    public class CustomVrsMapping : global::Galtarix.DORDALIX.DataModel.Common.ModelObject
    {
        public string Model { get; set; }
        public string Vendor { get; set; }
        public string MAPPINGVENDOR { get; set; }
        public string MAPPINGMODEL { get; set; }
    }
}
