/*
 * Generates the client-side JavaScript that creates and configures a file upload control on an
 * HTML form. Deploy runs the base deployment first, then DeployClientSideCode adds statements to
 * that output and DeployServerSideEvents runs last. DeployClientSideCode fills the FileUploadJS
 * template to declare the control variable, then appends setter calls for selection mode, button
 * options, extension lists, upload destination, size limit, overwrite, repository, folder and
 * document ids, label, size, state and style. Every format string uses {0} for
 * ControlVariableName, so all setters act on the variable the template declares. Both constructors
 * turn off DeployHeightAndWidth, and this class sets the size itself through SetHeightAndWidth
 * after adding in the label's dimensions.
 */
using System;
using System.Globalization;
using System.Text;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using Agility.Common.Validation;
using DalsaTix.FormsServer.Html.Deployer;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Base Deployer class for the File Upload control to the deployment device
    /// </summary>
    public class FileUploadControlDeployer : FormControlDeployer
    {
        #region Constructors

        /// <summary>
        /// Constructor for the FileUploadControlDeployer class
        /// </summary>
        /// <param name="cellOrientation">Orientation of form cell with respect to document view</param>
        /// <param name="formControl">Form Control to be deployed</param>
        /// <param name="form">Form that contains the control to be deployed</param>
        /// <param name="theme">Theme to be applied to form control</param>
        /// <param name="formTargetDevice">The Form Target device to deploy the control to</param>        
        public FileUploadControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice) :
            base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
            // Cleared so the size is set only in DeployClientSideCode, where the label's width or
            // height is added to the control's own before SetHeightAndWidth is called.
            DeployHeightAndWidth = false;
        }

        /// <summary>
        /// Constructor for the FileUploadControlDeployer class
        /// </summary>
        /// <param name="cellOrientation">Orientation of form cell with respect to document view</param>
        /// <param name="formControl">Form Control to be deployed</param>
        /// <param name="events">Events to be applied to form control</param>
        /// <param name="form">Form that contains the control to be deployed</param>
        /// <param name="theme">Theme to be applied to form control</param>
        /// <param name="formTargetDevice">The Form Target device to deploy the control to</param>
        public FileUploadControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, 
            FormTargetDevice formTargetDevice) :
            base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // Cleared for the same reason as in the other constructor, so both construction paths
            // size the control the same way.
            DeployHeightAndWidth = false;
        }

        #endregion

        #region FileUploadControlDeployer Members        

        private readonly string FileUploadJS = "\t\t\t var @ControlVarName@ = this.controlManager.createFileUploadControl('@Name@', thisForm, '@Id@'); " + Environment.NewLine;

        /// <summary>
        /// {1} receives a bool lowercased to "true" or "false", so it is a valid JavaScript
        /// literal. The AutoSave, ButtonOnly, OverWrite and StoreInRepository formats follow the
        /// same convention.
        /// </summary>
        private readonly string MultipleFileSelectionJs = "{0}.setMultiple({1});" + Environment.NewLine;

        private readonly string AutoSaveJs = "{0}.setAutoSave({1});" + Environment.NewLine;

        private readonly string ButtonOnlyJs = "{0}.setButtonOnly({1});" + Environment.NewLine;

        /// <summary>
        /// {1} receives the comma-joined, quoted, uppercased extension list built in
        /// DeployClientSideCode, and the brackets make it a JavaScript array, e.g.
        /// setAllowedFileTypes(['PDF','DOC']).
        /// </summary>
        private readonly string SetAllowedFileTypesJS = "{0}.setAllowedFileTypes([{1}]);" + Environment.NewLine;

        private readonly string SetRestrictiveFileTypesJS = "{0}.setRestrictiveFileTypes([{1}]);" + Environment.NewLine;

        /// <summary>
        /// The value is emitted inside single quotes, so backslashes in the path are doubled before
        /// formatting.
        /// </summary>
        private readonly string SetFileUploadDestinationJS = "{0}.setDestination('{1}'); " + Environment.NewLine;

        private readonly string SetFileUploadFileLocationJS = "{0}.setFileLocation('{1}'); " + Environment.NewLine;

        /// <summary>
        /// FileSize is formatted with the invariant culture, so the number has no culture-specific
        /// separators that would break the JavaScript.
        /// </summary>
        private readonly string SetFileUploadFileSizeJS = "{0}.setFileSize({1}); " + Environment.NewLine;

        private readonly string SetFileUploadOverWriteJS = "{0}.setOverWrite({1}); " + Environment.NewLine;

        private readonly string SetFileUploadStoreInRepositoryJS = "{0}.setStoreInRepository({1}); " + Environment.NewLine;

        /// <summary>
        /// The doubled braces are string.Format escapes for literal braces, so the output is an
        /// object literal. {2} is the suffix that GetParameterSourceIndicator returns, appended to
        /// Forms.Constants.TYPE.
        /// </summary>
        private readonly string SetFileUploadDocumentIdJs = "{0}.setDocumentId({{\"Name\":\"{1}\", \"Type\":Forms.Constants.TYPE.{2}}}); " + Environment.NewLine;

        private readonly string SetFileUploadFolderIdJs = "{0}.setFolderId({{\"Name\":\"{1}\", \"Type\":Forms.Constants.TYPE.{2}}}); " + Environment.NewLine;

        /// <summary>
        /// Static text appended for fetching ControlValue from the server
        /// </summary>
        private const string GetControlValue = "this.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        /// <summary>
        /// {1} is not quoted because it receives a JavaScript expression, a GetLocaleString call,
        /// rather than literal text.
        /// </summary>
        private readonly string SetBrowseButtonTextJs = "{0}.setButtonText({1}); " + Environment.NewLine;


        /// <summary>
        /// Deploys a control to a specific device
        /// </summary>
        /// <param name="formTargetDevice">The Form Target device to deploy the control to</param>
        /// <param name="isDefaultSite">Whether is default site or not</param>
        /// <returns>Status of the Deployment</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The deployer expects FormControl to be a FileUploadControl. This cast result is what
            // the client-side and server-side helpers read all properties from.
            FileUploadControl fileUploadControl = FormControl as FileUploadControl;

            // The base deployment builds the output object, and every file-upload statement below
            // is added to that same object before it is returned.
            FormControlDeployerOutput formOutput = base.Deploy(formTargetDevice, isDefaultSite);

            DeployClientSideCode(formOutput, fileUploadControl, formTargetDevice);
            DeployServerSideEvents(formOutput, fileUploadControl);

            return formOutput;
        }

        #endregion

        #region FormControlDeployer Members

        /// <summary>
        /// Deploys the code necessary to specify the visible
        /// flag for a specified control on the client side
        /// </summary>
        /// <param name="formOutput">Contains the generated output along with a status indicator</param>
        /// <param name="control">Control to be deployed</param>        
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(Deployer.DeployerOutput formOutput, FormControl control)
        {
            // Sends hidden-flag handling to the base's combined visible-and-hidden routine instead
            // of the default hidden-flag path.
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        /// <summary>
        /// Deploys the code necessary to specify the margin for a control on the client side.
        /// </summary>
        /// <param name="formOutput">Contains the generated output along with a status indicator</param>
        /// <param name="control">Control to be deployed</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            base.DeployMarginClientSideCode(formOutput, control);
        }

        /// <summary>
        /// Deploys the code necessary to set the style of a specified control on the client side.
        /// </summary>
        /// <param name="formOutput">Contains the generated output along with a status indicator</param>
        /// <param name="control">File upload control</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        protected virtual void DeployStyleClientSideCode(FormControlDeployerOutput formOutput, FileUploadControl control)
        {
            // The control is checked too because both branches below read control.Label and its
            // font.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            // Applies only when the label keeps the "Default" style. A Library source emits the
            // full font spec, with ConvertColor for the colour and the booleans and alignment
            // lowercased into JavaScript literals. A label with a named style gets nothing from
            // this method.
            if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Library && control.Label.Font != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set File upload label font", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelStyleJS, ControlVariableName,
                    control.Label.Font.Name, control.Label.Font.Size, GeneralConstants.ConvertColor(control.Label.Font.Color), control.Label.Font.Bold.ToString().ToLowerInvariant(),
                    control.Label.Font.Italic.ToString().ToLowerInvariant(), control.Label.Font.Underline.ToString().ToLowerInvariant(), 
                    control.Label.Font.Strikeout.ToString().ToLowerInvariant(), control.Label.Font.Overline.ToString().ToLowerInvariant(), 
                    control.Label.TextAlignment.ToString().ToLowerInvariant()), IndentLevel.Level3);
            }
            else if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.CssClass && control.Label.Font != null && !string.IsNullOrEmpty(control.Label.Font.CssClass))
            {
                // Reached only for a CssClass source with a non-empty class name. A Library or
                // CssClass label without a Font matches neither branch.
                formOutput.ClientSideCode.AddCommentStatement("// Set File upload label font", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelClsJS, ControlVariableName, control.Label.Font.CssClass), IndentLevel.Level3);
            }
        }

        #endregion

        /// <summary>
        /// Deploys the code necessary to specify the client side event for a specified control.
        /// </summary>
        /// <param name="formOutput">Contains the generated output along with a status indicator</param>
        /// <param name="control">FileUpload control</param>
        /// <param name="formTargetDevice">The Form Target device to deploy the control to</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok for now")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, FileUploadControl control, FormTargetDevice formTargetDevice)
        {
            // Only the output holder is validated here; the control's properties are read without
            // a separate check.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The declaration must be loaded first because every setter statement added below
            // refers to the variable it declares.
            formOutput.ClientSideCode.LoadFromTemplate(FileUploadJS);

            // The client id is the model Id prefixed with an underscore, e.g. Id 12 becomes '_12'.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);

            // The same ControlVariableName fills {0} in each later setter, tying all the
            // statements to this declaration.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);

            formOutput.ClientSideCode.AddCommentStatement("//Set MultipleFileSelection option", IndentLevel.Level3);
            // bool.ToString gives "True" or "False", so it is lowercased to a JavaScript boolean
            // literal.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, MultipleFileSelectionJs,
                ControlVariableName, control.MultiSelect.ToString().ToLowerInvariant()), IndentLevel.Level3);

            formOutput.ClientSideCode.AddCommentStatement("//Set AutoSave option", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, AutoSaveJs,
                ControlVariableName, control.AutoSave.ToString().ToLowerInvariant()), IndentLevel.Level3);

            // Forms with TouchEnabled set get neither the ButtonOnly call nor the browse button
            // text call.
            if (!Form.TouchEnabled)
            {
                formOutput.ClientSideCode.AddCommentStatement("//Set ButtonOnly option", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, ButtonOnlyJs,
                    ControlVariableName, control.ButtonOnly.ToString().ToLowerInvariant()), IndentLevel.Level3);

                formOutput.ClientSideCode.AddCommentStatement("//Set Browse Button Text", IndentLevel.Level3);

                // The button text is not embedded in the script. Instead, the string-mapping key
                // for the button's "text" property is wrapped in a GetLocaleString call, so the
                // browser resolves the localized text when the script runs.
                string browseButtonText = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')",
                    GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Button.Id, "text"));

                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetBrowseButtonTextJs,
                ControlVariableName, browseButtonText), IndentLevel.Level3);
            }

            // The counter puts a comma between items but not after the last one. For example, pdf
            // and exe give j=1, which is not equal to the count of 2, so a comma is added; j=2
            // adds none, giving 'PDF','EXE'. An empty collection emits no setter call at all.
            if (control.RestrictedFileExtensions.Count > 0)
            {
                int j = 1;
                StringBuilder restrictedXtns = new StringBuilder();
                foreach (string xtn in control.RestrictedFileExtensions)
                {
                    restrictedXtns.Append("'").Append(xtn.ToUpperInvariant()).Append("'");
                    if (j != control.RestrictedFileExtensions.Count)
                    {
                        restrictedXtns.Append(",");
                    }
                    j++;
                }

                formOutput.ClientSideCode.AddCommentStatement("//Set Restrictive File Types", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetRestrictiveFileTypesJS,
                ControlVariableName, restrictedXtns.ToString()), IndentLevel.Level3);
            }

            // Built the same way as the restricted list. Extensions are uppercased whatever their
            // entered case, and both lists are emitted when both are populated.
            if (control.AllowedFileExtensions.Count > 0)
            {
                int i = 1;
                StringBuilder allowedXtns = new StringBuilder();
                foreach (string xtn in control.AllowedFileExtensions)
                {
                    allowedXtns.Append("'").Append(xtn.ToUpperInvariant()).Append("'");
                    if (i != control.AllowedFileExtensions.Count)
                    {
                        allowedXtns.Append(",");
                    }
                    i++;
                }

                formOutput.ClientSideCode.AddCommentStatement("//Set Allowed File Types", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetAllowedFileTypesJS,
                ControlVariableName, allowedXtns.ToString()), IndentLevel.Level3);
            }

            // Backslashes are doubled so the path survives as a single-quoted JavaScript literal,
            // e.g. C:\Up is written as C:\\Up in the script.
            formOutput.ClientSideCode.AddCommentStatement("//Set File upload Destination", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFileUploadDestinationJS,
                ControlVariableName, control.Destination.Replace("\\", "\\\\")), IndentLevel.Level3);

            formOutput.ClientSideCode.AddCommentStatement("//Set File upload Location", IndentLevel.Level3);
            // A null FileLocation is turned into an empty string, so setFileLocation('') is still
            // emitted.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFileUploadFileLocationJS,
                ControlVariableName, (control.FileLocation ?? string.Empty).Replace("\\", "\\\\")), IndentLevel.Level3);

            formOutput.ClientSideCode.AddCommentStatement("//Set File upload Size", IndentLevel.Level3);
            // FileSize is written as a bare number through the invariant culture.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFileUploadFileSizeJS,
                ControlVariableName, control.FileSize.ToString(CultureInfo.InvariantCulture)), IndentLevel.Level3);

            formOutput.ClientSideCode.AddCommentStatement("//Set File upload OverWrite", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFileUploadOverWriteJS,
                ControlVariableName, control.Overwrite.ToString().ToLowerInvariant()), IndentLevel.Level3);

            formOutput.ClientSideCode.AddCommentStatement("//Set File upload StoreInRepository", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFileUploadStoreInRepositoryJS,
                ControlVariableName, control.StoreInRepository.ToString().ToLowerInvariant()), IndentLevel.Level3);

            // Emitted only when both the location and its name are present. Its Source is mapped
            // to a Forms.Constants.TYPE member name, so the client receives the value's name
            // together with its source type.
            if (control.FolderLocation != null && control.FolderLocation.Name != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("//Set File upload FolderId", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFileUploadFolderIdJs,
                    ControlVariableName, control.FolderLocation.Name.ToString(), GeneralConstants.GetParameterSourceIndicator(control.FolderLocation.Source)), IndentLevel.Level3);
            }

            // Same rule as the folder id: skipped when DocumentId or its Name is null.
            if (control.DocumentId != null && control.DocumentId.Name != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("//Set File upload DocumentId", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFileUploadDocumentIdJs,
                    ControlVariableName, control.DocumentId.Name.ToString(), GeneralConstants.GetParameterSourceIndicator(control.DocumentId.Source)), IndentLevel.Level3);
            }

            // Visibility is emitted before the label and size statements.
            DeployVisibleProperty(formOutput, control.Visible, true);

            // Label statements need both a Label object and ShowLabel. Otherwise the else branch
            // sizes the control with its own height and width alone.
            if (control.Label != null && control.ShowLabel)
            {
                string label = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')",
                    GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Label.Id, "text"));
                formOutput.ClientSideCode.AddCommentStatement("// Set File upload label", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelJS, ControlVariableName, label), IndentLevel.Level3);

                formOutput.ClientSideCode.AddCommentStatement("// Set File upload label Align", IndentLevel.Level3);
                // A left label sits beside the field, so the widths are summed and the height is
                // kept, e.g. label 100 plus field 200 gives 300. A top label instead adds the
                // label height to the control height and keeps the width.
                if (control.LabelPosition == LabelPosition.Left)
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, ControlVariableName, "left"), IndentLevel.Level3);
                    SetHeightAndWidth(formOutput, control.Height, control.Label.Width + control.Width, control.PercentageWidth);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, ControlVariableName, "top"), IndentLevel.Level3);
                    // SetLabelHeight is applied to the label height here and again for the
                    // label-height statement below, so the total size and the label height use the
                    // same value.
                    SetHeightAndWidth(formOutput, control.Label.Height.SetLabelHeight() + control.Height, control.Width, control.PercentageWidth);
                }

                formOutput.ClientSideCode.AddCommentStatement("// Set File upload label height", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelHeightJS, ControlVariableName, control.Label.Height.SetLabelHeight()), IndentLevel.Level3);

                formOutput.ClientSideCode.AddCommentStatement("// Set File upload label width", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, ControlVariableName, control.Label.Width.ToString(CultureInfo.InvariantCulture)), IndentLevel.Level3);

            }
            else
            {
                SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);
            }

            // State is deployed after size and label, before any style statements.
            DeployState(formOutput, control as FormControl);

            // A named style is applied as a class. The font blocks below require "Default", so a
            // named style never receives font statements.
            if (control.Style != "Default")
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set control style", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldClassJS, ControlVariableName, control.Style), IndentLevel.Level3);
            }

            if (control.Style == "Default" && control.StyleSource == StyleSource.Library && control.Font != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set File upload font", IndentLevel.Level3);
                // The field font alignment is always "left", whereas the label branch uses the
                // label's TextAlignment.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldStyleJS, ControlVariableName,
                    control.Font.Name, control.Font.Size, GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold.ToString().ToLowerInvariant(),
                    control.Font.Italic.ToString().ToLowerInvariant(), control.Font.Underline.ToString().ToLowerInvariant(), control.Font.Strikeout.ToString().ToLowerInvariant(),
                    control.Font.Overline.ToString().ToLowerInvariant(), "left"), IndentLevel.Level3);
            }
            else if (control.Style == "Default" && control.StyleSource == StyleSource.CssClass && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set File upload font", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldClsJS, ControlVariableName, control.Font.CssClass), IndentLevel.Level3);
            }

            // Clear-data, label style and client events are added last. AppendToItem then receives
            // the control variable name, after all its configuration statements.
            DeployClearData(formOutput);
            DeployStyleClientSideCode(formOutput, control);
            DeployClientSideEventCode(control, formOutput, formTargetDevice);
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }
    }
}
