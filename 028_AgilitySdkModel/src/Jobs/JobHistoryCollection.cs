using System.Runtime.Serialization;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Resources;
using DalsaTix.Core.Model.Jobs;

namespace  Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Defines a collection of job history stamps.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name="JobHistoryCollection")]
    public class JobHistoryCollection : BaseCollection<JobHistory, DalsaTix.Core.Model.Jobs.JobHistory>
    {
    }
}
