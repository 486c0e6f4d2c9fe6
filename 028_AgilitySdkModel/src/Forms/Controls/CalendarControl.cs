/*
 * Describes a date-picker form control as a serializable data contract with change notification,
 * and converts it to and from the core-model calendar control. The constructors create the nested
 * DefaultValue, Label and Font objects. ConvertToCoreModel converts those objects and
 * ConvertFromCoreModel fills them in place, so both conversions need them to exist. Most setters
 * call OnPropertyChanged only when the value actually changes. Converting from the core model also
 * turns an unset DateTime.MinValue limit into a UTC value, and CreateEvents adds a date-picker
 * value-changed event after the base events.
 */
namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Forms.Events;
    using DalsaTix.Core.Model.Forms.Controls;

    [DataContract(Name = "CalendarControl", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CalendarControl : FormControl, IExtensibleDataObject, INotifyPropertyChanged, Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Private Members
        /// <summary>
        /// Backing fields; minDate and maxDate are nullable and are copied as is, except for the
        /// DateTime.MinValue case handled in ConvertFromCoreModel.
        /// </summary>
        private CalendarDefaultValue defaultValue;
        private string errorMessage;
        private string hintText;
        private FontInfo font;
        private DateTime? minDate;
        private DateTime? maxDate;
        private LabelControl label;
        private bool showLabel;
        private short labelPosition;
        private bool readOnly;
        private bool ignoreServerTimeZoneConversion;
        private bool isValid;
        #endregion

        #region Constructors
        /// <summary>
        /// The label is created without an identity here; ShowLabel starts true, and
        /// IgnoreServerTimeZoneConversion is set to false, which is also the bool default.
        /// </summary>
        public CalendarControl()
        {
            this.DefaultValue = new CalendarDefaultValue();
            this.Label = new LabelControl();
            this.Font = new FontInfo();
            this.ShowLabel = true;
            this.IgnoreServerTimeZoneConversion = false;
        }

        /// <summary>
        /// The label gets the same form identity as the calendar; IgnoreServerTimeZoneConversion
        /// keeps its default of false.
        /// </summary>
        public CalendarControl(FormIdentity formIdentity)
          : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.Calendar)
        {
            this.DefaultValue = new CalendarDefaultValue();
            this.Label = new LabelControl(formIdentity);
            this.Font = new FontInfo();
            this.ShowLabel = true;
        }
        #endregion

        #region Properties
        #region Data Members
        /// <summary>
        /// Most members share Order 1, and the data contract serializer orders members with equal
        /// Order alphabetically by name, so their wire order follows their names.
        /// </summary>
        [DataMember(Name = "DefaultValue", IsRequired = false, Order = 1)]
        public CalendarDefaultValue DefaultValue
        {
            get
            {
                return this.defaultValue;
            }

            set
            {
                if (this.defaultValue != value)
                {
                    this.defaultValue = value;
                    // The notification is raised after the field holds the new value, so handlers
                    // that read the property see it.
                    this.OnPropertyChanged("DefaultValue");
                }
            }
        }

        [DataMember(Name = "ErrorMessage", IsRequired = false, Order = 1)]
        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }

            set
            {
                if (this.errorMessage != value)
                {
                    this.errorMessage = value;
                    this.OnPropertyChanged("ErrorMessage");
                }
            }
        }

        [DataMember(Name = "HintText", IsRequired = false, Order = 1)]
        public string HintText
        {
            get
            {
                return this.hintText;
            }

            set
            {
                if (this.hintText != value)
                {
                    this.hintText = value;
                    this.OnPropertyChanged("HintText");
                }
            }
        }

        [DataMember(Name = "Font", IsRequired = false, Order = 1)]
        public FontInfo Font
        {
            get
            {
                return this.font;
            }

            set
            {
                if (this.font != value)
                {
                    this.font = value;
                    this.OnPropertyChanged("Font");
                }
            }
        }

        /// <summary>
        /// Uses lifted nullable comparison: null to null raises nothing, while null to a date or a
        /// date to null does.
        /// </summary>
        [DataMember(Name = "MinDate", IsRequired = false, Order = 1)]
        public DateTime? MinDate
        {
            get
            {
                return this.minDate;
            }

            set
            {
                if (this.minDate != value)
                {
                    this.minDate = value;
                    this.OnPropertyChanged("MinDate");
                }
            }
        }

        [DataMember(Name = "MaxDate", IsRequired = false, Order = 1)]
        public DateTime? MaxDate
        {
            get
            {
                return this.maxDate;
            }

            set
            {
                if (this.maxDate != value)
                {
                    this.maxDate = value;
                    this.OnPropertyChanged("MaxDate");
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, Label and ShowLabel raise OnPropertyChanged on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        [DataMember(Name = "Label", IsRequired = false, Order = 1)]
        public LabelControl Label
        {
            get
            {
                return this.label;
            }

            set
            {
                this.label = value;
                this.OnPropertyChanged("Label");
            }
        }

        [DataMember(Name = "ShowLabel", IsRequired = false, Order = 1)]
        public bool ShowLabel
        {
            get
            {
                return this.showLabel;
            }

            set
            {
                this.showLabel = value;
                this.OnPropertyChanged("ShowLabel");
            }
        }

        /// <summary>
        /// Holds the numeric code of a core LabelPosition value; ConvertToCoreModel maps it by
        /// parsing its text form.
        /// </summary>
        [DataMember(Name = "LabelPosition", IsRequired = false, Order = 1)]
        public short LabelPosition
        {
            get
            {
                return this.labelPosition;
            }

            set
            {
                if (this.labelPosition != value)
                {
                    this.labelPosition = value;
                    this.OnPropertyChanged("LabelPosition");
                }
            }
        }

        [DataMember(Name = "ReadOnly", IsRequired = false, Order = 1)]
        public bool ReadOnly
        {
            get
            {
                return this.readOnly;
            }

            set
            {
                if (this.readOnly != value)
                {
                    this.readOnly = value;
                    this.OnPropertyChanged("ReadOnly");
                }
            }
        }

        /// <summary>
        /// Auto-property with no change notification, unlike the neighbouring members.
        /// </summary>
        [DataMember(Name = "Text", IsRequired = false, Order = 1)]
        public string Text { get; set; }

        [DataMember(Name = "IgnoreServerTimeZoneConversion", IsRequired = false, Order = 1)]
        public bool IgnoreServerTimeZoneConversion
        {
            get
            {
                return this.ignoreServerTimeZoneConversion;
            }

            set
            {
                if (this.ignoreServerTimeZoneConversion != value)
                {
                    this.ignoreServerTimeZoneConversion = value;
                    this.OnPropertyChanged("IgnoreServerTimeZoneConversion");
                }
            }
        }

        /// <summary>
        /// Order 2 here and Order 3 on DisplayTimeField place these two after all the Order 1
        /// members.
        /// </summary>
        [DataMember(Name = "IsValid", IsRequired = false, Order = 2)]
        public bool IsValid
        {
            get
            {
                return this.isValid;
            }

            set
            {
                if (this.isValid != value)
                {
                    this.isValid = value;
                    this.OnPropertyChanged("IsValid");
                }
            }
        }

        [DataMember(Name = "DisplayTimeField", IsRequired = false, Order = 3)]
        public bool DisplayTimeField { get; set; }
        #endregion
        #endregion

        #region Public Methods

        #region CoreModel Conversion
        /// <summary>
        /// Creates the core calendar with the converted identity, lets the base copy the shared
        /// fields, then copies the calendar fields. DefaultValue, Font and Label are converted
        /// without null checks, so they must be set, as both constructors do.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.CalendarControl coreModelCalendarControl =
                new DalsaTix.Core.Model.Forms.Controls.CalendarControl(this.FormIdentity.ConvertToCoreModel());

            coreModelCalendarControl = (DalsaTix.Core.Model.Forms.Controls.CalendarControl)base.ConvertToCoreModel(coreModelCalendarControl);

            coreModelCalendarControl.DefaultValue = this.DefaultValue.ConvertToCoreModel();
            coreModelCalendarControl.ErrorMessage = this.ErrorMessage;
            coreModelCalendarControl.HintText = this.HintText;
            coreModelCalendarControl.Font = this.Font.ConvertToCoreModel();
            coreModelCalendarControl.MinDate = this.MinDate;
            coreModelCalendarControl.MaxDate = this.MaxDate;
            coreModelCalendarControl.ShowLabel = this.ShowLabel;
            coreModelCalendarControl.ReadOnly = this.ReadOnly;
            // The label conversion returns a core FormControl, which is cast to the core
            // LabelControl.
            coreModelCalendarControl.Label = (DalsaTix.Core.Model.Forms.Controls.LabelControl)this.Label.ConvertToCoreModel();
            // Example: a LabelPosition of 2 is formatted as "2", and Enum.Parse accepts numeric
            // text, returning (LabelPosition)2 even if no member has that value; the ignore-case
            // flag only affects member names.
            coreModelCalendarControl.LabelPosition = (DalsaTix.Core.Model.Enumerations.LabelPosition)Enum.Parse(typeof(DalsaTix.Core.Model.Enumerations.LabelPosition), this.LabelPosition.ToString(CultureInfo.CurrentCulture), true);
            coreModelCalendarControl.Text = this.Text;
            coreModelCalendarControl.IgnoreServerTimeZoneConversion = this.IgnoreServerTimeZoneConversion;
            coreModelCalendarControl.IsValid = this.IsValid;
            coreModelCalendarControl.DisplayTimeField = this.DisplayTimeField;

            return coreModelCalendarControl;
        }

        /// <summary>
        /// Requires a non-null core CalendarControl; for any other control type the as-cast yields
        /// null and the reads below throw after the base fields were already copied.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            DalsaTix.Core.Model.Forms.Controls.CalendarControl CoreCalendarControl = coreModelObject as DalsaTix.Core.Model.Forms.Controls.CalendarControl;
            base.ConvertFromCoreModel(coreModelObject);

            // Filled in place only when the core control has a default value; otherwise the
            // current DefaultValue is kept.
            if (CoreCalendarControl.DefaultValue != null)
            {
                this.DefaultValue.ConvertFromCoreModel(CoreCalendarControl.DefaultValue);
            }

            this.ErrorMessage = CoreCalendarControl.ErrorMessage;
            this.HintText = CoreCalendarControl.HintText;
            // Filled in place, so Font must already exist.
            this.Font.ConvertFromCoreModel(CoreCalendarControl.Font);

            // DateTime.MinValue on the core side marks an unset limit. It is marked UTC but keeps
            // its value, so it still reads as unset when converted back.
            if (CoreCalendarControl.MinDate == DateTime.MinValue)
            {
                DateTime minDate = DateTime.MinValue;
                this.MinDate = DateTime.SpecifyKind(minDate, DateTimeKind.Utc);
            }
            else
            {
                // Any other core value is copied with its Kind unchanged.
                this.MinDate = CoreCalendarControl.MinDate;
            }

            // MaxDate follows the same rule: a core DateTime.MinValue becomes a UTC
            // DateTime.MinValue rather than being copied as is.
            if (CoreCalendarControl.MaxDate == DateTime.MinValue)
            {
                DateTime maxDate = DateTime.MinValue;
                this.MaxDate = DateTime.SpecifyKind(maxDate, DateTimeKind.Utc);
            }
            else
            {
                this.MaxDate = CoreCalendarControl.MaxDate;
            }

            this.ShowLabel = CoreCalendarControl.ShowLabel;
            this.ReadOnly = CoreCalendarControl.ReadOnly;
            // The label is filled in place rather than replaced, so references to the existing
            // LabelControl stay valid.
            this.Label.ConvertFromCoreModel(CoreCalendarControl.Label);
            // Casting the enumeration back to short reverses the parse in ConvertToCoreModel, so
            // the code round-trips.
            this.LabelPosition = (short)CoreCalendarControl.LabelPosition;
            this.Text = CoreCalendarControl.Text;
            this.IgnoreServerTimeZoneConversion = CoreCalendarControl.IgnoreServerTimeZoneConversion;
            this.IsValid = CoreCalendarControl.IsValid;
            this.DisplayTimeField = CoreCalendarControl.DisplayTimeField;
        }
        #endregion

        #region Create Form Events

        /// <summary>
        /// Base events are added first, then one DatePickerValueChanged event with an empty,
        /// non-null action collection.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();
            FormEvent datePickerValueChangedEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.DatePickerValueChanged
            };

            this.FormControlEvents.Add(datePickerValueChangedEvent);
        }
        #endregion
        #endregion
    }
}
