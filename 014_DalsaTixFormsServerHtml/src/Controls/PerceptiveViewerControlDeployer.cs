/*
 * Builds the client-side JavaScript for a Perceptive viewer control. Deploy runs the base
 * deployment and then DeployClientSideCode, which loads a createPerceptiveViewerControl template
 * and appends setter calls in a fixed order: site identity, document id, the three show flags, the
 * border, and finally the Perceptive URL. Server-side events are deployed after all the client
 * code.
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

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Deploys a Perceptive viewer control. 
    /// </summary>
    public class PerceptiveViewerControlDeployer : FormControlDeployer
    {
        #region Client Side Constants

        /// <summary>
        /// The placeholders are replaced in DeployClientSideCode, where the Name is inserted as
        /// given, without trimming.
        /// </summary>
        private readonly string PerceptiveViewerJS = "\t\t\t var @ControlVarName@ = this.controlManager.createPerceptiveViewerControl('@Name@', '@Id@'); " + Environment.NewLine;
        /// <summary>
        /// {0} is a field name and {1} a control type name from DetermineControlType that becomes a
        /// Forms.Constants.TYPE member. The field's value is read on the client at run time.
        /// </summary>
        private readonly string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";
        /// <summary>
        /// The site Id is wrapped in single quotes, so it reaches the client as a string.
        /// </summary>
        private readonly string setSiteIdJS = "{0}.setSiteId('{1}'); " + Environment.NewLine;
        private readonly string setSiteNameJS = "{0}.setSiteName('{1}'); " + Environment.NewLine;
        /// <summary>
        /// {1} is not quoted. The caller supplies either a retrieveData expression or a literal it
        /// has already quoted.
        /// </summary>
        private readonly string setDocumentIdJS = "{0}.setDocumentId({1}); " + Environment.NewLine;
        /// <summary>
        /// {1} gets a lower-cased boolean, so it is emitted as the JavaScript literal true or
        /// false.
        /// </summary>
        private readonly string setShowPropertiesJS = "{0}.setShowProperties({1}); " + Environment.NewLine;
        private readonly string setShowFormsJS = "{0}.setShowForms({1}); " + Environment.NewLine;
        private readonly string setShowThumbnailsJS = "{0}.setShowThumbnails({1}); " + Environment.NewLine;
        private readonly string setPerceptiveUrlJS = "{0}.setPerceptiveUrl(); " + Environment.NewLine;
        /// <summary>
        /// Each of the three border templates matches exactly one BorderStyle value. Any other
        /// style emits no border call.
        /// </summary>
        private readonly string setBorderJS = "{0}.setBorder(1); " + Environment.NewLine;
        private readonly string setNoBorderJS = "{0}.setBorder(0); " + Environment.NewLine;
        private readonly string setRoundedCornerWithNoBorderJS = "{0}.setRoundedCornerBorder(); " + Environment.NewLine;


        #endregion

        #region Constructors

        /// <summary>
        /// Constructor that initializes the deployer with appropriate form control.
        /// </summary>     
        /// <param name="cellOrientation"></param>
        /// <param name="formControl">Form control instance.</param>
        /// <param name="form">Form instance to which the form control belongs.</param>
        /// <param name="theme">The theme associated with the form.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when formControl or formControl.Type are null.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">Thrown when formControl.Type is not equal to FormControlType.PerceptiveViewer.</exception>
        public PerceptiveViewerControlDeployer(short cellOrientation, FormControl formControl, Form form,
            Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        #endregion

        #region Publicly Callable API Methods

        /// <summary>
        /// Deploys a form control.
        /// </summary>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="isDefaultSite">Default Site or not</param>
        /// <returns>Deployed form control.</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite = false)
        {
            // The as cast yields null for any control that is not a PerceptiveViewerControl.
            var control = FormControl as PerceptiveViewerControl;

            // The base deployment creates the output object that the client-side code below is
            // added to.
            var formOutput = base.Deploy(formTargetDevice, isDefaultSite);

            this.DeployClientSideCode(formOutput, control);

            // Server-side events are deployed after the client code.
            this.DeployServerSideEvents(formOutput, control);

            return formOutput;
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Deploys the related client-side code.
        /// </summary>
        /// <param name="formOutput">The output which houses the results of the deployment.</param>
        /// <param name="control">The deployed from control.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:UsePropertiesWhereAppropriate", Justification = "Should be converted to lower case")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, PerceptiveViewerControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // Loading the template must come before the replacements, which act on the loaded
            // text. The Id gets a leading underscore, so Id 7 becomes '_7'.
            formOutput.ClientSideCode.LoadFromTemplate(this.PerceptiveViewerJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

            //Determine object
            if (control.PerceptiveContentSiteIdentity != null)
            {
                // The site Id is checked only for null, so an empty Id is still emitted. The Name
                // below is skipped when it is null or empty.
                if (control.PerceptiveContentSiteIdentity.Id != null)
                {
                    //Save Perceptive ID
                    formOutput.ClientSideCode.AddCommentStatement("// Set Site Id", IndentLevel.Four);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setSiteIdJS, this.ControlVariableName, control.PerceptiveContentSiteIdentity.Id), IndentLevel.Four);
                }
                if ( !String.IsNullOrEmpty(control.PerceptiveContentSiteIdentity.Name))
                {
                    //Save Perceptive name
                    formOutput.ClientSideCode.AddCommentStatement("// Set Site NAME", IndentLevel.Four);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setSiteNameJS, this.ControlVariableName, control.PerceptiveContentSiteIdentity.Name), IndentLevel.Four);
                }
            }



            // Without a DocumentId no setDocumentId call is emitted.
            if (control.DocumentId != null)
            {
                // For any source other than Path, Name is a form field whose value is fetched on
                // the client. For example, "Invoice" gives
                // setDocumentId(thisForm.dataHelper.retrieveData('Invoice',
                // Forms.Constants.TYPE.<type>)). With Path, Name is the id itself and is emitted
                // as a quoted string.
                if (control.DocumentId.Source != ParameterSource.Path)
                {
                    string controlType = GeneralConstants.DetermineControlType(control.DocumentId.Name, this.Form, false);
                    //Get Document Id via Field Control value
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setDocumentIdJS,    this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, this.GetControlValue, control.DocumentId.Name, controlType)), IndentLevel.Four);
                }
                else
                {
                    //Get Document Id via string path
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setDocumentIdJS, this.ControlVariableName, "'" + control.DocumentId.Name + "'"), IndentLevel.Four);
                }
            }
            
            //Set Show Properties
            formOutput.ClientSideCode.AddCommentStatement("// Set Show Properties", IndentLevel.Three);
            // A true ShowProperties becomes "true", giving setShowProperties(true). ShowForms and
            // ShowThumbnails below follow the same rule, at IndentLevel.Three, while the site and
            // document statements use IndentLevel.Four.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowPropertiesJS, this.ControlVariableName, control.ShowProperties.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            //Set Show Forms
            formOutput.ClientSideCode.AddCommentStatement("// Set Show Forms", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowFormsJS, this.ControlVariableName, control.ShowForms.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            //Set Show Thumbnails
            formOutput.ClientSideCode.AddCommentStatement("// Set Show Thumbnails", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowThumbnailsJS, this.ControlVariableName, control.ShowThumbnails.ToString().ToLower(CultureInfo.InvariantCulture)),IndentLevel.Three);

            //Set embeddedPage border
            if (control.Border == BorderStyle.RegularViewableBorder)
            {
                // A regular border is emitted as setBorder(1), and no viewable border as
                // setBorder(0).
                formOutput.ClientSideCode.AddCommentStatement("// Set EmbeddedPage border", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setBorderJS, this.ControlVariableName), IndentLevel.Three);
            }else if (control.Border == BorderStyle.NoViewableBorder)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set EmbeddedPage border to zero", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setNoBorderJS, this.ControlVariableName), IndentLevel.Three);
            }
            else if (control.Border == BorderStyle.RoundedCornersNoViewableBorder)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set EmbeddedPage Rounded Corner Without Border", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setRoundedCornerWithNoBorderJS, this.ControlVariableName), IndentLevel.Three);
            }


            //Add the perceptiveUrl
            formOutput.ClientSideCode.AddCommentStatement("// Set Perceptive Url", IndentLevel.Three);
            // The URL call takes no arguments and is always emitted, after the site, document and
            // border settings.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setPerceptiveUrlJS, this.ControlVariableName), IndentLevel.Three);

            // This runs last, once all of this control's statements have been added under its
            // variable name.
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }

        #endregion
    }
}
