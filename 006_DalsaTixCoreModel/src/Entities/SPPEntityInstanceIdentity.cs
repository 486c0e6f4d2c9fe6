/*
 * Identifies one entity instance by its id alone.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class SPPEntityInstanceIdentity
    {
        [DataMember]
        public string Id { get; set; }
    }
}
