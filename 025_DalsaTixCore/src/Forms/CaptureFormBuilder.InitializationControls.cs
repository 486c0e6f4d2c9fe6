/*
 * Builds the input controls for a process's initialization variables on a capture form.
 * CreateControls walks the input variables in order and picks a control kind from each variable's
 * type. When the form has no control yet under the variable Id plus InitVarPostfix, it gets one
 * from FormControlFactory, labels it, applies the variable's display limits, sets its tab index,
 * adds it to the cell and adds its height to a running total. Entity and checklist variables go to
 * AddEntityControl and AddChecklistControl, which take the same suffix, height and tab index by
 * reference and report the created and found controls through ref parameters. Tab indexes start at
 * 50 and step once per handled variable, whether or not a control is created.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// The capture form builder.
    /// </summary>
    public partial class CaptureFormBuilder : FormBuilder
    {
        #region Methods

        /// <summary>
        /// Create controls.
        /// </summary>
        /// <param name="formIdentity">
        /// The form identity.
        /// </param>
        /// <param name="initializationVariables">
        /// The initialization variables.
        /// </param>
        /// <param name="cell">
        /// The cell.
        /// </param>
        /// <param name="totalHeight">
        /// The total height.
        /// </param>
        /// <param name="processIdentity">
        /// The process identity.
        /// </param>
        /// <param name="form">
        /// The form.
        /// </param>
        [SuppressMessage(
            "StyleCop.CSharp.ReadabilityRules",
            "SA1126:PrefixCallsCorrectly",
            Justification = "Reviewed.")]
        private void CreateControls(
            FormIdentity formIdentity,
            ProcessInitialization initializationVariables,
            Cell cell,
            double totalHeight,
            ProcessIdentity processIdentity,
            CaptureVariablesView form)
        {
            // Initialization controls take tab indexes from 50 upward. For example, a Date, a
            // Boolean and a String variable get 50, 51 and 52.
            var tabIndex = 50;
            // Variables are handled in list order, so that order sets both the order in which
            // controls are added to the cell and their tab sequence.
            foreach (JobVariable jobVariable in initializationVariables.InputVariables)
            {
                // formControl holds the control built for the current variable, and subControl
                // holds any control the form already has under the same name. Both are reset for
                // each variable so that nothing from the previous variable carries over.
                FormControl formControl = null;
                FormControl subControl = null;
                // Types with no case here get no control and do not advance tabIndex, so they
                // leave no gap in the tab sequence.
                switch (jobVariable.VariableType)
                {
                    case VariableType.Date:
                    case VariableType.DateTimeOffset:
                        // The lookup uses the same name the new control is given below, Id plus
                        // InitVarPostfix. An existing control therefore stops a second one from
                        // being added when the form is built again.
                        subControl = form.GetFormControl(jobVariable.Id + InitVarPostfix);
                        if (subControl == null)
                        {
                            // The factory returns a general FormControl, and the cast gives the
                            // calendar-specific setters. The false argument is passed to each
                            // factory call here except the drop-down list.
                            formControl = (CalendarControl)FormControlFactory.CreateControl(formIdentity, FormControlType.Calendar, false);
                            formControl.Name = jobVariable.Id + InitVarPostfix;
                            var newControl = formControl as CalendarControl;
                            // Labels are named from the variable Id plus a fixed suffix, so each
                            // label is tied to one variable. The visible text comes from the
                            // variable's display name.
                            newControl.Label = CreateLabel(formIdentity, jobVariable.Id + "_label__initialize", false);
                            newControl.Label.Text = jobVariable.DisplayName;
                            newControl.ShowLabel = true;
                            newControl.TabIndex = tabIndex;
                            // The date range and whether a time field shows come straight from the
                            // variable's display properties, with no checks here.
                            newControl.MinDate = jobVariable.VariableDisplayProperties.MinDate;
                            newControl.MaxDate = jobVariable.VariableDisplayProperties.MaxDate;
                            newControl.DisplayTimeField = jobVariable.VariableDisplayProperties.ShowTime;
                            cell.CellControls.Add(newControl);
                            totalHeight += newControl.Height;
                        }

                        // The tab index advances even when the control already existed, so an
                        // existing control keeps its place in the count.
                        tabIndex++;
                        break;

                    case VariableType.Boolean:
                        subControl = form.GetFormControl(jobVariable.Id + InitVarPostfix);
                        if (subControl == null)
                        {
                            formControl = (CheckBoxControl)FormControlFactory.CreateControl(formIdentity, FormControlType.CheckBox, false);
                            formControl.Name = jobVariable.Id + InitVarPostfix;
                            var newControl = formControl as CheckBoxControl;
                            // A new Boolean control always starts unchecked, whatever value the
                            // variable may hold.
                            newControl.IsChecked = false;
                            newControl.Label = CreateLabel(formIdentity, jobVariable.Id + "_label__initialize", false);
                            newControl.Label.Text = jobVariable.DisplayName;
                            cell.CellControls.Add(newControl);
                            totalHeight += newControl.Height;
                            newControl.TabIndex = tabIndex;
                        }

                        tabIndex++;
                        break;

                    case VariableType.String:
                        subControl = form.GetFormControl(jobVariable.Id + InitVarPostfix);
                        if (subControl == null)
                        {
                            formControl = (TextBoxControl)FormControlFactory.CreateControl(formIdentity, FormControlType.TextBox, false);
                            formControl.Name = jobVariable.Id + InitVarPostfix;
                            var newControl = formControl as TextBoxControl;
                            // Plain strings use an alphanumeric field, while the long-text types
                            // below use FieldTypesTextBox.None.
                            newControl.FieldType = FieldTypesTextBox.Alphanumeric;
                            newControl.Label = CreateLabel(formIdentity, jobVariable.Id + "_label__initialize", false);
                            newControl.Label.Text = jobVariable.DisplayName;
                            // Limits are copied only when present, so a null or empty MinValue or
                            // MaxValue leaves the control's own default in place.
                            if (!string.IsNullOrEmpty(jobVariable.VariableDisplayProperties.MinValue))
                            {
                                newControl.MinValue = jobVariable.VariableDisplayProperties.MinValue;
                            }

                            if (!string.IsNullOrEmpty(jobVariable.VariableDisplayProperties.MaxValue))
                            {
                                newControl.MaxValue = jobVariable.VariableDisplayProperties.MaxValue;
                            }

                            cell.CellControls.Add(newControl);
                            totalHeight += newControl.Height;
                            newControl.TabIndex = tabIndex;
                        }

                        tabIndex++;
                        break;

                    // These five types share one branch. LongString and SupportList can be shown
                    // as a drop-down, and the others are always a free text box.
                    case VariableType.LongString:
                    case VariableType.MixedMediaAttachment:
                    case VariableType.Document:
                    case VariableType.Memo:
                    case VariableType.SupportList:
                        subControl = form.GetFormControl(jobVariable.Id + InitVarPostfix);
                        if (subControl == null)
                        {
                            // This starting instance is replaced when the text-box path runs. It
                            // is what reaches SetDisplayPropertiesForString only if neither path
                            // below assigns a new one.
                            TextBoxControl newControl = new TextBoxControl();
                            // A text box is built unless the variable is a LongString or
                            // SupportList whose display control type is DropDown. Memo, Document
                            // and MixedMediaAttachment always take this path.
                            if ((jobVariable.VariableType != VariableType.LongString && jobVariable.VariableType != VariableType.SupportList) ||
                                 jobVariable.VariableDisplayProperties.StringVariableDisplayProperties.VariableControlType != VariableControlType.DropDown)
                            {
                                formControl = (TextBoxControl)FormControlFactory.CreateControl(formIdentity, FormControlType.TextBox, false);
                                formControl.Name = jobVariable.Id + InitVarPostfix;
                                newControl = formControl as TextBoxControl;
                                newControl.FieldType = FieldTypesTextBox.None;
                                newControl.Label = CreateLabel(formIdentity, jobVariable.Id + "_label__initialize", false);
                                newControl.Label.Text = jobVariable.DisplayName;
                                cell.CellControls.Add(newControl);
                                totalHeight += newControl.Height;
                                newControl.TabIndex = tabIndex;
                                // Memo fields become multi-line text areas 150 units high with a
                                // larger bottom margin. These values are set after the control's
                                // height has been added to totalHeight.
                                if (jobVariable.VariableType == VariableType.Memo)
                                {
                                    newControl.Multiline = true;
                                    newControl.Height = 150.0;
                                    newControl.Margin = new Margin(0, 2, 2, 12);
                                }
                            }

                            // LongString or SupportList shown as a text box also gets its
                            // string-specific display settings applied to the text box built
                            // above.
                            if ((jobVariable.VariableType == VariableType.LongString || jobVariable.VariableType == VariableType.SupportList) &&
                                jobVariable.VariableDisplayProperties.StringVariableDisplayProperties.VariableControlType != VariableControlType.DropDown)
                            {
                                SetDisplayPropertiesForString(jobVariable.VariableDisplayProperties, newControl);
                            }
                            else if (jobVariable.VariableType == VariableType.LongString || jobVariable.VariableType == VariableType.SupportList)
                            {
                                // The drop-down path is reached only for LongString or SupportList
                                // with DropDown as the control type. It is the only factory call
                                // here that passes true.
                                formControl = (DropDownListControl)FormControlFactory.CreateControl(formIdentity, FormControlType.DropDownList, true);
                                formControl.Name = jobVariable.Id + InitVarPostfix;
                                var newDropDown = formControl as DropDownListControl;
                                newDropDown.Label = CreateLabel(formIdentity, jobVariable.Id + "_label__initialize", false);
                                newDropDown.Label.Text = jobVariable.DisplayName;
                                newDropDown.ShowLabel = true;
                                // totalHeight is increased by the drop-down's height both here and
                                // again after it is added to the cell, so the drop-down counts
                                // twice in the running total.
                                totalHeight += newDropDown.Height;
                                // The drop-down's display settings come from
                                // SetDisplayPropertiesForDropDown. They are applied before the
                                // control is added to the cell.
                                SetDisplayPropertiesForDropDown(jobVariable.VariableDisplayProperties, newDropDown);
                                cell.CellControls.Add(newDropDown);
                                totalHeight += newDropDown.Height;
                                newDropDown.TabIndex = tabIndex;
                            }
                        }

                        tabIndex++;
                        break;

                    // Decimal variables use a currency text box. The defaults below are set first,
                    // and the variable's own display properties may then override them.
                    case VariableType.Decimal:
                        subControl = form.GetFormControl(jobVariable.Id + InitVarPostfix);
                        if (subControl == null)
                        {
                            formControl = (TextBoxControl)FormControlFactory.CreateControl(formIdentity, FormControlType.TextBox, false);
                            formControl.Name = jobVariable.Id + InitVarPostfix;
                            var newControl = formControl as TextBoxControl;
                            newControl.FieldType = FieldTypesTextBox.Currency;
                            newControl.Label = CreateLabel(formIdentity, jobVariable.Id + "_label__initialize", false);
                            newControl.Label.Text = jobVariable.DisplayName;
                            cell.CellControls.Add(newControl);
                            totalHeight += newControl.Height;
                            newControl.TabIndex = tabIndex;
                            // The state is stored as the enum's name text. VisibleDisabled is the
                            // starting state for each numeric text box built in this method.
                            newControl.State = DisplayRuleSetting.VisibleDisabled.ToString();
                            // These wide default bounds apply only when the display properties
                            // give no MinValue or MaxValue of their own.
                            newControl.MinValue = "-79228162514264337593543950335";
                            newControl.MaxValue = "79228162514264337593543950335";
                            newControl.FieldType = FieldTypesTextBox.Currency;
                            newControl.AllowDecimals = true;
                            newControl.DecimalPrecision = 2;
                            // A non-empty MinValue or MaxValue from the variable replaces the wide
                            // default set above.
                            if (!string.IsNullOrEmpty(jobVariable.VariableDisplayProperties.MinValue))
                            {
                                newControl.MinValue = jobVariable.VariableDisplayProperties.MinValue;
                            }

                            if (!string.IsNullOrEmpty(jobVariable.VariableDisplayProperties.MaxValue))
                            {
                                newControl.MaxValue = jobVariable.VariableDisplayProperties.MaxValue;
                            }

                            // The variable's precision always replaces the default of 2 set above,
                            // so the earlier value matters only as an interim value.
                            newControl.DecimalPrecision = jobVariable.VariableDisplayProperties.DecimalPrecision;
                            // Zero precision turns decimals off. For example, precision 0 gives
                            // whole numbers only, while precision 3 keeps AllowDecimals true with
                            // three places.
                            if (jobVariable.VariableDisplayProperties.DecimalPrecision == 0)
                            {
                                newControl.AllowDecimals = false;
                            }
                        }

                        tabIndex++;
                        break;

                    // WholeNumber, Money and RatingNumber follow the same steps as Decimal, but
                    // they use the Numeric field type instead of Currency.
                    case VariableType.WholeNumber:
                    case VariableType.Money:
                    case VariableType.RatingNumber:
                        subControl = form.GetFormControl(jobVariable.Id + InitVarPostfix);
                        if (subControl == null)
                        {
                            formControl = (TextBoxControl)FormControlFactory.CreateControl(formIdentity, FormControlType.TextBox, false);
                            formControl.Name = jobVariable.Id + InitVarPostfix;
                            var newControl = formControl as TextBoxControl;
                            newControl.Label = CreateLabel(formIdentity, jobVariable.Id + "_label__initialize", false);
                            newControl.Label.Text = jobVariable.DisplayName;
                            cell.CellControls.Add(newControl);
                            totalHeight += newControl.Height;
                            newControl.TabIndex = tabIndex;
                            newControl.State = DisplayRuleSetting.VisibleDisabled.ToString();
                            newControl.MinValue = "-79228162514264337593543950335";
                            newControl.MaxValue = "79228162514264337593543950335";
                            newControl.FieldType = FieldTypesTextBox.Numeric;
                            newControl.AllowDecimals = true;
                            newControl.DecimalPrecision = 2;
                            if (!string.IsNullOrEmpty(jobVariable.VariableDisplayProperties.MinValue))
                            {
                                newControl.MinValue = jobVariable.VariableDisplayProperties.MinValue;
                            }

                            if (!string.IsNullOrEmpty(jobVariable.VariableDisplayProperties.MaxValue))
                            {
                                newControl.MaxValue = jobVariable.VariableDisplayProperties.MaxValue;
                            }

                            // As with Decimal, a display precision of 0 leaves these fields
                            // without decimals, and any other value sets the number of places
                            // allowed.
                            newControl.DecimalPrecision = jobVariable.VariableDisplayProperties.DecimalPrecision;
                            if (jobVariable.VariableDisplayProperties.DecimalPrecision == 0)
                            {
                                newControl.AllowDecimals = false;
                            }
                        }

                        tabIndex++;
                        break;

                    // Number and LongNumber get their own wider bounds and do not set
                    // AllowDecimals or DecimalPrecision here.
                    case VariableType.Number:
                    case VariableType.LongNumber:
                        subControl = form.GetFormControl(jobVariable.Id + InitVarPostfix);
                        // A variable whose Id is SCANNED_EVENT_USED, matched case-insensitively,
                        // never gets a control. It still advances tabIndex below.
                        if (subControl == null && !string.Equals(jobVariable.Id, "SCANNED_EVENT_USED", StringComparison.OrdinalIgnoreCase))
                        {
                            formControl = (TextBoxControl)FormControlFactory.CreateControl(formIdentity, FormControlType.TextBox, false);
                            formControl.Name = jobVariable.Id + InitVarPostfix;
                            var newControl = formControl as TextBoxControl;
                            newControl.Label = CreateLabel(formIdentity, jobVariable.Id + "_label__initialize", false);
                            newControl.Label.Text = jobVariable.DisplayName;
                            cell.CellControls.Add(newControl);
                            totalHeight += newControl.Height;
                            newControl.TabIndex = tabIndex;
                            newControl.State = DisplayRuleSetting.VisibleDisabled.ToString();
                            // These bounds are the starting limits. The variable's own non-empty
                            // MinValue or MaxValue below replaces them.
                            newControl.MinValue = "-9223372036854775808";
                            newControl.MaxValue = "9223372036854775807";
                            // Number and LongNumber fields use the Numeric field type, and the
                            // long-range bounds below limit their value.
                            newControl.FieldType = FieldTypesTextBox.Numeric;
                            if (!string.IsNullOrEmpty(jobVariable.VariableDisplayProperties.MinValue))
                            {
                                newControl.MinValue = jobVariable.VariableDisplayProperties.MinValue;
                            }

                            if (!string.IsNullOrEmpty(jobVariable.VariableDisplayProperties.MaxValue))
                            {
                                newControl.MaxValue = jobVariable.VariableDisplayProperties.MaxValue;
                            }
                        }

                        tabIndex++;
                        break;

                    // Entity handling needs the full variable list and the process identity. The
                    // helper receives the running height, tab index and control slots by
                    // reference.
                    case VariableType.Entity:
                        this.AddEntityControl(
                            formIdentity,
                            initializationVariables,
                            cell,
                            ref totalHeight,
                            processIdentity,
                            InitVarPostfix,
                            ref tabIndex,
                            jobVariable,
                            ref formControl,
                            ref subControl,
                            form);
                        // The helper reads tabIndex but does not change it, so the step to the
                        // next index happens here as it does for the other types.
                        tabIndex++;
                        break;

                    // Checklist variables are handled by a helper that takes the same suffix and
                    // by-reference state as the entity helper, but not the variable list or
                    // process identity.
                    case VariableType.Checklist:
                        this.AddChecklistControl(
                            formIdentity,
                            cell,
                            ref totalHeight,
                            InitVarPostfix,
                            ref tabIndex,
                            jobVariable,
                            ref formControl,
                            ref subControl,
                            form);
                        // As with entities, the tab index moves on here and not inside the helper.
                        tabIndex++;
                        break;
                }
            }
        }

        /// <summary>
        /// Add a checklist control.
        /// </summary>
        /// <param name="formIdentity">
        /// The form identity.
        /// </param>
        /// <param name="cell">
        /// The cell.
        /// </param>
        /// <param name="totalHeight">
        /// The total height.
        /// </param>
        /// <param name="suffix">
        /// The suffix.
        /// </param>
        /// <param name="tabIndex">
        /// The tab index.
        /// </param>
        /// <param name="variable">
        /// The variable.
        /// </param>
        /// <param name="control">
        /// The control.
        /// </param>
        /// <param name="subControl">
        /// The sub control.
        /// </param>
        /// <param name="form">
        /// The form.
        /// </param>
        private void AddChecklistControl(FormIdentity formIdentity, Cell cell, ref double totalHeight, string suffix, ref int tabIndex, JobVariable variable, ref FormControl control, ref FormControl subControl, CaptureVariablesView form)
        {
            // The ref subControl is set to the lookup result, so the caller can see an existing
            // control. The ref control is assigned only when a new checklist is created, and is
            // left as passed in otherwise.
            subControl = form.GetFormControl(variable.Id + suffix);
            if (subControl == null)
            {
                // The checklist gets no label here, unlike the other controls. Only its name, its
                // tab index and its place in the cell are set.
                control = (ChecklistControl)FormControlFactory.CreateControl(formIdentity, FormControlType.Checklist, false);
                control.Name = variable.Id + suffix;
                var newControl = control as ChecklistControl;
                cell.CellControls.Add(newControl);
                totalHeight += newControl.Height;
                // The tab index is read from the caller's by-reference counter and is not
                // incremented here.
                newControl.TabIndex = tabIndex;
            }
        }

        /// <summary>
        /// Add the entity control.
        /// </summary>
        /// <param name="formIdentity">
        /// The form identity.
        /// </param>
        /// <param name="initializationVariables">
        /// The initialization variables.
        /// </param>
        /// <param name="cell">
        /// The cell.
        /// </param>
        /// <param name="totalHeight">
        /// The total height.
        /// </param>
        /// <param name="processIdentity">
        /// The process identity.
        /// </param>
        /// <param name="suffix">
        /// The suffix.
        /// </param>
        /// <param name="tabIndex">
        /// The tab index.
        /// </param>
        /// <param name="variable">
        /// The variable.
        /// </param>
        /// <param name="control">
        /// The control.
        /// </param>
        /// <param name="subControl">
        /// The sub control.
        /// </param>
        /// <param name="form">
        /// The form.
        /// </param>
        private void AddEntityControl(
            FormIdentity formIdentity,
            ProcessInitialization initializationVariables,
            Cell cell,
            ref double totalHeight,
            ProcessIdentity processIdentity,
            string suffix,
            ref int tabIndex,
            JobVariable variable,
            ref FormControl control,
            ref FormControl subControl,
            CaptureVariablesView form)
        {
            // An existing control under the variable Id plus suffix stops a new one from being
            // added, as in CreateControls.
            subControl = form.GetFormControl(variable.Id + suffix);
            if (subControl == null)
            {
                control = (EntityInstanceControl)FormControlFactory.CreateControl(formIdentity, FormControlType.EntityInstanceDisplay, false);
                control.Name = variable.Id + suffix;
                var newControl = control as EntityInstanceControl;
                // The variable is looked up again by Id in the input variable list, and only that
                // match's Id is used below to find the entity definition.
                JobVariable inputVariable = initializationVariables.InputVariables.FirstOrDefault(x => x.Id == variable.Id);
                // The session id comes from runtime input under the name SESSION_ID. The value is
                // supplied when the form runs, not when it is built.
                newControl.SessionId.Source = ParameterSource.RuntimeInput;
                newControl.SessionId.Name = "SESSION_ID";
                // The entity definition id is resolved from the variable Id within the given
                // process identity through GetEntityDefinitionId.
                newControl.EntityDefinitionID.ID = this.GetEntityDefinitionId(inputVariable.Id, processIdentity);
                cell.CellControls.Add(newControl);
                totalHeight += newControl.Height;
                newControl.TabIndex = tabIndex;
            }
        }
        #endregion Methods
    }
}
