/*
 * Generates the browser script for a radio-button-list form control. Deploy runs the base
 * deployment with its own height and width output turned off, then adds this control's client-side
 * script and its server-side events. DeployClientSideCode fills a script template that declares an
 * array of option objects and creates the control through
 * this.controlManager.createRadioButtonListControl. It then adds setter statements for the default
 * value, columns, label, size, state, error text, alignment and fonts. The direction and
 * minimum-size placeholders are filled only once the statements that decide them have run, and the
 * checked options and event code come last, before the control variable is passed to AppendToItem.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Deploys a RadioButtonListControl. It uses setter script templates inherited from
    /// FormControlDeployer (field label, label style, error text, CSS class) alongside its own.
    /// </summary>
    public class RadioButtonListControlDeployer : FormControlDeployer
    {
        #region Fields

        private readonly string RadioListJS = "\t\t\t var @ControlVarName@data = [ @Items@ " + Environment.NewLine + 
                                              "\t\t\t ];" + Environment.NewLine + Environment.NewLine +
                                              "\t\t\t var @ControlVarName@ = this.controlManager.createRadioButtonListControl('@Name@', @ControlVarName@data, @Vertical@, @MinHeight@, @MinWidth@, '@Id@'); " + Environment.NewLine;

        /// <summary>
        /// Format arguments: {0} is the control variable name, {1} the column count.
        /// </summary>
        private readonly string SetColumnsJS = "{0}.setColumns({1}); " + Environment.NewLine;

        /// <summary>
        /// {0} is the control variable name and {1} the default value, which is placed inside
        /// single quotes.
        /// </summary>
        private readonly string SetDefaultValueJS = "{0}.setDefaultValue('{1}'); " + Environment.NewLine;

        /// <summary>
        /// {0} is the control variable name and {1} a script boolean literal.
        /// </summary>
        private readonly string SetControlAlignmentJS = "{0}.setControlAlignment({1}); " + Environment.NewLine;

        #endregion

        #region Constructor

        /// <summary>
        /// Passes every argument unchanged to FormControlDeployer; this class keeps no state of its
        /// own beyond the script templates.
        /// </summary>
        public RadioButtonListControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Core.Model.Forms.Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// The order matters here: the base output is produced first, and both later steps append
        /// to that same FormControlDeployerOutput.
        /// </summary>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The as-cast yields null when FormControl is some other control type, and that null
            // then reaches the null check at the top of DeployClientSideCode.
            var control = FormControl as RadioButtonListControl;
            // Cleared before base.Deploy runs, because the size is instead set in
            // DeployClientSideCode through SetWidthAndHeight, with the label's width or height
            // added in.
            DeployHeightAndWidth = false;
            FormControlDeployerOutput formOutput  = base.Deploy(formTargetDevice, isDefaultSite);
            DeployClientSideCode(formOutput, control, formTargetDevice);
            DeployServerSideEvents(formOutput, control);
            return formOutput;
        }

        /// <summary>
        /// Routes the hidden-flag case to DeployVisibleAndHiddenStateWithHiddenFlag, so this
        /// control handles both the visible and the hidden state there.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(Deployer.DeployerOutput formOutput, FormControl control)
        {
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            base.DeployMarginClientSideCode(formOutput, control);
        }


        /// <summary>
        /// Builds the whole client script in a fixed order: the template and its name placeholders,
        /// the option array, the default value, columns and direction, the label and size, state,
        /// error text, alignment, fonts, the minimum-size placeholders, checked options, events,
        /// and finally AppendToItem.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok for now")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        protected virtual void DeployClientSideCode(FormControlDeployerOutput formOutput, RadioButtonListControl control, FormTargetDevice formTargetDevice)
        {

            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);
            string sLabelText;
            // These stay 0 unless a label is shown; they end up as the @MinHeight@ and @MinWidth@
            // arguments of the constructor call.
            double height = 0;
            double width = 0;
            formOutput.ClientSideCode.LoadFromTemplate(RadioListJS);


            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            // The id is passed to the script with a leading underscore; for example, control id 12
            // becomes '_12'.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" +  control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);

            var buttonsStr = new StringBuilder();
            // With no items the builder stays empty, and the template yields an empty data array.
            if (control.Items.Count > 0)
            {
                
                foreach (var q in control.Items)
                {
                    // The option caption is not written literally; a key from the form's string
                    // mappings for this item id is passed to Forms.Common.Lang.GetLocaleString, so
                    // the text is resolved in the browser.
                    var itemLabel = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, q.Id, "radiobuttonoption"));
                    buttonsStr.AppendLine();
                    buttonsStr.Append("\t\t\t\t {");
                    buttonsStr.Append("'boxLabel': ");
                    buttonsStr.Append(itemLabel + ", ");
                    // Width and height are formatted with the invariant culture so decimals always
                    // use a dot in the script.
                    buttonsStr.AppendFormat(CultureInfo.InvariantCulture, "'width': {0},", q.Width);
                    buttonsStr.AppendFormat(CultureInfo.InvariantCulture, "'height': {0},", q.Height);
                    buttonsStr.Append("'name': ");
                    // Every option shares the name "radio" + control name, which groups them so
                    // only one can be selected at a time. inputValue is encoded as script string
                    // content inside the quotes.
                    buttonsStr.Append("'radio" + control.Name + "', ");
                    buttonsStr.Append("'inputValue': ");
                    buttonsStr.Append("'" + System.Web.HttpUtility.JavaScriptStringEncode(Convert.ToString(q.ButtonValue, CultureInfo.CurrentCulture)) + "', ");


                    // Each option object ends with a margin of 0. This key is unquoted, unlike the
                    // others in the object.
                    buttonsStr.Append("margin:");
                    buttonsStr.Append("0 ");
                    buttonsStr.Append("},");
                }
                // Each option object ends with "},", so only the final comma is removed; for two
                // items "{...},{...}," becomes "{...},{...}".
                buttonsStr.Remove(buttonsStr.Length - 1, 1);
            }
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Items@", buttonsStr.ToString());

            formOutput.ClientSideCode.AddInitializationCommentStatement("// Set Default Value", IndentLevel.Three);
            // DefaultValue is encoded as script string content inside the single quotes, as the
            // option values are. This is an initialization statement, kept apart from the code
            // statements that follow.
            formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, SetDefaultValueJS, ControlVariableName, System.Web.HttpUtility.JavaScriptStringEncode(control.DefaultValue)), IndentLevel.Three);


            //Set Columns - Only for Horizontal
            formOutput.ClientSideCode.AddCommentStatement("// Set RadioButtonList Columns", IndentLevel.Three);
            // Horizontal lists put every option in one row: with 4 items this emits setColumns(4)
            // and passes false for @Vertical@.
            if (control.Direction == RadioButtonListDirection.Horizontal)
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetColumnsJS, ControlVariableName, control.Items.Count.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Vertical@", "false");

            }
            else
            {
                // Any direction other than Horizontal is treated as vertical here.
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Vertical@", "true");
                // A NoOfColumns of zero or below falls back to a single column.
                if (control.NoOfColumns > 0)
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetColumnsJS, ControlVariableName, control.NoOfColumns.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetColumnsJS, ControlVariableName, 1), IndentLevel.Three);
                }
            }

            

            // The label is deployed only when it exists and ShowLabel is set. Otherwise no label
            // text is emitted, the label width is set to 0 and the minimum size stays 0.
            if (control.Label != null && control.ShowLabel)
            {
                sLabelText = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Label.Id, "text"));
                //Set Label
                formOutput.ClientSideCode.AddCommentStatement("// Set radio label", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelJS, ControlVariableName, sLabelText), IndentLevel.Three);
                // The same GetLocaleString expression is also handed to DeployLabelTextProperty.
                DeployLabelTextProperty(formOutput, sLabelText);

                formOutput.ClientSideCode.AddCommentStatement("// Set radio label Align", IndentLevel.Three);
                if (control.LabelPosition == LabelPosition.Left)
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, ControlVariableName, "left"), IndentLevel.Three);
                    // A left label sits beside the options, so the widths add up: a label 80 wide
                    // next to a control 200 wide gives a total width of 280, with the control
                    // height unchanged.
                    var controlWidth = control.Label.Width + control.Width;
                    var controlHieght = control.Height;
                    this.SetWidthAndHeight(formOutput, controlWidth, controlHieght, control);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, ControlVariableName, "top"), IndentLevel.Three);
                    var width2 = control.Width;
                    // A top label sits above the options, so the height from
                    // GeneralConstants.SetLabelHeight is added to the control height while the
                    // width stays the control width.
                    var height2 = GeneralConstants.SetLabelHeight(control.Label.Height) + control.Height;
                    this.SetWidthAndHeight(formOutput, width2, height2, control);
                }
                //Set Lable Height
                formOutput.ClientSideCode.AddCommentStatement("// Set radio label height", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelHeightJS, ControlVariableName, GeneralConstants.SetLabelHeight(control.Label.Height)), IndentLevel.Three);
                formOutput.ClientSideCode.AddCommentStatement("// Set radio label width", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelWidthJS, ControlVariableName, control.Label.Width.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                // The raw label height and width, not the adjusted ones, become the minimum size
                // placeholders.
                height = control.Label.Height;
                width = control.Label.Width;
              
            }
            else
            {
                //Set Control Width
                {
                    var controlWidth = control.Width;
                    var controlHieght = control.Height;

                    this.SetWidthAndHeight(formOutput, controlWidth, controlHieght, control);
                }
                formOutput.ClientSideCode.AddCommentStatement("// Set Radiobutton label width", IndentLevel.Three);
                // Without a visible label the label width is forced to 0 so no space is reserved
                // for it.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetLabelWidthJS, ControlVariableName, 0), IndentLevel.Three);
            }
            // State is deployed after the size statements and before the error text.
            DeployState(formOutput, control);

            //Set error text
            if (!string.IsNullOrEmpty(control.ErrorMessage))
            {
                // The message text itself is not embedded; it is looked up by the control id in
                // the string mappings and resolved through GetLocaleString in the browser.
                string sErrorMessage = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "errormessage"));
                formOutput.ClientSideCode.AddCommentStatement("// Set control error text", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetErrorTextJS, ControlVariableName, sErrorMessage), IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// Set items direction", IndentLevel.Three);
            // The alignment is always set to true, whatever the Direction is.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetControlAlignmentJS, ControlVariableName, "true"), IndentLevel.Three);

            // Fonts are emitted only for the exact, case-sensitive style name "Default".
            // Properties sources write each font setting, while CSS sources write a class, and
            // only when that class is not empty.
            if (control.Style == "Default" && control.StyleSource == StyleSource.Properties && control.Font != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set radiobutton font", IndentLevel.Three);
                // The font flags are lower-cased so .NET "True"/"False" become the script literals
                // true/false. The item text alignment is always passed as TextAlignment.Left.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldStyleJS, ControlVariableName,
                    control.Font.Name,
                    control.Font.Size,
                    GeneralConstants.ConvertColor(control.Font.Color),
                    control.Font.Bold.ToString().ToLowerInvariant(),
                    control.Font.Italic.ToString().ToLowerInvariant(),
                    control.Font.Underline.ToString().ToLowerInvariant(),
                    control.Font.Strikeout.ToString().ToLowerInvariant(),
                    control.Font.Overline.ToString().ToLowerInvariant(),
                    TextAlignment.Left), IndentLevel.Three);
            }
            else if (control.Style == "Default" && control.StyleSource == StyleSource.CSS && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set radiobutton font", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldClsJS, ControlVariableName,
                    control.Font.CssClass), IndentLevel.Three);
            }
           
            // The label font follows the same Properties-or-CSS rule. Its TextAlignment is
            // lower-cased and supplied for two format arguments of SetLabelStyleJS.
            if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Properties && control.Label.Font != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set radiobutton label font", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelStyleJS, ControlVariableName,
                    control.Label.Font.Name,
                    control.Label.Font.Size,
                    GeneralConstants.ConvertColor(control.Label.Font.Color),
                    control.Label.Font.Bold.ToString().ToLowerInvariant(),
                    control.Label.Font.Italic.ToString().ToLowerInvariant(),
                    control.Label.Font.Underline.ToString().ToLowerInvariant(),
                    control.Label.Font.Strikeout.ToString().ToLowerInvariant(),
                    control.Label.Font.Overline.ToString().ToLowerInvariant(),
                    control.Label.TextAlignment.ToString().ToLowerInvariant(),
                    control.Label.TextAlignment.ToString().ToLowerInvariant()), IndentLevel.Three);
            }
            else if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.CSS && control.Label.Font != null && !string.IsNullOrEmpty(control.Label.Font.CssClass))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set radiobutton label font", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelClsJS, ControlVariableName,
                    control.Label.Font.CssClass), IndentLevel.Three);

            }
           
            // Filled only now because height and width are known only after the label branch has
            // run.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@MinHeight@", height.ToString(CultureInfo.InvariantCulture));
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@MinWidth@", width.ToString(CultureInfo.InvariantCulture));


            // Checked items are applied after the layout and style statements, and before the
            // event code is added.
            SetSelectedItem(formOutput, control);
            DeployClientSideEventCode(control, formOutput, formTargetDevice);

            // Registers the finished control variable with the output once all of its statements
            // are in place.
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }

        /// <summary>
        /// Takes width before height but calls SetHeightAndWidth with height first, so callers must
        /// keep the width, height order of this wrapper. The percentage width comes from the
        /// control.
        /// </summary>
        private void SetWidthAndHeight(FormControlDeployerOutput formOutput, double width, double height, RadioButtonListControl control)
        {
            this.SetHeightAndWidth(formOutput, height, width, control.PercentageWidth);
        }

        /// <summary>
        /// Emits one setValue(true) initialization statement for every checked item. If several
        /// items are checked, each one gets its own statement.
        /// </summary>
        private void SetSelectedItem(FormControlDeployerOutput formOutput, RadioButtonListControl control)
        {
            if (control.Items.Count > 0)
            {
                // The index counts every item, checked or not, so it matches the item's position
                // in the generated data array; for example, if only the third item is checked this
                // emits items.items[2].
                var inc = 0;

                foreach (var q in control.Items)
                {
                    if (q.IsChecked)
                    {
                        formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.items.items[{1}].setValue(true);", ControlVariableName, inc), IndentLevel.Three);
                    }

                    inc++;
                }
            }
        }

        #endregion
    }
}
