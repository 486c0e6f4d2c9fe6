using System.Runtime.Serialization;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Resources;
using DalsaTix.Core.Model.Jobs;

namespace  Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Defines a collection of job history stamps.
    /// </summary>
    [CollectionDataContract(Namespace = SdkServicesConstants.SdkNamespace, Name="JobHistoryCollection")]
    public class JobHistoryCollection : BaseCollection<JobHistory, Server.Core.Model.Jobs.JobHistory>
    {
    }
}
