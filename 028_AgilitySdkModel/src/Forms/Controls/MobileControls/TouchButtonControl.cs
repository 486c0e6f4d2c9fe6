/*
 * Defines the SDK touch button form control and translates it to and from the core model's touch
 * button type. Both constructors give the control a new confirmation, a new font and the touch
 * button control type code. ConvertToCoreModel builds a core control, lets the base button
 * conversion fill the inherited values, then copies the button-specific ones. ConvertFromCoreModel
 * relies on the base conversion and only resets the control type. CreateEvents appends the four
 * form events a touch button supports, each with an empty action list.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Lookups;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Touch button control.
    /// </summary>
    [DataContract(Name = "TouchButtonControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchButtonControl : ButtonControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TouchButtonControl"/> class.
        /// </summary>
        public TouchButtonControl()
            : base()
        {
            // Confirmation and Font start non-null because ConvertToCoreModel calls
            // ConvertToCoreModel on both without a null check.
            Confirmation = new ConfirmationDetails();
            Font = new FontInfo();
            // Stored as a short, using the TouchButton member of FormControlType.
            ControlType = (short)FormControlType.TouchButton;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchButtonControl"/> class.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public TouchButtonControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            Confirmation = new ConfirmationDetails();
            Font = new FontInfo();
            ControlType = (short)FormControlType.TouchButton;
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>CoreFormControl.</returns>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // The new core control is created with the converted form identity and then handed to
            // the base conversion. The cast on the next line throws InvalidCastException unless
            // the base returns a core TouchButtonControl.
            var coreFormControl = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchButtonControl(FormIdentity.ConvertToCoreModel());

            coreFormControl = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchButtonControl)base.ConvertToCoreModel(coreFormControl);

            // These assignments run after the base conversion, so for any property the base also
            // sets, the value copied here is the one the core control keeps.
            coreFormControl.Text = Text;
            coreFormControl.CausesValidation = CausesValidation;
            coreFormControl.Confirmation = Confirmation.ConvertToCoreModel();
            coreFormControl.ResizeToFit = ResizeToFit;
            coreFormControl.DefaultButton = DefaultButton;
            coreFormControl.DotNetButton = DotNetButton;
            coreFormControl.ImagePath = ImagePath;
            coreFormControl.LoadFromStore = LoadImageFromStore;
            // Enum values cross over by number: the SDK value is cast to int and then to the core
            // enum, so both enums must give each alignment the same numeric value. A number with
            // no core member is still accepted by the cast.
            coreFormControl.TextAlignment = (DalsaTix.Core.Model.Enumerations.TextAlignment)(int)TextAlignment;
            coreFormControl.Font = Font.ConvertToCoreModel();
            // The core control type is set to a fixed value here rather than taken from
            // ControlType.
            coreFormControl.ControlType = DalsaTix.Core.Model.Enumerations.FormControlType.TouchButtonControl;
            coreFormControl.IsPrimaryButton = IsPrimaryButton;
            // Same number-based mapping as TextAlignment, so both ButtonType enums must agree on
            // their numeric values.
            coreFormControl.ButtonType = (DalsaTix.Core.Model.Enumerations.ButtonType)(int)ButtonType;

            return coreFormControl;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // Throws for a null core object before any state of this control is changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);

            // Overwrites whatever control type the base conversion copied, so the control
            // afterwards reports the TouchButtonControl code.
            ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.TouchButtonControl;
        }

        /// <summary>
        /// Creates the events.
        /// </summary>
        public override void CreateEvents()
        {
            // base.CreateEvents is not called here. Instead the method appends its own OnClick
            // event, then OnInitialize, OnLoad and BeforeRender, each starting with an empty
            // action collection. Calling it twice appends a second set.
            var OnClickEvent = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),
                EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnClickEvent
            };
            base.FormControlEvents.Add(OnClickEvent);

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
