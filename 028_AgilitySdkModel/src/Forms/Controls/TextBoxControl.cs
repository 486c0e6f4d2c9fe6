/*
 * Models a form text box on the SDK side as a serializable data contract that raises
 * property-change notifications. It holds the value, input rules such as field type, length,
 * range, decimal and mask settings, a regular-expression format, a font and an attached label.
 * ConvertToCoreModel builds a matching core text box, and its overload fills a core object the
 * caller supplies; both copy the same fields and convert the format, font and label through their
 * own conversions. ConvertFromCoreModel reads a core text box back and updates the format, font
 * and label in place. CreateEvents adds a Validate event, and MapProperties carries shared
 * settings over from a control being replaced.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Forms.Controls.MobileControls;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using CoreModel = DalsaTix.Core.Model;
using CoreModelEnum = DalsaTix.Core.Model.Enumerations;
using SDKModelObj = Agility.Sdk.Model;

namespace Agility.Sdk.Model.Forms.Controls
{
    /// <summary>
    /// A Text Box control for any form.
    /// </summary>
    [DataContract(Name = "TextBoxControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [KnownType(typeof(TouchTextBoxControl))]
    [XmlInclude(typeof(TouchTextBoxControl))]
    public class TextBoxControl : FormControl, IExtensibleDataObject, INotifyPropertyChanged, Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModel.Forms.Controls.FormControl>
    {
        #region Private Fields

        /// <summary>
        /// The attached label is a control in its own right and is converted separately from the
        /// text box's base properties.
        /// </summary>
        private LabelControl label;
        /// <summary>
        /// Labels are hidden until ShowLabel is set; the explicit false equals the field's default.
        /// </summary>
        private bool showLabel = false;
        private short labelPosition;
        private string text;
        private short fieldType;
        private int maxLength;
        /// <summary>
        /// Kept non-null by the Format setter, which ignores null, because both conversions call
        /// into it directly.
        /// </summary>
        private SDKModelObj.Server.RegularExpression format;
        private string mask;
        private string currencyCode;
        private string errorMessage;
        private bool multiLine;
        private bool allowDecimals;
        private int decimalPrecision;
        private FontInfo font;
        private short textAlignment;
        /// <summary>
        /// Minimum, maximum and empty-value settings are held as strings and passed to the core
        /// model unparsed.
        /// </summary>
        private string minValue;
        private string maxValue;
        private string valueWhenEmpty;

        private string hintText;
        private bool readOnly;
        private bool isValid;

        #endregion

        #region Constructor

        /// <summary>
        /// initializes a new instance of the <see cref="TextBoxControl"/> class.
        /// </summary>
        public TextBoxControl()
        {
            // Format, Font and Label are created up front so the conversions can call into them;
            // this path uses the label's parameterless constructor.
            Format = new SDKModelObj.Server.RegularExpression();
            Font = new FontInfo();
            Label = new LabelControl();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxControl"/> class with the form identity.
        /// </summary>
        public TextBoxControl(FormIdentity formIdentity)
            : base(formIdentity, 0)
        {
            // With a form identity, the label is built with the same identity as the text box.
            Format = new SDKModelObj.Server.RegularExpression();
            Font = new FontInfo();
            Label = new LabelControl(formIdentity);
        }

        #endregion //Constructors

        #region Public Properties

        /// <summary>
        /// Label Info.
        /// </summary>
        [DataMember(Name = "Label", Order = 1, IsRequired = false)]        
        public LabelControl Label
        {
            get
            {
                return label;
            }
            set
            {
                // Accepts null and notifies on every assignment; both conversions call into Label,
                // so it must be non-null by then.
                label = value;
                this.OnPropertyChanged("Label");
            }
        }

        /// <summary>
        /// ShowLabel Property
        /// To show or hide a label associated with the text box
        /// </summary>
        [DataMember(Name = "ShowLabel", Order = 1, IsRequired = false)]
        public bool ShowLabel
        {
            get
            {
                return showLabel;
            }
            set
            {
                // Notifies even when the value is unchanged, unlike most setters in this class.
                showLabel = value;
                this.OnPropertyChanged("ShowLabel");
            }
        }

        /// <summary>
        /// Value in Textbox
        /// </summary>
        [DataMember(Name = "Text", Order = 1, IsRequired = false)]
        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                // Strings are compared by value, so assigning an equal string raises nothing.
                if (text != value)
                {
                    text = value;
                    this.OnPropertyChanged("Text");
                }
            }
        }

        /// <summary>
        /// Label Position
        /// </summary>
        [DataMember(Name = "LabelPosition", Order = 1, IsRequired = false)]
        public short LabelPosition
        {
            get
            {
                return labelPosition;
            }
            set
            {
                if (labelPosition != value)
                {
                    labelPosition = value;
                    this.OnPropertyChanged("LabelPosition");
                }
            }
        }

        /// <summary>
        /// Field Type
        /// </summary>
        [DataMember(Name = "FieldType", Order = 1, IsRequired = false)]
        public short FieldType
        {
            get
            {
                return fieldType;
            }
            set
            {
                // FieldType is a raw short; ConvertToCoreModel casts it to the core text-box
                // field-type enum without a range check.
                if (fieldType != value)
                {
                    fieldType = value;
                    this.OnPropertyChanged("FieldType");
                }
            }
        }

        /// <summary>
        /// Max Length
        /// </summary>
        [DataMember(Name = "MaxLength", Order = 1, IsRequired = false)]
        public int MaxLength
        {
            get
            {
                return maxLength;
            }
            set
            {
                // Any int is accepted, zero and negative included; no range is enforced in this
                // model.
                if (maxLength != value)
                {
                    maxLength = value;
                    this.OnPropertyChanged("MaxLength");
                }
            }
        }

        /// <summary>
        /// DecimalPrecision Value
        /// </summary>
        [DataMember(Name = "DecimalPrecision", Order = 1, IsRequired = false)]
        public int DecimalPrecision
        {
            get
            {
                return decimalPrecision;
            }
            set
            {
                // DecimalPrecision and AllowDecimals are set independently; neither setter checks
                // the other.
                if (decimalPrecision != value)
                {
                    decimalPrecision = value;
                    this.OnPropertyChanged("DecimalPrecision");
                }
            }
        }

        /// <summary>
        /// Regular Expression Format.
        /// </summary>
        [DataMember(Name = "Format", Order = 1, IsRequired = false)]
        public SDKModelObj.Server.RegularExpression Format
        {
            get
            {
                return format;
            }
            set
            {
                // A null assignment is ignored, so Format keeps its previous object and no
                // notification is raised.
                if (value != null)
                {
                    format = value;
                    this.OnPropertyChanged("Format");
                }
            }
        }

        /// <summary>
        /// Value of Mask Property
        /// </summary>
        [DataMember(Name = "Mask", Order = 1, IsRequired = false)]
        public string Mask
        {
            get
            {
                return mask;
            }
            set
            {
                if (mask != value)
                {
                    mask = value;
                    this.OnPropertyChanged("Mask");
                }
            }
        }

        /// <summary>
        /// Currency Code Value
        /// </summary>
        [DataMember(Name = "CurrencyCode", Order = 1, IsRequired = false)]
        public string CurrencyCode
        {
            get
            {
                return currencyCode;
            }
            set
            {
                if (currencyCode != value)
                {
                    currencyCode = value;
                    this.OnPropertyChanged("CurrencyCode");
                }
            }
        }

        /// <summary>
        /// Message with Error text
        /// </summary>
        [DataMember(Name = "ErrorMessage", Order = 1, IsRequired = false)]
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    this.OnPropertyChanged("ErrorMessage");
                }
            }
        }

        /// <summary>
        /// Multiline Text Box
        /// </summary>
        [DataMember(Name = "Multiline", Order = 1, IsRequired = false)]
        public bool Multiline
        {
            get
            {
                return multiLine;
            }
            set
            {
                if (multiLine != value)
                {
                    multiLine = value;
                    this.OnPropertyChanged("Multiline");
                }
            }
        }

        /// <summary>
        /// Allow Decimals
        /// </summary>
        [DataMember(Name = "AllowDecimals", Order = 1, IsRequired = false)]
        public bool AllowDecimals
        {
            get
            {
                return allowDecimals;
            }
            set
            {
                if (allowDecimals != value)
                {
                    allowDecimals = value;
                    this.OnPropertyChanged("AllowDecimals");
                }
            }
        }

        /// <summary>
        /// Font
        /// </summary>
        [DataMember(Name = "Font", Order = 1, IsRequired = false)]
        public FontInfo Font
        {
            get
            {
                return font;
            }
            set
            {
                // Reference comparison; edits inside the current FontInfo, such as those made by
                // ConvertFromCoreModel, raise no Font notification.
                if (!ReferenceEquals(font, value))
                {
                    font = value;
                    OnPropertyChanged("Font");
                }
            }
        }

        /// <summary>
        /// Text Alignment
        /// </summary>
        [DataMember(Name = "TextAlignment", Order = 1, IsRequired = false)]
        public short TextAlignment
        {
            get
            {
                return textAlignment;
            }
            set
            {
                if (textAlignment != value)
                {
                    textAlignment = value;
                    this.OnPropertyChanged("TextAlignment");
                }
            }
        }

        /// <summary>
        /// Min Value
        /// </summary>
        [DataMember(Name = "MinValue", Order = 1, IsRequired = false)]
        public string MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                // Compared as strings, so "1" and "1.0" count as different values and both
                // assignments notify.
                if (minValue != value)
                {
                    minValue = value;
                    this.OnPropertyChanged("MinValue");
                }
            }
        }

        /// <summary>
        /// Max Value
        /// </summary>
        [DataMember(Name = "MaxValue", Order = 1, IsRequired = false)]
        public string MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                if (maxValue != value)
                {
                    maxValue = value;
                    this.OnPropertyChanged("MaxValue");
                }
            }
        }

        /// <summary>
        /// Value When Empty
        /// </summary>
        [DataMember(Name = "ValueWhenEmpty", Order = 1, IsRequired = false)]
        public string ValueWhenEmpty
        {
            get
            {
                return valueWhenEmpty;
            }
            set
            {
                if (valueWhenEmpty != value)
                {
                    valueWhenEmpty = value;
                    this.OnPropertyChanged("ValueWhenEmpty");
                }
            }
        }

        /// <summary>
        /// Hint Text
        /// </summary>
        [DataMember(Name = "HintText", Order = 1, IsRequired = false)]
        public string HintText
        {
            get
            {
                return hintText;
            }
            set
            {
                if (hintText != value)
                {
                    hintText = value;
                    this.OnPropertyChanged("HintText");
                }
            }
        }

        /// <summary>
        /// Readonly or not.
        /// </summary>
        [DataMember(Name = "ReadOnly", Order = 1, IsRequired = false)]
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                if (readOnly != value)
                {
                    readOnly = value;
                    this.OnPropertyChanged("ReadOnly");
                }
            }
        }

        /// <summary>
        /// IsValid
        /// </summary>
        [DataMember(Name = "IsValid", Order = 2, IsRequired = false)]
        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                if (isValid != value)
                {
                    isValid = value;
                    this.OnPropertyChanged("IsValid");
                }
            }
        }

        /// <summary>
        /// Display time field
        /// </summary>
        [DataMember(Name = "DisplayTimeField", Order = 3, IsRequired = false)]
        public bool DisplayTimeField { get; set; }

        #endregion // Public Properties

        #region Convert to CoreModel

        /// <summary>
        /// Convert an SDK Model Text Box control to Core Model text box control
        /// </summary>
        public override CoreModel.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // Creates a new core text box for the converted form identity; the base conversion
            // then copies the shared control properties into it.
            var coreModelObject =
               new CoreModel.Forms.Controls.TextBoxControl(this.FormIdentity.ConvertToCoreModel());

            // The cast back requires the base conversion to return a core TextBoxControl,
            // otherwise it throws InvalidCastException.
            coreModelObject = (CoreModel.Forms.Controls.TextBoxControl)base.ConvertToCoreModel(coreModelObject);

            coreModelObject.Text = this.Text;
            // Numeric casts keep the value, e.g. FieldType 3 becomes enum value 3 whether or not a
            // member is defined for it.
            coreModelObject.FieldType = (CoreModelEnum.FieldTypesTextBox)this.FieldType;
            coreModelObject.MaxLength = this.MaxLength;
            coreModelObject.DecimalPrecision = this.DecimalPrecision;
            coreModelObject.AllowDecimals = this.AllowDecimals;
            coreModelObject.MinValue = this.MinValue;
            coreModelObject.MaxValue = this.MaxValue;
            coreModelObject.ValueWhenEmpty = this.ValueWhenEmpty;
            coreModelObject.HintText = this.HintText;
            // Format and Font go through their own ConvertToCoreModel because the core properties
            // take core-model types; both must be non-null.
            coreModelObject.Format = this.Format.ConvertToCoreModel();
            coreModelObject.Mask = this.Mask;
            coreModelObject.CurrencyCode = this.CurrencyCode;
            coreModelObject.ErrorMessage = this.ErrorMessage;
            coreModelObject.Multiline = this.Multiline;
            coreModelObject.ReadOnly = this.ReadOnly;
            coreModelObject.Font = this.Font.ConvertToCoreModel();
            coreModelObject.TextAlignment = (CoreModelEnum.TextAlignment)this.TextAlignment;

            // ShowLabel is copied on its own, while the label's own settings travel inside the
            // converted label below.
            coreModelObject.ShowLabel = this.ShowLabel;
            // ConvertToCoreModel() from the label here as it was only copying the reference of the core object in the above call 'base.ConvertToCoreModel(coreModelObject)'
            coreModelObject.Label = (CoreModel.Forms.Controls.LabelControl)this.Label.ConvertToCoreModel();
            // LabelPosition goes through its string form: e.g. 1 becomes "1", and Enum.Parse
            // accepts a numeric string and returns enum value 1 even if no member carries that
            // number; the true argument only makes name matching case-insensitive.
            coreModelObject.LabelPosition =
                              (CoreModelEnum.LabelPosition)Enum.Parse(typeof(CoreModelEnum.LabelPosition),
                                 this.LabelPosition.ToString(CultureInfo.CurrentCulture), true);
            coreModelObject.IsValid = this.IsValid;
            coreModelObject.DisplayTimeField = this.DisplayTimeField;
            return coreModelObject;
        }


        /// <summary>
        /// Convert an SDK Model Text Box control to Core Model text box control
        /// </summary>
        public CoreModel.Forms.Controls.FormControl ConvertToCoreModel(CoreModel.Forms.Controls.FormControl coreFormControl)
        {
            var textBoxControl =
               new CoreModel.Forms.Controls.TextBoxControl(this.FormIdentity.ConvertToCoreModel());

            // Unlike the parameterless overload, this fills the caller's core object, which must
            // be a core TextBoxControl or the cast throws InvalidCastException.
            CoreModel.Forms.Controls.TextBoxControl coreModelObject =
                (CoreModel.Forms.Controls.TextBoxControl)base.ConvertToCoreModel(coreFormControl);

            // From here the copy matches the parameterless overload field for field, so a field
            // added to one has to be added to the other.
            coreModelObject.Text = this.Text;
            coreModelObject.FieldType = (CoreModelEnum.FieldTypesTextBox)this.FieldType;
            coreModelObject.MaxLength = this.MaxLength;
            coreModelObject.DecimalPrecision = this.DecimalPrecision;
            coreModelObject.AllowDecimals = this.AllowDecimals;
            coreModelObject.MinValue = this.MinValue;
            coreModelObject.MaxValue = this.MaxValue;
            coreModelObject.ValueWhenEmpty = this.ValueWhenEmpty;
            coreModelObject.HintText = this.HintText;
            coreModelObject.Format = this.Format.ConvertToCoreModel();
            coreModelObject.Mask = this.Mask;
            coreModelObject.CurrencyCode = this.CurrencyCode;
            coreModelObject.ErrorMessage = this.ErrorMessage;
            coreModelObject.Multiline = this.Multiline;
            coreModelObject.ReadOnly = this.ReadOnly;
            coreModelObject.Font = this.Font.ConvertToCoreModel();
            coreModelObject.TextAlignment = (CoreModelEnum.TextAlignment)this.TextAlignment;

            coreModelObject.ShowLabel = this.ShowLabel;
            // ConvertToCoreModel() from the label here as it was only copying the reference of the core object in the above call 'base.ConvertToCoreModel(coreModelObject)'
            coreModelObject.Label = (CoreModel.Forms.Controls.LabelControl)this.Label.ConvertToCoreModel();
            coreModelObject.LabelPosition =
                              (CoreModelEnum.LabelPosition)Enum.Parse(typeof(CoreModelEnum.LabelPosition),
                                 this.LabelPosition.ToString(CultureInfo.CurrentCulture), true);
            coreModelObject.IsValid = this.IsValid;
            coreModelObject.DisplayTimeField = this.DisplayTimeField;
            return coreModelObject;
        }
        #endregion

        #region ConvertFromCoreModel

        /// <summary>
        /// Convert a Core Model Text Box control to SDK Model text box control
        /// </summary>
        public override void ConvertFromCoreModel(CoreModel.Forms.Controls.FormControl coreModelObject)
        {
            // A null argument is rejected before any property of this object changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // For any other core control type the as-cast yields null, and the first read below
            // throws a NullReferenceException after the base properties were already copied.
            var tbControl = coreModelObject as CoreModel.Forms.Controls.TextBoxControl;

            base.ConvertFromCoreModel(coreModelObject);

            // Equality-checking setters raise notifications only for values that differ from the
            // current ones.
            this.Text = tbControl.Text;
            this.FieldType = (short)tbControl.FieldType;
            this.MaxLength = tbControl.MaxLength;
            this.DecimalPrecision = tbControl.DecimalPrecision;
            this.AllowDecimals = tbControl.AllowDecimals;
            this.MinValue = tbControl.MinValue;
            this.MaxValue = tbControl.MaxValue;
            this.ValueWhenEmpty = tbControl.ValueWhenEmpty;
            this.HintText = tbControl.HintText;
            // Format, Font and Label are updated in place, keeping the existing instances and any
            // references held to them.
            this.Format.ConvertFromCoreModel(tbControl.Format);
            this.Mask = tbControl.Mask;
            this.CurrencyCode = tbControl.CurrencyCode;
            this.ErrorMessage = tbControl.ErrorMessage;
            this.Multiline = tbControl.Multiline;
            this.ReadOnly = tbControl.ReadOnly;
            this.Font.ConvertFromCoreModel(tbControl.Font);
            this.TextAlignment = (short)tbControl.TextAlignment;

            this.ShowLabel = tbControl.ShowLabel;
            this.Label.ConvertFromCoreModel(tbControl.Label);
            // The core enum is cast straight back to its number, the reverse of the string parse
            // used on the way out.
            this.LabelPosition = (short)tbControl.LabelPosition;
            this.IsValid = tbControl.IsValid;

            // DisplayTimeField is an auto-property, so this assignment raises no notification.
            this.DisplayTimeField = tbControl.DisplayTimeField;
        }
        #endregion

        /// <summary>
        /// Create the events for the TextBox control.
        /// </summary>
        public override void CreateEvents()
        {
            // Base events are created first; the Validate event is then appended with an empty
            // action collection.
            base.CreateEvents();
            // Adding Validate event as a standard event for TextBox control
            var validateEvent = new Events.FormEvent
            {
                Actions = new Events.FormActionSummaryCollection(),
                EventType = (short)CoreModel.Enumerations.FormEventType.Validate
            };
            this.FormControlEvents.Add(validateEvent);
        }

        /// <summary>
        /// Maps the properties from the object of subclass to base class object.
        /// </summary>
        /// <param name="previousControl">baseClass object</param>
        public void MapProperties(FormControl previousControl)
        {
            // Copies shared settings from a control being replaced. Extra fields are taken only
            // from an exact DordalixComboBoxControl type, so subclasses of it get the base mapping
            // alone.
            ArgumentValidator.ValidateForNotNull("previousControl", previousControl);
            // The base mapping runs before the type test, so every previous control passes on the
            // shared settings.
            base.MapProperties(previousControl);
            if (previousControl.GetType() == typeof(CaptureControls.DordalixComboBoxControl))
            {
                // The as-cast cannot yield null here, because the exact type was just matched.
                CaptureControls.DordalixComboBoxControl DordalixComboBoxObject = previousControl as CaptureControls.DordalixComboBoxControl;
                this.Label = DordalixComboBoxObject.Label;
                this.ShowLabel = DordalixComboBoxObject.ShowLabel;
                this.LabelPosition = DordalixComboBoxObject.LabelPosition;
                this.IsValid = DordalixComboBoxObject.IsValid;
                this.ErrorMessage = DordalixComboBoxObject.ErrorMessage;
                // Label and Font are assigned directly from the previous control's properties,
                // with no conversion or new instance created here; Font notifies only if the
                // reference differs.
                this.Font = DordalixComboBoxObject.Font;
            }
        }
    }
}
