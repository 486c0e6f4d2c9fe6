/*
 * A data contract that carries an instance id and three key field strings; every property is a
 * DataMember, so all four serialize.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class SPPEntityKeyFieldsSummary
    {
        [DataMember]
        public string InstanceId { get; set; }

        [DataMember]
        public string KeyField1 { get; set; }

        [DataMember]
        public string KeyField2 { get; set; }

        [DataMember]
        public string KeyField3 { get; set; }
    }
}
