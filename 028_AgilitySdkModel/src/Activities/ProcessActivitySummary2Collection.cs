namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;

    using CoreModel = DalsaTix.Core.Model.Activities;

    /// <summary>
    /// Collection of <see cref="ProcessActivitySummary2" />.
    /// </summary>
    [CollectionDataContract(Name = "ProcessActivitySummary2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessActivitySummary2Collection : BaseCollection<ProcessActivitySummary2, CoreModel.ProcessActivitySummary>
    {
    }
}
