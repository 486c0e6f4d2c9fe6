/*
 * Defines the SDK touch calendar control and maps it to and from the core model's touch calendar.
 * The constructors give it a default value, a touch label, a font and a visible label, so the
 * conversions below can call through them without null checks. ConvertToCoreModel runs the base
 * calendar conversion on a new core object and then copies the touch-specific values, converting
 * the label separately. ConvertFromCoreModel runs the base conversion and then reads the label and
 * text from the core object. CreateEvents extends the base calendar events with initialize, load
 * and before-render events.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Globalization;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Lookups;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Touch calendar control.
    /// </summary>
    [DataContract(Name = "TouchCalendarControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchCalendarControl : CalendarControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TouchCalendarControl"/> class.
        /// </summary>
        public TouchCalendarControl()
            : base()
        {
            DefaultValue = new CalendarDefaultValue();
            Label = new TouchLabelControl();
            Font = new FontInfo();
            ShowLabel = true;
            ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.TouchCalendarControl;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchCalendarControl"/> class.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public TouchCalendarControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            DefaultValue = new CalendarDefaultValue();
            // This constructor passes the form identity on to the label, while the parameterless
            // one builds the label without it.
            Label = new TouchLabelControl(formIdentity);
            Font = new FontInfo();
            ShowLabel = true;
            ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.TouchCalendarControl;
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>CoreFormControl.</returns>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // The base conversion fills the inherited calendar values. It must return a core
            // TouchCalendarControl, otherwise the cast on the next line throws
            // InvalidCastException.
            var calendarControl = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchCalendarControl(FormIdentity.ConvertToCoreModel());

            calendarControl = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchCalendarControl)base.ConvertToCoreModel(calendarControl);

            // These values are assigned after the base conversion, so they override any matching
            // values it set.
            calendarControl.DefaultValue = DefaultValue.ConvertToCoreModel();
            calendarControl.ErrorMessage = ErrorMessage;
            calendarControl.HintText = HintText;
            calendarControl.Font = Font.ConvertToCoreModel();
            calendarControl.MinDate = MinDate;
            calendarControl.MaxDate = MaxDate;
            calendarControl.ShowLabel = ShowLabel;
            // The label is converted on its own and must come back as a core TouchLabelControl for
            // the cast to succeed.
            calendarControl.Label = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchLabelControl)Label.ConvertToCoreModel();
            // Label position maps by name, not by number. The SDK value's name is parsed
            // case-insensitively into the core enum, so a name the core enum lacks makes
            // Enum.Parse throw ArgumentException.
            calendarControl.LabelPosition = (DalsaTix.Core.Model.Enumerations.LabelPosition)Enum.Parse(typeof(DalsaTix.Core.Model.Enumerations.LabelPosition), LabelPosition.ToString(CultureInfo.CurrentCulture), true);
            calendarControl.Text = Text;
            calendarControl.ControlType = DalsaTix.Core.Model.Enumerations.FormControlType.TouchCalendarControl;
            calendarControl.IgnoreServerTimeZoneConversion = this.IgnoreServerTimeZoneConversion;
            
            return calendarControl;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The cast result is kept so that, after the base call, the label and text can be read
            // from the touch calendar type.
            var touchCalendarControl = coreModelObject as DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchCalendarControl;

            base.ConvertFromCoreModel(coreModelObject);

            // The core label is loaded into the Label object the constructor created rather than
            // replacing it with a new instance.
            Label.ConvertFromCoreModel(touchCalendarControl.Label);
            // Set after the base call so the touch calendar type code replaces whatever
            // ControlType the base copied.
            ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.TouchCalendarControl;
            Text = touchCalendarControl.Text;
        }

        /// <summary>
        /// Creates the events.
        /// </summary>
        public override void CreateEvents()
        {
            // The base calendar events come first in FormControlEvents. The three touch events
            // below are appended after them, each with an empty action collection.
            base.CreateEvents();

            var OnInitializeEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnInitializeEvent
            };
            base.FormControlEvents.Add(OnInitializeEvent);

            var OnLoadEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnLoadEvent
            };
            base.FormControlEvents.Add(OnLoadEvent);

            var BeforeRenderEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.BeforeRenderEvent
            };
            base.FormControlEvents.Add(BeforeRenderEvent);
        }
    }
}
