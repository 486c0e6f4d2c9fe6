using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Represents a Textbox control.
    /// </summary>
    [DataContract]
    [XmlInclude(typeof(MobileControls.TouchTextBoxControl))]
    [KnownType(typeof(MobileControls.TouchTextBoxControl))]
    public class TextBoxControl : FormControl
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the TextBoxControl class.
        /// </summary>
        public TextBoxControl()
            : base()
        {
            // Guarantees Format, Font and Label exist for a default-built text box.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the TextBoxControl class with form identity.
        /// </summary>
        /// <param name="formIdentity"></param>
        public TextBoxControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.TextBox)
        {
            // Duplicates Initialize because this constructor does not call it; keep the two lists
            // of defaults in step.
            this.Format = new RegularExpression();
            this.Font = new FontInfo();
            this.Label = new LabelControl();
        }
        #endregion

        #region Public Properties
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
        /// Gets or sets Text Value.
        /// </summary>
        [DataMember]
        public string Text { get; set; }
        /// <summary>
        /// Gets or sets Field Type.
        /// </summary>
        [DataMember]
        public FieldTypesTextBox FieldType { get; set; }
        /// <summary>
        /// Gets or sets MaxLength.
        /// </summary>
        [DataMember]
        public int MaxLength { get; set; }
        /// <summary>  
        /// Gets or sets MinLength.
        /// </summary>
        [DataMember]
        public int MinLength { get; set; }
        /// <summary>
        /// Gets or sets Format.
        /// </summary>
        [DataMember]
        public RegularExpression Format { get; set; }
        /// <summary>  
        /// Gets or sets Mask.
        /// </summary>
        [DataMember]
        public string Mask { get; set; }
        /// <summary>
        /// Gets or sets currency code.
        /// </summary>
        [DataMember]
        public string CurrencyCode { get; set; }
        /// <summary> 
        /// Gets or sets Error Message.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Gets or sets whether Multiline.
        /// </summary>
        [DataMember]
        public bool Multiline { get; set; }
        /// <summary>
        /// Gets or sets Font Information.
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }
        /// <summary>
        /// Gets or sets Text Alignment.
        /// </summary>
        [DataMember]
        public TextAlignment TextAlignment { get; set; }
        /// <summary>
        /// Gets or sets MinValue.
        /// </summary>
        [DataMember]
        public string MinValue { get; set; }
        /// <summary>
        /// Gets or sets MaxValue.
        /// </summary>
        [DataMember]
        public string MaxValue { get; set; }
        /// <summary>
        /// Gets or sets HintText.
        /// </summary>
        [DataMember]
        public string HintText { get; set; }
        /// <summary>
        /// Gets or sets whether to allow decimals.
        /// </summary>
        [DataMember]
        public bool AllowDecimals { get; set; }
        /// <summary>
        /// Gets or sets DecimalPrecision.
        /// </summary>
        [DataMember]
        public int DecimalPrecision { get; set; }
        /// <summary>
        /// Gets or sets whether the control is readonly.
        /// </summary>
        [DataMember]
        public bool ReadOnly { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the textbox is valid.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsValid { get; set; }
        /// <summary>
        /// Gets or sets DisplayTimeField.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool DisplayTimeField { get; set; }

        /// <summary>
        /// For Numeric, Decimal and Currency fields an empty stored value reads back as "0" and is
        /// written back, so a later FieldType change keeps "0". A null value is returned as null,
        /// not "0".
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1820:TestForEmptyStringsUsingStringLength", Justification = "This is agreed with Arch team")]
        [DataMember]
        public string ValueWhenEmpty
        {
            get
            {
                if (this.FieldType == FieldTypesTextBox.Numeric || this.FieldType == FieldTypesTextBox.Decimal || this.FieldType == FieldTypesTextBox.Currency)
                {
                    // Compares with string.Empty on purpose, so null is not treated as empty.
                    if (this.valueWhenEmpty == string.Empty)
                    {
                        // The getter mutates state; the first read fixes the value, and
                        // serialization calls this getter too.
                        this.valueWhenEmpty = "0";
                    }
                }

                return this.valueWhenEmpty;
            }

            set
            {
                this.valueWhenEmpty = value;
            }
        }
        #endregion

        #region Private Variables

        /// <summary>
        /// Backing field for ValueWhenEmpty; the getter can rewrite it.
        /// </summary>
        private string valueWhenEmpty;

        #endregion

        #region Public Methods
        /// <summary>
        /// Appends a TextChanged event with an empty action list after the base events.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();

            FormEvent formEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = FormEventType.TextChanged
            };

            this.FormControlEvents.Add(formEvent);
        }

        /// <summary>
        /// For a control named Email this gives Email.IsValid, Email.ErrorMessage and Email.Label,
        /// in that order.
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
        /// Method to Initialize data.
        /// </summary>
        private void Initialize()
        {
            // Each call replaces these three with new objects; deserialized values are applied
            // after this runs.
            this.Format = new RegularExpression();
            this.Font = new FontInfo();
            this.Label = new LabelControl();
        }

        /// <summary>
        /// Method to Initialize variables during de-serialization.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Keeps Format, Font and Label non-null when the payload omits them, since
            // constructors are not run.
            this.Initialize();
        }
        #endregion
    }
}
