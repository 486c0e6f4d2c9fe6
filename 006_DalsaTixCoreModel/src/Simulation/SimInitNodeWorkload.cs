using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Nodes;

namespace DalsaTix.Core.Model.Simulation
{
    /// <summary>
    /// This class is used to group inital node workload informations.
    /// </summary>
    [DataContract]       
    public class SimInitNodeWorkload
    {
        #region Private Memebers

        private ProcessNodeIdentity node;
        private int noPending;
        private bool historical;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SimInitNodeWorkload"/> class.
        /// </summary>
        public SimInitNodeWorkload()
        {
            // Node is created here so the constructors and Update can write Node.NodeId without a
            // null check.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimInitNodeWorkload"/> class 
        /// and sets the specifed properties.
        /// </summary>
        /// <param name="nodeId">The node identifier.</param>
        /// <param name="noPending">The no pending.</param>
        /// <param name="historical">if set to <c>true</c> [historical].</param>
        public SimInitNodeWorkload(short nodeId, int noPending, bool historical)
            : this()
        {
            // Only NodeId is set on Node. Its other identity fields keep their defaults.
            Node.NodeId = nodeId;
            NoPending = noPending;
            Historical = historical;
        }
                
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the <see cref="ProcessNodeIdentity"/> of this instance.
        /// </summary>
        /// <value>The Node <see cref="ProcessNodeIdentity"/>.</value>
        [DataMember]
        public ProcessNodeIdentity Node
        {
            get
            { return node; }

            set
            { node = value; }
        }

        /// <summary>
        /// Gets or sets the No of pending Jobs of this instance.
        /// </summary>
        /// <value>No of pending jobs.</value>
        [DataMember]
        public int NoPending
        {
            get
            { return noPending; }

            set
            { noPending = value; }
        }

        /// <summary>
        /// Gets or sets the historical flag of this instance.
        /// </summary>
        /// <value>The historical flag.</value>
        [DataMember]
        public bool Historical
        {
            get
            { return historical; }

            set
            { historical = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Updates the node> NoPending and Historical of this instance.
        /// </summary>
        /// <param name="nodeId">The node identifier.</param>
        /// <param name="noPending">No pending.</param>
        /// <param name="historical">if set to <c>true</c> [historical].</param>
        public void Update(short nodeId, int noPending, bool historical)
        {
            // Writes into the existing Node instance. The reference is never replaced.
            Node.NodeId = nodeId;
            NoPending = noPending;
            Historical = historical;
        }

        /// <summary>
        /// Assigns the specified <see cref="SimInitNodeWorkload"/> to this instance.
        /// </summary>
        /// <param name="simInitNodeWorkload">The <see cref="SimInitNodeWorkload"/> to assign.</param>
        /// <returns>This instance after assigning the specified <see cref="SimInitNodeWorkload"/>.</returns>
        public SimInitNodeWorkload Assign(SimInitNodeWorkload simInitNodeWorkload)
        {
            ArgumentValidator.ValidateForNotNull(@"simInitNodeWorkload", simInitNodeWorkload);
            // Copies values, not references. Only Node.NodeId is taken from the source node, so
            // the node's other fields are not carried over.
            Update(simInitNodeWorkload.Node.NodeId, simInitNodeWorkload.NoPending, simInitNodeWorkload.Historical);

            return this;
        }

        /// <summary>
        /// Determines whether the specified <see cref="SimInitNodeWorkload"/> is equal
        /// to this instance based on all properties.
        /// </summary>
        /// <param name="simInitNodeWorkload">The <see cref="SimInitNodeWorkload"/> to compare.</param>
        /// <returns>True if equal, otherwise false.</returns>
        public bool Equal(SimInitNodeWorkload simInitNodeWorkload)
        {
            ArgumentValidator.ValidateForNotNull(@"simInitNodeWorkload", simInitNodeWorkload);

            var retval = false;
            // Of Node, only NodeId is compared, matching what Assign copies.
            if (this.Node.NodeId == simInitNodeWorkload.Node.NodeId &&
                this.NoPending == simInitNodeWorkload.NoPending &&                
                this.Historical == simInitNodeWorkload.Historical)
            {
                retval = true;
            }

            return retval;
        }        
       
        #endregion

        #region Private Methods

        private void Initialize()
        {
            Node = new ProcessNodeIdentity();
        }

        /// <summary>
        /// The data contract serializer does not run constructors, so Node is created here. If the
        /// data has no Node member, it stays a fresh, non-null identity.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }        

        #endregion
    }
}
