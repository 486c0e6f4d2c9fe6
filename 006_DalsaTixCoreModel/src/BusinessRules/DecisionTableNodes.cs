using System.Runtime.Serialization;
using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.BusinessRules
{
    /// <summary>
    /// Represents the nodes of a decision table
    /// </summary>
    [DataContract(Namespace = CaptureDesign.SolutionData.Namespace)]
    public class DecisionTableNodes
    {
        /// <summary>
        /// Create an instance of the DecisionTableNodes class
        /// </summary>
        public DecisionTableNodes()
        {
            Initialize();
            
        }

        /// <summary>
        /// All of the conditions that belong to the DecisionTable
        /// </summary>
        [DataMember]
        public NodeCollection ConditionNodes { get; set; }

        /// <summary>
        /// All of the output x-nodes that belong to the DecisionTable
        /// </summary>
        [DataMember]
        public NodeCollection OutputNodes { get; set; }

        /// <summary>
        /// The start node that belongs to the DecisionTable
        /// </summary>
        [DataMember]
        public Node StartNode { get; set; }

        /// <summary>
        /// All of the end nodes that belong to the DecisionTable
        /// </summary>
        [DataMember]
        public NodeCollection EndNodes { get; set; }
        /// <summary>
        /// StartNode is not created here and stays null until set or deserialized; the three node
        /// lists start empty.
        /// </summary>
        private void Initialize()
        {
            ConditionNodes = new NodeCollection();
            OutputNodes = new NodeCollection();
            EndNodes = new NodeCollection();
        }

        /// <summary>
        /// Deserialization bypasses the constructor, so the empty lists are created here before
        /// members are read; an absent list stays empty rather than null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
