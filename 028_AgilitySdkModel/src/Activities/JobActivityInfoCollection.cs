using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// JobActivityInfoCollection Datacontract provides a strongly typed collection of JobActivityInfo
    /// </summary>        
    [CollectionDataContract(Name = "JobActivityInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityInfoCollection : BaseCollection<JobActivityInfo, DalsaTix.Core.Model.Activities.JobActivitySummary>
    {
    }
}
