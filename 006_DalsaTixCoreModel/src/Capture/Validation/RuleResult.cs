/*
 * Records the outcome of one validation rule for a runtime field and can be serialized by both
 * data contract and protobuf-net, with fixed protobuf tags 1 to 9.
 */
using DalsaTix.Core.Model.Enumerations;
using ProtoBuf;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    /// <summary>
    /// SkipConstructor makes protobuf-net deserialization bypass the constructor, so ValidatedRowId
    /// is -1 only for constructed instances; a deserialized one holds the serialized value, or 0 if
    /// none was written.
    /// </summary>
    [DataContract]
    [ProtoContract(SkipConstructor = true)]
    public class RuleResult
    {
        public RuleResult()
        {
            ValidatedRowId = -1;
        }

        [DataMember]
        [ProtoMember(1)]
        public string RuleId { get; set; }
        [DataMember]
        [ProtoMember(2)]
        public FieldValidationType RuleType { get; set; }
        [DataMember]
        [ProtoMember(3)]
        public bool RuleFailed { get; set; }
        [DataMember]
        [ProtoMember(4)]
        public string ErrorMessage { get; set; }
        [DataMember]
        [ProtoMember(5)]
        public RuntimeFieldIdentity RuntimeFieldIdentity { get; set; }
        [DataMember]
        [ProtoMember(6)]
        public bool InputsChanged { get; set; }
        [DataMember]
        [ProtoMember(7)]
        public int ValidatedRowId { get; set; }
        [DataMember]
        [ProtoMember(8)]
        public System.Collections.Generic.List<RuntimeFieldIdentity> inputs { get; set; }
        /// <summary>
        /// Nullable, so an unset column stays null and is not confused with column 0.
        /// </summary>
        [DataMember]
        [ProtoMember(9)]
        public int? ValidatedColumnId { get; set; }
    }
}
