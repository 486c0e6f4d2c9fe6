using System.Runtime.Serialization;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// CustomServiceSummaryCollection
    /// </summary>
    [CollectionDataContract(Name = "CustomServiceSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomServiceSummaryCollection : BaseCollection<CustomServiceSummary, DalsaTix.Core.Model.Activities.CustomServiceSummary>
    {
    }
}
