/*
 * Generates the client-side JavaScript for a horizontal rule form control on top of the output of
 * the shared FormControlDeployer pipeline. Deploy runs the base deployment first and then appends
 * the rule's own script to that output. The rule's script is built from the RuleJS template,
 * optionally followed by a colour or CSS class statement, and finally registered under the
 * control's variable name. Margin handling is left to the base class, and the visible-state hook
 * is routed to the combined visible-and-hidden handler.
 */
namespace DalsaTix.FormsServer.Html.Controls
{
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

    public class HorizontalRuleControlDeployer : FormControlDeployer
    {
        private readonly string RuleJS = "\t\t\t var @ControlVarName@ = this.controlManager.createHorizontalRule('@Name@', '@Id@'); " + Environment.NewLine;

        /// <summary>
        /// Format slot 0 is the control variable name and slot 1 is the colour after
        /// GeneralConstants.ConvertColor.
        /// </summary>
        private readonly string SetColorJS = "{0}.setColor('{1}'); " + Environment.NewLine;

        #region Constructors

        public HorizontalRuleControlDeployer(
            short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        public HorizontalRuleControlDeployer(
            short cellOrientation,
            FormControl formControl,
            FormActionCollection events,
            Form form,
            Theme theme,
            FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// The base Deploy produces the output first, so the rule's script is added after
        /// everything the base class emitted.
        /// </summary>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            var control = FormControl as HorizontalRuleControl;
            var output = base.Deploy(formTargetDevice, isDefaultSite);
            DeployClientSideCode(output, control);

            return output;
        }

        /// <summary>
        /// Deploys margin client side code.
        /// </summary> 
        /// <param name="formOutput">
        /// The form output.
        /// </param>
        /// <param name="control">
        /// Form control which is to be deployed.
        /// </param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            base.DeployMarginClientSideCode(formOutput, control);
        }

        [SuppressMessage(
            "Microsoft.Naming",
            "CA1726:UsePreferredTerms",
            MessageId = "Flag",
            Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
        {
            // The hidden-flag case is handled by the method that covers both the visible and the
            // hidden state.
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        #endregion

        #region Methods

        private void DeployClientSideCode(FormControlDeployerOutput formOutput, HorizontalRuleControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            formOutput.ClientSideCode.LoadFromTemplate(this.RuleJS);

            // The Id is prefixed with an underscore, so an Id of 12 becomes '_12' in the generated
            // call.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);

            // A colour or class statement is emitted only when Style is exactly "Default". With a
            // Library source the colour is set, with a Css source the CSS class is applied only
            // when CssClass is non-empty, and in every other case no styling line is written.
            if (control.Style == "Default" && control.StyleSource == StyleSource.Library)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set HR color", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, this.SetColorJS, ControlVariableName, GeneralConstants.ConvertColor(control.Color)), IndentLevel.Three);
            }
            else if (control.Style == "Default" && control.StyleSource == StyleSource.Css && !string.IsNullOrEmpty(control.CssClass))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set HR color", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, this.SetFieldClsJS, ControlVariableName, control.CssClass), 
                    IndentLevel.Three);
            }

            // Appending runs after any styling statements, whichever branch was taken.
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }

        #endregion
    }
}
