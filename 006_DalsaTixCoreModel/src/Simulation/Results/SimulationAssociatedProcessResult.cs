using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Simulation.Results
{
    [DataContract]
    public class SimulationAssociatedProcessResult
    {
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
