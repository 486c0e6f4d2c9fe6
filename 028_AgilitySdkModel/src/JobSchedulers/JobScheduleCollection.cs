/*
 * Serialisable collection of SDK job schedules; its conversion to and from core schedules is
 * inherited from BaseCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.JobSchedulers
{
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "JobScheduleCollection")]
    public class JobScheduleCollection : BaseCollection<JobSchedule, DalsaTix.Core.Model.JobSchedulers.JobSchedule>
    {
    }
}
