using System.Runtime.Serialization;
using Agility.Sdk.Model.Common;
using DalsaTix.Core.Model.Jobs;

namespace  Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Defines a collection of job events.
    /// </summary>
    [CollectionDataContract(Namespace = SdkServicesConstants.SdkNamespace, Name="JobEventCollection")]
    public class JobEventCollection : BaseCollection<JobEvent, Server.Core.Model.Jobs.JobEvent>
    {
    }
}
