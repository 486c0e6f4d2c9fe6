using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Simulation.Results
{
    [DataContract]
    public class SimulationAssociatedProcessResult
    {
        // The identities are made here, as the SDK twin makes them: the simulation and its repository fill their members.
        public SimulationAssociatedProcessResult()
        {
            this.ParentProcess = new ProcessIdentity();
            this.AssociatedProcess = new ProcessIdentity();
        }

        [DataMember]
        public ProcessIdentity ParentProcess { get; set; }

        [DataMember]
        public ProcessIdentity AssociatedProcess { get; set; }

        [DataMember]
        public short AssociatedProcessType { get; set; }

        [DataMember]
        public int NumberOfJobs { get; set; }
    }
}
