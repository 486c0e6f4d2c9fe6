/*
 * Links a dynamic resource, by resource id, to one process node identified by process id, version
 * and node id, as a data contract. The object owns a Node and a Resource created by Initialize,
 * and the constructor, Update and Assign write into those instances instead of replacing them.
 * Equal matches on the three node keys plus the resource id, which
 * SimDynResourceCollection.RemoveItem relies on. CompareTo orders by process name and then by node
 * name for the collection's Sort.
 */
using System;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Simulation;
using Agility.Common.Validation;
using System.Runtime.Serialization;
using System.Runtime;
using Agility.Common;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Simulation
{
    #region Class SimDynResource

    [SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types", Justification = "only need CompareTo")]
    [DataContract]
    public class SimDynResource : IComparable<SimDynResource>
    {
        #region Constructors

        public SimDynResource()
        {
            Initialize();
        }

        public SimDynResource(string processId, double version, short nodeId, string resourceId)
        {
            // Node and Resource must exist before their fields are set below, so Initialize runs
            // first.
            Initialize();
            Node.NodeId = nodeId;
            Node.ProcessId = processId;
            Resource.Id = resourceId;
            Node.Version = version;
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
        public ResourceIdentity Resource
        {
            get { return resource; }
            set { resource = value; }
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
        /// Updates the specified process id.
        /// </summary>
        /// <param name="processId">The process id.</param>
        /// <param name="version">The version.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="resourceId">The resource id.</param>
        public void Update(string processId, double version, short nodeId, string resourceId)
        {
            // Only the keys change here; ProcessName, Node.NodeName and Resource.Name keep their
            // old values, unlike Assign, which also copies the names.
            Node.ProcessId = processId;
            Node.Version = version;
            Node.NodeId = nodeId;
            Resource.Id = resourceId;
        }

        /// <summary>
        /// Assigns the specified source.
        /// </summary>
        /// <param name="simDynResource">The simDynResource.</param>
        /// <returns>simDynResource</returns>
        public SimDynResource Assign(SimDynResource simDynResource)
        {
            ArgumentValidator.ValidateForNotNull("simDynResource", simDynResource);

            // Fields are copied one by one into the Node and Resource this object already holds,
            // rather than taking over the source's objects.
            Node.NodeId = simDynResource.Node.NodeId;
            Node.NodeName = simDynResource.Node.NodeName;
            Node.ProcessId = simDynResource.Node.ProcessId;
            ProcessName = simDynResource.ProcessName;
            Resource.Id = simDynResource.Resource.Id;
            Resource.Name = simDynResource.Resource.Name;
            Node.Version = simDynResource.Node.Version;
            return this;
        }

        /// <summary>
        /// Equals the specified simDynResource.
        /// </summary>
        /// <param name="simDynResource">The simDynResource.</param>
        /// <returns></returns>
        public bool Equal(SimDynResource simDynResource)
        {
            ArgumentValidator.ValidateForNotNull("simDynResource", simDynResource);

            bool equal = false;

            // Names are ignored: the same resource id on process P, version 2.0, node 7 matches
            // even with a different ProcessName, while resource id R1 against R2 on that node does
            // not.
            if (this.Node.ProcessId == simDynResource.Node.ProcessId &&
                this.Node.Version == simDynResource.Node.Version &&
                this.Resource.Id == simDynResource.Resource.Id &&
                this.Node.NodeId == simDynResource.Node.NodeId)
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
        public int CompareTo(SimDynResource other)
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

            // Ordinal case-insensitive ordering means "Billing" sorts before "claims"; entries
            // with equal process names fall back to node names, and a null name sorts first.
            return result;
        }
        #endregion

        #region Private Methods🏁
        private void Initialize()
        {
            this.Node = new ProcessNodeIdentity();
            this.Resource = new ResourceIdentity();
        }
        #endregion

        #region Data Contract Serialization Callback Methods🏁

        /// <summary>
        /// Constructors are skipped during data contract deserialization, so this creates Node and
        /// Resource in case the stream omits either member.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion

        #region Private Data

        private ProcessNodeIdentity node;
        private ResourceIdentity resource;
        private string processName;
        #endregion
	}

    #endregion
}
