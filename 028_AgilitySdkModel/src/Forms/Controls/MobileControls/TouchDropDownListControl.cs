/*
 * Defines the SDK touch drop-down list and converts it to and from the core model's touch
 * drop-down. The constructors prepare static data, a default selection, a touch label, a lookup, a
 * font, text display and grid column widths for the conversions to use. ConvertToCoreModel copies
 * the full set of touch values onto a new core control after the base conversion. The overload
 * taking a core control only adds the label and control type to the base result. MapProperties
 * carries label and font settings over when the previous control is exactly a
 * DordalixTextFieldControl.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Forms.Controls.CaptureControls;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Lookups;
using Agility.Common.Validation;


namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Extension class for TouchDropDownListControl
    /// </summary>
    [DataContract(Name = "TouchDropDownListControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchDropDownListControl : DropDownListControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchDropDownListControl" /> class.
        /// </summary>
        public TouchDropDownListControl() : base()
        {
            // StaticData, DefaultSelection, Label and Font must be non-null because
            // ConvertToCoreModel converts each of them without a check. Only Lookup is tested for
            // null there.
            StaticData = new StaticDataItemCollection();
            DefaultSelection = new StaticDataItem();
            ShowLabel = true;
            Font = new FontInfo();
            Label = new TouchLabelControl();
            Lookup = new LookupItem();
            Display = (short)DalsaTix.Core.Model.Enumerations.Display.Text;
            // Configure the grid view.
            TextColumnWidth = 75;
            // Together with the text width of 75, the value width of 25 gives a total of 100.
            ValueColumnWidth = 25;
            ControlType = (short)FormControlType.TouchDropDown;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TouchDropDownListControl" /> class.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public TouchDropDownListControl(FormIdentity formIdentity)
            : base(formIdentity)
        {
            // Same defaults as the parameterless constructor. The form identity goes only to the
            // base, not to the label.
            StaticData = new StaticDataItemCollection();
            DefaultSelection = new StaticDataItem();
            ShowLabel = true;
            Font = new FontInfo();
            Label = new TouchLabelControl();
            Lookup = new LookupItem();
            Display = (short)DalsaTix.Core.Model.Enumerations.Display.Text;
            // Configure the grid view.
            TextColumnWidth = 75;
            ValueColumnWidth = 25;
            ControlType = (short)FormControlType.TouchDropDown;
        }

        #endregion

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>CoreFormControl.</returns>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            var touchDropDownControl = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchDropDownListControl(FormIdentity.ConvertToCoreModel());

            touchDropDownControl = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchDropDownListControl)base.ConvertToCoreModel(touchDropDownControl);

            // The label must convert to a core TouchLabelControl, otherwise the cast throws
            // InvalidCastException.
            touchDropDownControl.Label = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchLabelControl)Label.ConvertToCoreModel();
            // Label position is mapped here by a direct numeric cast rather than by name, so the
            // SDK and core enums must agree on numbers.
            touchDropDownControl.LabelPosition = (LabelPosition)LabelPosition;
            touchDropDownControl.ShowLabel = ShowLabel;

            // The converted items are copied one by one into a new core StaticDataItemCollection,
            // so the core control holds its own collection object rather than the one returned by
            // the conversion. An empty StaticData gives an empty collection.
            var staticDataItemCollection = StaticData.ConvertToCoreModel();
            touchDropDownControl.StaticData = new DalsaTix.Core.Model.Forms.Controls.StaticDataItemCollection();
            foreach (var staticDataItems in staticDataItemCollection)
            {
                touchDropDownControl.StaticData.Add(staticDataItems);
            }

            touchDropDownControl.DefaultSelection = DefaultSelection.ConvertToCoreModel();
            touchDropDownControl.ErrorMessage = ErrorMessage;
            touchDropDownControl.Font = Font.ConvertToCoreModel();
            // When Lookup is null, the core control's Lookup is left as its constructor set it.
            if (Lookup != null)
            {
                touchDropDownControl.Lookup = Lookup.ConvertToCoreModel();
            }

            // Display is stored as a short and cast straight to the core Display enum, so the
            // numbers must match. For example, the constructor default Display.Text round-trips to
            // the same member.
            touchDropDownControl.Display = (DalsaTix.Core.Model.Enumerations.Display)Display;

            // Configure the grid view.
            touchDropDownControl.TextColumnWidth = TextColumnWidth;
            touchDropDownControl.ValueColumnWidth = ValueColumnWidth;
            touchDropDownControl.ControlType = FormControlType.TouchDropDown;

            return touchDropDownControl;
        }

        /// <summary>
        /// Converts the drop down list control formcontrol object to Core model.
        /// </summary>
        /// <param name="coreFormControl">The core form control.</param>
        /// <returns>Core FormControl</returns>
        public DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreFormControl)
        {
            var touchDropDownControl = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchDropDownListControl(FormIdentity.ConvertToCoreModel());

            // The returned object is the base conversion of the supplied coreFormControl, cast to
            // the core touch drop-down. The cast throws InvalidCastException if the base returns
            // another type.
            touchDropDownControl = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchDropDownListControl)base.ConvertToCoreModel(coreFormControl);

            // Only the label and control type are added on top of the base result. Static data,
            // default selection, font, lookup, display and column widths are not copied by this
            // overload.
            touchDropDownControl.Label = (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchLabelControl)Label.ConvertToCoreModel();

            touchDropDownControl.ControlType = FormControlType.TouchDropDown;

            return touchDropDownControl;
        }

        /// <summary>
        /// Sets the core model to object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // ControlType is set before the base call here, so if the base conversion assigns
            // ControlType, its value is the one that remains.
            ControlType = (short)FormControlType.TouchDropDown;

            base.ConvertFromCoreModel(coreModelObject);
        }

        /// <summary>
        /// Create the Events for DropDown list Control
        /// </summary>
        public override void CreateEvents()
        {
            // Base drop-down events come first, then OnInitialize, OnLoad and BeforeRender, each
            // with an empty action collection.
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

        /// <summary>
        /// Map the Properties of Old Dropdown to New Dropdown
        /// </summary>
        /// <param name="previousControl">The Previous Control</param>
        public void MapProperties(FormControl previousControl)
        {
            // A null previous control is rejected before the base mapping runs.
            ArgumentValidator.ValidateForNotNull("previousControl", previousControl);

            base.MapProperties(previousControl);

            // GetType equality matches only the exact DordalixTextFieldControl type. A subclass of
            // it skips this block and keeps only the base mapping.
            if (previousControl.GetType() == typeof(DordalixTextFieldControl))
            {
                var dordalixPreviousControl = previousControl as DordalixTextFieldControl;

                // These values are assigned directly from the previous control after the base
                // mapping, so they replace whatever the base mapping set for the label, its
                // position, the error message and the font.
                Label = dordalixPreviousControl.Label;
                ShowLabel = dordalixPreviousControl.ShowLabel;
                LabelPosition = dordalixPreviousControl.LabelPosition;
                ErrorMessage = dordalixPreviousControl.ErrorMessage;
                Font = dordalixPreviousControl.Font;
            }
        }
    }
}
