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
    /// Per-resource totals for one run. Durations are whole minutes held in int, so the largest
    /// value is 2,147,483,647 minutes, a little over 4,085 years. Percentages are Int16, so they
    /// range from -32,768 to 32,767.
    /// </summary>
    [DataContract]
    public class SimulationResourceResult
    {
        #region Constructors

        /// <summary>
        /// Gets or sets the Resource Identity
        /// </summary>
        [DataMember]
        public ResourceIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the User Id
        /// </summary>
        [DataMember]
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the TotalNumberOfJobsCreated
        /// </summary>
        [DataMember]
        public int TotalNumberOfJobsCreated { get; set; }

        /// <summary>
        /// Gets or sets the TotalActivitiesPerformed
        /// </summary>
        [DataMember]
        public int TotalActivitiesPerformed { get; set; }

        /// <summary>
        /// Gets or sets the BusyStateDurationInMins
        /// </summary>
        [DataMember]
        public int BusyStateDurationInMins { get; set; }

        /// <summary>
        /// Gets or sets the InactiveStateDurationMins
        /// </summary>
        [DataMember]
        public int InactiveStateDurationMins { get; set; }

        /// <summary>
        /// Gets or sets the UnAvailStateDurationMins
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:CorrectTheCasing", Justification = "arrayelement is a proper name for us.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correctthespelling", Justification = "arrayelement is a proper name for us.")]
        [DataMember]
        public int UnAvailStateDurationMins { get; set; }

        /// <summary>
        /// Gets or sets the CreationStateDurationMins
        /// </summary>
        [DataMember]
        public int CreationStateDurationMins { get; set; }

        /// <summary>
        /// Gets or sets the PercentageUtilizationVSAvail
        /// </summary>
        [DataMember]
        public Int16 PercentageUtilizationVSAvail { get; set; }

        /// <summary>
        /// Gets or sets the PercentageUtilizationVSTime
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Definitiontag", Justification="TO DO")]
        public Int16 PercentageUtilizationVSTime { get; set; }

        /// <summary>
        /// Default Constructor
        /// Initializes a new instance of the <see cref="SimulationResourceResult"/> class.
        /// </summary>
        public SimulationResourceResult()
        {
            this.Initialize();
        }

        /// <summary>
        /// Identity must be non-null after construction or deserialization, so it is rebuilt on
        /// both paths with AutomaticallyPopulate off.
        /// </summary>
        private void Initialize()
        {
            this.Identity = new ResourceIdentity();
            this.Identity.AutomaticallyPopulate = false;
        }

        /// <summary>
        /// Runs before members are read, because the serializer skips the constructor. A payload
        /// without Identity still leaves a fresh instance.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
