using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Nodes;                  

namespace DalsaTix.Core.Model.Simulation
{	
    /// <summary>
    /// Represents a collection of <see cref="SimInitNodeWorkload"/>.
    /// </summary>	
    [CollectionDataContract]
    public class SimInitNodeWorkloadCollection : BaseCollection<SimInitNodeWorkload>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SimInitNodeWorkloadCollection"/> class.
        /// </summary>
        public SimInitNodeWorkloadCollection()
        {
        }        

        /// <summary>
        /// Initializes a new instance of the <see cref="SimInitNodeWorkloadCollection"/> class
        /// and adds the specified <see cref="SimInitNodeWorkloadCollection"/>.
        /// </summary>
        /// <param name="simInitNodeWorkloadCollection">The <see cref="SimInitNodeWorkloadCollection"/> collection to add.</param>
        public SimInitNodeWorkloadCollection(SimInitNodeWorkloadCollection simInitNodeWorkloadCollection)
        {
            // The new collection holds the same SimInitNodeWorkload instances as the source, so a
            // change to an item shows through both. Clear has nothing to remove on a new instance.
            ArgumentValidator.ValidateForNotNull(@"simInitNodeWorkloadCollection", simInitNodeWorkloadCollection);

            Clear();          
            foreach (SimInitNodeWorkload simInitNodeWorkload in simInitNodeWorkloadCollection)
            {
                Add(simInitNodeWorkload);
            }            
        }   


        /// <summary>
        /// Adds the specified <see cref="SimInitNodeWorkload"/> collection.
        /// </summary>
        /// <param name="simInitNodeWorkload">The <see cref="SimInitNodeWorkload"/> collection to add.</param>
        public void AddItem(SimInitNodeWorkload simInitNodeWorkload)
        {
            Add(simInitNodeWorkload);
        }

        /// <summary>
        /// Removes the specified <see cref="SimInitNodeWorkload"/> collection.
        /// </summary>
        /// <param name="simInitNodeWorkload">The <see cref="SimInitNodeWorkload"/> collection to remove.</param>
        /// <returns>True if found and removed, otherwise false.</returns>
        public bool RemoveItem(SimInitNodeWorkload simInitNodeWorkload)
        {
            // Removes only the first entry whose NodeId, NoPending and Historical all equal the
            // argument's.
            var flag = false;

            for (var idx = 0; idx < Count && !flag; idx++)
            {
                if (this[idx].Equal(simInitNodeWorkload))
                {
                    flag = true;
                    RemoveAt(idx);
                    break;
                }
            }

            return flag;
        }
                
        /// <summary>
        /// Finds the specified <see cref="SimInitNodeWorkload"/>.
        /// </summary>
        /// <param name="simInitNodeWorkload">The <see cref="SimInitNodeWorkload"/> collection to find.</param>
        /// <returns>The <see cref="SimInitNodeWorkload"/> collection that matches the specifed conditions, otherwise null.</returns>
        public SimInitNodeWorkload FindSimInitNodeWorkload(SimInitNodeWorkload simInitNodeWorkload)
        {
            return Find(
                delegate(SimInitNodeWorkload testSimInitNodeWorkload)
                {
                    // Matches on NodeId alone, unlike RemoveItem, so an entry with a different
                    // pending count or flag is still found. Returns the first match, or null.
                    return (testSimInitNodeWorkload.Node.NodeId == simInitNodeWorkload.Node.NodeId);
                });
        }               

        /// <summary>
        /// Assigns the specified <see cref="SimInitNodeWorkloadCollection"/> to this instance.
        /// </summary>
        /// <param name="simInitNodeWorkloadCollection">The <see cref="SimInitNodeWorkloadCollection"/> to assign.</param>
        /// <returns>This instance after assigning the specified <see cref="SimInitNodeWorkloadCollection"/>.</returns>
        public SimInitNodeWorkloadCollection Assign(SimInitNodeWorkloadCollection simInitNodeWorkloadCollection)
        {
            ArgumentValidator.ValidateForNotNull(@"simInitNodeWorkloadCollection", simInitNodeWorkloadCollection);

            // Replaces the contents with the source's own item instances. The items are shared,
            // not copied.
            Clear();
            foreach (SimInitNodeWorkload simInitNodeWorkload in simInitNodeWorkloadCollection)
            {
                Add(simInitNodeWorkload);
            }

            return this;
        }
    }
}
