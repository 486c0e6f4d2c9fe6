namespace DalsaTix.Core.Model.Simulation.Results
{
    #region Using Directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DataJson = System.Runtime.Serialization.Json.DataContractJsonSerializer;
    using Diagram = System.Drawing.Image;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// Has no constructor or deserialization hook, so the strings start null, StartTime and EndTime
    /// start at DateTime.MinValue, and numbers start at zero until they are set. Average durations
    /// are whole minutes, and the average percentages are Int16.
    /// </summary>
    [DataContract]
    public class SimulationResultSummary
    {
        #region Properties

        /// <summary>
        /// Gets or sets name of the Category in which the Simulation is kept.
        /// </summary>
        [DataMember]
        public string CategoryName { get; set; }

        /// <summary>
        /// Gets or sets name of the ProcessSimulation.
        /// </summary>
        [DataMember]
        public string SimulationName { get; set; }

        /// <summary>
        /// Gets or sets the SimulationStartTime
        /// </summary>
        [DataMember]
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the SimulationEndTime
        /// </summary>
        [DataMember]
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Gets or sets the NumberOfJobsCreated
        /// </summary>
        [DataMember]
        public int NumberOfJobsCreated { get; set; }

        /// <summary>
        /// Gets or sets the NumberOfJobsCompleted
        /// </summary>
        [DataMember]
        public int NumberOfJobsCompleted { get; set; }

        /// <summary>
        /// Gets or sets the NumberOfExceptions
        /// </summary>
        [DataMember]
        public int NumberOfExceptions { get; set; }

        /// <summary>
        /// Gets or sets the OverallExpectedCost
        /// </summary>
        [DataMember]
        public Double OverallExpectedCost { get; set; }

        /// <summary>
        /// Gets or sets the OverallCost
        /// </summary>
        [DataMember]
        public Double OverallCost { get; set; }

        /// <summary>
        /// Gets or sets the AverageExpectedCostPerProcess
        /// </summary>
        [DataMember]
        public Double AverageExpectedCostPerProcess { get; set; }

        /// <summary>
        /// Gets or sets the AverageCostPerProcess
        /// </summary>
        [DataMember]
        public Double AverageCostPerProcess { get; set; }

        /// <summary>
        /// Gets or sets the AverageExpectedProcessDuration
        /// </summary>
        [DataMember]
        public int AverageExpProcessDurationMins { get; set; }

        /// <summary>
        /// Gets or sets the AverageProcessDurationMins
        /// </summary>
        [DataMember]
        public int AverageProcessDurationMins { get; set; }

        /// <summary>
        /// Gets or sets the AveragePercentageResourceUtilizationVSAvail
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Definitiontag", Justification="TO DO")]
        public Int16 AveragePercentageResourceUtilizationVSAvail { get; set; }

        /// <summary>
        /// Gets or sets the AveragePercentageResourceUtilizationVSTime
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Definitiontag", Justification="TO DO")]
        public Int16 AveragePercentageResourceUtilizationVSTime { get; set; }

        #endregion
    }
}
