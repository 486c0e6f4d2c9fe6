using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// The ProcessTemplate class.
    /// </summary>
    [DataContract]
    public class ProcessTemplate
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessTemplate"/> class.
        /// </summary>
        public ProcessTemplate()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the process id.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the process name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the expected cost.
        /// </summary>
        [DataMember]
        public double? ExpectedCost { get; set; }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        [DataMember]
        public Duration Duration { get; set; }

        /// <summary>
        /// Gets or sets the triggers.
        /// </summary>
        [DataMember]
        public TriggerCollection Triggers { get; set; }

        /// <summary>
        /// Gets or sets the RagStatus.
        /// </summary>
        [DataMember]
        public RagStatus Rag { get; set; }

        /// <summary>
        /// Gets or sets the budget.
        /// </summary>
        [DataMember]
        public Budget Budget { get; set; }

        /// <summary>
        /// Gets or sets the Responsible.
        /// </summary>
        [DataMember]
        public ResourceIdentity ProcessOwner { get; set; }

        /// <summary>
        /// Gets or sets the ProcessSummary.
        /// </summary>
        [DataMember]
        public ProcessSummary ProcessSummary { get; set; }

        /// <summary>
        /// The Initialize.
        /// </summary>
        private void Initialize()
        {
            // Id and Name start as empty strings rather than null. Every other member starts null,
            // including ExpectedCost, where null differs from a cost of 0. ProcessSummary is not
            // reset here and keeps its default of null.
            this.Id = string.Empty;
            this.Name = string.Empty;
            this.ExpectedCost = null;
            this.Duration = null;
            this.Triggers = null;
            this.Rag = null;
            this.Budget = null;
            this.ProcessOwner = null;
        }

        /// <summary>
        /// The OnDeserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read because the serializer bypasses constructors, so an
            // omitted Id or Name arrives as an empty string.
            this.Initialize();
        }
    }
}
