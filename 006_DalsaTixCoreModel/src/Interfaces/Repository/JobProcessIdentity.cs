/*
 * A serializable identity of the process a job runs, holding an id, a name, a version and a skin
 * id. It can be turned into a ProcessIdentity.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    [DataContract]
    public class JobProcessIdentity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public double Version { get; set; }

        [DataMember]
        public string SkinId { get; set; }

        /// <summary>
        /// The job's process as a process identity (id, name and version).
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessIdentity RetrieveProcessIdentity()
        {
            // Each call builds a new ProcessIdentity from the id, name and version only; the skin
            // id is not carried over.
            return new DalsaTix.Core.Model.Processes.ProcessIdentity { Id = this.Id, Name = this.Name, Version = this.Version };
        }
    }
}
