/*
 * Carries one variable's identity, display name, type details and value as a data contract for
 * serialization. Initialize runs from the constructor and from the deserializing hook, because
 * data contract deserialization skips the constructor.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Variables
{
    [DataContract]
    public class SkinVariable
    {
        public SkinVariable()
        {
            this.Initialize();
        }

        [DataMember]
        public VariableIdentity VariableIdentity { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public SimpleVariableType SimpleType { get; set; }

        [DataMember]
        public bool Dynamic { get; set; }

        [DataMember]
        public VariableBaseType VariableType { get; set; }

        [DataMember]
        public object VariableValue { get; set; }

        private void Initialize()
        {
        }

        /// <summary>
        /// Runs before any member is read, so serialized values overwrite whatever Initialize sets.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
