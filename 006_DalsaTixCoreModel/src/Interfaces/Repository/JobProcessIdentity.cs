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

        [DataMember]
        public bool RetrieveProcessIdentity { get; set; }
    }
}
