/*
 * Results of a simulation run for one process, each paired with its expected figure. Jobs expected
 * to be created and completed stand beside the totals reached. Expected cost and duration stand
 * beside averages over completed jobs, and a count of exceptions is kept. SimulationIdentity ties
 * the result to its run.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Simulation.Results
{
    [DataContract]
    public class SimulationProcessResult
    {
        // The identities are made here, as the SDK twin makes them: the simulation and its repository fill their members.
        public SimulationProcessResult()
        {
            // DataContractSerializer skips this constructor, so a deserialized result has
            // identities only if the data carries them.
            this.Identity = new ProcessIdentity();
            this.SimulationIdentity = new SimulationIdentity();
        }

        [DataMember]
        public ProcessIdentity Identity { get; set; }

        [DataMember]
        public int JobsExpectedToCreate { get; set; }

        [DataMember]
        public int TotalJobsCreated { get; set; }

        [DataMember]
        public int JobsExpectedToComplete { get; set; }

        [DataMember]
        public int TotalJobsCompleted { get; set; }

        [DataMember]
        public double JobExpectedCost { get; set; }

        /// <summary>
        /// Averaged over completed jobs only, to set against JobExpectedCost.
        /// </summary>
        [DataMember]
        public double AverageCostOfCompletedJobs { get; set; }

        [DataMember]
        public int JobExpectedDurationInMins { get; set; }

        [DataMember]
        public int AverageJobDurationInMins { get; set; }

        [DataMember]
        public int TotalExceptionsCreated { get; set; }

        [DataMember]
        public SimulationIdentity SimulationIdentity { get; set; }
    }
}
