using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Represents a Checkbox control.
    /// </summary>
    [DataContract]
    [XmlInclude(typeof(MobileControls.TouchCheckBoxControl))]
    [KnownType(typeof(MobileControls.TouchCheckBoxControl))]
    public class CheckBoxControl : FormControl
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the CheckboxControl class.
        /// </summary>
        public CheckBoxControl()
            : base()
        {
            // Ensures Label and Font are non-null for a default-built control so callers can set
            // their members without null checks.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the CheckboxControl class with form identity.
        /// </summary>
        /// <param name="formIdentity"></param>
        public CheckBoxControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.CheckBox)
        {
            // Repeats Initialize by hand because this constructor does not call it; keep both in
            // step when adding defaults.
            this.Label = new LabelControl();
            this.Font = new FontInfo();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets Text Value.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets whether Checkbox is checked or not.
        /// </summary>
        [DataMember]
        public bool IsChecked { get; set; }

        /// <summary>
        /// Gets or sets Error Message to display.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets Text Alignment.
        /// </summary>
        [DataMember]
        public TextAlignment TextAlignment { get; set; }

        /// <summary>
        /// Gets or sets whether to make Checkbox as ReadOnly.
        /// </summary>
        [DataMember]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets Font Information.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets Lable Control.
        /// </summary>
        [DataMember]
        public LabelControl Label { get; set; }

        /// <summary>      
        /// Gets or sets whether to Show Label.
        /// </summary>
        [DataMember]
        public bool ShowLabel { get; set; }

        /// <summary>
        /// Gets or sets Label Position.
        /// </summary>
        [DataMember]
        public LabelPosition LabelPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating wheteher the control is valid or not.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsValid { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Appends a CheckChanged event with an empty action list after whatever events the base
        /// class creates.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();

            FormEvent formEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.CheckChanged
            };

            this.FormControlEvents.Add(formEvent);
        }

        /// <summary>
        /// Returns names in the form Name.Member, for example a control named Agree yields
        /// Agree.IsValid, Agree.ErrorMessage and Agree.Label. The order is fixed and a null Name
        /// still yields ".IsValid" and so on.
        /// </summary>
        public override StringCollection GetProperties()
        {
            StringCollection props = new StringCollection();
            string prop = string.Empty;

            prop = this.Name + ".IsValid";
            props.Add(prop);

            prop = this.Name + ".ErrorMessage";
            props.Add(prop);

            prop = this.Name + ".Label";
            props.Add(prop);

            return props;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Method to initialize the data.
        /// </summary>
        private void Initialize()
        {
            // Creates fresh objects each call, so values set before deserialization are replaced
            // by the serialized ones or left as new defaults.
            this.Label = new LabelControl();
            this.Font = new FontInfo();
        }

        /// <summary>
        /// Method to initialize during de-serialization.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read, so Label and Font stay non-null when the payload omits
            // them, but an explicit null in the payload still overwrites them.
            this.Initialize();
        }
        #endregion
    }
}
