/*
 * Records a standard service duration in minutes for one process node, identified by process id,
 * version and node id, as a data contract. Assign copies the key and the duration through Update
 * and then the process and node names, writing into the Node created by Initialize. Equal treats
 * two entries as the same only when the duration also matches. CompareTo orders entries by process
 * name and then by node name.
 */
using System;
using Agility.Common.Validation;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Nodes;
using System.Runtime;
using Agility.Common;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Simulation
{
    #region Class SimDynServStandard

    [SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types", Justification = "only need CompareTo")]
    [DataContract]
    public class SimDynServStandard : IComparable<SimDynServStandard>
    {
        #region Constructors

        public SimDynServStandard()
        {
            Initialize();
        }

        /// <summary>
        /// durationInMins is stored as given, with no range check, so zero or negative values are
        /// accepted.
        /// </summary>
        public SimDynServStandard(string processId, double version, short nodeId, int durationInMins)
        {
            // Node is created here first because the following assignments write through it.
            Initialize();
            Node.ProcessId = processId;
            Node.Version = version;
            Node.NodeId = nodeId;
            DurationInMins = durationInMins;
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
        public int DurationInMins
        {
            get { return durationInMins; }
            set { durationInMins = value; }
        }

        [DataMember]
        public string ProcessName
        {
            get { return processName; }
            set { processName = value; }
        }

        #endregion
        #region Public Methods🏁

        /// <summary>
        /// Assigns the specified source.
        /// </summary>
        /// <param name="simDynServStandard">The SimDynServStandard.</param>
        /// <returns>The Reference of the SimDynServStandard Class.</returns>
        public SimDynServStandard Assign(SimDynServStandard simDynServStandard)
        {
            // A null source is rejected by ArgumentValidator before any field of this object is
            // changed.
            ArgumentValidator.ValidateForNotNull("simDynServStandard", simDynServStandard);

            // Update sets the keys and the duration; the names are then copied separately because
            // Update does not touch them.
            Update(simDynServStandard.Node.ProcessId, simDynServStandard.Node.Version, simDynServStandard.Node.NodeId, simDynServStandard.DurationInMins);
            ProcessName = simDynServStandard.ProcessName;
            Node.NodeName = simDynServStandard.Node.NodeName;

            return this;
        }

        /// <summary>
        /// Updates the specified process id.
        /// </summary>
        /// <param name="processId">The process id.</param>
        /// <param name="version">The version.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="durationInMins">The duration in mins.</param>
        public void Update(string processId, double version, short nodeId, int durationInMins)
        {
            Node.ProcessId = processId;
            Node.Version = version;
            Node.NodeId = nodeId;
            DurationInMins = durationInMins;
        }

        /// <summary>
        /// Equals the specified simDynServStandard.
        /// </summary>
        /// <param name="simDynServStandard">The simDynServStandard.</param>
        /// <returns></returns>
        public bool Equal(SimDynServStandard simDynServStandard)
        {
            ArgumentValidator.ValidateForNotNull("simDynServStandard", simDynServStandard);

            bool equal = false;

            // Because DurationInMins is part of the test, process P, version 1.0, node 4 at 30
            // minutes does not equal the same node at 45 minutes; ProcessName and NodeName are not
            // compared.
            if (this.Node.ProcessId == simDynServStandard.Node.ProcessId &&
                this.Node.Version == simDynServStandard.Node.Version &&
                this.DurationInMins == simDynServStandard.DurationInMins &&
                this.Node.NodeId == simDynServStandard.Node.NodeId)
            {
                equal = true;
            }
            return equal;
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public int CompareTo(SimDynServStandard other)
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
            // The result is negative, zero or positive as for String.Compare, ignoring case
            // ordinally; a tie on process name, such as "Intake" against "INTAKE", is broken by
            // node name, and nulls sort first.
            return result;
        }
        #endregion

        #region Private Methods🏁
        private void Initialize()
        {
            this.Node = new ProcessNodeIdentity();
        }
        #endregion

        #region Data Contract Serialization Callback Methods🏁

        /// <summary>
        /// Recreates Node before data contract members are read, since deserialization does not
        /// call the constructor.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

        #region Private Data

        private ProcessNodeIdentity node;
        private int durationInMins;
        private string processName;
        #endregion
	}

    #endregion
}
