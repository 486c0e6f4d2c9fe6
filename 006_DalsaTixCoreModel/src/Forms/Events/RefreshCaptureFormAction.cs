namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Refresh Capture Form Action.
    /// </summary>
    [DataContract]
    public class RefreshCaptureFormAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RefreshCaptureFormAction"/> class.
        /// </summary>
        public RefreshCaptureFormAction()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets flag indicating whether to perform complete reset of all batch structures.
        /// </summary>
        [DataMember]
        public bool FullBatchReset { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to treat refreshed fields as complete.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool TreatAllRefreshedFieldsAsComplete { get; set; } = false;

        /// <summary>
        /// Gets or sets a value indicating whether to disable complete activity prompt screen.
        /// </summary>
        /// <value>
        /// <c>true</c> to disable; <c>false</c> to enable.
        /// </value>
        [DataMember(IsRequired = false)]
        public bool DisableCompleteActivityPrompt { get; set; } = false;
    }
}
