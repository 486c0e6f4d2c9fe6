/*
 * Wraps a collection of worker task data values. Initialize creates it empty both on construction
 * and before deserialization, so Values is not null even when the optional member is absent.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
    [DataContract]
    public class TenantWorkerTaskThroughput
    {
        public TenantWorkerTaskThroughput()
        {
            Initialize();
        }

        [DataMember(IsRequired = false, Order=0)]
        public WorkerTaskDataValuesCollection Values { get; set; }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        private void Initialize()
        {
            this.Values = new WorkerTaskDataValuesCollection();
        }
    }
}
