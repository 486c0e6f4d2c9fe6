namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;
    using CoreModel = Server.Core.Model.Activities;

    /// <summary>
    /// Job activity summary collection.
    /// </summary>
    [CollectionDataContract(Name = "JobActivitySummary2Collection", Namespace = Constants.ServiceNamespace)]
    public class JobActivitySummary2Collection : BaseCollection<JobActivitySummary2, CoreModel.JobActivitySummary>
    {
    }
}
