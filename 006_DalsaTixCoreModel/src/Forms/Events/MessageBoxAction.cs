namespace DalsaTix.Core.Model.Forms.Events
{
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Controls;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class containing data for message box type actions.
    /// </summary>
    [DataContract]
    public class MessageBoxAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBoxAction"/> class.
        /// </summary>
        public MessageBoxAction()
            : base()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the title for message box.
        /// </summary>
        [DataMember]
        public MappedItem Title { get; set; }

        /// <summary>Gets or sets the message text.</summary>
        [DataMember]
        public MappedItem MessageText { get; set; }

        /// <summary>
        /// Gets or sets the message type. eg information, error etc.
        /// </summary>
        [DataMember]
        public MessageBoxType MessageType { get; set; }

        /// <summary>
        /// Gets or sets a collection of form actions for Ok button.
        /// </summary>
        [DataMember]
        public FormActionSummaryCollection OkButtonActions { get; set; }

        /// <summary>
        /// Gets or sets a collection of form action for Cancel button.
        /// </summary>
        [DataMember]
        public FormActionSummaryCollection CancelButtonActions { get; set; }

        /// <summary>
        /// Gets or sets a collection of form action for Yes button.
        /// </summary>
        [DataMember]
        public FormActionSummaryCollection YesButtonActions { get; set; }

        /// <summary>
        /// Gets or sets a collection of form action for No button.
        /// </summary>
        [DataMember]
        public FormActionSummaryCollection NoButtonActions { get; set; }

        /// <summary>
        /// Gets or sets a value whether to to multiline message or not.
        /// </summary>
        [DataMember]
        public bool IsMultilineMessage { get; set; }

        /// <summary>
        /// Gets or sets a value whether to to show or hide progress indicator.
        /// </summary>
        [DataMember]
        public bool ShowProgressIndicator { get; set; }

        /// <summary>
        /// Gets or sets a value for Toast Action Button1.
        /// </summary>
        [DataMember]
        public ToastMessageSettings ToastActionButton1 { get; set; }

        /// <summary>
        /// Gets or sets a value for Toast Action Button2.
        /// </summary>
        [DataMember]
        public ToastMessageSettings ToastActionButton2 { get; set; }

        /// <summary>
        /// Gets or sets Prompt Default Value.
        /// </summary>
        [DataMember]
        public MappedItem PromptDefaultValue { get; set; }

        /// <summary>
        /// Gets or sets Input text for Prompt Dialog.
        /// </summary>
        [DataMember]
        public MappedItem PromptInput { get; set; }

        /// <summary>
        /// Initialize the message box action dto. This function initializes the properties of message box action.
        /// </summary>
        private void Initialize()
        {
            // The title and message start as empty inline items. This means they are not null even
            // when the payload omits them, because this also runs before deserialization.
            this.Title = new MappedItem() { Name = string.Empty, Source = ParameterSource.Inline };
            this.MessageText = new MappedItem() { Name = string.Empty, Source = ParameterSource.Inline };
            // Both toast buttons get default settings: hidden, no text, and an empty action list.
            // The button action collections are not created here, so they stay null unless they
            // are set.
            this.ToastActionButton1 = new ToastMessageSettings();
            this.ToastActionButton2 = new ToastMessageSettings();
        }

        /// <summary>
        /// On Deserialization execute initializer.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read. Values present in the payload overwrite these
            // defaults, and values that are absent keep them.
            this.Initialize();
        }
    }
}
