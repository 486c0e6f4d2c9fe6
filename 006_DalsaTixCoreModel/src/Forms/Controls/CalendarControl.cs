using System;
using System.ComponentModel;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Forms.Controls
{
    ///<summary>
    /// CalendarControl represents the Calendar Control
    ///</summary>
    [DataContract]
    public class CalendarControl : FormControl
    {
        /// <summary>
        /// Initializes a new instance of CalendarControl
        /// </summary>
        public CalendarControl()
            : base()
        {
            // Font, Label and DefaultValue are created here, so they are never null on a new
            // calendar.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of CalendarControl
        /// </summary>
        public CalendarControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.Calendar)
        {
            // This constructor also calls Initialize, so a calendar built for a form gets the same
            // non-null defaults.
            Initialize();
        }

        /// <summary>
        /// Gets or Sets the DefaultValue
        /// </summary>
        [DataMember]
        public CalendarDefaultValue DefaultValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Format
        /// </summary>
        [DataMember]
        public RegularExpression Format
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the ErrorMessage
        /// </summary>
        [DataMember]
        public string ErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the HintText
        /// </summary>
        [DataMember]
        public string HintText
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Font
        /// </summary>
        [DataMember]
        public FontInfo Font
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the MinDate
        /// </summary>
        [DataMember]
        public DateTime? MinDate
        {
            get;
            set;
        }
        

        /// <summary>
        /// Gets or Sets the MaxDate
        /// </summary>
        [DataMember]
        public DateTime? MaxDate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Label
        /// </summary>
        [DataMember]
        public LabelControl Label
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the ShowLabel
        /// </summary>
        [DataMember]
        public bool ShowLabel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the LabelPosition
        /// </summary>
        [DataMember]
        public LabelPosition LabelPosition
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the Text
        /// </summary>
        [DataMember]
        public string Text
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or Sets the ReadOnly state of the calendar
        /// </summary>
        [DataMember]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or Sets if we should ignore server side timezone conversion
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IgnoreServerTimeZoneConversion { get; set; }

        /// <summary>
        /// Gets or Sets if the value is valid
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or Sets if we display the time control or not
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool DisplayTimeField { get; set; }

        /// <summary>
        /// True only when MaxDate has a value at least one whole day after DateTime.MinValue.
        /// </summary>
        public bool HasMaxDate
        {
            get
            {
                return IsEmptyDate(this.MaxDate);
            }
        }

        /// <summary>
        /// Same rule as HasMaxDate, applied to MinDate.
        /// </summary>
        public bool HasMinDate
        {
            get
            {
                return IsEmptyDate(this.MinDate);
            }
        }

        /// <summary>
        /// Adds a DateChanged event with an empty action list after the base events.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();

            FormEvent dateChangedEvent = new FormEvent();
            dateChangedEvent.Actions = new FormActionSummaryCollection();
            dateChangedEvent.EventType = FormEventType.DateChanged;
            this.FormControlEvents.Add(dateChangedEvent);
        }

        /// <summary>
        /// Returns property paths prefixed with the control name. For a control named "Due" the
        /// result is "Due.IsValid", "Due.ErrorMessage" and "Due.Label".
        /// </summary>
        public override StringCollection GetProperties()
        {
            StringCollection properties = new StringCollection();

            string property = string.Empty;
            property = this.Name + ".IsValid";
            properties.Add(property);
            property = this.Name + ".ErrorMessage";
            properties.Add(property);
            property = this.Name + ".Label";
            properties.Add(property);

            return properties;
        }

        private void Initialize()
        {
            Font = new FontInfo();
            Label = new LabelControl();
            DefaultValue = new CalendarDefaultValue();
            // Timezone conversion stays on unless a caller or the payload turns it off. The member
            // is optional, so older payloads keep this default.
            IgnoreServerTimeZoneConversion = false;
        }

        /// <summary>
        /// Returns true only when a date is set. Null and DateTime.MinValue give false, and so does
        /// any value less than one day after MinValue: MinValue plus 12 hours has Days = 0.
        /// </summary>
        private bool IsEmptyDate(DateTime? dt)
        {
            if(!dt.HasValue)
            {
                return false;
            }
            else if(dt.Value == DateTime.MinValue)
            {
                return false;
            }

            return Math.Abs((dt.Value - DateTime.MinValue).Days) > 0;
        }

        /// <summary>
        /// The serializer does not run constructors, so this recreates Font, Label and DefaultValue
        /// before the members are read.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
