/*
 * Data-contract collection of RetentionPolicyWorkerTaskData items, built on BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.ThreadPools
{
    [CollectionDataContract]
    public class RetentionPolicyWorkerTaskDataCollection : BaseCollection<RetentionPolicyWorkerTaskData>
    {
    }
}
