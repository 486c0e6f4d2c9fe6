/*
 * Data contract for one simulation: an id, a time and two flags; with no constructor, unset
 * members stay null, DateTime.MinValue and false.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Simulation
{
    [DataContract]
    public class SimulationData
    {
        [DataMember]
        public string SimulationId { get; set; }

        [DataMember]
        public DateTime SimulationTime { get; set; }

        [DataMember]
        public bool SimulationInitNodeWorkload { get; set; }

        [DataMember]
        public bool SimulationUseBusCal { get; set; }
    }
}
