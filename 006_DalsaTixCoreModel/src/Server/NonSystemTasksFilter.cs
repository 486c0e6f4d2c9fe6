/*
 * Lists the worker task types a filter covers, as a collection that starts empty.
 */
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class NonSystemTasksFilter
    {
        public NonSystemTasksFilter()
        {
            Initialize();
        }

        [DataMember]
        public CoreWorkerTaskTypeCollection WorkerTaskTypes { get; set; }

        private void Initialize()
        {
            WorkerTaskTypes = new CoreWorkerTaskTypeCollection();
        }

        /// <summary>
        /// Because the serializer skips constructors, this hook creates the collection first, so an
        /// omitted member deserializes as empty instead of null.
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
