using System.Runtime.Serialization;
using Agility.Sdk.Model.Common;
using DalsaTix.Core.Model.Jobs;

namespace  Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Defines a collection of job events.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name="JobEventCollection")]
    public class JobEventCollection : BaseCollection<JobEvent, DalsaTix.Core.Model.Jobs.JobEvent>
    {
    }
}
