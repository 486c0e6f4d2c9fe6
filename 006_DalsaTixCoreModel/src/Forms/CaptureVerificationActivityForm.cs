namespace DalsaTix.Core.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Enumerations;

    /// <summary>
    /// Provides a Capture verification activity form object.
    /// </summary>
    [DataContract(Namespace = DataContractNamespace.CaptureModels.Value)]
    public class CaptureVerificationActivityForm : CaptureActivityForm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureVerificationActivityForm" /> class.
        /// </summary>
        public CaptureVerificationActivityForm()
            : base(FormType.CaptureVerificationActivityForm)
        {
            // Runs after the base chain has set the form type, so only ShouldTriggerOnLoad is
            // forced here.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureVerificationActivityForm" /> class.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        public CaptureVerificationActivityForm(FormType formType) : base(formType)
        {
            // Both constructors call Initialize, so ShouldTriggerOnLoad is false whichever form
            // type is passed in.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets a value indicating whether indicates the setting whether override table rows autoheight is set
        /// </summary>
        /// <value>
        /// <c>true</c> if should override table rows autoheight setting for table, else <c>false</c>.
        /// </value>
        [DataMember]
        public TableRowAutoHeightType OverrideTableRowsAutoHeight { get; set; }

        /// <summary>
        /// Creates the events object.
        /// </summary>
        public override void CreateEvents()
        {
            // Uses OnVerificationFormLoaded in place of the generic Loaded event, alongside the
            // two render events.
            this.FormEvents = new Forms.Events.FormEventCollection()
            {
                new Forms.Events.FormEvent() { Actions = new Forms.Events.FormActionSummaryCollection(), EventType = FormEventType.OnVerificationFormLoaded },
                new Forms.Events.FormEvent() { Actions = new Forms.Events.FormActionSummaryCollection(), EventType = FormEventType.BeforeRender },
                new Forms.Events.FormEvent() { Actions = new Forms.Events.FormActionSummaryCollection(), EventType = FormEventType.AfterRender }
            };
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // No matter what is set in the original scan form
            // First set ShouldTriggerOnLoad to false:
            // + we will not trigger form load anymore for scan screens to avoid conflicts!
            this.ShouldTriggerOnLoad = false;
        }

        /// <summary>
        /// The on deserializing method.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Restores the forced ShouldTriggerOnLoad value on deserialization, where no
            // constructor runs.
            this.Initialize();
        }
    }
}
