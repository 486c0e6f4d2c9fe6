using System;
using System.Collections.Generic;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Simulation;
using Agility.Common;
using System.Runtime.Serialization;
using System.Runtime;

namespace DalsaTix.Core.Model.Simulation
{
    #region Class SimActProbCollection

    [CollectionDataContract]
    public class SimActProbCollection : BaseCollection<SimActProb>
    {
        /// <summary>
        /// Searches an entire simulation collection for an element that matches
        /// the conditions defined by the specified predicate, and returns the first
        /// occurrence within the entire collection.
        /// </summary>
        public SimActProb FindSimActProb(string processId, double version, short nodeId)
        {
            // Returns the first match in list order. Version must match exactly as a double.
            return Find(testSimActProb => testSimActProb.Node.ProcessId == processId
                && testSimActProb.Node.Version == version
                && testSimActProb.Node.NodeId == nodeId);
        }

        /// <summary>
        /// Searches an entire simulation collection for an element that matches
        /// the conditions defined by the specified predicate, and returns the first
        /// occurrence within the entire collection.
        /// </summary>
        public SimActProb FindSimActProb(string processId, double version)
        {
            // NodeId is ignored, so this returns whichever node of that process version comes
            // first.
            return Find(testSimActProb => testSimActProb.Node.ProcessId == processId
                && testSimActProb.Node.Version == version);
        }

        public void AddItem(SimActProb simActProb)
        {
            Add(simActProb);
        }

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <param name="simActProb">The simActProb.</param>
        /// <returns></returns>
        public bool RemoveItem(SimActProb simActProb)
        {
            bool deleteFound = false;
            // Removes only the first item Equal matches, and that includes ActivationProbability:
            // a same-node item with another probability stays. A null argument is rejected by
            // Equal once the list is non-empty.
            for (int i = 0; ((i < Count) && (deleteFound == false)); i++)
            {
                if (this[i].Equal(simActProb))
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
        /// </summary>
        /// <param name="processID">The process ID.</param>
        public void RemoveProcess(string processID)
        {
            // Walking backwards keeps RemoveAt from shifting items not yet visited.
            for (int i = Count - 1; i >= 0; i--)
            {
                if (this[i].Node.ProcessId == processID)
                    RemoveAt(i);
            }
        }
        /// <summary>
        /// Assigns the specified SimActProbCollection.
        /// </summary>
        /// <param name="simActProbCollection">The SimActProbCollection.</param>
        /// <returns></returns>
        public SimActProbCollection Assign(SimActProbCollection simActProbCollection)
        {
            ArgumentValidator.ValidateForNotNull("simActProbCollection", simActProbCollection);

            // Copies references, so both collections then share the same SimActProb objects.
            // Assigning a collection to itself clears it and leaves it empty.
            this.Clear();
            foreach (SimActProb aSimActProb in simActProbCollection)
            {
                this.Add(aSimActProb);
            }

            return this;
        }

        /// <summary>
        /// Sorts the process nodes by name.
        /// </summary>
        public void SortByProcessNameAndNodeName()
        {
            // Sorts a copy with CompareTo and copies it back, because Assign clears the target
            // before filling it.
            SimActProbCollection tempSimActProbCollection = new SimActProbCollection();
            tempSimActProbCollection.AddRange(this);
            tempSimActProbCollection.Sort();
            this.Clear();
            this.Assign(tempSimActProbCollection);
        }
    }

}
#endregion
