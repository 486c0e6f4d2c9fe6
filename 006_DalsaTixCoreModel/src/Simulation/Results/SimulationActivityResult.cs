using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;

namespace DalsaTix.Core.Model.Simulation.Results
{
    [DataContract]
    public class SimulationActivityResult
    {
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
