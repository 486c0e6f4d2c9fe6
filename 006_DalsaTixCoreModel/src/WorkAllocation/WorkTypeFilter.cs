/*
 * One filter condition: a field name, an operator as text, and a value that may be of any type.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.WorkAllocation
{
    [DataContract]
    public class WorkTypeFilter
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Operator { get; set; }

        [DataMember]
        public object Value { get; set; }
    }
}
