/*
 * Serializable identity of a repository folder: its id and name, and the id of its repository.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class IntegrationRepositoryFolderIdentity
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string RepositoryId { get; set; }
    }
}
