namespace DalsaTix.Core.Model.Simulation.Results
{
    #region Using Directives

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
    /// Aggregate of everything one run produced. Every member is non-null after construction or
    /// deserialization unless the payload carries a null, so an empty collection means no rows, not
    /// missing data.
    /// </summary>
    [DataContract]
    public class SimulationResults
    {
        #region Constructors

        /// <summary>
        /// Gets or sets the result summary.
        /// </summary>
        [DataMember]
        public SimulationResultSummary Summary { get; set; }

        /// <summary>
        /// Gets or sets the result of specific processes in the run.
        /// </summary>
        [DataMember]
        public SimulationProcessResultCollection ProcessResults { get; set; }

        /// <summary>
        /// Gets or sets the result of the associated processes in the run.
        /// </summary>
        [DataMember]
        public SimulationAssociatedProcessResultCollection AssociatedProcessResults { get; set; }

        /// <summary>
        /// Gets or sets the result of activities in the run.
        /// </summary>
        [DataMember]
        public SimulationActivityResultCollection ActivityResults { get; set; }

        /// <summary>
        /// Gets or sets the result per resource in the run.
        /// </summary>
        [DataMember]
        public SimulationResourceResultCollection ResourceResults { get; set; }

        /// <summary>
        /// Gets or sets the resource performance per activity in the run.
        /// </summary>
        [DataMember]
        public SimulationResourceActivityResultCollection ResourceActivityResults { get; set; }

        /// <summary>
        /// Gets or sets the jobs created per resource in the run.
        /// </summary>
        [DataMember]
        public SimulationResourceJobResultCollection ResourceJobResults { get; set; }

        /// <summary>
        /// Default Constructor
        /// Initializes a new instance of the <see cref="SimulationResults"/> class.
        /// </summary>
        public SimulationResults()
        {
            this.Initialize();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Initialize
        /// </summary>
        private void Initialize()
        {
            // Each collection starts empty, never null.
            this.Summary = new SimulationResultSummary();
            this.ProcessResults = new SimulationProcessResultCollection();
            this.AssociatedProcessResults = new SimulationAssociatedProcessResultCollection();
            this.ActivityResults = new SimulationActivityResultCollection();
            this.ResourceResults = new SimulationResourceResultCollection();
            this.ResourceActivityResults = new SimulationResourceActivityResultCollection();
            this.ResourceJobResults = new SimulationResourceJobResultCollection();
        }

        /// <summary>
        /// The serializer bypasses the constructor. Calling Initialize here gives members absent
        /// from the payload the same empty defaults as a new object.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
