using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Simulation
{
    /// <summary>
    /// Represents a collection of <see cref="SimDynServStandard"/>.
    /// </summary>
    [CollectionDataContract]
    public class SimDynServStandardCollection : BaseCollection<SimDynServStandard>
    {
        /// <summary>
        /// Adds the specified <see cref="SimDynServStandard"/> to the collection.
        /// </summary>
        /// <param name="simDynServStandard">The <see cref="SimDynServStandard"/> to add.</param>
        public void AddItem(SimDynServStandard simDynServStandard)
        {
            // Only the first entry for which Equal returns true is removed. Any later duplicates
            // stay in the collection.
            RemoveItem(simDynServStandard);
            Add(simDynServStandard);
        }

        /// <summary>
        /// Removes the specified <see cref="SimDynServStandard"/> from the collection.
        /// </summary>
        /// <param name="simDynServStandard">The <see cref="SimDynServStandard"/> to remove.</param>
        /// <returns>True if found and remove, otherwise false.</returns>
        public bool RemoveItem(SimDynServStandard simDynServStandard)
        {
            var flag = false;

            for (var idx = 0; idx < Count && !flag; idx++)
            {
                // Matching goes through the item's own Equal method rather than the list's Remove.
                if (this[idx].Equal(simDynServStandard))
                {
                    flag = true;
                    RemoveAt(idx);
                    break;
                }
            }

            return flag;
        }

        /// <summary>
        /// Deletes the specified process from the dynamic standard collection.
        /// </summary>
        /// <param name="processID">The process.</param>
        public void RemoveProcess(string processID)
        {
            
            // Removes every entry whose node belongs to processID, across all versions and nodes.
            var index = 0;
            for (index = 0; index < Count; index++)
            {
                if (this[index].Node.ProcessId == processID)
                {
                    RemoveAt(index);
                    // Step back after RemoveAt so the entry that shifted into this slot is also
                    // checked. With A, A, B, the second A moves to index 0 and would otherwise be
                    // skipped.
                    index--;
                }
            }
        }

        /// <summary>
        /// Assigns the specified <see cref="SimDynServStandardCollection"/> to this instance.
        /// </summary>
        /// <param name="simDynServStandardCollection">The <see cref="SimDynServStandardCollection"/> to assign.</param>
        /// <returns>This instance after assigning the specified <see cref="SimDynServStandardCollection"/>.</returns>
        public SimDynServStandardCollection Assign(SimDynServStandardCollection simDynServStandardCollection)
        {
            ArgumentValidator.ValidateForNotNull(@"simDynServStandardCollection", simDynServStandardCollection);
            
            Clear();
            foreach (var item in simDynServStandardCollection)
            {
                Add(item);
            }

            return this;
        }                      
   
        /// <summary>
        /// Gets the <see cref="SimDynServStandardCollection"/> Duration of the specified <see cref="ProcessNodeIdentity"/>.
        /// </summary>
        /// <param name="processId">The process id.</param>
        /// <param name="nodeId">The node id.</param>
        /// <returns>The <see cref="SimDynServStandardCollection"/> Duration of the specified process and node id else 0.</returns>
        public long GetDynServStandardDuration(string processId, short nodeId)
        {
            // The first match wins and the version is ignored. Zero is returned when nothing
            // matches, so a missing entry reads the same as a zero duration.
            foreach (var item in this)
            {
                if (item.Node.ProcessId == processId && item.Node.NodeId == nodeId)
                    return item.DurationInMins;
            }

            return 0;
        }  
      
        /// <summary>
        /// Find the SimDynServStandard specified by the fields in this class.
        /// </summary>
        /// <returns>The SimDynServStandard matching the specified conditions else null.</returns>
        public SimDynServStandard FindSimDynServStandard(string processId, double version, short nodeId)
        {
            // All three keys must match. The version is compared with exact double equality, so it
            // must be the same stored value. Returns the first match, or null.
            return Find(delegate(SimDynServStandard testSimDynServStandard)
            {
                return (testSimDynServStandard.Node.ProcessId == processId &&
                       testSimDynServStandard.Node.Version == version && testSimDynServStandard.Node.NodeId == nodeId);
            });
        }

        /// <summary>
        /// Find the SimDynServStandard specified by the fields in this class.
        /// </summary>
        /// <returns>The SimDynServStandard matching the specified conditions else null.</returns>
        public SimDynServStandard FindSimDynServStandard(string processId, double version)
        {
            // The node is ignored, so the first entry for this process and version is returned.
            return Find(delegate(SimDynServStandard testSimDynServStandard)
            {
                return (testSimDynServStandard.Node.ProcessId == processId &&
                       testSimDynServStandard.Node.Version == version);
            });
        }

        /// <summary>
        /// Find the SimDynServStandard specified node id.
        /// </summary>
        /// <returns>The SimDynServStandard matching the specified conditions else null.</returns>
        public SimDynServStandard FindSimDynServStandard(string processId, short nodeId)
        {
            // The version is ignored, so the first entry for this process and node is returned,
            // whichever version comes first in the list.
            return Find(delegate(SimDynServStandard testSimDynServStandard)
            {
                return (testSimDynServStandard.Node.ProcessId == processId &&                    
                        testSimDynServStandard.Node.NodeId == nodeId);
            });
        }
        
        /// <summary>
        /// Compare the process and the activity names of 2 objects for sorting ascending order.
        /// </summary>
        public bool SortDynServiceStandardsAscending(SimDynServStandard simDynServStandard1, SimDynServStandard simDynServStandard2)
        {            
            // True only when the first item sorts strictly before the second. Process names are
            // compared ordinally, ignoring case, and node names break ties. Equal names in both
            // give false.
            ArgumentValidator.ValidateForNotNull(@"simDynServStandard1", simDynServStandard1);
            ArgumentValidator.ValidateForNotNull(@"simDynServStandard2", simDynServStandard2);
            int flag = 0;
                                              
                string simDynServStandard1ProcName = simDynServStandard1.ProcessName;
                string simDynServStandard2ProcName = simDynServStandard2.ProcessName;

                flag = String.Compare(simDynServStandard1ProcName, simDynServStandard2ProcName, StringComparison.OrdinalIgnoreCase);

                if (flag < 0)
                    return true;
                if (flag == 0)
                {
                    string simDynServStandard1NodeName = simDynServStandard1.Node.NodeName;
                    string simDynServStandard2NodeName = simDynServStandard2.Node.NodeName;

                    flag = String.Compare(simDynServStandard1NodeName, simDynServStandard2NodeName, StringComparison.OrdinalIgnoreCase);

                    if (flag < 0)
                        return true;
                    
                    return false;
                }
                return false;
        }

        /// <summary>
        /// Sort a list of SimDynServStandard objects by ProcessName and Activity Name.
        /// </summary>
        /// <exception cref="T:System.InvalidOperationException">The comparer is null, and the default comparer cannot find implementation of the <see cref="T:System.IComparable`1"/> generic interface or the <see cref="T:System.IComparable"/> interface for type T.</exception>
        public void SortByProcessNameAndNodeName()
        {
            // Sorting goes through a separate collection because Assign clears this instance
            // before reading its source.
            SimDynServStandardCollection tmpSimDynServStandards = new SimDynServStandardCollection();

            tmpSimDynServStandards.AddRange(this);
            // Sort uses the element type's default comparison, not
            // SortDynServiceStandardsAscending.
            tmpSimDynServStandards.Sort();

            Clear();
            Assign(tmpSimDynServStandards);
        }        
    }
}
