/*
 * Data contract that carries one AclType value for serialization.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class AclInfo
    {
        [DataMember]
        public Enumerations.AclType AclType { get; set; }
    }
}
