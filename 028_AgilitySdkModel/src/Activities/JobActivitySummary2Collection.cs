namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;
    using CoreModel = DalsaTix.Core.Model.Activities;

    /// <summary>
    /// Job activity summary collection.
    /// </summary>
    [CollectionDataContract(Name = "JobActivitySummary2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivitySummary2Collection : BaseCollection<JobActivitySummary2, CoreModel.JobActivitySummary>
    {
    }
}
