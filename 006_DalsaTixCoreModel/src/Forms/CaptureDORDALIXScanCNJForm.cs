namespace DalsaTix.Core.Model.Forms
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    
    using DalsaTix.Core.Model.Capture;
    using Enumerations;
    
    /// <summary>
    /// Provides a Capture Scan CreateNewJob form object.
    /// </summary>
    [DataContract(Namespace = DataContractNamespace.CaptureModels.Value)]
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "Having upper case is more readable in this case.")]
    public class CaptureDORDALIXScanCNJForm : CaptureForm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureDORDALIXScanCNJForm"/> class.
        /// </summary>
        public CaptureDORDALIXScanCNJForm() : base(FormType.DORDALIXScanCreateNewJobForm)
        {
            // Runs after the base constructor has set the form type to DORDALIXScanCreateNewJobForm.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the identity of the document type information.
        /// </summary>
        /// <value>
        /// The document type identity information.
        /// </value>
        [DataMember]
        public DocumentTypeIdentity DocTypeIdentity { get; set; }

        /// <summary>
        /// Gets or sets the type of the folder.
        /// </summary>
        /// <value>
        /// The type of the folder.
        /// </value>
        [DataMember]
        public FolderTypeIdentity FolderTypeIdentity { get; set; }

        /// <summary>
        /// Gets or sets the classification group identity.
        /// </summary>
        /// <value>
        /// The classification group identity.
        /// </value>
        [DataMember]
        public ClassificationGroupIdentity ClassificationGroupIdentity { get; set; }

        /// <summary>
        /// Gets or sets the folder details.
        /// </summary>
        /// <value>
        /// The folder JSName.
        /// </value>
        [DataMember]
        public string FolderJSName { get; set; }

        /// <summary>
        /// Gets or sets the document details.
        /// </summary>
        /// <value>
        /// The document JSName.
        /// </value>
        [DataMember]
        public string DocumentJSName { get; set; }

        /// <summary>
        /// Gets or sets the deployed forms folder location .
        /// </summary>
        /// <value>
        /// The deployed forms location.
        /// </value>
        [DataMember]
        public string DeployedFormsLocation { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance supports offline.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance supports offline; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool SupportsOffline { get; set; }

        /// <summary>
        /// Gets or sets the image for this form.
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        [DataMember]
        public string Image { get; set; }

        /// <summary>
        /// Creates the events object.
        /// </summary>
        public override void CreateEvents()
        {
            // Replaces any inherited event set. This form exposes only Loaded, FormValidate and
            // ScanCreateNewJob, each with an empty action list.
            this.FormEvents = new Forms.Events.FormEventCollection()
            {
                //Loaded
                new Forms.Events.FormEvent() { Actions = new Forms.Events.FormActionSummaryCollection(), EventType = FormEventType.Loaded },
                //FormValidate
                new Forms.Events.FormEvent() { Actions = new Forms.Events.FormActionSummaryCollection(), EventType = FormEventType.FormValidate },
                //ScanCreateNewJob
                new Forms.Events.FormEvent() { Actions = new Forms.Events.FormActionSummaryCollection(), EventType = FormEventType.ScanCreateNewJob }
            };
        }
        
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Turns off the automatic load trigger for this form. Any value carried in the stream
            // is applied after this, because deserialization calls Initialize before reading
            // members.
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
            // Without this call, a deserialized instance would keep the default
            // ShouldTriggerOnLoad instead of false, because no constructor runs.
            this.Initialize();
        }
    }
}
