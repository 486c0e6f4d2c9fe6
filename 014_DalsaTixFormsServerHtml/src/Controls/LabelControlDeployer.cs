using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.Common.CodeGenerators;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Label control deployer class.
    /// </summary>
    /// <seealso cref="Controls.FormControlDeployer" />
    public class LabelControlDeployer : FormControlDeployer
    {
        #region Constants

        /// <summary>
        /// Label create script
        /// </summary>
        private readonly string LabelJS = "\t\t\t var @ControlVarName@ = this.controlManager.createLabel('@Name@', '@Id@', '@FormName@'); " + Environment.NewLine;

        /// <summary>
        /// Set template styles.
        /// </summary>
        private readonly string SetTextStyleJS = "{0}.setStyle('{1}', '{2}', '{3}', {4}, {5}, {6}, {7}, {8}, '{9}'); " + Environment.NewLine;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LabelControlDeployer"/> class.
        /// </summary>
        /// <param name="cellOrientation">The cell orientation.</param>
        /// <param name="formControl">The form control.</param>
        /// <param name="form">The form.</param>
        /// <param name="theme">The form theme</param>
        /// <param name="formTargetDevice">The target device.</param>
        public LabelControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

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
            // The cast yields null when FormControl is not a LabelControl; DeployClientSideCode
            // then fails on control.Name, so this deployer must only be built for label controls.
            var label = FormControl as LabelControl;
            // The base deploy runs first so its output object exists before the label's creation
            // script and text are loaded into it.
            FormControlDeployerOutput output = base.Deploy(formTargetDevice, isDefaultSite);
            DeployClientSideCode(output, label);
            return output;
        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// Deploys the visible state with hidden flag.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
        {
            // Labels route both visible and hidden states through the hidden-flag path instead of
            // the base handling of this flag.
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        /// <summary>
        /// Deploys the left and top client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Kept as an explicit override so the touch subclass can replace margin output while
            // desktop labels keep the base behaviour.
            base.DeployMarginClientSideCode(formOutput, control);
        }


        /// <summary>
        /// Deploys the style client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        protected virtual void DeployStyleClientSideCode(FormControlDeployerOutput formOutput, LabelControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // TextAlignment is stored as a number; converting to the enum lets its name,
            // lowercased, go into the script, for example a value named Center becomes 'center'.
            var alignment = (TextAlignment)Enum.ToObject(typeof(TextAlignment), control.TextAlignment);
            // Only the "Default" style emits font code; any other style name emits nothing here
            // and leaves styling to elsewhere.
            if (control.Style == "Default")
            {
                // Theme fonts are written out in full; if Font is null no style call is made even
                // under a theme source.
                if (control.StyleSource == StyleSource.Theme && control.Font != null)
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set Label font", IndentLevel.Three);
                    // Booleans are lowercased because the generated script expects JavaScript
                    // literals true and false, not the .NET "True" and "False".
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            SetTextStyleJS,
                            ControlVariableName,
                            control.Font.Name,
                            control.Font.Size,
                            GeneralConstants.ConvertColor(control.Font.Color),
                            control.Font.Bold.ToString().ToLowerInvariant(),
                            control.Font.Italic.ToString().ToLowerInvariant(),
                            control.Font.Underline.ToString().ToLowerInvariant(),
                            control.Font.Strikeout.ToString().ToLowerInvariant(),
                            control.Font.Overline.ToString().ToLowerInvariant(),
                            alignment.ToString().ToLowerInvariant()),
                            IndentLevel.Three);
                }
                else if (control.StyleSource == StyleSource.Stylesheet && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
                {
                    // A stylesheet source with an empty CssClass falls through and emits nothing,
                    // so the label keeps the client default look.
                    formOutput.ClientSideCode.AddCommentStatement("// Set Label font", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            SetFieldClsJS,
                            ControlVariableName,
                            control.Font.CssClass),
                            IndentLevel.Three);
                }
            }


        }
        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, LabelControl control)
        {
            // The control argument is not checked here; a null label only fails later when its
            // Name is read.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The creation template must be loaded before placeholders are replaced, since the
            // replacements act on the loaded template.
            formOutput.ClientSideCode.LoadFromTemplate(LabelJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);
            // The id is prefixed with an underscore, so control id 12 becomes '_12' in the
            // generated script.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormName@", Form.FormIdentity.Name);
            // The text is resolved on the client by a locale key from the form's string mappings,
            // so the label shows the user's language rather than a fixed string.
            var controlText = "Forms.Common.Lang.GetLocaleString('" + GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "text") + "')";
            formOutput.ClientSideCode.AddInitializationCommentStatement("// Set Label text", IndentLevel.Three);
            formOutput.ClientSideCode.AddInitializeStatement(
                string.Format(
                CultureInfo.InvariantCulture,
                SetDataJS,
                ControlVariableName,
                controlText), IndentLevel.Three);

            // Style code follows the text initialization and comes before the control is appended,
            // so its statements sit with this control's script.
            DeployStyleClientSideCode(formOutput, control);
            // Appending last registers the fully configured variable with its container.
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
            
        }

        #endregion
    }
}
