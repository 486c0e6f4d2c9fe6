/*
 * Holds two collections of variable associations, one for the map and one for its nodes.
 * Initialize creates both empty, on construction and before deserialization, so callers can add to
 * them without null checks.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessVariableAssociations
    {
        public ProcessVariableAssociations()
        {
            Initialize();
        }

        [DataMember]
        public VariableAssociationCollection MapAssociations { get; set; }

        [DataMember]
        public VariableAssociationCollection NodeAssociations { get; set; }

        private void Initialize()
        {
            MapAssociations = new VariableAssociationCollection();
            NodeAssociations = new VariableAssociationCollection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
