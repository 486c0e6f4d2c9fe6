/*
 * Defines the SDK touch check box control and converts it to and from the core model's touch check
 * box. The constructors add a font and a touch label on top of the base check box setup and set
 * the touch check box type code. The parameterless ConvertToCoreModel builds a full core control.
 * The overload taking a core control returns only what the base conversion produces for it.
 * ConvertFromCoreModel delegates to the base and then fixes the control type, and CreateEvents
 * adds three events after the base ones.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Check Box control.
    /// </summary>
    [DataContract(Name = "TouchCheckBoxControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchCheckBoxControl : CheckBoxControl
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchCheckBoxControl"/> class.
        /// </summary>
        public TouchCheckBoxControl()
            : base()
        {
            Font = new FontInfo();
            Label = new TouchLabelControl();
            ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.TouchCheckBoxControl;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchCheckBoxControl"/> class.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public TouchCheckBoxControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            Font = new FontInfo();
            // The label here is created without the form identity passed to this constructor.
            Label = new TouchLabelControl();
            ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.TouchCheckBoxControl;
        }

        #endregion

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>CoreFormControl.</returns>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            var coreCheckBox = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchCheckBoxControl(FormIdentity.ConvertToCoreModel());
            
            // The base. prefix sends this call to the base check box conversion, not to the
            // overload with the same signature declared in this class. The cast throws
            // InvalidCastException if the result is not a core TouchCheckBoxControl.
            coreCheckBox = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchCheckBoxControl)base.ConvertToCoreModel(coreCheckBox);

            // Assigned after the base conversion, so these values override any the base set for
            // the same properties.
            coreCheckBox.Text = Text;
            coreCheckBox.IsChecked = IsChecked;
            coreCheckBox.ErrorMessage = ErrorMessage;
            coreCheckBox.Font = Font.ConvertToCoreModel();
            coreCheckBox.ShowLabel = ShowLabel;
            // Here the label is cast only to the general core LabelControl type, so any label
            // control the conversion returns is accepted.
            coreCheckBox.Label = (DalsaTix.Core.Model.Forms.Controls.LabelControl)Label.ConvertToCoreModel();
            // Label position is mapped by name with a case-insensitive Enum.Parse. A name missing
            // from the core enum makes it throw ArgumentException.
            coreCheckBox.LabelPosition = (DalsaTix.Core.Model.Enumerations.LabelPosition)Enum.Parse(typeof(DalsaTix.Core.Model.Enumerations.LabelPosition), LabelPosition.ToString(System.Globalization.CultureInfo.CurrentCulture), true);
            coreCheckBox.ControlType = DalsaTix.Core.Model.Enumerations.FormControlType.TouchCheckBoxControl;

            return coreCheckBox;
        }

        /// <summary>
        /// Converts the check box control formcontrol object to Core model.
        /// </summary>
        /// <param name="coreFormControl">The core form control.</param>
        /// <returns>Core FormControl</returns>
        public DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreFormControl)
        {
            var coreCheckBoxRepeat = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchCheckBoxControl(FormIdentity.ConvertToCoreModel());

            // The result is the base conversion of the supplied coreFormControl, cast to the touch
            // check box type. None of the touch-specific values such as text, font or label are
            // copied, and a base result of another type makes the cast throw InvalidCastException.
            coreCheckBoxRepeat = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchCheckBoxControl)base.ConvertToCoreModel(coreFormControl);

            return coreCheckBoxRepeat;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // Null input is rejected before the base conversion reads it.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
            // Runs after the base call so the touch check box code replaces any control type the
            // base copied.
            ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.TouchCheckBoxControl;
        }

        /// <summary>
        /// Creates the events.
        /// </summary>
        public override void CreateEvents()
        {
            // Base check box events are added first, then OnInitialize, OnLoad and BeforeRender,
            // each with an empty action collection.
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
