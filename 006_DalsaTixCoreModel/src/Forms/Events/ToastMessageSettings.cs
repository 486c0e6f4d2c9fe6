namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Toast message dto. This class defines the properties of toast message.
    /// </summary>
    [DataContract]
    public class ToastMessageSettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToastMessageSettings"/> class.
        /// </summary>
        public ToastMessageSettings()
        {
            // The text starts null, the actions start as an empty collection and the button starts
            // hidden. These are plain constructor defaults and are not reapplied when an instance
            // is deserialized.
            Text = null;
            Actions = new FormActionSummaryCollection();
            ShowInToast = false;
        }

        /// <summary>
        /// Gets or sets Text for the toast button.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets action collection.
        /// </summary>
        [DataMember]
        public FormActionSummaryCollection Actions { get; set; }

        /// <summary>
        /// Gets or sets value to show hide the button in toast message.
        /// </summary>
        [DataMember]
        public bool ShowInToast { get; set; }
    }
}
