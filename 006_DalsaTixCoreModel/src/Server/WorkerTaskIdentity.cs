/*
 * Names a worker task by its Id and Name, exchanged as a data contract.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class WorkerTaskIdentity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
