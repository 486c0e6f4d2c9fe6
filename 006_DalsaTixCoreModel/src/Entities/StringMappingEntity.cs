/*
 * Holds one serializable mapping from a control and one of its properties to a string identifier,
 * plus a VarId.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Entities
{
    [DataContract]
    public class StringMappingEntity
    {       
        [DataMember]
        public string ControlID
        {
            get; set;
        }

        [DataMember]
        public string Property
        {
            get; set;
        }

        [DataMember]
        public string StringId
        {
            get; set;
        }
        /// <summary>
        /// VarId may be absent from serialized data, leaving it null after deserialization.
        /// </summary>
        [DataMember (IsRequired = false)]
        public string VarId
        {
            get; set;
        }
    }
}
