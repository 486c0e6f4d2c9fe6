/*
 * Typed collection of FieldGroupSummary items that BaseCollection pairs with the core
 * FieldGroupSummary, serialized under the FieldGroupSummaryCollection contract name.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Capture;
using CoreInterface = DalsaTix.Core.Model.Capture;

namespace Agility.Sdk.Model.Capture
{
    [CollectionDataContract(Name = "FieldGroupSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldGroupSummaryCollection : BaseCollection<FieldGroupSummary, DalsaTix.Core.Model.Capture.FieldGroupSummary>
    {
        public FieldGroupSummaryCollection()
        {
        }
    }
}
