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
    /// Pairs a resource and a process with the number of jobs created. Both identities are non-null
    /// after construction or deserialization unless the payload itself carries a null.
    /// </summary>
    [DataContract]
    public class SimulationResourceJobResult
    {
        #region Constructors

        /// <summary>
        /// Gets or sets the Resource Identity
        /// </summary>
        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the User Id
        /// </summary>
        [DataMember]
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the ProcessIdentity
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Gets or sets the NumberOfJobsCreated
        /// </summary>
        [DataMember]
        public int NumberOfJobsCreated { get; set; }

        /// <summary>
        /// Default Constructor
        /// Initializes a new instance of the <see cref="SimulationResourceJobResult"/> class.
        /// </summary>
        public SimulationResourceJobResult()
        {
            this.Initialize();
        }        

        /// <summary>
        /// Shared by the constructor and OnDeserializing so that both paths start from the same
        /// defaults.
        /// </summary>
        private void Initialize()
        {
            this.ResourceIdentity = new ResourceIdentity();
            this.ProcessIdentity = new ProcessIdentity();

            // Both identities start with AutomaticallyPopulate turned off. Any identity present in
            // the payload replaces these instances afterwards.
            this.ResourceIdentity.AutomaticallyPopulate = false;
            this.ProcessIdentity.AutomaticallyPopulate = false;
        }

        /// <summary>
        /// The data contract serializer does not run constructors, so defaults for an incoming
        /// object are set only here. Members in the payload overwrite them, and a missing identity
        /// stays a fresh instance instead of null.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #endregion
    }
}
