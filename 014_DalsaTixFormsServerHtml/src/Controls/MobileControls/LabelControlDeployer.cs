/*
 * Emits the client-side script for a label on mobile targets by reusing the HTML label deployer
 * and swapping out its margin and style steps. Deploy runs the inherited label deployment, which
 * creates the label, sets its localized text and then calls the virtual style method, so the style
 * override here runs inside that call. Event code is then added for the control as a
 * TouchLabelControl. The style override turns the font into a CSS class and assigns that class to
 * the control, where the base class would call setStyle on it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using Common = DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    /// <summary>
    /// Label control deployer class.
    /// </summary>
    /// <seealso cref="Controls.FormControlDeployer" />
    public class LabelControlDeployer : Html.Controls.LabelControlDeployer
    {
        #region Constructor        

        /// <summary>
        /// Initializes a new instance of the <see cref="LabelControlDeployer" /> class.
        /// </summary>
        /// <param name="cellOrientation">The cell orientation.</param>
        /// <param name="formControl">The form control.</param>
        /// <param name="events">The events.</param>
        /// <param name="form">The form.</param>
        /// <param name="theme">The form theme</param>
        /// <param name="formTargetDevice">The target device.</param>
        public LabelControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Deploys the specified <see cref="FormControl" />.
        /// </summary>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> if the site is Default.</param>
        /// <returns>
        /// A <see cref="FormControlDeployerOutput" /> object
        /// </returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            var label = FormControl as TouchLabelControl;      
            // Produces the label creation, text and style statements first, so the event
            // statements added below follow them in the same output.
            FormControlDeployerOutput output = base.Deploy(formTargetDevice, isDefaultSite);
            // Receives the label cast as a TouchLabelControl together with the target device.
            DeployClientSideEventCode(label, output, formTargetDevice);
            // Server-side events are deployed into the same output after the client-side event
            // code.
            DeployServerSideEvents(output, label);

            return output;
        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// Deploys the left and top client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Both arguments are checked up front because each one is dereferenced below.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // Does not call the base method, so this single mobile margin statement replaces the
            // inherited margin output. The values are passed top, right, bottom, left and
            // formatted with the invariant culture, so the script does not change with the
            // server's culture.
            formOutput.ClientSideCode.AddCodeStatement(
                 string.Format(
                     CultureInfo.InvariantCulture,
                     SetMobileMarginJS,
                     ControlVariableName, control.Margin.Top.ToString(CultureInfo.InvariantCulture), control.Margin.Right.ToString(CultureInfo.InvariantCulture),
                     control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)),
                     IndentLevel.Three);
        }
        
        /// <summary>
        /// Deploys the style client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        protected override void DeployStyleClientSideCode(FormControlDeployerOutput formOutput, LabelControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // Only the exact, case-sensitive style name "Default" emits style code; any other
            // style, or a null Font, adds nothing here.
            if (control.Style == "Default")
            {
                // Theme styling is built from the font's individual properties rather than from a
                // stylesheet class.
                if (control.StyleSource == StyleSource.Theme && control.Font != null)
                {
                    // The comment is added before the code statements so it appears above them in
                    // the generated script.
                    formOutput.ClientSideCode.AddCommentStatement("// Set label font", IndentLevel.Three);
                    
                        // Converts the stored numeric alignment into its TextAlignment member,
                        // whose lowercased name is written into the script.
                        TextAlignment alignment = (TextAlignment)Enum.ToObject(typeof(TextAlignment), control.TextAlignment);
                       // Creates a class named after the control variable plus "Css" (for "label1"
                       // this is "label1Css"), with "div" as the selector argument. The boolean
                       // flags are lowercased because C# prints True and False, while the script
                       // expects true and false.
                       formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                                    CultureInfo.InvariantCulture,
                                    CreateStyleClassWithSelectorsJS,
                                    string.Concat(ControlVariableName, "Css"),
                                    control.Font.Name,
                                    control.Font.Size,
                                    GeneralConstants.ConvertColor(control.Font.Color),
                                    control.Font.Bold.ToString().ToLowerInvariant(),
                                    control.Font.Italic.ToString().ToLowerInvariant(),
                                    control.Font.Underline.ToString().ToLowerInvariant(),
                                    control.Font.Strikeout.ToString().ToLowerInvariant(),
                                    control.Font.Overline.ToString().ToLowerInvariant(),
                                    alignment.ToString().ToLowerInvariant(),
                                    "div"),
                                    IndentLevel.Three);

                    // Assigns the class defined just above to the control, so both statements must
                    // build the class name the same way.
                    formOutput.ClientSideCode.AddCodeStatement(
                      string.Format(
                             CultureInfo.InvariantCulture,
                             SetClassJS,
                             ControlVariableName.Trim(),
                             string.Concat(ControlVariableName, "Css")),
                             IndentLevel.Three);
                }
                else if (control.StyleSource == StyleSource.Stylesheet && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
                {
                    // The stylesheet branch runs only when the font names a non-empty CSS class.
                    formOutput.ClientSideCode.AddCommentStatement("// Set label font", IndentLevel.Three);
                    // Builds a class definition from the named stylesheet class, again with "div"
                    // as the selector argument.
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                                    CultureInfo.InvariantCulture,
                                    CreateCssClassWithSelectorsJS,
                                    control.Font.CssClass,
                                    "div"),
                                    IndentLevel.Three);
                    // Attaches that stylesheet class to the control by its own name, with no "Css"
                    // suffix.
                    formOutput.ClientSideCode.AddCodeStatement(
                      string.Format(
                             CultureInfo.InvariantCulture,
                             SetClassJS,
                             ControlVariableName.Trim(),
                             control.Font.CssClass), 
                             IndentLevel.Three);
                }
            }
        }

        #endregion
    }
}
