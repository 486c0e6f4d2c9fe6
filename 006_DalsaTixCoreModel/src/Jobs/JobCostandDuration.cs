using System.Runtime.Serialization;
using DalsaTix.Core.Model.Targets;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// Class defining job cost and duration information
    /// </summary>
    [DataContract]
    public class JobCostAndDuration
    {
        /// <summary>
        /// Plain backing fields with no checks, so negative or inconsistent values pass through
        /// unchanged.
        /// </summary>
        private double cost;
        private int timeSpentInSeconds, workingTimeSpentInSeconds;
        private double spend;

        /// <summary>
        /// Cost of the job
        /// </summary>
        [DataMember]
        public double Cost
        {
            get { return cost; }
            set { cost = value; }
        }

        /// <summary>
        /// Time spent on Job in seconds
        /// </summary>
        [DataMember]
        public int TimeSpentInSeconds
        {
            get { return timeSpentInSeconds; }
            // Total seconds and working seconds are independent; nothing here keeps working time
            // at or below total time.
            set { timeSpentInSeconds = value; }
        }

        /// <summary>
        /// Time spent on proccessing job in seconds
        /// </summary>
        [DataMember]
        public int WorkingTimeSpentInSeconds
        {
            get { return workingTimeSpentInSeconds; }
            set { workingTimeSpentInSeconds = value; }
        }

        /// <summary>
        /// Spend of job
        /// </summary>
        [DataMember]
        public double Spend
        {
            // Spend is a separate field from Cost; neither is derived from the other.
            get { return spend; }
            set { spend = value; }
        }
    }
}
