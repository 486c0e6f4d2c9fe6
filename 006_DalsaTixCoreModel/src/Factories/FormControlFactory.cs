/*
 * Builds new form control objects that come with ready-made default settings. Every public
 * CreateControl overload ends in the overload that takes a numeric type code and an id. That
 * overload uses a switch on the code to pick a private builder, and the builder constructs the
 * concrete control and fills in its size, font and type-specific defaults. It then applies common
 * settings to the result: id, enabled flag, margin, security token, state, style and a fresh event
 * collection. The overloads without an id generate one with BinaryConverter.GenerateGuid, and the
 * overloads that take a bool can then replace the margin according to the server's form layout
 * mode. Label alignment and layout mode are read from GlobalSettings.ServerSettings when each
 * control is built, so a control takes whatever is configured at that moment.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Server;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using System.Linq;
using System.Globalization;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Factories
{
    /// <summary>
    /// Provides methods for the creation of a FormControl object.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok")]
    public static class FormControlFactory
    {
        /// <summary>
        /// Creates template for a new control.
        /// </summary>
        /// <param name="formIdentity">The identity of the form.</param>
        /// <param name="formControlType">Type of the form control.</param>
        /// <param name="setDefaultMargin">Whether to set the defaul margin</param>
        /// <returns>Reference to the control.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok")]
        public static FormControl CreateControl(FormIdentity formIdentity, Int16 formControlType, bool setDefaultMargin)
        {
            // Delegates to the id overload with a freshly generated id. The control that comes
            // back already carries all the common defaults, including a margin of 2 on every side,
            // before the layout check below runs.
            FormControl formControl = CreateControl(formIdentity, formControlType, BinaryConverter.GenerateGuid());

            // set default margin depending on the layout
            FormLayout layoutMode = GlobalSettings.ServerSettings.ServerEntity.FormWidthMode;
            // With the flag set and a Flow layout, the margin is rebuilt with 0 as its first value
            // and 2 for the other three.
            if (setDefaultMargin && layoutMode == FormLayout.Flow)
            {
                formControl.Margin = new Margin(0, 2, 2, 2);
            }
            else if (setDefaultMargin)
            {
                // With the flag set under any other layout, the margin is 2 on every side, the
                // same value the id overload already applied. When the flag is false neither
                // branch runs, and the margin of 2 from the id overload is kept.
                formControl.Margin = new Margin(2);
            }

            // The caller receives the control with its final margin.
            return formControl;
        }

        /// <summary>
        /// Creates template for a new control with a new id, without the layout's default margin.
        /// </summary>
        public static FormControl CreateControl(FormIdentity formIdentity, Int16 formControlType)
        {
            // Follows the same path as the bool overload with false. No layout check is made, and
            // the control keeps the margin of 2 applied by the id overload.
            return CreateControl(formIdentity, formControlType, BinaryConverter.GenerateGuid());
        }

        /// <summary>
        /// Creates template for a new control of the given type.
        /// </summary>
        public static FormControl CreateControl(FormIdentity formIdentity, FormControlType formControlType)
        {
            // The enum is cast to its underlying short value, so its numeric code is what the
            // switch in the id overload matches on.
            return CreateControl(formIdentity, (short)formControlType);
        }

        /// <summary>
        /// Creates template for a new control of the given type.
        /// </summary>
        public static FormControl CreateControl(FormIdentity formIdentity, FormControlType formControlType, bool setDefaultMargin)
        {
            // Cast to short and routed through the bool overload, so the layout-dependent margin
            // applies when setDefaultMargin is true.
            return CreateControl(formIdentity, (short)formControlType, setDefaultMargin);
        }

        /// <summary>
        /// Creates template for a new control whose ControlType value is the control type code.
        /// </summary>
        public static FormControl CreateControl(FormIdentity formIdentity, ControlType controlType, bool setDefaultMargin)
        {
            // Only the numeric value of the ControlType member reaches the switch. The builder
            // chosen is the one whose FormControlType case has the same number, and a number that
            // matches no case falls to the default branch.
            return CreateControl(formIdentity, (short)controlType, setDefaultMargin);
        }

        /// <summary>
        /// Creates template for a new control.
        /// </summary>
        /// <param name="formIdentity">The identity of the form.</param>
        /// <param name="formControlType">Type of the form control.</param>
        /// <param name="id">The id.</param>
        /// <returns>Reference to the control.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok")]
        public static FormControl CreateControl(FormIdentity formIdentity, Int16 formControlType, string id)
        {
            // Every branch of the switch below, the default included, assigns a newly constructed
            // control. The common settings after the switch therefore always act on a non-null
            // object.
            FormControl formControl = null;
            // Each listed type code maps to exactly one private builder. The enumeration constants
            // are cast to short because the parameter is Int16 and the case labels must match its
            // type.
            switch (formControlType)
            {
                case (short)FormControlType.TextBox:
                    formControl = CreateTextBox(formIdentity);
                    break;
                case (short)FormControlType.Button:
                    formControl = CreateButton(formIdentity);
                    break;
                case (short)FormControlType.CustomActionButton:
                    formControl = CreateCustomActionButton(formIdentity);
                    break;
                case (short)FormControlType.Label:
                    formControl = CreateLabel(formIdentity);
                    break;
                case (short)FormControlType.Image:
                    formControl = CreateImage(formIdentity);
                    break;
                case (short)FormControlType.DropDownList:
                    formControl = CreateDropDownList(formIdentity);
                    break;
                case (short)FormControlType.CheckBox:
                    formControl = CreateCheckBox(formIdentity);
                    break;
                case (short)FormControlType.Table:
                    formControl = CreateTable(formIdentity);
                    break;
                case (short)FormControlType.RadioButtonList:
                    formControl = CreateRadioButtonList(formIdentity);
                    break;
                case (short)FormControlType.Calendar:
                    formControl = CreateCalendar(formIdentity);
                    break;
                case (short)FormControlType.Tab:
                    formControl = CreateTab(formIdentity);
                    break;
                case (short)FormControlType.Hyperlink:
                    formControl = CreateHyperlink(formIdentity);
                    break;
                case (short)FormControlType.HorizontalRule:
                    formControl = CreateHorizontalRule(formIdentity);
                    break;
                case (short)FormControlType.EmbeddedPage:
                    formControl = CreateEmbeddedPage(formIdentity);
                    break;
                case (short)FormControlType.ReportViewer:
                    formControl = CreateReportViewer(formIdentity);
                    break;
                case (short)FormControlType.EntityInstance:
                    formControl = CreateEntity(formIdentity);
                    break;
                case (short)FormControlType.Dashboard:
                    formControl = CreateDashboard(formIdentity);
                    break;
                case (short)FormControlType.CaseHealth:
                    formControl = CreateCaseHealth(formIdentity);
                    break;
                case (short)FormControlType.LanguageSelector:
                    formControl = CreateLanguageSelector(formIdentity);
                    break;
                case (short)FormControlType.FileUpload:
                    formControl = CreateFileUpload(formIdentity);
                    break;
                case (short)FormControlType.ProcessViewer:
                    formControl = CreateProcessViewer(formIdentity);
                    break;
                case (short)FormControlType.CaptureCheckBox:
                    formControl = CreateCaptureCheckBox(formIdentity);
                    break;
                case (short)FormControlType.CaptureComboBox:
                    formControl = CreateCaptureComboBox(formIdentity);
                    break;
                case (short)FormControlType.CaptureDocumentReview:
                    formControl = CreateCaptureDocumentReview(formIdentity);
                    break;
                case (short)FormControlType.CaptureGroup:
                    formControl = CreateCaptureGroup(formIdentity);
                    break;
                case (short)FormControlType.CaptureMiniViewer:
                    formControl = CreateCaptureMiniViewer(formIdentity);
                    break;
                case (short)FormControlType.CaptureCreateNewJobScan:
                    formControl = CreateCaptureCreateNewJobScan(formIdentity);
                    break;
                case (short)FormControlType.CaptureCreateNewActivityScan:
                    formControl = CreateCaptureCreateNewActivityScan(formIdentity);
                    break;
                case (short)FormControlType.CaptureTable:
                    formControl = CreateCaptureTable(formIdentity);
                    break;
                case (short)FormControlType.CaptureTextField:
                    formControl = CreateCaptureTextField(formIdentity);
                    break;
                case (short)FormControlType.CaptureValidation:
                    formControl = CreateCaptureValidation(formIdentity);
                    break;
                case (short)FormControlType.CaptureVerification:
                    formControl = CreateCaptureVerification(formIdentity);
                    break;
                case (short)FormControlType.WorkQueue:
                    formControl = CreateWorkQueue(formIdentity);
                    break;
                case (short)FormControlType.JobList:
                    formControl = CreateJobList(formIdentity);
                    break;
                case (short)FormControlType.Checklist:
                    formControl = CreateChecklist(formIdentity);
                    break;
                case (short)FormControlType.Summary:
                    formControl = CreateSummary(formIdentity);
                    break;
                case (short)FormControlType.ResourceTree:
                    formControl = CreateResourceTree(formIdentity);
                    break;
                case (short)FormControlType.DeviceComboBox:
                    // The DeviceComboBox and DeviceTextField codes are served by builders whose
                    // names differ from the codes themselves, so a search by code name will not
                    // find them.
                    formControl = CreateDordalixComboBox(formIdentity);
                    break;
                case (short)FormControlType.DeviceTextField:
                    formControl = CreateDordalixTextField(formIdentity);
                    break;
                case (short)FormControlType.DocumentViewer:
                    formControl = CreateDocumentViewer(formIdentity);
                    break;
                case (short)FormControlType.DocumentContainer:
                    formControl = CreateDocumentContainer(formIdentity);
                    break;
                case (short)FormControlType.TouchTextBox:
                    formControl = CreateTouchTextBox(formIdentity);
                    break;
                case (short)FormControlType.TouchCheckBox:
                    formControl = CreateTouchCheckBox(formIdentity);
                    break;
                case (short)FormControlType.TouchCalendar:
                    formControl = CreateTouchCalendar(formIdentity);
                    break;
                case (short)FormControlType.TouchDropDown:
                    formControl = CreateTouchDropDown(formIdentity);
                    break;
                case (short)FormControlType.TouchLabel:
                    formControl = CreateTouchLabel(formIdentity);
                    break;
                case (short)FormControlType.TouchButton:
                    formControl = CreateTouchButton(formIdentity);
                    break;
                case (short)FormControlType.TouchTable:
                    formControl = CreateTouchTable(formIdentity);
                    break;
                case (short)FormControlType.ThumbnailViewerControl:
                    formControl = CreateThumbnailViewer(formIdentity);
                    break;
                case (short)FormControlType.WordCloudControl:
                    formControl = CreateWordCloud(formIdentity);
                    break;
                default:
                    // Any code not listed above, including values outside the enumeration,
                    // produces a generative AI chat control and raises no error. A caller
                    // therefore cannot tell an unknown code from the result.
                    formControl = CreateGenerativeAIChat(formIdentity);
                    break;
            }

            // The common settings run after the builder, so they override anything a builder set
            // for these properties. For example, the Enabled, State and Margin values written by
            // CreateTouchButton or CreateTouchTable are written again here. A per-type default for
            // any of these properties has to be changed at this point, not in the builder.
            formControl.Id = id;
            formControl.Enabled = true;
            // A margin of 2 on every side is the base value for every control type. The overloads
            // that take setDefaultMargin may replace it afterwards.
            formControl.Margin = new Margin(2);
            formControl.SecurityToken = null;
            // State and Style are plain strings, so a typo here would not be caught by the
            // compiler.
            formControl.State = "Optional";
            formControl.Style = "Default";
            formControl.ExpandToFit = true;
            // An empty event collection is assigned immediately before CreateEvents. CreateEvents
            // therefore runs against a fresh collection rather than one left behind by a builder.
            formControl.FormControlEvents = new FormEventCollection();
            // CreateEvents is called last, after the id and the other common properties are set,
            // so anything it reads from them sees their final values.
            formControl.CreateEvents();
            return formControl;
        }

        /// <summary>
        /// Creates the button.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Reference to a ButtonControl object.</returns>
        private static FormControl CreateButton(FormIdentity formIdentity)
        {
            // The default button is 78 wide and 30 high, larger than the 22-high size most
            // builders use.
            ButtonControl control = new ButtonControl(formIdentity);
            control.Height = 30;
            control.Width = 78;
            control.DisplayIndex = 1;
            // The FontInfo is assigned first because the next three lines write Name, Size and
            // Color into control.Font.
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            // Colors are ARGB hex strings. This value, opaque black, is reused by most builders in
            // this class.
            control.Font.Color = "#FF000000";
            control.TextAlignment = TextAlignment.Center;
            // The confirmation object is created before its Source is written. Source is a plain
            // string, "Dynamic".
            control.Confirmation = new ConfirmationDetails();
            control.Confirmation.Source = "Dynamic";
            // Buttons built here trigger validation by default, and so do touch buttons.
            control.CausesValidation = true;
            return control;
        }

        /// <summary>
        /// Creates the custom action button
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Reference to a CustomActionButton object.</returns>
        private static FormControl CreateCustomActionButton(FormIdentity formIdentity)
        {
            // A custom action button is smaller than a normal button, 40 by 22. Its font gets only
            // a name, with no size or color.
            CustomActionButton control = new CustomActionButton(formIdentity);
            control.Height = 22;
            control.Width = 40;
            control.DisplayIndex = 1;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.TextAlignment = TextAlignment.Center;
            // The menu item collection starts empty and the icon mapping starts as a new
            // MappedItem, so both objects exist on a new control.
            control.MenuItems = new CustomActionMenuItemCollection();
            control.Icon = new MappedItem();
            return control;
        }

        /// <summary>
        /// Creates the touch button control. By defult, width is set to 100%.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Reference to a touch button control.</returns>
        private static FormControl CreateTouchButton(FormIdentity formIdentity)
        {
            // The object initializer sets only DisplayIndex and Height. No pixel Width is given,
            // because the width comes from PercentageWidth below.
            TouchButtonControl control = new TouchButtonControl(formIdentity)
            {
                DisplayIndex = 1,
                Height = 22
            };

            // The font is built with an initializer that sets the same name, size and black color
            // the non-touch builders use.
            control.Font = new FontInfo()
            {
                Name = "Arial",
                Size = 11,
                Color = "#FF000000"
            };

            // TextAlignment is qualified with the Enumerations namespace here, unlike in
            // CreateButton; both refer to the same Center value.
            control.TextAlignment = Enumerations.TextAlignment.Center;
            control.Confirmation = new ConfirmationDetails();
            control.Confirmation.Source = "Dynamic";
            control.CausesValidation = true;
            // ControlLayout is set to 1 by every touch builder in this class: button, text box,
            // label, calendar, check box, drop-down and table.
            control.ControlLayout = 1;

            // Margin and State are also set here, but CreateControl writes the same values again
            // after the switch.
            control.Margin = new Margin(2);
            control.State = "Optional";
            control.PercentageWidth = 100;
            // This builder sets ControlType explicitly, while several others leave it to the
            // control's constructor.
            control.ControlType = FormControlType.TouchButton;
            return control;
        }

        /// <summary>
        /// Creates the text box.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Reference to a TextBoxControl object.</returns>
        private static FormControl CreateTextBox(FormIdentity formIdentity)
        {
            // The standard text box is 150 by 22, a size shared by many single-line controls in
            // this class.
            TextBoxControl control = new TextBoxControl(formIdentity);
            control.Height = 22;
            control.Width = 150;
            control.DisplayIndex = 1;
            control.ShowLabel = true;
            control.MaxLength = 0;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.FieldType = FieldTypesTextBox.String;
            // The format is a new RegularExpression with the identity name "Custom" and an empty
            // expression. Writing Format.Identity.Name relies on the RegularExpression constructor
            // providing an Identity object.
            control.Format = new RegularExpression();
            control.Format.Identity.Name = "Custom";
            control.Format.Expression = string.Empty;
            // ValueWhenEmpty starts as an empty string and the box is editable.
            control.ValueWhenEmpty = string.Empty;
            control.ReadOnly = false;
            // Label position is copied from the server's form control settings when the control is
            // built. The same line appears in every builder that shows a label beside its input.
            control.LabelPosition = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.LabelAlignment;
            return control;
        }

        /// <summary>
        /// Creates the touch text box control.By default, width is set to 100%.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Reference to a touch text box control.</returns>
        private static FormControl CreateTouchTextBox(FormIdentity formIdentity)
        {
            // Same defaults as CreateTextBox except that the width is given as a percentage, and
            // ControlType and ControlLayout are set explicitly.
            TouchTextBoxControl control = new TouchTextBoxControl(formIdentity);
            control.Height = 22;
            control.DisplayIndex = 1;
            control.ShowLabel = true;
            control.MaxLength = 0;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.FieldType = FieldTypesTextBox.String;
            control.Format = new RegularExpression();
            control.Format.Identity.Name = "Custom";
            control.Format.Expression = string.Empty;
            control.ValueWhenEmpty = string.Empty;
            control.ReadOnly = false;
            // A PercentageWidth of 100 takes the place of the pixel width of 150 used by the plain
            // text box.
            control.PercentageWidth = 100;
            control.ControlType = FormControlType.TouchTextBox;
            control.ControlLayout = 1;
            control.LabelPosition = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.LabelAlignment;
            return control;
        }

        /// <summary>
        /// Creates the touch label control. By default, width is set to 100%.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Reference to a touch label control.</returns>
        private static FormControl CreateTouchLabel(FormIdentity formIdentity)
        {
            // A touch label gets only height, font, width percentage, type and layout, and has no
            // label-position setting.
            TouchLabelControl control = new TouchLabelControl(formIdentity);
            control.Height = 22;
            control.DisplayIndex = 1;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.PercentageWidth = 100;
            control.ControlType = FormControlType.TouchLabel;
            control.ControlLayout = 1;
            return control;
        }

        /// <summary>
        /// Creates the touch calendar control. By default, width is set to 100%.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Reference to a touch calendar control.</returns>
        private static FormControl CreateTouchCalendar(FormIdentity formIdentity)
        {
            // A touch calendar mirrors CreateCalendar but sizes by percentage and sets its type
            // and layout.
            TouchCalendarControl control = new TouchCalendarControl(formIdentity);
            control.Height = 22;
            control.DisplayIndex = 1;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.ReadOnly = false;
            control.PercentageWidth = 100;
            control.ControlType = FormControlType.TouchCalendar;
            control.ControlLayout = 1;
            control.LabelPosition = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.LabelAlignment;
            return control;
        }

        /// <summary>
        /// Creates the touch checkbox control. By default, width is set to 100%.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Reference to a touch checkbox control.</returns>
        private static FormControl CreateTouchCheckBox(FormIdentity formIdentity)
        {
            TouchCheckBoxControl control = new TouchCheckBoxControl(formIdentity);
            control.Height = 22;
            // Touch check boxes, like plain check boxes, start in the checked state.
            control.IsChecked = true;
            control.DisplayIndex = 1;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.ShowLabel = true;
            control.PercentageWidth = 100;
            control.ControlType = FormControlType.TouchCheckBox;
            control.ControlLayout = 1;
            control.LabelPosition = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.LabelAlignment;
            return control;
        }

        /// <summary>
        /// Creates the touch dropdown list control. By default, width is set to 100%
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Reference to a touch drop down list control.</returns>
        private static FormControl CreateTouchDropDown(FormIdentity formIdentity)
        {
            // No DisplayIndex is set in this builder, so it keeps whatever value the constructor
            // gives.
            TouchDropDownListControl control = new TouchDropDownListControl(formIdentity);
            control.Height = 22;
            // Items starts as an empty list of objects, and Lookup starts as a new data source
            // entity.
            control.Items = new List<object>();
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.Lookup = new ChoiceDataSourceEntity();
            control.ReadOnly = false;
            control.PercentageWidth = 100;
            control.ControlType = FormControlType.TouchDropDown;
            control.ControlLayout = 1;
            // DefaultSelection is a new StaticDataItem, so the control never starts with a null
            // selection.
            control.DefaultSelection = new StaticDataItem();
            // The value and text column widths, 25 and 75, add up to 100.
            control.ValueColumnWidth = 25;
            control.TextColumnWidth = 75;
            control.LabelPosition = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.LabelAlignment;
            return control;
        }

        /// <summary>
        /// Creates the label.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Reference to a LabelControl object.</returns>
        private static FormControl CreateLabel(FormIdentity formIdentity)
        {
            // A plain label has only size, display index and font; there is no label position
            // because the control is the label.
            LabelControl control = new LabelControl(formIdentity);
            control.Height = 22;
            control.Width = 150;
            control.DisplayIndex = 1;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            return control;
        }

        /// <summary>
        /// Creates the calendar.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Reference to a CalendarControl object.</returns>
        private static FormControl CreateCalendar(FormIdentity formIdentity)
        {
            // The calendar uses the common 150 by 22 size and is editable.
            CalendarControl control = new CalendarControl(formIdentity);
            control.Height = 22;
            control.Width = 150;
            control.DisplayIndex = 1;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.ReadOnly = false;
            control.LabelPosition = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.LabelAlignment;
            return control;
        }

        /// <summary>
        /// Creates the table, and adds two columns with default values.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Reference to a TableControl object.</returns>
        private static FormControl CreateTable(FormIdentity formIdentity)
        {
            // The table is 250 by 100 with 2 rows and 2 columns. NoOfColumns matches the two
            // column objects added below, so adding or removing a column means changing this count
            // too.
            TableControl control = new TableControl(formIdentity);
            control.Height = 100;
            control.Width = 250;
            control.NoOfRows = 2;
            control.NoOfColumns = 2;
            control.DisplayIndex = 1;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            // The header font gets its own FontInfo with a black color, while the body font gets
            // only a name and size.
            control.HeaderFont = new FontInfo();
            control.HeaderFont.Name = "Arial";
            control.HeaderFont.Color = "#FF000000";
            control.HeaderFont.Size = 11;
            control.AutoFit = true;
            // The column collection must be assigned before the Columns.Add calls below.
            control.Columns = new TableControlColumnCollection();

            // "Column" + 1 concatenates to "Column1". DisplayName and Title get the same text.
            TableControlColumn col1 = new TableControlColumn();
            col1.DisplayName = "Column" + 1;
            col1.Title = "Column" + 1;
            col1.DataType = "String";
            // The column starts with UseStaticData set to true, an empty StaticData collection and
            // DataSource "Dynamic", all set below.
            col1.UseStaticData = true;
            // The two columns are 100 each, 200 in total, which fits inside the table width of
            // 250. AutoFit is also enabled.
            col1.Width = 100;
            col1.StaticData = new StaticDataItemCollection();
            col1.ControlType = "Text";
            col1.DataSource = "Dynamic";
            col1.Visible = true;
            col1.ValueWhenEmpty = string.Empty;
            control.Columns.Add(col1);

            // The second column is identical to the first except for the number, which gives
            // "Column2".
            TableControlColumn col2 = new TableControlColumn();
            col2.DisplayName = "Column" + 2;
            col2.Title = "Column" + 2;
            col2.DataType = "String";
            col2.UseStaticData = true;
            col2.Width = 100;
            col2.StaticData = new StaticDataItemCollection();
            col2.ControlType = "Text";
            col2.DataSource = "Dynamic";
            col2.Visible = true;
            col2.ValueWhenEmpty = string.Empty;
            control.Columns.Add(col2);
            return control;
        }

        /// <summary>
        /// Creates the touch table control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a TouchTable control</returns>
        private static FormControl CreateTouchTable(FormIdentity formIdentity)
        {
            // The touch table sets its rows, columns, display index and type through an object
            // initializer.
            TouchTableControl control = new TouchTableControl(formIdentity)
            {
                NoOfRows = 2,
                NoOfColumns = 2,
                DisplayIndex = 1,
                ControlType = FormControlType.TouchTable
            };

            // Neither font is given a color here, unlike the header font of CreateTable.
            control.Font = new FontInfo()
            {
                Name = "Arial",
                Size = 11,
            };

            control.HeaderFont = new FontInfo()
            {
                Name = "Arial",
                Size = 11
            };

            control.AutoFit = true;
            control.Columns = new TableControlColumnCollection();
            // Enabled, State and Margin are set again by CreateControl after the switch; Visible
            // is set only here.
            control.Enabled = true;
            control.State = "Optional";
            control.Visible = true;
            control.ControlLayout = 1;
            control.Margin = new Margin(2);
            control.PercentageWidth = 100;

            // The columns are TouchTableControlColumn objects, which carry a PercentageWidth as
            // well as a Width.
            TouchTableControlColumn col1 = new TouchTableControlColumn();
            col1.DisplayName = "Column" + 1;
            col1.Title = "Column" + 1;
            col1.DataType = "String";
            col1.UseStaticData = true;
            col1.Width = Convert.ToDouble(50, System.Globalization.CultureInfo.InvariantCulture);
            col1.StaticData = new StaticDataItemCollection();
            col1.ControlType = "Text";
            col1.DataSource = "Dynamic";
            col1.Visible = true;
            // Each of the two columns takes 50 percent, so together they fill the full width.
            col1.PercentageWidth = 50;
            col1.ValueWhenEmpty = string.Empty;
            control.Columns.Add(col1);

            // The second touch column is identical to the first apart from its number, "Column2".
            TouchTableControlColumn col2 = new TouchTableControlColumn();
            col2.DisplayName = "Column" + 2;
            col2.Title = "Column" + 2;
            col2.DataType = "String";
            col2.UseStaticData = true;
            col2.Width = Convert.ToDouble(50, System.Globalization.CultureInfo.InvariantCulture);
            col2.StaticData = new StaticDataItemCollection();
            col2.ControlType = "Text";
            col2.DataSource = "Dynamic";
            col2.Visible = true;
            col2.PercentageWidth = 50;
            col2.ValueWhenEmpty = string.Empty;
            control.Columns.Add(col2);
            return control;
        }

        /// <summary>
        /// Creates the check box.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Reference to a CheckBoxControl object.</returns>
        private static FormControl CreateCheckBox(FormIdentity formIdentity)
        {
            // A plain check box is 150 by 22, starts checked and is editable.
            CheckBoxControl control = new CheckBoxControl(formIdentity);
            control.Height = 22;
            control.Width = 150;
            control.IsChecked = true;
            control.ReadOnly = false;
            control.DisplayIndex = 1;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.ShowLabel = true;
            control.LabelPosition = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.LabelAlignment;
            return control;
        }

        /// <summary>
        /// Creates the drop down list.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Reference to a DropDownListControl object.</returns>
        private static FormControl CreateDropDownList(FormIdentity formIdentity)
        {
            // The drop-down has the same defaults as the touch drop-down minus the percentage
            // width, type, layout, default selection and column widths.
            DropDownListControl control = new DropDownListControl(formIdentity);
            control.Height = 22;
            control.Width = 150;
            control.Items = new List<object>();
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.Lookup = new ChoiceDataSourceEntity();
            control.ReadOnly = false;
            control.LabelPosition = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.LabelAlignment;
            return control;
        }

        /// <summary>
        /// Creates the image control.
        /// </summary>
        /// <param name="formIdentity">the form identity</param>
        /// <returns>Reference to an image control.</returns>
        private static FormControl CreateImage(FormIdentity formIdentity)
        {
            // An image starts with an empty source and resizes to fit its 150 by 22 box.
            ImageControl imageControl = new ImageControl(formIdentity);
            imageControl.Height = 22;
            imageControl.Width = 150;
            imageControl.ResizeToFit = true;
            imageControl.ImageSource = string.Empty;
            return imageControl;
        }

        /// <summary>
        /// Creates a radio button list and adds default radio buttons.
        /// </summary>
        /// <param name="formIdentity">the form identity.</param>
        /// <returns>Reference to a RadioButtonListControl object.</returns>
        private static FormControl CreateRadioButtonList(FormIdentity formIdentity)
        {
            // Both radio options are built before the list control that holds them. They get Text
            // and Name "Option1" and "Option2", and ButtonValue 1 and 2.
            RadioButtonControl rbl1 = new RadioButtonControl();
            rbl1.Text = "Option" + 1;
            rbl1.ButtonValue = 1;
            rbl1.Height = 22;
            rbl1.Width = 150;
            rbl1.Enabled = true;
            // Exactly one of the two options starts checked, the first.
            rbl1.IsChecked = true;
            rbl1.Name = "Option" + 1;

            RadioButtonControl rbl2 = new RadioButtonControl();
            rbl2.Text = "Option" + 2;
            rbl2.ButtonValue = 2;
            rbl2.Height = 22;
            rbl2.Width = 150;
            rbl2.Enabled = true;
            rbl2.IsChecked = false;
            rbl2.Name = "Option" + 2;

            // The item collection is assigned before the two options are added to it.
            RadioButtonListControl listControl = new RadioButtonListControl(formIdentity);
            listControl.Items = new RadioButtonControlCollection();
            listControl.Items.Add(rbl1);
            listControl.Items.Add(rbl2);
            listControl.DisplayIndex = 1;
            // The options are stacked vertically.
            listControl.Direction = RadioButtonListDirection.Vertical;
            listControl.ShowLabel = true;
            listControl.Font = new FontInfo();
            listControl.Font.Name = "Arial";
            listControl.Font.Size = 11;
            listControl.Font.Color = "#FF000000";
            // The list is 250 by 50, which fits two options of height 22 stacked vertically (22 +
            // 22 = 44, below 50).
            listControl.Width = 250;
            listControl.Height = 50;
            listControl.LabelPosition = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.LabelAlignment;
            return listControl;
        }

        /// <summary>
        /// Creates the tab.
        /// </summary>
        /// <param name="formIdentity">the form identity</param>
        /// <returns>Reference to a TabControl object.</returns>
        private static FormControl CreateTab(FormIdentity formIdentity)
        {
            // The tab container is 900 by 500, the largest default size in this class.
            TabControl control = new TabControl(formIdentity);
            control.Height = 500;
            control.Width = 900;
            // NoOfTabs is 1 to match the single TabControlItem added below, and the two must be
            // kept in step.
            control.NoOfTabs = 1;
            control.DisplayIndex = 1;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            // TabOrientation is stored as a string, and TabOrientation.Top.ToString() gives "Top".
            control.TabOrientation = TabOrientation.Top.ToString();
            control.Visible = true;
            control.Tabs = new TabControlItemCollection();

            // The one default tab is titled "New Tab" and is visible and enabled.
            TabControlItem tabControlItem = new TabControlItem();
            tabControlItem.Text = "New Tab";
            tabControlItem.Visible = true;
            tabControlItem.Enabled = true;

            control.Tabs.Add(tabControlItem);
            return control;
        }

        /// <summary>
        /// Creates the embedded page.
        /// </summary>
        /// <param name="formIdentity">the form identity</param>
        /// <returns>Reference to an EmbeddedPageControl object.</returns>
        private static FormControl CreateEmbeddedPage(FormIdentity formIdentity)
        {
            // Text holds a fixed absolute web address that the embedded page shows by default. The
            // page is 300 by 150 and has a border.
            EmbeddedPageControl control = new EmbeddedPageControl(formIdentity);
            control.Text = "http://www.galtarix.com";
            control.Height = 150;
            control.Width = 300;
            control.DisplayIndex = 1;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Border = BorderStyle.WithBorder;
            return control;
        }

        /// <summary>
        /// Creates the hyperlink control.
        /// </summary>
        /// <param name="formIdentity">the form identity</param>
        /// <returns>Reference to a HyperlinkControl control.</returns>
        private static FormControl CreateHyperlink(FormIdentity formIdentity)
        {
            HyperlinkControl control = new HyperlinkControl(formIdentity);
            control.Height = 22;
            control.Width = 150;
            // Parsing with UriKind.Absolute throws UriFormatException if the literal is not an
            // absolute address. ToString returns the normalized form, which adds a trailing slash
            // for a host-only address.
            control.NavigationUrl = new Uri("http://www.galtarix.com", UriKind.Absolute).ToString();
            control.DisplayIndex = 1;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            // The hyperlink font color is a different ARGB value from the black used by the other
            // builders.
            control.Font.Color = "#FF0000FF";
            // The redirect target is a new FormActionIdentity with an empty name.
            control.Redirect = new FormActionIdentity();
            control.Redirect.Name = string.Empty;
            return control;
        }

        /// <summary>
        /// Creates the horizontal rule control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a HorizontalRuleControl control.</returns>
        private static FormControl CreateHorizontalRule(FormIdentity formIdentity)
        {
            HorizontalRuleControl control = new HorizontalRuleControl(formIdentity);
            // The rule is 2 high and no width is set here.
            control.Height = 2;
            control.DisplayIndex = 1;
            // Black as an ARGB string, "#FF000000", the form used elsewhere in this file.
            control.Color = string.Format(CultureInfo.InvariantCulture, "#{0:X8}", System.Drawing.Color.Black.ToArgb());
            return control;
        }

        /// <summary>
        /// Creates the reporting services control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a Reporting Services control</returns>
        private static FormControl CreateReportViewer(FormIdentity formIdentity)
        {
            // The report viewer is 300 by 250 and gets three ARGB color strings for alternate
            // rows, background and foreground.
            ReportViewerControl control = new ReportViewerControl(formIdentity);
            control.Height = 250;
            control.Width = 300;
            control.DisplayIndex = 1;
            control.AlternateRowColor = "#00000000";
            control.BackColor = "#FFFFFFFF";
            control.ForeColor = "#FF000000";
            return control;
        }

        /// <summary>
        /// Creates the job list control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a JobListControl control.</returns>
        private static FormControl CreateJobList(FormIdentity formIdentity)
        {
            // The job list is 300 by 250 with a black Arial font.
            JobListControl control = new JobListControl(formIdentity);
            control.Height = 250;
            control.Width = 300;
            control.DisplayIndex = 1;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.Visible = true;
            // All three date filters start at All and the status filter at active jobs, so a new
            // list applies no date restriction.
            control.CreationDate = DueDateFilter.All;
            control.DueDate = DueDateFilter.All;
            control.CompletionDate = DueDateFilter.All;
            control.Status = JobCriteriaStatus.JobCriteriaActive;
            control.SearchSubCategories = true;
            // JobType and Title are plain strings, "All" and "Jobs".
            control.JobType = "All";
            // The search box, the expanded query list, the header action button, multiple
            // selection and the view selector all start enabled.
            control.ShowSearch = true;
            control.ShowQueryListExpanded = true;
            control.ShowHeaderActionButton = true;
            control.MultiSelect = true;
            control.ShowViewSelector = true;
            control.Title = "Jobs";
            return control;
        }

        /// <summary>
        /// Creates the summary list control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a Summary control.</returns>
        private static FormControl CreateSummary(FormIdentity formIdentity)
        {
            // The summary sets both its own foreground color and its font color to the same black.
            SummaryControl control = new SummaryControl(formIdentity);
            control.Height = 250;
            control.Width = 300;
            control.DisplayIndex = 1;
            control.BackColor = "#FFFFFFFF";
            control.ForeColor = "#FF000000";
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.Visible = true;
            return control;
        }

        /// <summary>
        /// Creates the checklist list control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a Checklist control.</returns>
        private static FormControl CreateChecklist(FormIdentity formIdentity)
        {
            // The checklist gets only a size and a display index; everything else comes from its
            // constructor.
            ChecklistControl control = new ChecklistControl(formIdentity);
            control.Height = 250;
            control.Width = 300;
            control.DisplayIndex = 1;
            return control;
        }

        /// <summary>
        /// Creates the ResourceTreeControl.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a ResourceTreeControl control.</returns>
        private static FormControl CreateResourceTree(FormIdentity formIdentity)
        {
            // The resource tree uses the small 150 by 22 size.
            ResourceTreeControl resource = new ResourceTreeControl(formIdentity);
            resource.Height = 22;
            resource.Width = 150;
            resource.DisplayIndex = 1;
            // Categories, groups, workers and icons are all shown.
            resource.ShowCategories = true;
            resource.ShowGroups = true;
            resource.ShowWorkers = true;
            resource.ShowIcons = true;
            resource.ConsumeWorkers = true;
            resource.ConsumeRoles = true;
            resource.ConsumeRoleMembers = true;
            resource.ConsumeExternalUsers = true;
            resource.ConsumeGroups = true;
            resource.IncludeAllCategory = true;
            // Every Consume flag is true except ConsumeCategories, even though ShowCategories is
            // true.
            resource.ConsumeCategories = false;
            resource.LabelPosition = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.LabelAlignment;
            return resource;
        }

        /// <summary>
        /// Creates the EntityInstance control.
        /// </summary>
        /// <param name="formIdentity">The identity of the form.</param>
        /// <returns>Reference to a EntityInstance control</returns>
        private static FormControl CreateEntity(FormIdentity formIdentity)
        {
            // An entity instance control allows add, delete and update by default.
            EntityInstanceControl entity = new EntityInstanceControl(formIdentity);
            entity.Height = 250;
            entity.Width = 300;
            entity.DisplayIndex = 1;
            entity.AllowAdd = true;
            entity.AllowDelete = true;
            entity.AllowUpdate = true;
            // EntityInstanceId is a new mapping with an empty name.
            entity.EntityInstanceId = new MappedItem();
            entity.EntityInstanceId.Name = string.Empty;
            entity.Border = BorderStyle.WithBorder;
            entity.Visible = true;
            return entity;
        }

        /// <summary>
        /// Creates the dashboard control.
        /// </summary>
        /// <param name="formIdentity">The identity of the form.</param>
        /// <returns>Reference to a dashboard control</returns>
        private static FormControl CreateDashboard(FormIdentity formIdentity)
        {
            // The dashboard is 300 wide and 700 high, and its title is shown.
            DashboardControl dashboard = new DashboardControl(formIdentity);
            dashboard.Height = 700;
            dashboard.Width = 300;
            dashboard.DisplayIndex = 1;
            dashboard.Visible = true;
            dashboard.DisplayTitle = true;
            return dashboard;
        }

        /// <summary>
        /// Creats the case health control.
        /// </summary>
        /// <param name="formIdentity">The identity of the form.</param>
        /// <returns>Reference to a case health control. </returns>
        private static FormControl CreateCaseHealth(FormIdentity formIdentity)
        {
            // No DisplayIndex is set for case health, so it keeps the constructor's value.
            CaseHealthControl progress = new CaseHealthControl(formIdentity);
            progress.Height = 250;
            progress.Width = 300;
            progress.Font = new FontInfo();
            progress.Font.Name = "Arial";
            progress.Font.Size = 11;
            progress.Font.Color = "#FF000000";
            progress.Visible = true;

            return progress;
        }

        /// <summary>
        /// Creates the LanguageSelector control.
        /// </summary>
        /// <param name="formIdentity">Identity of the form on which the control will be placed</param>
        /// <returns>Reference to a language selector control.</returns>
        private static FormControl CreateLanguageSelector(FormIdentity formIdentity)
        {
            // The language selector is 24 high, slightly taller than the 22 used by most
            // single-line controls.
            LanguageSelectorControl languageSelector = new LanguageSelectorControl(formIdentity);
            languageSelector.Height = 24;
            languageSelector.Width = 150;
            languageSelector.Font = new FontInfo();
            languageSelector.Font.Size = 11;
            languageSelector.Font.Name = "Arial";
            languageSelector.Font.Color = "#FF000000";
            languageSelector.Visible = true;
            return languageSelector;
        }

        /// <summary>
        /// Creates the fileupload control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a file upload control.</returns>
        private static FormControl CreateFileUpload(FormIdentity formIdentity)
        {
            // The file upload control gets its border color as an ARGB string, and its destination
            // and file location start empty.
            FileUploadControl fileUpload = new FileUploadControl(formIdentity);
            fileUpload.BorderColor = "#FFFFFFFF";
            fileUpload.Destination = string.Empty;
            fileUpload.FileLocation = string.Empty;
            fileUpload.Font = new FontInfo();
            // Only the font size is set; the name and color stay as FontInfo defaults.
            fileUpload.Font.Size = 11;
            fileUpload.Height = 25;
            fileUpload.Width = 250;
            fileUpload.ShowLabel = true;
            fileUpload.ShowButton = true;
            // Overwrite starts as true, and both the label and the button are shown.
            fileUpload.Overwrite = true;
            fileUpload.Visible = true;
            fileUpload.LabelPosition = GlobalSettings.ServerSettings.ServerEntity.FormControlSettings.LabelAlignment;
            return fileUpload;
        }

        /// <summary>
        /// Creates the Process Viewer control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a Process viewer control</returns>
        private static FormControl CreateProcessViewer(FormIdentity formIdentity)
        {
            // The process viewer is 300 by 400 with a zoom of 100.
            ProcessViewerControl control = new ProcessViewerControl(formIdentity);
            control.Height = 400;
            control.Width = 300;
            control.DisplayIndex = 1;
            control.Font = new FontInfo();
            control.Font.Size = 11;
            control.Zoom = 100;
            control.Visible = true;
            return control;
        }

        /// <summary>
        /// Creates the CaptureCheckBox control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a CaptureCheckBox control.</returns>
        private static FormControl CreateCaptureCheckBox(FormIdentity formIdentity)
        {
            // The capture check box gets no font in this builder.
            CheckBoxCaptureControl control = new CheckBoxCaptureControl(formIdentity);
            control.Height = 22;
            control.Width = 150;
            control.DisplayIndex = 1;
            control.ReadOnly = false;
            control.FieldName = string.Empty;
            control.ShowLabel = true;
            // The mini viewer starts hidden, but its position (right) and size (150 by 40) are
            // preset.
            control.ShowMiniViewer = false;
            control.MiniViewerPosition = MiniViewerPosition.Right;
            control.MiniViewerWidth = 150;
            control.MiniViewerHeight = 40;
            // GeneralFormType is Document for every capture input builder here: check box, combo
            // box and text field.
            control.GeneralFormType = GeneralFormType.Document;
            return control;
        }

        /// <summary>
        /// Creates the CaptureComboBox control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a CaptureComboBox control.</returns>
        private static FormControl CreateCaptureComboBox(FormIdentity formIdentity)
        {
            // The capture combo box starts with an empty item list and a new StaticDataItem as its
            // default selection.
            ComboBoxCaptureControl control = new ComboBoxCaptureControl(formIdentity);
            control.Height = 22;
            control.Width = 150;
            control.DefaultSelection = new StaticDataItem();
            control.DisplayIndex = 1;
            control.ReadOnly = false;
            control.FieldName = string.Empty;
            control.ShowLabel = true;
            control.Items = new List<object>();
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            // The mini viewer settings are the same as on the other capture inputs: hidden, right,
            // 150 by 40.
            control.ShowMiniViewer = false;
            control.MiniViewerPosition = MiniViewerPosition.Right;
            control.MiniViewerWidth = 150;
            control.MiniViewerHeight = 40;
            control.GeneralFormType = GeneralFormType.Document;
            return control;
        }

        /// <summary>
        /// Creates the CaptureDocumentReview control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a CaptureDocumentReview control.</returns>
        private static FormControl CreateCaptureDocumentReview(FormIdentity formIdentity)
        {
            // The document review control gets only a size and a display index.
            DocumentReviewCaptureControl control = new DocumentReviewCaptureControl(formIdentity);
            control.Height = 250;
            control.Width = 300;
            control.DisplayIndex = 1;
            return control;
        }

        /// <summary>
        /// Creates the CaptureGroup control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a CaptureGroup control.</returns>
        private static FormControl CreateCaptureGroup(FormIdentity formIdentity)
        {
            // The group starts with an empty name and text.
            GroupCaptureControl control = new GroupCaptureControl(formIdentity);
            control.Height = 250;
            control.Width = 300;
            control.DisplayIndex = 1;
            control.GroupName = string.Empty;
            control.Text = string.Empty;
            // Collapsing is allowed while Behavior is AlwaysOpen; the two are set independently
            // here.
            control.AllowCollapsing = true;
            control.Behavior = GroupCaptureControlBehavior.AlwaysOpen;
            return control;
        }

        /// <summary>
        /// Creates the CaptureMiniViewer control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a CaptureMiniViewer control.</returns>
        private static FormControl CreateCaptureMiniViewer(FormIdentity formIdentity)
        {
            // The mini viewer starts with an empty field name.
            MiniViewerCaptureControl control = new MiniViewerCaptureControl(formIdentity);
            control.Height = 250;
            control.Width = 300;
            control.DisplayIndex = 1;
            control.FieldName = string.Empty;
            return control;
        }

        /// <summary>
        /// Creates the CreateNewScan control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a CreateNewScan control.</returns>
        private static FormControl CreateCaptureCreateNewJobScan(FormIdentity formIdentity)
        {
            // The new-job scan control is 300 by 680. It sets Enabled and ControlType itself,
            // though CreateControl sets Enabled again.
            CreateNewJobScanCaptureControl control = new CreateNewJobScanCaptureControl(formIdentity);
            control.Height = 680;
            control.Width = 300;
            control.Enabled = true;
            control.DisplayIndex = 1;
            control.ControlType = FormControlType.CaptureCreateNewJobScan;
            // Automatic field navigation stays on, because DisableAutomaticFieldNavigation is
            // false.
            control.DisableAutomaticFieldNavigation = false;
            return control;
        }

        /// <summary>
        /// Creates the CreateNewActivityScan control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a CreateNewActivityScan control.</returns>
        private static FormControl CreateCaptureCreateNewActivityScan(FormIdentity formIdentity)
        {
            // The new-activity scan control gets only a size and a display index, unlike the job
            // scan builder above.
            CreateNewActivityScanCaptureControl control = new CreateNewActivityScanCaptureControl(formIdentity);
            control.Height = 250;
            control.Width = 300;
            control.DisplayIndex = 1;
            return control;
        }

        /// <summary>
        /// Creates the CaptureTable control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a CaptureTable control.</returns>
        private static FormControl CreateCaptureTable(FormIdentity formIdentity)
        {
            // The capture table starts with an empty column collection, unlike CreateTable, which
            // adds two columns.
            TableCaptureControl control = new TableCaptureControl(formIdentity);
            control.Height = 250;
            control.Width = 300;
            control.DisplayIndex = 1;
            control.FieldName = string.Empty;
            control.AutoFitColumns = true;
            control.Text = string.Empty;
            // The toolbar is shown and the columns auto-fit, while both OCR-related options start
            // off.
            control.ShowToolBar = true;
            control.PersistentOCRHighlight = false;
            control.AlignRowOcrZones = false;
            control.Columns = new TableCaptureControlColumnCollection();
            return control;
        }

        /// <summary>
        /// Creates the CaptureTextField control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a CaptureTextField control.</returns>
        private static FormControl CreateCaptureTextField(FormIdentity formIdentity)
        {
            // The capture text field has autocomplete on and ignores case.
            TextFieldCaptureControl control = new TextFieldCaptureControl(formIdentity);
            control.Height = 22;
            control.Width = 150;
            control.DisplayIndex = 1;
            control.AutoComplete = true;
            control.FieldName = string.Empty;
            control.IgnoreCase = true;
            control.ReadOnly = false;
            control.ShowLabel = true;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            // The mini viewer defaults are the same as on the capture check box and combo box.
            control.ShowMiniViewer = false;
            control.MiniViewerPosition = MiniViewerPosition.Right;
            control.MiniViewerWidth = 150;
            control.MiniViewerHeight = 40;
            control.GeneralFormType = GeneralFormType.Document;
            return control;
        }

        /// <summary>
        /// Creates the DordalixTextField control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a DordalixTextField control.</returns>
        private static FormControl CreateDordalixTextField(FormIdentity formIdentity)
        {
            // This builder follows CreateTextBox in using a "Custom" RegularExpression with an
            // empty expression, but it sets no font color, field type or read-only flag.
            DordalixTextFieldControl control = new DordalixTextFieldControl(formIdentity);
            control.Height = 22;
            control.Width = 150;
            control.DisplayIndex = 1;
            control.ShowLabel = true;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Format = new RegularExpression();
            control.Format.Identity.Name = "Custom";
            control.Format.Expression = string.Empty;

            return control;
        }

        /// <summary>
        /// Creates the DordalixComboBox control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a DordalixComboBox control.</returns>
        private static FormControl CreateDordalixComboBox(FormIdentity formIdentity)
        {
            // This builder follows CreateCaptureComboBox without the capture-specific fields and
            // mini viewer settings.
            DordalixComboBoxControl control = new DordalixComboBoxControl(formIdentity);
            control.Height = 22;
            control.Width = 150;
            control.DefaultSelection = new StaticDataItem();
            control.DisplayIndex = 1;
            control.ShowLabel = true;
            control.Items = new List<object>();
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            return control;
        }

        /// <summary>
        /// Creates the CaptureValidation control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a CaptureValidation control.</returns>
        private static FormControl CreateCaptureValidation(FormIdentity formIdentity)
        {
            // The validation control gets only a size and a display index.
            ValidationCaptureControl control = new ValidationCaptureControl(formIdentity);
            control.Height = 250;
            control.Width = 300;
            control.DisplayIndex = 1;
            return control;
        }

        /// <summary>
        /// Creates the CaptureVerification control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a CaptureVerification control.</returns>
        private static FormControl CreateCaptureVerification(FormIdentity formIdentity)
        {
            // The verification control gets only a size and a display index, the same as
            // validation.
            VerificationCaptureControl control = new VerificationCaptureControl(formIdentity);
            control.Height = 250;
            control.Width = 300;
            control.DisplayIndex = 1;
            return control;
        }

        /// <summary>
        /// Creates the WorkQueue control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a WorkQueue control.</returns>
        private static FormControl CreateWorkQueue(FormIdentity formIdentity)
        {
            // The work queue gets the common 300 by 250 size and a black Arial font.
            WorkQueueControl control = new WorkQueueControl(formIdentity);
            control.Height = 250;
            control.Width = 300;
            control.DisplayIndex = 1;
            control.Font = new FontInfo();
            control.Font.Name = "Arial";
            control.Font.Size = 11;
            control.Font.Color = "#FF000000";
            control.Visible = true;
            // Alternate row colors, the paging bar and column names are all shown.
            control.ShowAlternateRowColor = true;
            control.ShowPagingBar = true;
            control.ShowColumnNames = true;
            // Rows are sorted by due date in descending order.
            control.SortColumn = WorkQueueColumn.DueDate;
            control.SortOrder = SortOrder.Descending;
            // Reassigning, adding notes and viewing jobs are all allowed, and the everyone group
            // is not excluded.
            control.AllowReassign = true;
            control.ExcludeEveryoneGroup = false;
            control.AllowAddNote = true;
            control.AllowViewJob = true;
            // The queue starts with the work assigned to the current user and any of their groups.
            control.AssignedTo = ActivityAssignedTo.MeAndAnyGroupsIAmIn;
            // The three mapping properties each get their own new MappedItem.
            control.CaseReference = new MappedItem();
            control.CaseJobId = new MappedItem();
            control.JobState = new MappedItem();
            // Priority is the plain string "All".
            control.Priority = "All";
            return control;
        }
        /// <summary>
        /// Creates the DocumentViewer control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a DocumentViewer control.</returns>
        private static FormControl CreateDocumentViewer(FormIdentity formIdentity)
        {
            // The declared type is written with its full namespace, while the constructor call
            // uses the short name; both name the same class.
            DalsaTix.Core.Model.Forms.Controls.DocumentViewerControl control = new DocumentViewerControl(formIdentity);
            control.Height = 680;
            control.Width = 300;
            control.Enabled = true;
            control.DisplayIndex = 1;
            control.ControlType = FormControlType.DocumentViewer;
            // Annotations, scanning, file upload and printing all start enabled.
            control.ShowAnnotations = true;
            control.ShowScan = true;
            control.ShowFileUpload = true;
            control.ShowPrint = true;
            return control;
        }

        /// <summary>
        /// Create the ThumbnailViewer control.
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a ThumbnailViewer control</returns>
        private static FormControl CreateThumbnailViewer(FormIdentity formIdentity)
        {
            // The thumbnail viewer is 300 by 680 with a horizontal layout.
            ThumbnailViewerControl control = new ThumbnailViewerControl(formIdentity);

            control.Height = 680;
            control.Width = 300;
            control.Enabled = true;
            control.DisplayIndex = 1;
            control.ControlType = FormControlType.ThumbnailViewerControl;
            control.Layout = ThumbnailViewerLayout.Horizontal;
            return control;
        }

        /// <summary>
        /// Create the Document Container control
        /// </summary>
        /// <param name="formIdentity">The form identity</param>
        /// <returns>Reference to a Document Container control</returns>
        private static FormControl CreateDocumentContainer(FormIdentity formIdentity)
        {
            // The document container is 300 by 680, visible and enabled, and sets its own
            // ControlType.
            DocumentContainerControl control = new DocumentContainerControl(formIdentity);

            control.Height = 680;
            control.Width = 300;
            control.Enabled = true;
            control.DisplayIndex = 1;
            control.ControlType = FormControlType.DocumentContainer;
            control.Visible = true;
            return control;
        }

        /// <summary>
        /// Creates a generative AI chat control
        /// </summary>
        /// <param name="formIdentity">the form identity</param>
        /// <returns>Reference to a generative AI chat control</returns>
        private static FormControl CreateGenerativeAIChat(FormIdentity formIdentity)
        {
            // This builder also runs for any code the switch does not list, so its defaults are
            // what an unknown type produces.
            GenerativeAIChatControl control = new GenerativeAIChatControl(formIdentity);

            control.HeaderLabel = string.Empty;
            control.Width = 400;
            control.Height = 500;
            // MinWidth is 0, and the same value is set for the word cloud.
            control.MinWidth = 0;
            control.DisplayIndex = 1;
            control.ControlType = FormControlType.GenerativeAIChat;
            control.Visible = true;
            // Each mapping gets its own MappedItem with an empty name and Source set to Form, so
            // changing one mapping never changes another.
            control.SessionId = new MappedItem() { Name = string.Empty, Source = ParameterSource.Form };
            control.DocumentSource = new MappedItem() { Name = string.Empty, Source = ParameterSource.Form };
            control.ResponseProfile = new MappedItem() { Name = string.Empty, Source = ParameterSource.Form };
            // The document file type and source format both start as Undetermined.
            control.DocumentFileType = DocumentFileType.Undetermined;
            control.UseResponseProfile = false;
            control.ProviderName = string.Empty;
            control.SourceFormat = Enumerations.AISourceFormatType.Undetermined;
            // UseSeed is false, but both seed mappings are still created.
            control.UseSeed = false;
            control.Seed = new MappedItem() { Name = string.Empty, Source = ParameterSource.Form };
            control.UseSeedDynamic = new MappedItem() { Name = string.Empty, Source = ParameterSource.Form };
            // The text settings start as a new AIChatControlTextSettings object.
            control.AIChatControlTextSettings = new AIChatControlTextSettings();
            // Responses are formatted as HTML and the conversation is not audited.
            control.ResponseFormatting = AIResponseFormatting.Html;
            control.AuditConversation = false;
            return control;
        }

        /// <summary>
        /// Creates a word cloud control
        /// </summary>
        /// <param name="formIdentity">the form identity</param>
        /// <returns>Reference to a word cloud control</returns>
        private static FormControl CreateWordCloud(FormIdentity formIdentity)
        {
            // The word cloud is 400 by 500 and gets a session mapping with Source set to Form.
            WordCloudControl control = new WordCloudControl(formIdentity);
            control.Width = 400;
            control.Height = 500;
            control.MinWidth = 0;
            control.DisplayIndex = 1;
            control.ControlType = FormControlType.WordCloudControl;
            control.Visible = true;
            control.SessionId = new MappedItem() { Name = string.Empty, Source = ParameterSource.Form };

            // The branch reads PerformKeyWordAnalysis as the constructor left it, because nothing
            // earlier in this method sets it. When it is false, only a KeywordSource mapping is
            // created. Otherwise the AI provider name, the source format and a document source
            // mapping are set, and KeywordSource keeps its constructor value.
            if (control.PerformKeyWordAnalysis == false)
            {
                control.KeywordSource = new MappedItem() { Name = string.Empty, Source = ParameterSource.Form };
            }
            else
            {
                control.AIProviderName = string.Empty;
                control.SourceFormat = WordCloudSourceFormat.Undetermined;
                control.DocumentSource = new MappedItem() { Name = string.Empty, Source = ParameterSource.Form };
            }

            // FontBaseColour and Font are strings on this control, not a FontInfo object as in the
            // other builders, and both start empty.
            control.FontBaseColour = string.Empty;
            control.Font = string.Empty;
            // Word sizes range from 11 to 72, and the minimum matches the size 11 used for fonts
            // elsewhere in this class.
            control.MaxFontSize = 72;
            control.MinFontSize = 11;
            return control;
        }
    }
}
