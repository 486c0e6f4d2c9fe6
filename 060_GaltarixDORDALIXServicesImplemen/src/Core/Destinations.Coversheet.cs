using System;
using Galtarix.DORDALIX.DataModel.Common.Process;

namespace Galtarix.DORDALIX.Destinations.Coversheet
{
    public class Coversheet
    {
        public string CreatedBy { get; set; }
        public DateTime CreatedOn { get; set; }
        public ExportPackage Package { get; set; }
    }

}
