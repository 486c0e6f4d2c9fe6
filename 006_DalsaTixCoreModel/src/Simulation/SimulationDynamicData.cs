/*
 * Carries one process identity and three collections as a data contract for simulation. Both the
 * constructor and the pre-deserialization hook run Initialize, so each member starts as a new
 * empty object rather than null. Members absent from incoming data keep those defaults.
 */
namespace DalsaTix.Core.Model.Simulation
{
    using DalsaTix.Core.Model.Nodes;
    using DalsaTix.Core.Model.Processes;
    using System.Runtime.Serialization;

    [DataContract]
    public class SimulationDynamicData
    {
        private DalsaTix.Core.Model.Processes.ProcessIdentity associatedProcess;
        private NodeIdentityCollection dynamicServiceNodes;
        private NodeIdentityCollection dynamicResourceAllocationNodes;
        private SimActProbCollection activationProbabilities;

        /// <summary>
        /// Delegates to Initialize so that a directly constructed instance gets the same defaults
        /// as a deserialized one.
        /// </summary>
        public SimulationDynamicData()
        {
            this.Initialize();
        }

        /// <summary>
        /// The setters on all four properties store the value unchecked, so null can replace a
        /// default.
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.Processes.ProcessIdentity AssociatedProcess
        {
            get
            {
                return this.associatedProcess;
            }
            set
            {
                this.associatedProcess = value;
            }
        }

        [DataMember]
        public NodeIdentityCollection DynamicResourceAllocationNodes
        {
            get
            {
                return this.dynamicResourceAllocationNodes;
            }
            set
            {
                this.dynamicResourceAllocationNodes = value;
            }
        }

        [DataMember]
        public NodeIdentityCollection DynamicServiceNodes
        {
            get
            {
                return this.dynamicServiceNodes;
            }
            set
            {
                this.dynamicServiceNodes = value;
            }
        }

        [DataMember]
        public SimActProbCollection ActivationProbabilities
        {
            get
            {
                return this.activationProbabilities;
            }
            set
            {
                this.activationProbabilities = value;
            }
        }

        /// <summary>
        /// Assigns through the properties. Their order has no effect because none of them reads
        /// another.
        /// </summary>
        private void Initialize()
        {
            this.AssociatedProcess = new DalsaTix.Core.Model.Processes.ProcessIdentity();
            this.DynamicServiceNodes = new NodeIdentityCollection();
            this.DynamicResourceAllocationNodes = new NodeIdentityCollection();
            this.ActivationProbabilities = new SimActProbCollection();
        }

        /// <summary>
        /// DataContractSerializer skips constructors, so without this hook any field not present in
        /// the data would stay null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
