using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Nodes
{
    /// <summary>
    /// This class is used to identify a node
    /// </summary>
    [DataContract]
    public class NodeIdentity
    {
        /// <summary>
        /// Sub node id of a node that has no sub node.
        /// </summary>
        public const short INVALID_ID = -1;

        private short id;
        private short subNodeId;
        private string name;
        private NodeType nodeType = NodeType.StartPoint;

        public NodeIdentity()
        {
            Initialize();
        }

        /// <summary>
        /// The node id
        /// </summary>
        [DataMember]
        public short Id
        {
            get { return (id); }
            set { id = value; }
        }

        /// <summary>
        /// The subnode id. For example, if the node is a service node, this would be the 
        /// id of the call within the service
        /// </summary>
        [DataMember]
        public short SubNodeId
        {
            get { return (subNodeId); }
            set { subNodeId = value; }
        }

        [DataMember]
        public string Name
        {
            get { return (name); }
            set { name = value; }
        }

        [DataMember]
        public NodeType NodeType
        {
            get { return (nodeType); }
            set { nodeType = value; }
        }

        /// <summary>
        /// Returns Name as is, so a node with no name yields null text.
        /// </summary>
        public override string ToString()
        {
            return (Name);
        }

        /// <summary>
        /// Name is not reset here, so it stays null until set or read from the stream.
        /// </summary>
        private void Initialize()
        {
            this.id = 0;
            this.subNodeId = 0;
            this.nodeType = NodeType.StartPoint;
        }

        /// <summary>
        /// DataContractSerializer skips constructors and field initializers, so without this hook a
        /// deserialized node would keep zero and the default enum value instead of StartPoint for
        /// any member missing from the stream.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
