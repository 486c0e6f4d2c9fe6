using DalsaTix.Core.Model.Processes;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Simulation
{
    /// <summary>
    /// Defines the work load for a simulation
    /// </summary>
    [DataContract]
    public class SimProcessMapWorkProfile
    {
        #region Public Methods

        /// <summary>
        /// Default constructor
        /// </summary>
        public SimProcessMapWorkProfile()
        {
            // Both collections start empty rather than null. Deserialization does not run this
            // constructor, so afterwards they are non-null only if the stream carries them.
            this.SimProcessMapWorkloadCollection = new SimProcessMapWorkloadCollection();
            this.SimInitNodeWorkloadCollection = new SimInitNodeWorkloadCollection();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the Sim Process Map Workload Collection
        /// </summary>
        [DataMember]
        public SimProcessMapWorkloadCollection SimProcessMapWorkloadCollection { get; set; }

        /// <summary>
        /// Gets or sets the Sim Init Node Workload Collection
        /// </summary>
        [DataMember]
        public SimInitNodeWorkloadCollection SimInitNodeWorkloadCollection { get; set; }
        #endregion

    }
}
