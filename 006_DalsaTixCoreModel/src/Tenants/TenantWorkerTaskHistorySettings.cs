/*
 * A serialized history setting that holds one worker task type, which defaults to the enum's zero
 * value.
 */
namespace DalsaTix.Core.Model.Tenants
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    [DataContract]
    public class TenantWorkerTaskHistorySettings
    {
        [DataMember]
        public WorkerTaskType TaskType { get; set; }
    }
}
