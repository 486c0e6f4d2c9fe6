/*
 * Holds a vendor and model alongside a mapping vendor and mapping model, as a data-model object.
 */
using Galtarix.DORDALIX.DataModel.Common;

namespace Galtarix.DORDALIX.Services.Implementation.CustomVRS
{
    public class CustomVrsMapping : ModelObject
    {
        public string Model { get; set; }
        public string Vendor { get; set; }
        public string MAPPINGVENDOR { get; set; }
        public string MAPPINGMODEL { get; set; }
    }
}
