/*
 * Turns a JSON form description from a generative AI item into a platform Form. Build deserializes
 * the JSON into an AIForm and creates a one-by-one standard form with fixed sizes. It names,
 * titles and files the form, then adds one column and two rows. AddFormCellAndControls fills Cell1
 * with input controls, and AddSubmitAndCancelButtonCell fills Cell2 with Submit and Cancel
 * buttons. Both methods add control heights to the same ref rowHeight, and the returned control
 * count carries the tab order on into the buttons.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text.RegularExpressions;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Security;
using DalsaTix.Core.Scripting;
using DalsaTix.Core.Model.Scripting;
using System.Net.Http;
using static DalsaTix.Core.Model.GlobalSettings;

#endregion

namespace DalsaTix.Core.GenerativeAI
{
    /// <summary>
    /// The form builder.
    /// </summary>
    public class FormBuilder : DalsaTix.Core.Forms.FormBuilder
    {
        #region Methods

        /// <summary>
        /// The build.
        /// </summary>
        /// <param name="formToGenerate">
        /// The formToGenerate.
        /// </param>
        /// <param name="resourceIdentity">The working resource identity</param>
        /// <returns>
        /// The <see cref="Model.Forms.Form"/>.
        /// </returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Catching only the deserialization exception")]
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters",
            MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "for logging")]
        public Form Build(ItemToGenerate formToGenerate, ResourceIdentity resourceIdentity)
        {
            // Both arguments are checked before any JSON parsing or form construction starts.
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("formToGenerate", formToGenerate);
            Logger.LogMessage("FormBuilder :: Build :: Generating form...", LogCategory.Debug);
            // The item's JSON is deserialized straight into AIForm, with the three flags passed as
            // false. InitializeObjects runs before any of its controls are read.
            AIForm returnedAIForm = JsonConverter.ConvertFromJson<AIForm>(formToGenerate.ItemJson, false, false, false);
            returnedAIForm.InitializeObjects();
            // This builder starts from an empty BuildFormData and is used only later, to add the
            // column and rows to the form the standard builder returns.
            CreateNewJobFormBuilder fb = new CreateNewJobFormBuilder(new BuildFormData());
            BuildStandardFormData createStandardFormData = new BuildStandardFormData();
            // Name and id start empty; the name is filled from the AI form once the form exists.
            createStandardFormData.FormIdentity = new FormIdentity { Name = string.Empty, Id = string.Empty };
            // This fixed category id is used only to build the form; form.CategoryId is later
            // replaced with the working category of resourceIdentity.
            createStandardFormData.CategoryIdentity = new CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" };
            createStandardFormData.FormLayout = ServerSettings.ServerEntity.FormWidthMode;
            // Only FullWidth mode sets PercentageWidth to 100; other layouts keep the default
            // percentage.
            if (createStandardFormData.FormLayout == FormLayout.FullWidth)
            {
                createStandardFormData.PercentageWidth = 100;
            }

            // ActualWidth of 1300 and DesignHeight of 528 are fixed, whatever the layout mode.
            createStandardFormData.ActualWidth = 1300;
            createStandardFormData.PrimaryForm = FormTargetDevice.Browser;
            // Navigation and header settings are all left null, so none of them is requested for
            // the new form.
            createStandardFormData.UseHorizontalNavigation = null;
            createStandardFormData.HorizontalNavigation = null;
            createStandardFormData.UseVerticalNavigation = null;
            createStandardFormData.VerticalNavigation = null;
            createStandardFormData.UseHeader = null;
            createStandardFormData.HeaderForm = null;
            // The one-by-one template with a single row and column matches the single column that
            // fb adds below.
            createStandardFormData.UseTemplateLayout = true;
            createStandardFormData.LayoutType = FormLayoutTemplateType.OneByOne;
            createStandardFormData.NumberOfRows = 1;
            createStandardFormData.NumberOfColumns = 1;
            createStandardFormData.DesignHeight = 528;
            createStandardFormData.BuildAndRelease = false;
            StandardFormBuilder standardFormBuilder = new StandardFormBuilder(createStandardFormData);
            Form form = standardFormBuilder.InitializeStandardForm();
            form.UseRelativeHeight = true;
            form.ShowMandatoryAsterisk = true;
            form.FormIdentity.Name = FormConstants.RemoveIllegalCharacters(returnedAIForm.Name, false);
            // Every character that is not an ASCII letter, digit, space, underscore or hyphen
            // becomes an underscore. For example "Order #1 (new)" becomes "Order _1 _new_". The
            // name, by contrast, goes through RemoveIllegalCharacters.
            form.Title = Regex.Replace(returnedAIForm.Title, "[^0-9A-Za-z _-]", "_");

            ResourceReader reader = new ResourceReader();
            // The form is filed under the working category that the reader resolves for the given
            // resource identity.
            CategoryIdentity parentCategoryIdentity = reader.GetWorkingCategory(resourceIdentity);
            form.CategoryId = parentCategoryIdentity.Id;
            form.LockedBy = new ResourceIdentity();
            // This starting value is overwritten by the count that AddFormCellAndControls returns.
            int controlCount = 0;
            double totalWidth = 0;

            // The column and rows must exist before the cells are added, because
            // AddFormCellAndControls reads form.Columns[0].Rows[0].Cells. Row1 is kept so its
            // height can be set afterwards.
            fb.AddColumn(form);
            Row row1 = fb.AddRow1(form);
            fb.AddRow2(form);
            // rowHeight starts at zero and is passed by ref. The input controls add their heights
            // first, then the buttons add theirs.
            double rowHeight = 0;
            controlCount = this.AddFormCellAndControls(form, returnedAIForm, ref totalWidth, ref rowHeight, fb as CreateNewJobFormBuilder);

            // This height covers only the input controls; it is overwritten once the button
            // heights have been added.
            row1.Height = rowHeight + 20;
            this.AddSubmitAndCancelButtonCell(form, controlCount, ref totalWidth, ref rowHeight, fb as CreateNewJobFormBuilder);
            // Form and row1 end with the same height: every control height plus 20. For example,
            // inputs totalling 90 and buttons totalling 60 give 170.
            form.Height = rowHeight + 20;
            row1.Height = rowHeight + 20;
            Logger.LogMessage("FormBuilder :: Build :: Finished generating form using AI", LogCategory.Debug);
            return form;
        }

        /// <summary>
        /// Create label
        /// </summary>
        /// <param name="form">
        /// FormEntity's object
        /// </param>
        /// <param name="aiControl">
        /// object
        /// </param>
        /// <returns>
        /// LabelControl object
        /// </returns>
        private LabelControl CreateLabel(Form form, AIFormControl aiControl)
        {
            // The cast assumes the factory returns a LabelControl for ControlType.Label.
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("aiControl", aiControl);
            LabelControl label = (LabelControl)FormControlFactory.CreateControl(form.FormIdentity, ControlType.Label, true);
            // Labels get a fixed width of 150 and are named "label" plus the sanitized control
            // name. If the sanitized name is "FirstName", the label is "labelFirstName". The text
            // keeps the raw AI label.
            label.Width = 150;
            string aiControlName = FormConstants.RemoveIllegalCharacters(aiControl.Name, true);
            label.Name = "label" + aiControlName;
            label.Text = aiControl.Label;
            return label;
        }

        /// <summary>
        /// Add Form Controls to Cell
        /// </summary>
        /// <param name="form">FormEntity's object to add controls to Cell</param>
        /// <param name="returnedAIForm">FormEntity's returned object</param>
        /// <param name="totalWidth">Returned width of Controls</param>
        /// <param name="rowHeight">Returned Height of Controls</param>
        /// <param name="createNewJobFormBuilder">Initial Form object</param> 
        /// <returns>Returns controlCount</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        private int AddFormCellAndControls(Form form, AIForm returnedAIForm, ref double totalWidth, ref double rowHeight, CreateNewJobFormBuilder createNewJobFormBuilder)
        {
            // Need to keep track of the number of controls in the form...
            int controlCount = 0;
            // The widths of the cells already in the first row are added onto the caller's
            // totalWidth, which starts at 0. That sum is passed to AddCell for Cell1 and again,
            // unchanged, for Cell2.
            foreach (Cell cell in form.Columns[0].Rows[0].Cells)
            {
                totalWidth += cell.Width;
            }

            Cell formCell = this.AddCell(form, "Cell1", FormCellOrientation.Left, totalWidth, 0);
            // A null AI form leaves Cell1 empty and returns 0.
            if (returnedAIForm != null)
            {
                // Each control type is lowercased with the invariant culture, so "Date" and "DATE"
                // both match "date". Any type not matched by the first three branches falls
                // through to the text box branch.
                foreach (AIFormControl aiControl in returnedAIForm.Controls)
                {
                    // Adding Date type control in form
                    FormControl control = null;
                    if (aiControl.ControlType.ToLower(CultureInfo.InvariantCulture) == "date")
                    {
                        // A date becomes a calendar control. Its width is set to 300 before
                        // SetFormControlLayoutAndWidth receives it.
                        control = (CalendarControl)FormControlFactory.CreateControl(form.FormIdentity, ControlType.Calendar, true);
                        control.Name = FormConstants.RemoveIllegalCharacters(aiControl.Name, true);
                        control.IsAutoGenerated = true;////Checking this Control as Auto Generated control
                        control.Width = 300;
                        CalendarControl calendarControl = control as CalendarControl;
                        calendarControl.Label = this.CreateLabel(form, aiControl);
                        calendarControl.ShowLabel = true;
                        this.SetFormControlLayoutAndWidth(calendarControl, form.FormLayout, calendarControl.Width);
                        calendarControl.Label.Text = aiControl.Label;
                        rowHeight += calendarControl.Height;
                        formCell.CellControls.Add(calendarControl);
                        // The tab index is the count before the increment, so the first control
                        // gets tab index 0.
                        calendarControl.TabIndex = controlCount;
                        controlCount++;
                    }

                    // Adding CheckBox type control in form
                    else if (aiControl.ControlType.ToLower(CultureInfo.InvariantCulture) == "checkbox")
                    {
                        // Unlike the other types, the checkbox's width is set to 300 only after
                        // SetFormControlLayoutAndWidth has received the factory's width. It starts
                        // unchecked.
                        control = (CheckBoxControl)FormControlFactory.CreateControl(form.FormIdentity, ControlType.CheckBox, true);
                        control.Name = FormConstants.RemoveIllegalCharacters(aiControl.Name, true);
                        control.IsAutoGenerated = true;////Checking this Control as Auto Generated control
                        CheckBoxControl checkBoxControl = control as CheckBoxControl;
                        checkBoxControl.Label = this.CreateLabel(form, aiControl);
                        rowHeight += checkBoxControl.Height;
                        checkBoxControl.IsChecked = false;
                        this.SetFormControlLayoutAndWidth(checkBoxControl, form.FormLayout, checkBoxControl.Width);
                        formCell.CellControls.Add(checkBoxControl);
                        checkBoxControl.TabIndex = controlCount;
                        control.Width = 300;
                        controlCount++;
                    }

                    // Adding RadioButtonList type control in form
                    else if (aiControl.ControlType.ToLower(CultureInfo.InvariantCulture) == "radiobuttonlist")
                    {
                        // The radio list's height is added to rowHeight before any options are
                        // created, so the height read at that point is what counts.
                        control = (RadioButtonListControl)FormControlFactory.CreateControl(form.FormIdentity, ControlType.RadioButtonList, true);
                        control.Name = FormConstants.RemoveIllegalCharacters(aiControl.Name, true);
                        control.IsAutoGenerated = true; ////Checking this Control as Auto Generated control
                        control.Width = 300;
                        RadioButtonListControl radioButtonListControl = control as RadioButtonListControl;
                        radioButtonListControl.Label = this.CreateLabel(form, aiControl);
                        rowHeight += radioButtonListControl.Height;
                        // The item collection is replaced with a new, empty one. A null options
                        // list leaves the radio list with no buttons.
                        radioButtonListControl.Items = new RadioButtonControlCollection();
                        if (aiControl.RadioButtonListOptions != null)
                        {
                            foreach (AIRadioButtonListOption radioButtonOption in aiControl.RadioButtonListOptions)
                            {
                                RadioButtonControl radioButton = new RadioButtonControl();
                                // Each option's Label becomes both the button's text and its name,
                                // and the option's Name becomes its value. Every button starts
                                // enabled, unchecked and with a new FontInfo.
                                radioButton.Text = radioButtonOption.Label;
                                radioButton.Name = radioButtonOption.Label;
                                radioButton.ButtonValue = radioButtonOption.Name;
                                radioButton.Enabled = true;
                                radioButton.IsChecked = false;
                                radioButton.Font = new FontInfo();
                                radioButtonListControl.Items.Add(radioButton);
                            }
                        }

                        this.SetFormControlLayoutAndWidth(radioButtonListControl, form.FormLayout, radioButtonListControl.Width);
                        formCell.CellControls.Add(radioButtonListControl);
                        radioButtonListControl.TabIndex = controlCount;
                        controlCount++;
                    }
                    else
                    {
                        // Adding textbox type control in form
                        control = (TextBoxControl)FormControlFactory.CreateControl(form.FormIdentity, ControlType.TextBox, true);
                        control.Name = FormConstants.RemoveIllegalCharacters(aiControl.Name, true);
                        control.IsAutoGenerated = true; ////Checking this Control as Auto Generated control
                        TextBoxControl textBox = control as TextBoxControl;
                        textBox.Label = this.CreateLabel(form, aiControl);
                        // The tab index is set before the type checks, using the count before that
                        // control's increment.
                        textBox.TabIndex = controlCount;

                        // The five checks compare one lowercased string, so at most one of them
                        // matches. Each match adds the text box once, sets width 300 and
                        // increments the count.
                        if (aiControl.ControlType.ToLower(CultureInfo.InvariantCulture) == "textbox")
                        {
                            rowHeight += textBox.Height;
                            formCell.CellControls.Add(textBox);
                            control.Width = 300;
                            this.SetFormControlLayoutAndWidth(control, form.FormLayout, control.Width);
                            controlCount++;
                        }

                        if (aiControl.ControlType.ToLower(CultureInfo.InvariantCulture) == "textarea")
                        {
                            // A textarea is a multiline text box with height 66, and that 66 is
                            // what it adds to rowHeight.
                            textBox.Multiline = true;
                            textBox.Height = 66;
                            rowHeight += textBox.Height;
                            formCell.CellControls.Add(textBox);
                            control.Width = 300;
                            this.SetFormControlLayoutAndWidth(control, form.FormLayout, control.Width);
                            controlCount++;
                        }

                        // Email and password differ from a plain text box only in FieldType.
                        if (aiControl.ControlType.ToLower(CultureInfo.InvariantCulture) == "email")
                        {
                            textBox.FieldType = FieldTypesTextBox.EmailAddress;
                            rowHeight += textBox.Height;
                            formCell.CellControls.Add(textBox);
                            control.Width = 300;
                            this.SetFormControlLayoutAndWidth(control, form.FormLayout, control.Width);
                            controlCount++;
                        }

                        if (aiControl.ControlType.ToLower(CultureInfo.InvariantCulture) == "password")
                        {
                            textBox.FieldType = FieldTypesTextBox.Password;
                            rowHeight += textBox.Height;
                            formCell.CellControls.Add(textBox);
                            control.Width = 300;
                            this.SetFormControlLayoutAndWidth(control, form.FormLayout, control.Width);
                            controlCount++;
                        }

                        if (aiControl.ControlType.ToLower(CultureInfo.InvariantCulture) == "number")
                        {
                            // A number field is an integer text box whose State is the string form
                            // of DisplayRuleSetting.Locked.
                            textBox.State = DisplayRuleSetting.Locked.ToString();
                            textBox.FieldType = FieldTypesTextBox.Integer;
                            rowHeight += textBox.Height;
                            formCell.CellControls.Add(textBox);
                            control.Width = 300;
                            this.SetFormControlLayoutAndWidth(control, form.FormLayout, control.Width);
                            controlCount++;
                        }
                    }
                }
            }

            // The count equals the number of controls placed in Cell1. Build passes it on as the
            // first tab index for the buttons.
            return controlCount;
        }

        /// <summary>
        /// Add Submit and Cancel button to Form's Cell
        /// </summary>
        /// <param name="form">Form's object</param>
        /// <param name="controlCount">Total number of controls in Form's cell</param>
        /// <param name="totalWidth">Returned width</param>
        /// <param name="rowHeight">Returned height</param>
        /// <param name="createNewJobFormBuilder">Initial Form</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.Model.Forms.Controls.ButtonControl.set_Text(System.String)", Justification = "This is ok for now.")]
        private void AddSubmitAndCancelButtonCell(Form form, int controlCount, ref double totalWidth, ref double rowHeight, CreateNewJobFormBuilder createNewJobFormBuilder)
        {
            // Cell2 is right-oriented and gets the same totalWidth as Cell1; the last argument is
            // 1 here and 0 for Cell1.
            Cell formButtonCell = this.AddCell(form, "Cell2", FormCellOrientation.Right, totalWidth, 1);
            ButtonControl button = (ButtonControl)FormControlFactory.CreateControl(form.FormIdentity, ControlType.Button, true);
            button.Name = "btnSubmit";
            button.Text = "Submit";
            // The buttons continue the tab order after the inputs. With four inputs, Submit gets 4
            // and Cancel gets 5.
            button.TabIndex = controlCount;
            button.IsPrimaryButton = false;
            // Submit is flagged as the submit button with ButtonType.Submit but is not marked
            // primary. Cancel has neither flag.
            button.IsSubmitButton = true;
            button.ButtonType = ButtonType.Submit;
            // Both buttons take the FiftyPercent control layout, converted to double.
            button.ControlLayout = (double)AgilityControlWidth.FiftyPercent;
            // controlCount is passed by value, so these increments change only the local copy used
            // for Cancel's tab index.
            controlCount++;
            // Both button heights are added to the shared rowHeight, so Build's final heights
            // include them.
            rowHeight += button.Height;
            formButtonCell.CellControls.Add(button);
            ButtonControl button1 = (ButtonControl)FormControlFactory.CreateControl(form.FormIdentity, ControlType.Button, true);
            button1.Name = "btnCancel";
            button1.Text = "Cancel";
            // Cancel has CausesValidation set to false; Submit leaves that setting at the factory
            // value.
            button1.CausesValidation = false;
            button1.TabIndex = controlCount;
            button1.ControlLayout = (double)AgilityControlWidth.FiftyPercent;
            controlCount++;
            rowHeight += button1.Height;
            formButtonCell.CellControls.Add(button1);
        }
        #endregion
    }
}
