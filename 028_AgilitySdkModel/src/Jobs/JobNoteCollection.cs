using System.Runtime.Serialization;
using Agility.Sdk.Model.Common;
using DalsaTix.Core.Model.Jobs;

namespace   Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Defines the collection of booked notes associated with a job.
    /// </summary>
    [CollectionDataContract(Namespace = SdkServicesConstants.SdkNamespace, Name="JobNoteCollection")]
    public class JobNoteCollection : BaseCollection<JobNote, Server.Core.Model.Jobs.JobNote>
    {
    }
}
