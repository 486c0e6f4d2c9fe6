using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;

namespace DalsaTix.Core.Model.Simulation.Results
{
    [DataContract]
    public class SimulationActivityResult
    {
        // The identities are made here, as the SDK twin makes them: the simulation and its repository fill their members.
        public SimulationActivityResult()
        {
            this.Identity = new ProcessActivityIdentity();
        }

        [DataMember]
        public ProcessActivityIdentity Identity { get; set; }

        [DataMember]
        public int NumberOfTimesPerformed { get; set; }

        [DataMember]
        public int AverageLagTimeInMins { get; set; }

        [DataMember]
        public double AverageCost { get; set; }

        [DataMember]
        public int AverageDurationInMins { get; set; }
    }
}
