/*
 * Serializable record linking the EvenId, FieldId, VariableId and StateEventId values, with an
 * OrderBy value, all as plain data members.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessEvents
{
    [DataContract]
    public class RuntimeBusinessEvent
    {
        [DataMember]
        public string EvenId { get; set; }

        [DataMember]
        public string FieldId { get; set; }

        [DataMember]
        public short OrderBy { get; set; }

        [DataMember]
        public string VariableId { get; set; }

        [DataMember]
        public string StateEventId { get; set; }
    }
}
