using System.Runtime.Serialization;
using Agility.Sdk.Model.Capture;
using CoreApi = DalsaTix.Core.Model.Capture.Api;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Typed collection of FieldSummary, paired with the core FieldSummary type for conversion.
    /// </summary>
    [CollectionDataContract(Name = "FieldSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldSummaryCollection : BaseCollection<FieldSummary, DalsaTix.Core.Model.Capture.FieldSummary>
    {
        public FieldSummaryCollection()
        {
        }
    }
}
