namespace DalsaTix.Core.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Enumerations;

    /// <summary>
    /// Provides a Capture Scan Activity form object.
    /// </summary>
    [DataContract(Namespace = DataContractNamespace.CaptureModels.Value)]
    [KnownType(typeof(MFPScanTakeActivityForm))]
    [XmlInclude(typeof(MFPScanTakeActivityForm))]
    public class CaptureScanActivityForm : CaptureActivityForm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureScanActivityForm" /> class.
        /// </summary>
        public CaptureScanActivityForm()
            : base(FormType.CaptureScanActivityForm)
        {
            // Runs after the base chain has set the form type, so only ShouldTriggerOnLoad is
            // forced here.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureScanActivityForm" /> class.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        public CaptureScanActivityForm(FormType formType) : base(formType)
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
            // Uses OnScanActivityFormLoaded in place of the generic Loaded event. This matches
            // ShouldTriggerOnLoad being forced off.
            this.FormEvents = new Forms.Events.FormEventCollection()
            {
                new Forms.Events.FormEvent() { Actions = new Forms.Events.FormActionSummaryCollection(), EventType = FormEventType.OnScanActivityFormLoaded },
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
            // Restores the forced ShouldTriggerOnLoad value before members are read, because the
            // serializer skips constructors.
            this.Initialize();
        }
    }
}
