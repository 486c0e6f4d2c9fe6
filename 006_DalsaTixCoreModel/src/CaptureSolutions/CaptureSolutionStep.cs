namespace DalsaTix.Core.Model.CaptureSolutions
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using Processes;
    using Resources;

    /// <summary>
    /// This provides CaptureSolutionStep data contract.
    /// </summary>
    [XmlInclude(typeof(DocumentReviewStep))]
    [XmlInclude(typeof(ExtractionStep))]
    [XmlInclude(typeof(RescanStep))]
    [XmlInclude(typeof(VerificationStep))]
    [XmlInclude(typeof(MultiStepValidation))]
    [KnownType(typeof(DocumentReviewStep))]
    [KnownType(typeof(ExtractionStep))]
    [KnownType(typeof(RescanStep))]
    [KnownType(typeof(VerificationStep))]
    [KnownType(typeof(MultiStepValidation))]
    [DataContract]
    public class CaptureSolutionStep
    {
        /// <summary>
        /// Each subclass is listed in both XmlInclude and KnownType above. A new step type must be
        /// added to both lists, or either serializer rejects it when it is held in a property typed
        /// as this base class. This field backs both ExpectedDuration and ExpectedStepDuration.
        /// </summary>
        private TimeSpan expectedDuration;

        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureSolutionStep"/> class.
        /// </summary>
        public CaptureSolutionStep()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets Enabled.
        /// </summary>
        [DataMember]
        public bool Enabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets AssignedResources.
        /// </summary>
        [DataMember]
        public ResourceIdentityCollection AssignedResources
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ExpectedDuration.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public TimeSpan ExpectedDuration
        {
            get
            {
                return this.expectedDuration;
            }

            set
            {
                this.expectedDuration = value;
            }
        }

        /// <summary>
        /// XML-only ticks mirror of ExpectedDuration, as on CaptureSolution. It is not a
        /// DataMember, so data contract messages carry only ExpectedDuration. Example: 30 seconds
        /// is 300,000,000 ticks.
        /// </summary>
        [XmlElement("ExpectedStepDuration")]
        public long ExpectedStepDuration
        {
            get
            {
                return this.expectedDuration.Ticks;
            }

            set
            {
                this.expectedDuration = new TimeSpan(value);
            }
        }

        /// <summary>
        /// Gets or sets UserOperationWorkflow.
        /// </summary>
        [DataMember]
        public ProcessIdentity UserOperationWorkflow
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the class.
        /// </summary>
        private void Initialize()
        {
            // A step of any subclass starts disabled, with no assigned resources, zero duration
            // and a null workflow.
            this.Enabled = false;
            this.AssignedResources = new ResourceIdentityCollection();
            this.ExpectedDuration = TimeSpan.Zero;
            this.UserOperationWorkflow = null;
        }

        /// <summary>
        /// OnDeserializing method.
        /// </summary>
        /// <param name="context">StreamingContext context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer skips the constructor, so defaults are set here before the payload
            // fills in members.
            this.Initialize();
        }
    }
}
