using System;
using System.Collections.Generic;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Simulation;
using Agility.Common;
using System.Runtime.Serialization;
using System.Runtime;

namespace DalsaTix.Core.Model.Simulation
{
    #region Class SimDynResourceCollection

    /// <summary>
    /// Several items may share one node, each with a different resource, so the node lookups below
    /// return only the first.
    /// </summary>
    [CollectionDataContract]
    public class SimDynResourceCollection : BaseCollection<SimDynResource>
    {
        public void AddItem(SimDynResource simDynResource)
        {
            Add(simDynResource);
        }

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <param name="simDynResource">The dynamic resource being removed from collection.</param>
        /// <returns></returns>
        public bool RemoveItem(SimDynResource simDynResource)
        {
            bool deleteFound = false;
            // Only the first item matching on ids and Resource.Id is removed, and duplicates
            // remain. A null argument is rejected by Equal once the list is non-empty.
            for (int i = 0; ((i < Count) && (deleteFound == false)); i++)
            {
                if (this[i].Equal(simDynResource))
                {
                    deleteFound = true;
                    RemoveAt(i);
                    break;
                }
            }
            return deleteFound;
        }

        /// <summary>
        /// Removes the process.
        /// <param name="processID"> The process To Remove</param>
        /// </summary>
        public void RemoveProcess(string processID)
        {
            // Walking backwards keeps RemoveAt from skipping the item that slides into the removed
            // slot.
            for (int i = Count - 1; i >= 0; i--)
            {
                if (this[i].Node.ProcessId == processID)
                    RemoveAt(i);
            }
        }

        /// <summary>
        /// Assigns the specified SimDynResourceCollection.
        /// </summary>
        /// <param name="simDynResourceCollection">The SimDynResourceCollection.</param>
        /// <returns></returns>
        public SimDynResourceCollection Assign(SimDynResourceCollection simDynResourceCollection)
        {
            ArgumentValidator.ValidateForNotNull("simDynResourceCollection", simDynResourceCollection);

            // Copies references, not items. Assigning a collection to itself clears it and leaves
            // it empty.
            this.Clear();
            foreach (SimDynResource aSimDyr in simDynResourceCollection)
            {
                this.Add(aSimDyr);
            }

            return this;
        }

        /// <summary>
        /// Searches an entire simulation collection for an element that matches
        /// the conditions defined by the specified predicate, and returns the first
        /// occurrence within the entire collection.
        /// </summary>
        public SimDynResource FindSimDynResource(string processId, double version, short nodeId)
        {
            // Gives only the first resource on the node; GetNoOfDynResourcesForNode reports how
            // many there are.
            return Find(testSimDynResource => testSimDynResource.Node.ProcessId == processId
                && testSimDynResource.Node.Version == version
                && testSimDynResource.Node.NodeId == nodeId);
        }

        /// <summary>
        /// Searches an entire simulation collection for an element that matches
        /// the conditions defined by the specified predicate, and returns the first
        /// occurrence within the entire collection.
        /// </summary>
        public SimDynResource FindSimDynResource(string processId, double version)
        {
            // NodeId is ignored, so any node of that process version can match first.
            return Find(testSimDynResource => testSimDynResource.Node.ProcessId == processId
                && testSimDynResource.Node.Version == version);
        }

        /// <summary>
        /// Removes all dynamic resource with the given resource ID.
        /// </summary>
        /// <param name="resourceID"></param>
        public void RemoveResource(string resourceID)
        {
            // Removes the resource from every process and node, iterating backwards for the same
            // reason as RemoveProcess.
            for (int i = Count - 1; i >= 0; i--)
            {
                if (this[i].Resource.Id == resourceID)
                    RemoveAt(i);
            }
        }

        /// <summary>
        /// Sorts the process nodes by name.
        /// </summary>
        public void SortByProcessNameAndNodeName()
        {
            // Sorts a copy with CompareTo and copies it back, because Assign clears the target
            // first.
            SimDynResourceCollection tempSimDynResourceCollection = new SimDynResourceCollection();
            tempSimDynResourceCollection.AddRange(this);
            tempSimDynResourceCollection.Sort();
            this.Clear();
            this.Assign(tempSimDynResourceCollection);
        }

        /// <summary>
        /// Gets the no of dyn resources for node.
        /// </summary>
        /// <param name="processId">The process id.</param>
        /// <param name="version">The version.</param>
        /// <param name="nodeId">The node id.</param>
        /// <returns></returns>
        public long GetNoOfDynResourcesForNode(string processId, double version, short nodeId)
        {
            // Counts every match, so duplicate entries for one node count separately. Example:
            // resources A, B and A on node 3 give 3.
            long noOfDynResources = 0;

            foreach (SimDynResource testSimDynResource in this)
            {
                if (testSimDynResource.Node.ProcessId == processId
                    && testSimDynResource.Node.Version == version
                    && testSimDynResource.Node.NodeId == nodeId)
                {
                    noOfDynResources++;
                }
            }

            return noOfDynResources;
        }

        /// <summary>
        /// Determines whether [is SimDynResource1 less than SimDynResource2] [the specified sim act prob1].
        /// </summary>
        /// <param name="simDynResource1">The SimDynResource1.</param>
        /// <param name="simDynResource2">The SimDynResource2.</param>
        /// <returns>
        /// 	<c>true</c> if [is x less than y] [the specified obj]; otherwise, <c>false</c>.
        /// </returns>
        public bool SortDynResourcesAscending(SimDynResource simDynResource1, SimDynResource simDynResource2)
        {
            // A less-than predicate on the same keys as CompareTo: true only when the first item
            // sorts strictly before the second. Equal names give false in both directions.
            ArgumentValidator.ValidateForNotNull("simDynResource1", simDynResource1);
            ArgumentValidator.ValidateForNotNull("simDynResource2", simDynResource2);

            int compareProcessNameResult = 0;
            string processName1 = simDynResource1.ProcessName;
            string processName2 = simDynResource2.ProcessName;

            // sort by ProcessName

            compareProcessNameResult = String.Compare(processName1, processName2, StringComparison.OrdinalIgnoreCase);
            if (compareProcessNameResult < 0)
            {
                return true;
            }
            else if (compareProcessNameResult == 0)
            {
                // ProcessNames are equal, sort by Node.NodeName
                string nodeName1 = simDynResource1.Node.NodeName;
                string nodeName2 = simDynResource2.Node.NodeName;

                int compareNodeNameResult = String.Compare(nodeName1, nodeName2, StringComparison.OrdinalIgnoreCase);
                if (compareNodeNameResult < 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Selects resource models and populates activity resource collection.
        /// </summary>
        ///
        /// <param name="resources">
        /// Activity resource collection
        /// </param>
        public void PopulateActivityResources(ActivityResourceCollection resources)
        {
            // A null target is ignored. Existing entries are kept and nothing is merged: three
            // items, two sharing resource A, append three entries.
            if (resources != null)
            {
                ActivityResource resource = null;
                foreach (SimDynResource dynResource in this)
                {
                    // A new ActivityResource per item carries only Resource.Id; names are not
                    // copied.
                    resource = new ActivityResource();
                    resource.Id = dynResource.Resource.Id;
                    resources.Add(resource);
                }
            }
        }
    }

    #endregion
}
