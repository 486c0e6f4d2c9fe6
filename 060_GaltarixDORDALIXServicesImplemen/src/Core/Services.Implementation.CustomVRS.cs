namespace Galtarix.DORDALIX.Services.Implementation.CustomVRS
{
    public class CustomVrsMapping
    {
        public string MAPPINGVENDOR { get; set; }
        public string MAPPINGMODEL { get; set; }
    }
}
