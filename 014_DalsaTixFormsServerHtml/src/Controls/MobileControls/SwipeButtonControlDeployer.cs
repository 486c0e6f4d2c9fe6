/*
 * Builds the client-side JavaScript and server-side event output for a touch button on a form.
 * Deploy creates one FormControlDeployerOutput, treats the form control as a TouchButtonControl,
 * and passes both to DeployClientSideCode and then to DeployServerSideEvents. DeployClientSideCode
 * fills a creation template, then adds statements for the localized text, an optional style, an
 * optional security-token check, the width and the client events. It ends by appending the control
 * variable to the output's item.
 */
namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    #region Using Directives

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Controls.MobileControls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Controls;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    #endregion Using Directives

    /// <summary>
    /// Swipe button control deployer class
    /// </summary>
    public class SwipeButtonControlDeployer : ButtonControlDeployer
    {
        /// <summary>
        /// Button control JS string
        /// </summary>
        private readonly string ButtonJS = "\t\t\t var @ControlVarName@ = this.controlManager.createButton('@Name@', '@Id@'); " + Environment.NewLine;

        /// <summary>
        /// The trailing space keeps this base label class apart from the generated class name
        /// appended after it in the label statement.
        /// </summary>
        private readonly string buttonLabelCls = "x-button-label ";

        /// <summary>
        /// Initializes a new instance of SwipeButtonControlDeployer class
        /// </summary>
        /// <param name="cellOrientation">Control cell orientation</param>
        /// <param name="formControl">Form control object</param>
        /// <param name="events">Event collection</param>
        /// <param name="form">Form object</param>
        /// <param name="theme">Theme object</param>
        /// <param name="formTargetDevice">Form target device</param>
        public SwipeButtonControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Deploy form control
        /// </summary>
        /// <param name="formTargetDevice">Form target device</param>
        /// <param name="isDefaultSite">Defines if that is default site</param>
        /// <returns>Form control deployer output</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // A fresh output object is made on each call, and both deploy steps below write into
            // this same instance.
            FormControlDeployerOutput output = new FormControlDeployerOutput();
            // The form control is read as a TouchButtonControl, and both steps below use this
            // typed reference.
            TouchButtonControl control = this.FormControl as TouchButtonControl;

            // Client-side code is produced before server-side events, and both steps add to the
            // same output.
            this.DeployClientSideCode(output, control, formTargetDevice);
            this.DeployServerSideEvents(output, control);

            return output;
        }

        /// <summary>
        /// Deploy client side script.
        /// </summary>
        /// <param name="formOutput">Form control deployer output</param>
        /// <param name="control">Touch button control object</param>
        /// <param name="formTargetDevice">Form target device</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is fine")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, TouchButtonControl control, FormTargetDevice formTargetDevice)
        {
            #region Argument Validation

            // Only formOutput is checked here, and the control argument is used without a check.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            #endregion Argument Validation

            // The template creates the button, and its placeholders are then replaced. The id gets
            // an underscore prefix, so an Id of "btn1" becomes "_btn1". The name is trimmed.
            formOutput.ClientSideCode.LoadFromTemplate(this.ButtonJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name.Trim());
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

            // An empty cssString means that no font-attribute style was built, and the branch
            // below then falls through to the CSS-class case.
            string cssString = string.Empty;
            string buttonTextLocaleString;

            //deploying CSS
            if (control.Style == "Default" && control.StyleSource == StyleSource.FontAttributes && control.Font != null)
            {
                string name = control.Font.Name;
                double size = control.Font.Size;
                // The size is formatted with the invariant culture, so 12.5 becomes "12.5" and not
                // "12,5" under a comma-decimal culture.
                cssString = GeneralConstants.GetStyle(name, size.ToString(CultureInfo.InvariantCulture), GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold, control.Font.Italic, control.Font.Underline, control.Font.Strikeout, control.Font.Overline);
            }

            // This builds a JavaScript expression that looks up the button text at run time. The
            // key comes from the form's string mappings for this control's Id and its "text"
            // property, and it is wrapped in single quotes.
            buttonTextLocaleString = string.Format(
                CultureInfo.InvariantCulture,
                "Forms.Common.Lang.GetLocaleString('{0}')",
                GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "text"));

            // The text statement is placed at the OuterInit indent level, after the creation
            // statement from the template.
            formOutput.ClientSideCode.AddCommentStatement("// Set Button text", IndentLevel.OuterInit);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(
                            CultureInfo.InvariantCulture,
                            SetDataJS,
                            this.ControlVariableName.Trim(),
                            buttonTextLocaleString),
                            IndentLevel.OuterInit);

            // The font-attribute style takes priority. The CSS-class branch is tried only when
            // GetStyle produced no string.
            if (!string.IsNullOrEmpty(cssString))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.OuterInit);

                // The style class is named after the control variable plus "Css", so "btnOk" gives
                // "btnOkCss". Each boolean is lowercased so that it becomes a JavaScript literal
                // "true" or "false" and not "True" or "False".
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                    CultureInfo.InvariantCulture,
                    CreateStyleClassJS,
                    this.ControlVariableName + "Css",
                    control.Font.Name,
                    control.Font.Size,
                    GeneralConstants.ConvertColor(control.Font.Color),
                    control.Font.Bold.ToString().ToLowerInvariant(),
                    control.Font.Italic.ToString().ToLowerInvariant(),
                    control.Font.Underline.ToString().ToLowerInvariant(),
                    control.Font.Strikeout.ToString().ToLowerInvariant(),
                    control.Font.Overline.ToString().ToLowerInvariant(),
                    control.TextAlignment.ToString().ToLowerInvariant()),
                    IndentLevel.OuterInit);

                // The generated class is set on the button itself.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                    CultureInfo.InvariantCulture,
                    SetClassJS,
                    this.ControlVariableName.Trim(),
                    this.ControlVariableName + "Css"),
                    IndentLevel.OuterInit);

                // The same class is applied to the label after the base class, giving for example
                // "x-button-label btnOkCss", so the label keeps its default class as well.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                    CultureInfo.InvariantCulture,
                    SetLabelClsJS,
                    this.ControlVariableName.Trim(),
                    this.buttonLabelCls + this.ControlVariableName + "Css"),
                    IndentLevel.OuterInit);
            }
            else if (control.StyleSource == StyleSource.CssClass && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
            {
                // This branch runs only for the CssClass style source when the font names a
                // non-empty class, which is first created and then set on the button.
                formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.OuterInit);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, CreateCssClassJS, control.Font.CssClass), IndentLevel.OuterInit);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetClsJS, ControlVariableName.Trim(), control.Font.CssClass), IndentLevel.OuterInit);
            }

            // The token check is emitted only when the form applies security tokens and the
            // control has a token that is neither null nor the literal "None".
            if (this.Form.ApplySecurityToken && control.SecurityToken != null && control.SecurityToken != "None")
            {
                // These statements go to ClientSideMainCode and not to ClientSideCode, so the
                // check lives in the main client script.
                formOutput.ClientSideMainCode.AddCommentStatement("// Verify security token", IndentLevel.OuterInit);
                formOutput.ClientSideMainCode.AddCodeStatement(string.Format(
                    CultureInfo.InvariantCulture,
                    SetSecurityTokenJS,
                    control.SecurityToken.Trim()),
                    IndentLevel.OuterInit);

                // The hide statement uses OuterBody while the statements around it use OuterInit,
                // so it is indented between the token statement and the closing brace.
                formOutput.ClientSideMainCode.AddCodeStatement(string.Format(
                    CultureInfo.InvariantCulture,
                    SetHiddenJS,
                    this.ControlVariableName.Trim()),
                    IndentLevel.OuterBody);

                // EndCurlyBraceJS is added last, after the statements it follows, and the order of
                // these three calls must be kept.
                formOutput.ClientSideMainCode.AddCodeStatement(string.Format(
                    CultureInfo.InvariantCulture,
                    EndCurlyBraceJS),
                    IndentLevel.OuterInit);
            }

            // The width is always emitted, formatted with the invariant culture, whichever style
            // branch was taken.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(
                CultureInfo.InvariantCulture,
                SetWidthJS,
                this.ControlVariableName.Trim(),
                control.Width.ToString(CultureInfo.InvariantCulture)),
                IndentLevel.OuterInit);

            // Client event code is added only after the button has been created and configured in
            // this output.
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);

            // The control variable is appended to the item last, after all of its setup
            // statements.
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }
    }
}
