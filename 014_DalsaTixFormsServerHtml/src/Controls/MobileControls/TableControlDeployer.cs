/*
 * Generates the client-side JavaScript that a mobile form runs to set up a table control, by
 * overriding three of the base table deployer's section methods. Each override checks its
 * arguments and then appends statements to the output's client-side code at three-tab indent,
 * calling methods on the control's script variable. The margin override uses a format string
 * inherited from the base class, while the multi-select, auto-fit and column-width statements use
 * this class's own format strings.
 */
namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    using System;
    using System.Globalization;

    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using Agility.Common.Validation;

    public class TableControlDeployer : FormsServer.Html.Controls.TableControlDeployer
    {
        #region Private Data Members

        /// <summary>
        /// Format strings whose {0} takes the control's script variable name; each ends with a
        /// newline so that every emitted call sits on its own line.
        /// </summary>
        private readonly string SetMultiSelectJS = "{0}.setMultiSelect(); " + Environment.NewLine;
        private readonly string SetAutoFitJS = "{0}.setAutoFit({1}); " + Environment.NewLine;
        private readonly string SetColumnsAsPercentage = "{0}.setColumnWidthPercentage(); " + Environment.NewLine;

        #endregion // Private Data Members

        #region Constructors
        /// <summary>
        /// Passes every argument unchanged to the base deployer and adds no state of its own.
        /// </summary>
        public TableControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, DalsaTix.Common.FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }
        #endregion

        #region Section Deployment Methods

        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // The inherited format takes the variable name followed by the margins in top, right,
            // bottom, left order, each formatted with invariant culture so that decimal separators
            // stay stable across locales.
            formOutput.ClientSideCode.AddCodeStatement(
              String.Format(CultureInfo.InvariantCulture, SetMobileMarginJS, ControlVariableName, control.Margin.Top.ToString(CultureInfo.InvariantCulture), control.Margin.Right.ToString(CultureInfo.InvariantCulture),
                            control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)), IndentLevel.ThreeTabs);
        }

        protected override void DeployMultipleRowSelectClientSideCode(FormControlDeployerOutput formOutput, TableControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // Emits nothing when multi-select is off, so the client code then has no
            // setMultiSelect call.
            if (control.MultipleSelect)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set MultiSelect", IndentLevel.ThreeTabs);
                formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetMultiSelectJS, ControlVariableName.Trim()), IndentLevel.ThreeTabs);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        protected override void DeployAutoFitClientSideCode(FormControlDeployerOutput formOutput, TableControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            formOutput.ClientSideCode.AddCommentStatement("// Set AutoFit", IndentLevel.ThreeTabs);
            // The auto-fit value is lowercased to make a JavaScript literal: for variable "tbl1"
            // and a value of True, this emits "tbl1.setAutoFit(true); ".
            formOutput.ClientSideCode.AddCodeStatement(
                          String.Format(CultureInfo.InvariantCulture, SetAutoFitJS, ControlVariableName.Trim(), Convert.ToString(control.AutoFit, CultureInfo.InvariantCulture).ToLowerInvariant()),
                          IndentLevel.ThreeTabs);

            // Column widths are switched to percentages only for grid layouts. Other layouts get
            // the auto-fit call alone.
            if (Form.FormLayout == FormLayout.Grid)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set columns to use percentage width", IndentLevel.ThreeTabs);
                formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetColumnsAsPercentage, ControlVariableName.Trim()),
                                                             IndentLevel.ThreeTabs);
            }
        }

        #endregion
    }
}
