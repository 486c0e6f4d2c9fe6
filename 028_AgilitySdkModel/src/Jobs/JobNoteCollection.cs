using System.Runtime.Serialization;
using Agility.Sdk.Model.Common;
using DalsaTix.Core.Model.Jobs;

namespace   Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Defines the collection of booked notes associated with a job.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name="JobNoteCollection")]
    public class JobNoteCollection : BaseCollection<JobNote, DalsaTix.Core.Model.Jobs.JobNote>
    {
    }
}
