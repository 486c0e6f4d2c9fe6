using System.Runtime.Serialization;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Simulation.Results
{
    [DataContract]
    public class SimulationResourceActivityResult
    {
        // The identities are made here, as the SDK twin makes them: the simulation and its repository fill their members.
        public SimulationResourceActivityResult()
        {
            this.ResourceIdentity = new ResourceIdentity();
            this.ActivityIdentity = new ProcessActivityIdentity();
        }

        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        [DataMember]
        public string UserId { get; set; }

        [DataMember]
        public ProcessActivityIdentity ActivityIdentity { get; set; }

        [DataMember]
        public int NumberOfTimesPerformed { get; set; }
    }
}
