using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Class defines job event collection
    /// </summary>
    [CollectionDataContract]
    public class JobEventCollection : BaseCollection<JobEvent>
    {

    }
}
