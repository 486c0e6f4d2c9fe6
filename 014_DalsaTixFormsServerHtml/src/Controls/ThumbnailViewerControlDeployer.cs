using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;

namespace DalsaTix.FormsServer.Html.Controls
{
    using Form = DalsaTix.Core.Model.Forms.Form;
    using Theme = DalsaTix.Core.Model.Forms.Theme;

    /// <summary>
    /// Defines <c>ThumbnailViewerControlDeployer</c> Class
    /// </summary>
    public class ThumbnailViewerControlDeployer : FormControlDeployer
    {
        #region private variables

        /// <summary>
        /// The get control value
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        /// <summary>
        /// The Thumbnail Viewer Control object script(minus the client side code values)
        /// </summary>
        private readonly string ThumbnailViewerControlJS = "\t\t\t var @ControlVarName@ = this.controlManager.createThumbnailViewerControl('@Name@', thisForm, '@Id@'); " + System.Environment.NewLine;

        /// <summary>
        /// Defines Method to set thumbnail layout(Horizontal/Vertical)
        /// </summary>
        private readonly string SetThumbnailLayoutJS = @"{0}.setDirection({1}); " + System.Environment.NewLine;
        #endregion

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ThumbnailViewerControlDeployer"/> class for deploying the Thumbnail Viewer Control
        /// </summary>      
        /// <param name="cellOrientation">The Cell Orientation</param>
        /// <param name="formControl">The Form Control</param>
        /// <param name="events">The UI Event ActionProcessingExit</param>
        /// <param name="form">The form</param>
        /// <param name="theme">The theme to be scoped for this form</param>
        /// <param name="formTargetDevice">The Form Target Device</param>
        public ThumbnailViewerControlDeployer(Int16 cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }
        #endregion

        #region Deploy Methods

        /// <summary>
        /// Deploy Client Side Code
        /// </summary>
        /// <param name="formTargetDevice">The Form Target Device</param>
        /// <param name="isDefaultSite">Flag indicating whether this request is for default site or not</param>
        /// <returns>Returns the Thumbnail Viewer Control Deployer Output</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // A non-ThumbnailViewerControl yields null here; only the layout step below checks for
            // that.
            ThumbnailViewerControl control = FormControl as ThumbnailViewerControl;
            FormControlDeployerOutput deployerOutput = base.Deploy(formTargetDevice, isDefaultSite);
            this.DeployClientSideCode(deployerOutput, control, formTargetDevice);
            DeployServerSideEvents(deployerOutput, control);
            return deployerOutput;
        }

        /// <summary>
        /// Deploy Client Side Code
        /// </summary>
        /// <param name="formOutput">The Form Control Deployer Output</param>
        /// <param name="control">The Thumbnail Viewer Control</param>
        /// <param name="formTargetDevice">The Form Target Device</param>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int16.ToString", Justification = "For testing")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "For Testing")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, ThumbnailViewerControl control, FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            formOutput.ClientSideCode.LoadFromTemplate(this.ThumbnailViewerControlJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);

            // The client id is the control id with an underscore prefix, e.g. "7" becomes "_7".
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);

            // Layout is set inside a function so it can be reapplied on OnInitialiseForm.
            formOutput.ClientSideCode.AddCodeStatement("var setThumbnailViewerProperties = function() {", IndentLevel.CurrentBlockLevel);
            // control.Name and control.Id above are read before this check, so a null control
            // fails earlier.
            if (control != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Show Thumbnail Viewer in Required Layout", IndentLevel.CurrentBlockLevel);
                // Layout is sent as its numeric enum value ("d" format), not its name, matching
                // what setDirection receives.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetThumbnailLayoutJS, this.ControlVariableName, ((Enum)control.Layout).ToString("d")), IndentLevel.CurrentBlockLevel);
            }

            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.CurrentBlockLevel);
            formOutput.ClientSideCode.AddCodeStatement("setThumbnailViewerProperties();", IndentLevel.CurrentBlockLevel);

            // Reapplies the layout each time the form initialises; cleanup_form resets the
            // control.
            formOutput.ClientSideCode.AddCodeStatement(@"thisForm.on('OnInitialiseForm', function(){setThumbnailViewerProperties();}, thisForm);", IndentLevel.CurrentBlockLevel);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, @"thisForm.on('cleanup_form', function(){{{0}.ResetControl();}}, thisForm);", ControlVariableName), IndentLevel.CurrentBlockLevel);

            // Set the Visibility on the client side
            this.DeployVisibleProperty(formOutput, true, false);

            // Replaces @Name@ in the generated code statements; the template placeholders were
            // replaced earlier.
            formOutput.ClientSideCode.ReplaceCodePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

            // Client events are emitted after visibility and placeholders, before registering the
            // control.
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }

        /// <summary>
        /// Gets web capture control
        /// </summary>
        /// <param name="form">Form</param>
        /// <returns>returns form control</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "ok")]
        private FormControl GetWebCaptureControl(Form form)
        {
            // The new collection is overwritten on the next line.
            FormControlCollection formControls = new FormControlCollection();
            formControls = form.GetFormControlsBasedOnType(FormControlType.WebCapture);
            // Throws when the form has no WebCapture control, since index 0 of an empty list is
            // read.
            return formControls.ToList()[0];
        }
        #endregion
    }
}
