namespace DalsaTix.Core.Model.Forms.Events
{
    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class for containing data for web capture actions.
    /// </summary>
    [DataContract]
    public class WebCaptureAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WebCaptureAction"/> class.
        /// </summary>
        public WebCaptureAction()
            : base()
        {
            // The mode defaults to Save. WebCaptureControl stays null unless it is set.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the control identity to save.
        /// </summary>
        /// <value>
        /// The control identity to save.
        /// </value>
        [DataMember]
        public ControlIdentity WebCaptureControl { get; set; }

        /// <summary>
        /// Gets or sets WebCaptureActionMode. for save or close.
        /// </summary>
        /// <value>
        /// WebCaptureActionMode. for save or close.
        /// </value>
        [DataMember]
        public WebCaptureActionMode ActionMode { get; set; }

        /// <summary>
        /// Initialize the class.
        /// </summary>
        private void Initialize()
        {
            // This also runs before deserialization, so a payload without ActionMode gets Save
            // rather than the enum's zero value.
            this.ActionMode = WebCaptureActionMode.Save;
        }

        /// <summary>
        /// On deseralization execute custom initializer.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors. Without this hook an omitted ActionMode
            // would fall back to default(WebCaptureActionMode).
            this.Initialize();
        }
    }
}
