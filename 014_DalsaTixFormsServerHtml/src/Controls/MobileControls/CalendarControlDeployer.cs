/*
 * Emits the mobile-runtime JavaScript for a calendar (date) control by overriding the inherited
 * deployer hooks for margin, input and label fonts, height and width, label layout and special
 * properties. Each hook checks its arguments, fills a statement template using the invariant
 * culture and the control's client variable name, and appends the result to the output's
 * client-side code at IndentLevel.Third. DeployControlAlignmentClientSideCode calls
 * SetHeightAndWidth itself, passing a size that depends on whether the label is shown and where it
 * sits, so sizing statements come after the label statements. The constructor clears the inherited
 * DeployHeightAndWidth flag, and the special-properties hook emits nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    /// <summary>
    /// Date control deployer class for the form deployer.
    /// </summary>
    public class CalendarControlDeployer : Html.Controls.CalendarControlDeployer
    {
        #region Private Members

        /// <summary>
        /// Template where {0} is the control variable, {1} the height and {2} the width, producing
        /// two statements on separate lines. For example, "cal1", 40 and 200 give
        /// "cal1.setControlHeight(40); ", then a newline and three tabs, then "cal1.setWidth(200);
        /// " and a final newline.
        /// </summary>
        private readonly string SetControlHeightWidthJS = "{0}.setControlHeight({1}); " + Environment.NewLine + "\t\t\t{0}.setWidth({2}); " + Environment.NewLine;

        #endregion

        /// <summary>
        /// Constructor to initialise the  CalendarControlDeployer class.
        /// </summary>
        public CalendarControlDeployer(Int16 cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            //set deploy height and width(design time) to false.
            DeployHeightAndWidth = false;
        }

        /// <summary>
        /// Deploys Margin Client sidecode for the control based on the targetdevice.
        /// </summary>
        /// <param name="formOutput"></param>
        /// <param name="control"></param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            //Validate the arguments for null.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // The four margin values fill placeholders {1} to {4} in Top, Right, Bottom, Left
            // order, after the trimmed variable name in {0}. Each value is formatted with the
            // invariant culture so the generated script does not depend on the server's locale.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetMobileMarginJS, ControlVariableName.Trim(), control.Margin.Top.ToString(CultureInfo.InvariantCulture),
                control.Margin.Right.ToString(CultureInfo.InvariantCulture), control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)), IndentLevel.Third);
        }

        /// <summary>
        /// Deploys client side code for styles and panes for this control.
        /// </summary>
        /// <param name="formOutput">Form Deployer Output to which the output needs to be deployed.</param>
        /// <param name="control">Control needs to be passed.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        protected override void DeployStyleClientSideCode(FormControlDeployerOutput formOutput, CalendarControl control)
        {
            //Validate the arguments for null.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            //Apply font settings first
            if (control.Style == "Default" && control.StyleSource == StyleSource.Skin)
            {
                // The input font is styled only when Style is exactly "Default" (a case-sensitive
                // match). Any other style or style source emits nothing here, and a null Font
                // emits nothing either. In the emitted class, named after the variable plus "Css",
                // booleans are lowercased because bool.ToString gives "True" or "False" and
                // JavaScript needs true or false. The alignment is always left, and the
                // ".x-input-el" selector applies the class to the input element.
                if (control.Font != null)
                {
                    //Add a comment
                    formOutput.ClientSideCode.AddCommentStatement("// Set calendar font", IndentLevel.Third);

                    //Deploy JavaScript for calender font
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, CreateStyleClassWithSelectorsJS, ControlVariableName + "Css", control.Font.Name, control.Font.Size, GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold.ToString().ToLowerInvariant(), control.Font.Italic.ToString().ToLowerInvariant(), control.Font.Underline.ToString().ToLowerInvariant(), control.Font.Strikeout.ToString().ToLowerInvariant(), control.Font.Overline.ToString().ToLowerInvariant(), TextAlignment.Left.ToString().ToLowerInvariant(), ".x-input-el"), IndentLevel.Third);

                    //add clsName to input field
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetInputClsJS, ControlVariableName.Trim(), ControlVariableName + "Css"), IndentLevel.Third);
                }
            }
            else if (control.Style == "Default" && control.StyleSource == StyleSource.CssClass)
            {
                // In the CSS-class branch no inline font properties are generated. An empty or
                // null CssClass skips the branch entirely, so no half-configured class is emitted.
                if ((control.Font != null) && !string.IsNullOrEmpty(control.Font.CssClass))
                {
                    //Add a comment
                    formOutput.ClientSideCode.AddCommentStatement("// Set calendar font", IndentLevel.Third);

                    // The existing class is registered against the ".x-input-el" selector, and the
                    // input then receives that same class name rather than a generated one.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, CreateCssClassWithSelectorsJS, control.Font.CssClass, ".x-input-el"), IndentLevel.Third);

                    //add clsName to input field
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetInputClsJS, ControlVariableName.Trim(), control.Font.CssClass), IndentLevel.Third);
                }
            }

            //Deploy Label Styles
            if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Skin)
            {
                // The label is styled in the same way as the input, but it uses a class named
                // after the variable plus "LabelCss". This template takes no selector and uses the
                // label's own TextAlignment. With a null Label, neither label branch runs.
                if (control.Label.Font != null)
                {
                    //Add a comment for Label
                    formOutput.ClientSideCode.AddCommentStatement("// Set calendar label font", IndentLevel.Third);

                    //Deploy JavaScript for calender label
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, CreateStyleClassJS, ControlVariableName + "LabelCss", control.Label.Font.Name, control.Label.Font.Size, GeneralConstants.ConvertColor(control.Label.Font.Color), control.Label.Font.Bold.ToString().ToLowerInvariant(), control.Label.Font.Italic.ToString().ToLowerInvariant(), control.Label.Font.Underline.ToString().ToLowerInvariant(), control.Label.Font.Strikeout.ToString().ToLowerInvariant(), control.Label.Font.Overline.ToString().ToLowerInvariant(), (control.Label.TextAlignment).ToString().ToLowerInvariant()), IndentLevel.Third);

                    //Set label cls name
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelClsJS, ControlVariableName.Trim(), (ControlVariableName + "LabelCss")), IndentLevel.Third);
                }
            }
            else if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.CssClass)
            {
                // For a CSS-class label, the selector is "span" instead of ".x-input-el", so the
                // class targets the label's span element.
                if (control.Label.Font != null && !string.IsNullOrEmpty(control.Label.Font.CssClass))
                {
                    //Add a comment for Label
                    formOutput.ClientSideCode.AddCommentStatement("// Set calendar label font", IndentLevel.Third);

                    //Change selector
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, CreateCssClassWithSelectorsJS, control.Label.Font.CssClass, "span"), IndentLevel.Third);

                    //Set label cls name
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelClsJS, ControlVariableName.Trim(), control.Label.Font.CssClass), IndentLevel.Third);
                }
            }
        }

        /// <summary>
        /// Sets Height and width on client on the basis on Form layout.
        /// </summary>
        /// <param name="formOutput"></param>
        /// <param name="height"></param>
        /// <param name="width"></param>
        /// <param name="percentageWidth"></param>
        protected override void SetHeightAndWidth(DeployerOutput formOutput, double height, double width, double percentageWidth)
        {
            //Validate the arguments for null.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The percentage path is used only for Anchor layout with a percentage above zero. A
            // zero or negative percentage, or any other layout, falls through to the absolute
            // height and width template.
            if (Form.FormLayout == FormLayout.Anchor && percentageWidth > 0)
            {
                // In the anchored branch only the height is emitted here, and no comment statement
                // precedes it.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setControlHeight({1}); ", ControlVariableName, height.ToString(CultureInfo.InvariantCulture)), IndentLevel.Third);

                // The width is left to the inherited SetControlWidth, which receives both the
                // percentage and the absolute width.
                SetControlWidth(formOutput, percentageWidth, width);
            }
            else
            {
                //Add height and width for the control

                formOutput.ClientSideCode.AddCommentStatement("// Set Control height and width", IndentLevel.Third);
                // Doubles are formatted with the invariant culture, so a height of 40.5 is written
                // as "40.5" even where the server culture uses a decimal comma.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetControlHeightWidthJS, ControlVariableName, height.ToString(CultureInfo.InvariantCulture), width.ToString(CultureInfo.InvariantCulture)), IndentLevel.Third);
            }
        }

        /// <summary>
        /// Deploys control alignment for emobile control
        /// </summary>
        /// <param name="formOutput"></param>
        /// <param name="control"></param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        protected override void DeployControlAlignmentClientSideCode(FormControlDeployerOutput formOutput, CalendarControl control)
        {
            //Validate the arguments for null.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // control.Label may be null; label properties are only read when a label exists.
            ArgumentValidator.ValidateForNotNull("control", control);

            // The label's height and width statements are emitted whenever a label exists, whether
            // or not it is shown. The height first passes through GeneralConstants.SetLabelHeight.
            if (control.Label != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Calendar label height", IndentLevel.Third);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelHeightJS, ControlVariableName.Trim(), GeneralConstants.SetLabelHeight(control.Label.Height)), IndentLevel.Third);

                //Set width to label..
                formOutput.ClientSideCode.AddCommentStatement("// Set Calendar label width", IndentLevel.Third);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, ControlVariableName.Trim(), control.Label.Width.ToString(CultureInfo.InvariantCulture)), IndentLevel.Third);
            }

            //Apply locale string to the label.
            var strLabelText = control.Label != null ? string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Label.Id, "text")) : null;

            // strLabelText is a JavaScript call to Forms.Common.Lang.GetLocaleString, keyed by the
            // string mapping of the label Id's "text" entry, so the text is resolved on the
            // client. It stays null when there is no label. This branch handles a label that
            // exists and is shown.
            if (control.Label != null && control.ShowLabel)
            {
                //Set the label text.

                formOutput.ClientSideCode.AddCommentStatement("// Set Calendar label", IndentLevel.Third);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelJS, ControlVariableName.Trim(), strLabelText), IndentLevel.Third);

                // add label align (to either left or top)
                formOutput.ClientSideCode.AddCommentStatement("// Set Calendar label Align", IndentLevel.Third);
                // A left label sits beside the input, so the overall width is the label width plus
                // the control width while the height stays the same. For example, a label width of
                // 80 and a control width of 150 give a width of 230.
                if (control.LabelPosition == LabelPosition.Left)
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, ControlVariableName.Trim(), "left"), IndentLevel.Third);
                    SetHeightAndWidth(formOutput, control.Height, (control.Label.Width) + (control.Width), control.PercentageWidth);
                }
                else
                {
                    // A top label sits above the input, so the overall height becomes the adjusted
                    // label height plus the control height while the width stays the same.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, ControlVariableName.Trim(), "top"), IndentLevel.Third);
                    SetHeightAndWidth(formOutput, GeneralConstants.SetLabelHeight(control.Label.Height) + control.Height, control.Width, control.PercentageWidth);
                }
            }
            else
            {
                // This branch covers a missing label or a hidden label. In both cases the control
                // gets only its own height and width, and the label width is then forced to 0.
                SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);
                //Set label width = 0 and call the label...
                formOutput.ClientSideCode.AddCommentStatement("// Set Calender label width", IndentLevel.Third);
                // The untrimmed variable name is used here, and the integer 0 is written as "0".
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, ControlVariableName, 0), IndentLevel.Third);
                // A hidden label still gets its text set, then the hide statement is emitted. When
                // Label is null but ShowLabel is true, only the sizing and zero-width statements
                // come out, with no text and no hide.
                if (!control.ShowLabel)
                {
                    //Set the label text.
                    formOutput.ClientSideCode.AddCommentStatement("// Set Calendar label", IndentLevel.Third);
                    // strLabelText is null only when there is no label, so this guard skips
                    // setting the text without skipping the hide statement.
                    if (strLabelText != null)
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelJS, ControlVariableName.Trim(), strLabelText), IndentLevel.Third);

                    //Hide the label...
                    formOutput.ClientSideCode.AddCommentStatement("// Hide Label ", IndentLevel.Third);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, HideFieldLabelJS, ControlVariableName.Trim()), IndentLevel.Third);
                }
            }
        }

        /// <summary>
        /// Does nothing
        /// </summary>
        /// <param name="formOutput"></param>
        /// <param name="control"></param>
        /// <param name="formTargetDevice"></param>
        protected override void DeployClientSideCodeForSpecialProperties(FormControlDeployerOutput formOutput, CalendarControl control, FormTargetDevice formTargetDevice)
        {
            //Do nothing here...
        }
    }
}
