using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Represents a Button control.
    /// </summary>
    [DataContract]
    public class ButtonControl : FormControl
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ButtonControl class.
        /// </summary>
        public ButtonControl() : base()
        {
            // Only the parameterless path runs Initialize; the FormIdentity constructor below does
            // not, so any defaults added to Initialize apply to deserialized and default-built
            // buttons only.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the ButtonControl class with form identity.
        /// </summary>
        /// <param name="formIdentity"></param>
        public ButtonControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.Button)
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets Text Value.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets whether to validate the Form on Button Click event.
        /// </summary>
        [DataMember]
        public bool CausesValidation { get; set; }

        /// <summary>
        /// Gets or sets the message to display as confirmation on Button Click event.
        /// </summary>
        [DataMember]
        public ConfirmationDetails Confirmation { get; set; }

        /// <summary>
        /// Gets or sets whether to resize the Button based on the Text content.
        /// </summary>
        [DataMember]
        public bool ResizeToFit { get; set; }

        /// <summary>
        /// specifies whether the button is default button or not. when we set default button to true. then if you press 'ENTER' button the form will be submitted.
        /// </summary>
        [DataMember]
        public bool DefaultButton { get; set; }

        /// <summary>
        /// Serialized flag with no behaviour in this class; its meaning is decided by whatever
        /// reads the control.
        /// </summary>
        [DataMember]
        public bool DotNetButton { get; set; }

        /// <summary>
        /// Gets or sets Text Alignment.
        /// </summary>
        [DataMember]
        public TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// Gets or sets Font Information.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets ImagePath.
        /// </summary>        
        [DataMember]
        public string ImagePath { get; set; }

        /// <summary>
        /// Gets or sets whether to use ImagePath defined at Affinity.
        /// </summary>
        [DataMember]
        public bool LoadFromStore { get; set; }

        /// <summary>
        /// Gets or sets whether validation is showed in ValidationSummary .
        /// </summary>
        [DataMember]
        public bool ShowValidationSummary { get; set; }

        /// <summary>
        /// Gets or Sets a value indicating whether this Button represents the Primary Action for the Form.
        /// </summary>
        [DataMember]
        public bool IsPrimaryButton { get; set; }

        /// <summary>
        /// Gets or Sets a value indicating whether this Button is used to submit the Form.
        /// </summary>
        [DataMember]
        public bool IsSubmitButton { get; set; }

        /// <summary>
        /// Gets or Sets a value to bind the button as a FromButton/ToButton.
        /// </summary>
        [DataMember]
        public ButtonType ButtonType { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds one Clicked event with an empty action list after the base events, so a designer
        /// can attach actions to the click. Calling this twice adds a second Clicked event.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();

            FormEvent formEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.Clicked
            };

            this.FormControlEvents.Add(formEvent);
        }

        /// <summary>
        /// Adds the confirmation message as a session variable name only when the message is a data
        /// item reference; a static or null message adds nothing, and a null collection is ignored
        /// rather than thrown on.
        /// </summary>
        public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
            if (sessionVariables != null && Confirmation != null && Confirmation.DynamicMessageType == (short)DynamicMessageType.DataItem && Confirmation.Message != null)
            {
                sessionVariables.Add(Confirmation.Message);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Method to Initialize data.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Method to Initialize variables during de-serialization.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors, so this hook is the only place
            // defaults are set before members are read back.
            this.Initialize();
        }
        #endregion
    }
}
