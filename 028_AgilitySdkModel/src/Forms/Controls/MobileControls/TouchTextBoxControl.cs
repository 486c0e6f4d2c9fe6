/*
 * Touch variant of the text box control. Its constructors give it a non-null Format, Font and
 * TouchLabelControl label and set its control type. ConvertToCoreModel builds a core touch text
 * box with the converted form identity, lets the base class fill the common members, then copies
 * every text box setting across. CreateEvents adds three key events after the base events, and
 * MapProperties copies settings from a control it replaces.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Forms.Controls;
using Agility.Sdk.Model.Forms.Controls.CaptureControls;
using Agility.Sdk.Model.Forms.Events;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Globalization;
using System.Runtime.Serialization;
using CaptureClientObjects = Agility.Sdk.Model.Forms.Controls.CaptureControls;
using Sdk = Agility.Sdk.Model.Forms.Controls;
using SdkCore = DalsaTix.Core.Model.Forms.Controls;

namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// <para>
    /// TouchTextBox Control</para>
    /// </summary>
    [DataContract(Name = "TouchTextBoxControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchTextBoxControl : TextBoxControl
    {
        #region TouchTextBoxControl Constructors

        /// <summary>
        /// Creates a TouchTextBoxControl object
        /// </summary>
        public TouchTextBoxControl()
        {
            // Format, Font and Label must not be null, because ConvertToCoreModel calls
            // ConvertToCoreModel on each of them without checking.
            Format = new Agility.Sdk.Model.Server.RegularExpression();
            Font = new FontInfo();
            Label = new TouchLabelControl();
            ControlType = (int)DalsaTix.Core.Model.Enumerations.FormControlType.TouchTextBox;
        }

        /// <summary>
        /// Creates a TouchTextBoxControl object
        /// </summary>
        public TouchTextBoxControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            Format = new Agility.Sdk.Model.Server.RegularExpression();
            Font = new FontInfo();
            // The label gets the same form identity as the text box it belongs to.
            Label = new TouchLabelControl(formIdentity);
            ControlType = (int)DalsaTix.Core.Model.Enumerations.FormControlType.TouchTextBox;
        }

        #endregion

        #region TouchTextBoxControl ICoreModelConvertible<TouchTextBoxControl> Members

        /// <summary>
        /// Converts the Sdk Model to a Core Model.
        /// </summary>
        /// <returns>Core Model.</returns>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchTextBoxControl coreModel = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchTextBoxControl(FormIdentity.ConvertToCoreModel());
            // The cast expects the base conversion to return the touch text box it was given. The
            // settings copied next cross enums by numeric cast, except LabelPosition, which goes
            // by name through a case-insensitive Enum.Parse, so a name missing from the core enum
            // throws ArgumentException.
            coreModel = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchTextBoxControl)base.ConvertToCoreModel(coreModel);
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).Text = Text;
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).FieldType = (DalsaTix.Core.Model.Enumerations.FieldTypesTextBox)FieldType;
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).MaxLength = MaxLength;
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).DecimalPrecision = DecimalPrecision;
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).AllowDecimals = AllowDecimals;
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).MinValue = MinValue;
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).MaxValue = MaxValue;
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).ValueWhenEmpty = ValueWhenEmpty;
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).HintText = HintText;
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).Format = Format.ConvertToCoreModel();
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).ErrorMessage = ErrorMessage;
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).Multiline = Multiline;
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).Font = Font.ConvertToCoreModel();
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).TextAlignment = (DalsaTix.Core.Model.Enumerations.TextAlignment)TextAlignment;
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).ShowLabel = ShowLabel;
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).Label = (DalsaTix.Core.Model.Forms.Controls.LabelControl)Label.ConvertToCoreModel();
            ((DalsaTix.Core.Model.Forms.Controls.TextBoxControl)coreModel).LabelPosition = (DalsaTix.Core.Model.Enumerations.LabelPosition)Enum.Parse(typeof(DalsaTix.Core.Model.Enumerations.LabelPosition), LabelPosition.ToString(CultureInfo.CurrentCulture), true);
            return coreModel;
        }


        /// <summary>
        /// Converts the Sdk Model control to a core model control
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreFormControl)
        {
            DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchTextBoxControl coreModel = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchTextBoxControl(FormIdentity.ConvertToCoreModel());
            // The base fills the control passed in, and the result is cast to the core touch text
            // box type, so the caller must pass a control of that type.
            return (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchTextBoxControl)base.ConvertToCoreModel(coreFormControl);
        }

        /// <summary>
        /// Converts from Core Model to Sdk model.
        /// </summary>
        /// <param name="coreModelObject">The Core Model to convert to an Sdk Model.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // A null source is rejected before the base conversion runs.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);
        }
        #endregion
        #region TouchTextBoxControl Public Methods

        /// <summary>
        /// Create events if form control supports events.
        /// </summary>
        public override void CreateEvents()
        {
            // Base events are added first, then KeyPress, KeyPressEnter and KeyPressLeave in that
            // order, each with an empty action collection to be filled later.
            base.CreateEvents();
            FormEvent keyPressEvent = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = (int)DalsaTix.Core.Model.Enumerations.FormEventType.KeyPress };

            FormControlEvents.Add(keyPressEvent);
            FormEvent keyPressEnterEvent = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = (int)DalsaTix.Core.Model.Enumerations.FormEventType.KeyPressEnter };

            FormControlEvents.Add(keyPressEnterEvent);
            FormEvent keyPressLeaveEvent = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = (int)DalsaTix.Core.Model.Enumerations.FormEventType.KeyPressLeave };

            FormControlEvents.Add(keyPressLeaveEvent);
        }

        /// <summary>
        /// Maps the properties of previous controls
        /// </summary>
        public void MapProperties(FormControl previousControl)
        {
            ArgumentValidator.ValidateForNotNull("previousControl", previousControl);
            // The base mapping runs first, so the combo box values below overwrite whatever it set
            // for the same members.
            base.MapProperties(previousControl);
            // This is an exact type test, so a class derived from DordalixComboBoxControl skips the
            // label, font and error message mapping.
            if (previousControl.GetType() == typeof(DordalixComboBoxControl))
            {
                DordalixComboBoxControl dordalixComboControl = previousControl as DordalixComboBoxControl;
                // Label and Font are copied by reference, so afterwards the new control and the
                // previous one share the same label and font objects.
                Label = dordalixComboControl.Label;
                ShowLabel = dordalixComboControl.ShowLabel;
                LabelPosition = dordalixComboControl.LabelPosition;
                ErrorMessage = dordalixComboControl.ErrorMessage;
                Font = dordalixComboControl.Font;
            }
        }
        #endregion
    }
}
