/*
 * Describes a Dynamics AX entity service: its service file, XSD and complex type names, entity and
 * class names, a GUID kept as a string, and a numeric action code.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [DataContract]
    public class DaxEntity
    {
        [DataMember]
        public string ServiceFileName { get; set; }

        [DataMember]
        public string XsdName { get; set; }

        [DataMember]
        public string EntityName { get; set; }

        [DataMember]
        public short Action { get; set; }

        [DataMember]
        public string Guid { get; set; }

        [DataMember]
        public string ComplexTypeName { get; set; }

        [DataMember]
        public string ClassName { get; set; }
    }
}
