/*
 * Holds one simulation activation probability for a single process node, keyed by process id,
 * version and node id, and serialized as a data contract. Update writes the key and the
 * probability into the owned Node and resets OriginNodeId, so Assign runs it first and copies the
 * origin and the names afterwards. Equal matches on the key plus the probability, which
 * SimActProbCollection.RemoveItem uses to find the entry to drop. CompareTo orders entries by name
 * for that collection's Sort.
 */
using System;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Simulation;
using Agility.Common.Validation;
using System.Runtime.Serialization;
using System.Runtime;
using Agility.Common;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Simulation
{
    #region Class SimActProb

    [SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types", Justification = "only need CompareTo")]
    [DataContract]
    public class SimActProb : IComparable<SimActProb>
    {
        #region Constructors

        public SimActProb()
        {
            Initialize();
        }

        public SimActProb(string processId, double version, short nodeId, short activationProb)
        {
            // Initialize must run before Update because Update writes through Node, which is null
            // until Initialize creates it.
            Initialize();
            Update(processId, version, nodeId, activationProb);
        }
        #endregion

        #region Public Properties

        [DataMember]
        public ProcessNodeIdentity Node
        {
            get { return node; }
            set { node = value; }
        }

        [DataMember]
        public short ActivationProbability
        {
            get { return activationProbability; }
            set { activationProbability = value; }
        }

        [DataMember]
        public short OriginNodeId
        {
            get { return originNodeId; }
            set { originNodeId = value; }
        }

        [DataMember]
        public string ProcessName
        {
            get { return processName; }
            set { processName = value; }
        }

        [DataMember]
        public long NodePendingCount
        {
            get { return nodePendingCount; }
            set { nodePendingCount = value; }
        }

        #endregion
        #region Public Methods🏁

        /// <summary>
        /// Assigns the specified source.
        /// </summary>
        /// <param name="simActProb">The simActProb.</param>
        /// <returns>The reference to this object.</returns>
        public SimActProb Assign(SimActProb simActProb)
        {
            ArgumentValidator.ValidateForNotNull("simActProb", simActProb);

            // Update zeroes OriginNodeId, so the origin copied on the next line would be lost if
            // these two steps were swapped; NodePendingCount is not copied at all.
            Update(simActProb.Node.ProcessId, simActProb.Node.Version, simActProb.Node.NodeId, simActProb.ActivationProbability);
            OriginNodeId = simActProb.OriginNodeId;
            ProcessName = simActProb.ProcessName;
            Node.NodeName = simActProb.Node.NodeName;
            return this;
        }

        /// <summary>
        /// Equals the specified simActProb.
        /// </summary>
        /// <param name="simActProb">The simActProb.</param>
        /// <returns></returns>
        public bool Equal(SimActProb simActProb)
        {
            ArgumentValidator.ValidateForNotNull("simActProb", simActProb);

            bool equal = false;

            // Names, OriginNodeId and NodePendingCount are ignored here: two entries for process
            // P, version 1.0, node 3 with probability 50 are equal even if their ProcessName
            // differs, but probability 50 against 60 is not. Version is compared as an exact
            // double.
            if (this.Node.ProcessId == simActProb.Node.ProcessId &&
                this.Node.Version == simActProb.Node.Version &&
                this.ActivationProbability == simActProb.ActivationProbability &&
                this.Node.NodeId == simActProb.Node.NodeId)
            {
                equal = true;
            }
            return equal;
        }

        /// <summary>
        /// Updates the specified process id.
        /// </summary>
        /// <param name="processId">The process id.</param>
        /// <param name="version">The version.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="activationProb">The activation prob.</param>
        public void Update(string processId, double version, short nodeId, short activationProb)
        {
            Node.ProcessId = processId;
            Node.Version = version;
            Node.NodeId = nodeId;
            ActivationProbability = activationProb;
            // Every Update clears the origin node, so a caller that needs it must set OriginNodeId
            // after this call.
            OriginNodeId = 0;
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public int CompareTo(SimActProb other)
        {
            ArgumentValidator.ValidateForNotNull("other", other);

            int result = 0;

            // sort by ProcessName
            result = String.Compare(this.ProcessName, other.ProcessName, StringComparison.OrdinalIgnoreCase);
            if (result == 0)
            {
                // ProcessNames are equal, sort by Node.NodeName
                result = String.Compare(this.Node.NodeName, other.Node.NodeName, StringComparison.OrdinalIgnoreCase);
            }

            // The comparison is ordinal and case-insensitive, so "order" and "Order" tie and fall
            // through to node names; a null name sorts before any non-null one, and two nulls tie.
            return result;
        }
        #endregion

        #region Private Methods🏁
        private void Initialize()
        {
            this.Node = new ProcessNodeIdentity();
            this.OriginNodeId = 0;
        }
        #endregion

        #region Data Contract Serialization Callback Methods🏁

        /// <summary>
        /// DataContractSerializer does not run constructors, so this recreates Node before members
        /// are read; a serialized Node then replaces it, and OriginNodeId starts at 0.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

        #region Private Data

        private ProcessNodeIdentity node;
        private short activationProbability;
        private short originNodeId;
        private string processName;
        private long nodePendingCount;
        #endregion
	}

    #endregion
}
