namespace Galtarix.DORDALIX.Services.Implementation.CustomVRS
{
    public class CustomVrsMapping : global::Galtarix.DORDALIX.DataModel.Common.ModelObject
    {
        public string MAPPINGVENDOR { get; set; }
        public string MAPPINGMODEL { get; set; }
    }
}
