/*
 * Turns a document viewer form control's design-time settings into the client-side JavaScript that
 * creates and configures the viewer on the rendered form. Deploy lets the base deployer build the
 * output object, then DeployClientSideCode loads a creation template, fills its placeholders and
 * appends one setter call per setting, most of them made by formatting the string templates held
 * in the instance fields with the control's script variable name. Toolbar and annotation image
 * paths go through GetImageSourcePath, which leaves absolute URLs alone and resolves relative
 * ones. SetInitWebScan and IsWebCaptureActionInUse search the form's web scan actions and events
 * to decide whether the viewer starts with web scanning on. Server-side events are deployed last,
 * after all client code is in place.
 */
#region Using Directives
using System;
using System.Globalization;
using System.Web.UI;

using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;

using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Configuration;

using DalsaTix.FormsServer.Html.Constants;
#endregion Using Directives

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Deployer for document viewer controls. It has no state of its own beyond the script
    /// templates in its fields; the control, form, theme and target device come from the base class
    /// through the constructor. Each template is a composite format string whose {0} is the
    /// control's script variable name. Doubled braces such as {{ and }} come out as single literal
    /// braces, which is how the object-literal arguments in the JavaScript are written.
    /// </summary>
    public class DocumentViewerControlDeployer : FormControlDeployer
    {
        #region Constants

        /// <summary>
        /// Format string to call the <c>retrieveData</c> client-side JavaScript function in the Agility framework.
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        #endregion Constants

        #region Client Side Code Templates

        /// <summary>
        /// Client-side initialisation.
        /// </summary>
        private readonly string DocViewerControlJS = "\t\t\t var @ControlVarName@ = this.controlManager.createDocumentViewerControl('@Name@', thisForm, '@Id@'); " + Environment.NewLine;

        /// <summary>
        /// Set Document Id Script
        /// </summary>
        private readonly string setDocumentIdJS = "{0}.setDocumentId({{\"Name\":\"{1}\", \"Type\":Forms.Constants.TYPE.{2}}}); " + Environment.NewLine;

        /// <summary>
        /// Set Show File Upload Script
        /// </summary>
        private readonly string setShowFileUploadJS = "{0}.setShowFileUpload({1}); " + Environment.NewLine;

        /// <summary>
        /// Set File Upload Image JS
        /// </summary>
        private readonly string setFileUploadImageJS = "{0}.setFileUploadImage(\"{1}\"); " + Environment.NewLine;

        /// <summary>
        /// Set show hide zoom Options Script
        /// </summary>
        private readonly string setShowZoomOptionsJS = "{0}.setShowZoomOptionImages({{ ShowPrevious:{1}, ShowNext:{2}, ShowZoomIn:{3}, ShowZoomOut:{4}, ShowFullSize:{5}, ShowBestFit:{6}, ShowFitToWidth:{7} }}); " + Environment.NewLine;

        /// <summary>
        /// Set Zoom Options Script
        /// </summary>
        private readonly string setZoomOptionsJS = "{0}.setZoomOptionImages({{ Previous:\"{1}\", Next:\"{2}\", ZoomIn:\"{3}\", ZoomOut:\"{4}\", FullSize:\"{5}\", BestFit:\"{6}\", FitToWidth:\"{7}\" }}); " + Environment.NewLine;

        /// <summary>
        /// Set ShowAnnotations JS
        /// </summary>
        private readonly string setShowAnnotationsJS = "{0}.setShowAnnotations({1}); " + Environment.NewLine;

        /// <summary>
        /// Set DrawAnnotationImages JS
        /// </summary>
        private readonly string setDrawAnnotationImagesJS = "{0}.setDrawAnnotationImages({{ DrawHighlight:{1}, DrawLine:{2}, DrawFreehand:{3}, DrawRedaction:{4}, DrawText:{5} }}); " + Environment.NewLine;

        /// <summary>
        /// Set Annotation Images JS
        /// </summary>
        private readonly string setAnnotationImagesJS = "{0}.setAnnotationImages({{ Highlight:\"{1}\", Line:\"{2}\", Freehand:\"{3}\", Redaction:\"{4}\", Text:\"{5}\" }}); " + Environment.NewLine;

        /// <summary>
        /// Set session id ScriptScan
        /// </summary>
        private readonly string setSessionIdJS = "{0}.setSessionId({1}); " + Environment.NewLine;

        /// <summary>
        /// Set ScanVrs Profile Id
        /// </summary>
        private readonly string setScanVrsProfileIdJS = "{0}.setScanVrsProfileId('{1}');" + Environment.NewLine;

        /// <summary>
        /// Set FolderTypeId Script
        /// </summary>
        private readonly string setFolderTypeIdJS = "{0}.setFolderTypeId('{1}'); " + Environment.NewLine;

        /// <summary>
        /// Set DocumentTypeId Script
        /// </summary>
        private readonly string setDocumentTypeIdJS = "{0}.setDocumentTypeId('{1}'); " + Environment.NewLine;

        /// <summary>
        /// Show Page Counter Script
        /// </summary>
        private readonly string setShowPageCounterJS = "{0}.setShowPageCounter({1}); " + Environment.NewLine;

        /// <summary>
        /// Set document type id from redirect input
        /// </summary>
        private readonly string setDocumentTypeIdFromFormVariableJS = "{0}.setDocumentTypeId(thisForm.dataHelper.retriveRedirectInputData('{1}', Forms.Constants.TYPE.FORM_VARIABLE));";

        /// <summary>
        /// Set FolderId Script
        /// </summary>
        private readonly string setFolderIdJS = "{0}.setFolderId({{\"Name\":\"{1}\", \"Type\":Forms.Constants.TYPE.{2}}}); " + Environment.NewLine;

        /// <summary>
        /// Set PageCounter Script
        /// </summary>
        private readonly string setPageCounterJS = "{0}.setPageCounter({{\"Name\":\"{1}\", \"Type\":Forms.Constants.TYPE.{2}}}); " + Environment.NewLine;

        /// <summary>
        /// Set ImageDisplayFormat script
        /// </summary>
        private readonly string setImageDisplayFormatJS = "{0}.setImageDisplayFormat('{1}'); " + Environment.NewLine;

        /// <summary>
        /// Set EnableEDocRendering script
        /// </summary>
        private readonly string setEnableEDocRenderingFormatJS = "{0}.setEnableEDocRendering({1}); " + Environment.NewLine;

        /// <summary>
        /// Set show Add page to File JS
        /// </summary>
        private readonly string setShowAddPageFromFileJS = "{0}.setShowAddPageFromFile({1});" + Environment.NewLine;

        /// <summary>
        /// Set Add page from File JS
        /// </summary>
        private readonly string setAddPageFromFileImageJS = "{0}.setAddPageFromFileImage('{1}');" + Environment.NewLine;

        /// <summary>
        /// Set Show Scan Options JS
        /// </summary>
        private readonly string setShowScanOptionsJS = "{0}.setShowScanOptions({{ ShowSelectScanner:{1}, ShowStartScan:{2}, ShowAddPageToScanner:{3} }}); " + Environment.NewLine;

        /// <summary>
        /// Set Scan Options Images JS
        /// </summary>
        private readonly string setScanOptionImagesJS = "{0}.setScanOptionImages({{ SelectScanner:\"{1}\", StartScan:\"{2}\", AddPageToScanner:\"{3}\" }}); " + Environment.NewLine;

        /// <summary>
        /// Set Show Save JS
        /// </summary>
        private readonly string setShowSaveJS = "{0}.setShowSave({1});" + Environment.NewLine;

        /// <summary>
        /// Set Save image JS
        /// </summary>
        private readonly string setSaveImageJS = "{0}.setSaveImage('{1}');" + Environment.NewLine;

        /// <summary>
        /// Set Show delete JS
        /// </summary>
        private readonly string setShowDeletePageJS = "{0}.setShowDeletePage({1});" + Environment.NewLine;

        /// <summary>
        /// Set Delete image JS
        /// </summary>
        private readonly string setDeletePageImageJS = "{0}.setDeletePageImage('{1}');" + Environment.NewLine;

        /// <summary>
        /// Set allow Edit Draw HighLight Image JS
        /// </summary>
        private readonly string setAllowEditDrawHighlightJS = "{0}.setAllowEditDrawHighlight({1});" + Environment.NewLine;

        /// <summary>
        /// Set allow Edit Draw Line Image JS
        /// </summary>
        private readonly string setAllowEditDrawLineJS = "{0}.setAllowEditDrawLine({1});" + Environment.NewLine;

        /// <summary>
        /// Set allow Edit Draw Freehand Image JS
        /// </summary>
        private readonly string setAllowEditDrawFreehandJS = "{0}.setAllowEditDrawFreehand({1});" + Environment.NewLine;

        /// <summary>
        /// Set allow Edit Draw Redaction Image JS
        /// </summary>
        private readonly string setAllowEditDrawRedactionJS = "{0}.setAllowEditDrawRedaction({1});" + Environment.NewLine;

        /// <summary>
        /// Set allow Edit Draw Text Image JS
        /// </summary>
        private readonly string setAllowEditDrawTextJS = "{0}.setAllowEditDrawText({1});" + Environment.NewLine;

        /// <summary>
        /// Set Show Page up JS
        /// </summary>
        private readonly string setShowPageUpJS = "{0}.setShowPageUp({1});" + Environment.NewLine;

        /// <summary>
        /// Set Page Up image Js
        /// </summary>
        private readonly string setPageUpImageJS = "{0}.setPageUpImage('{1}');" + Environment.NewLine;

        /// <summary>
        /// Set Show Page down JS
        /// </summary>
        private readonly string setShowPageDownJS = "{0}.setShowPageDown({1});" + Environment.NewLine;

        /// <summary>
        /// Set Page down image JS
        /// </summary>
        private readonly string setPageDownImageJS = "{0}.setPageDownImage('{1}');" + Environment.NewLine;

        /// <summary>
        /// Set Show Help JS
        /// </summary>
        private readonly string setShowHelpJS = "{0}.setShowHelp({1});" + Environment.NewLine;

        /// <summary>
        /// Set Help image JS
        /// </summary>
        private readonly string setHelpImageJS = "{0}.setHelpImage('{1}');" + Environment.NewLine;

        /// <summary>
        /// Set Init Web Scan JS
        /// </summary>
        private readonly string setInitWebScanJS = "{0}.setInitWebScan({1});" + Environment.NewLine;
        #endregion Client Side Code Templates

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentViewerControlDeployer" /> class.
        /// </summary>
        /// <param name="cellOrientation">The cell orientation.</param>
        /// <param name="formControl">The form control.</param>
        /// <param name="events">The events.</param>
        /// <param name="form">The form.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="formTargetDevice">The form target device <see cref="DalsaTix.Common.FormTargetDevice" /></param> 
        public DocumentViewerControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Deploys this instance.
        /// </summary>
        /// <param name="formTargetDevice">The form target device <see cref="DalsaTix.Common.FormTargetDevice" /></param> 
        /// <param name="isDefaultSite">is default site flag indicates that page is loading to a not named site</param>
        /// <returns>
        /// A <c>FormControlDeployerOutput</c> object containing the client-side and server-side code for the control.
        /// </returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The cast uses "as", so a FormControl of any other type gives null here. The steps
            // below read control members without a null check, so this deployer expects to be
            // created only for DocumentViewerControl instances.
            DocumentViewerControl control = this.FormControl as DocumentViewerControl;
            // The base deployment runs first and creates the output object; the client-side code
            // and server-side events below are added to that same object, so this call must stay
            // ahead of them.
            FormControlDeployerOutput output = base.Deploy(formTargetDevice, isDefaultSite);
            // Client code is generated before server-side events are deployed. Both write into the
            // same output, and this order keeps the generated script ahead of any event wiring.
            this.DeployClientSideCode(output, control, formTargetDevice, isDefaultSite);
            // Server-side event deployment comes from the base class and receives the same typed
            // control.
            this.DeployServerSideEvents(output, control);
            // The returned output holds the base deployment's content plus everything added by the
            // two calls above.
            return output;
        }

        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="formOutput">The Forms Deployer output.</param>
        /// <param name="control">The control.</param>
        /// <param name="formTargetDevice">The form target device <see cref="DalsaTix.Common.FormTargetDevice" /></param> 
        /// <param name="isDefaultSite">is default site flag indicates that page is loading to a not named site</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Globalization",
            "CA1308:NormalizeStringsToUppercase",
            Justification = "For Testing")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Maintainability",
            "CA1505:AvoidUnmaintainableCode",
            Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Maintainability",
            "CA1502:AvoidExcessiveComplexity",
            Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Globalization",
            "CA1305:SpecifyIFormatProvider",
            MessageId = "System.Int16.ToString",
            Justification = "For testing")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, DocumentViewerControl control, FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // Only formOutput is validated; control is dereferenced a few lines below and must be
            // non-null, which Deploy relies on the cast to ensure.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // The creation template declares a script variable and asks the form's control manager
            // to build the viewer. Its placeholders are replaced in the next three calls, so they
            // must follow this load.
            formOutput.ClientSideCode.LoadFromTemplate(this.DocViewerControlJS);
            // The control's design-time name fills @Name@, the first argument of
            // createDocumentViewerControl.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            // The id is prefixed with an underscore, so a control whose Id is 42 produces '_42' as
            // the third argument.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            // The variable name is the same one every setter below uses as {0}, so the declared
            // variable and all later calls refer to one viewer instance.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);
            /*** Start Define and set doc viewer properties ***/            
            formOutput.ClientSideCode.AddCodeStatement("var setDocViewerProperties_" + this.ControlVariableName + " = function() {", IndentLevel.Three);
            // Starting here, statements at indent level four are written inside the
            // setDocViewerProperties_<variable> function opened just above. A null SessionId
            // writes no setSessionId call at all.
            if (control.SessionId != null)
            {
                // For any source other than a literal, the session id is read from the form when
                // the script runs. DetermineControlType finds the type token for the named item,
                // and GetControlValue wraps it in a retrieveData call. For example, a name of
                // txtSession with type T gives
                // setSessionId(thisForm.dataHelper.retrieveData('txtSession',
                // Forms.Constants.TYPE.T)).
                if (control.SessionId.Source != ParameterSource.Literal)
                {
                    // Find the type of control
                    string type = GeneralConstants.DetermineControlType(control.SessionId.Name, this.Form, true);
                    // The inner Format builds the retrieveData expression and the outer Format
                    // places it unquoted as the setter argument, so the browser evaluates the
                    // lookup at run time.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setSessionIdJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, DocumentViewerControlDeployer.GetControlValue, control.SessionId.Name, type)), IndentLevel.Four);
                }
                else
                {
                    // A literal source writes the name itself as a single-quoted JavaScript
                    // string, so the value is fixed when the form is deployed.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setSessionIdJS, this.ControlVariableName, "'" + control.SessionId.Name + "'"), IndentLevel.Four);
                }
            }   

            // Both DocumentId and its Name must be present. Unlike the session id, no lookup
            // expression is built here; the name and a source indicator are passed as an object,
            // and the client-side setter receives both.
            if (control.DocumentId != null && control.DocumentId.Name != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Document Id", IndentLevel.Four);
                // GetParameterSourceIndicator maps the parameter source to the token appended
                // after Forms.Constants.TYPE. in the template.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setDocumentIdJS, this.ControlVariableName, control.DocumentId.Name.ToString(), GeneralConstants.GetParameterSourceIndicator(control.DocumentId.Source)), IndentLevel.Four);
            }           
            // A DocumentType object takes priority over DocumentTypeId. The test is on its Name,
            // but the value written is its Id, quoted as a string.
            if (control.DocumentType != null && control.DocumentType.Name != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Document Type", IndentLevel.Four);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setDocumentTypeIdJS, this.ControlVariableName, control.DocumentType.Id), IndentLevel.Four);
            }
            else if (control.DocumentTypeId != null && control.DocumentTypeId.Name != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Document Type", IndentLevel.Four);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setDocumentTypeIdFromFormVariableJS, this.ControlVariableName, control.DocumentTypeId.Name), IndentLevel.Four);
            }
            // The folder type follows the same rule as the document type: the test is on Name and
            // the Id is written.
            if (control.FolderType != null && control.FolderType.Name != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Folder Type", IndentLevel.Four);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setFolderTypeIdJS, this.ControlVariableName, control.FolderType.Id), IndentLevel.Four);
            }
            // Here DetermineControlType is called with false as its third argument, while the
            // session id lookup passes true.
            if (control.FolderId != null && control.FolderId.Name != null)
            {
                // find out the type of control
                string type = GeneralConstants.DetermineControlType(control.FolderId.Name, this.Form, false);

                formOutput.ClientSideCode.AddCommentStatement("// Set Folder Id", IndentLevel.Four);
                // The folder id goes out as a name and type object, as the document id does, but
                // the type comes from DetermineControlType rather than from the parameter source.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setFolderIdJS, this.ControlVariableName, control.FolderId.Name.ToString(), type), IndentLevel.Four);
            }

            // The page counter uses the same name and type object and the same lookup as the
            // folder id.
            if (control.PageCounter != null && control.PageCounter.Name != null)
            {
                // find out the type of control
                string type = GeneralConstants.DetermineControlType(control.PageCounter.Name, this.Form, false);

                formOutput.ClientSideCode.AddCommentStatement("// Set Page Counter", IndentLevel.Four);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setPageCounterJS, this.ControlVariableName, control.PageCounter.Name, type), IndentLevel.Four);
            }

            // Set show Page counter
            formOutput.ClientSideCode.AddCommentStatement("// Set Show Page Counter", IndentLevel.Three);
            // This statement is still inside the properties function even though it is written at
            // indent level three, because the function's closing brace is added only on the next
            // line. bool.ToString gives True or False, and lowercasing turns these into the
            // JavaScript literals true and false.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowPageCounterJS, this.ControlVariableName, control.ShowPageCounter.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            // Closes the properties function. The statements after this point run once, when the
            // control script runs, and are not repeated on form initialisation.
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Three);
            // The properties function is called once straight away, so the viewer is configured as
            // soon as its script runs.
            formOutput.ClientSideCode.AddCodeStatement("setDocViewerProperties_" + this.ControlVariableName + "();", IndentLevel.Three);
            // The properties function is registered again for OnInitialiseForm. The session,
            // document, folder and page counter values, which may come from form data, are then
            // applied again when the form initialises.
            formOutput.ClientSideCode.AddCodeStatement("thisForm.on('OnInitialiseForm', function(){setDocViewerProperties_" + this.ControlVariableName + "();}, thisForm);", IndentLevel.Three);
            // The tripled braces are format escapes plus a placeholder: {{ and }} become literal
            // braces and {0} is the variable name. The result is a cleanup_form handler that calls
            // ResetControl on the viewer.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "thisForm.on('cleanup_form', function(){{{0}.ResetControl();}}, thisForm);", this.ControlVariableName), IndentLevel.Three);

            // set Scanning option properties
            formOutput.ClientSideCode.AddCommentStatement("// Set Display Image Format", IndentLevel.Three);
            // The display image format is written inside single quotes as a string; it is not
            // lowercased, unlike the image paths further down.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setImageDisplayFormatJS, this.ControlVariableName, control.DisplayImageFormat), IndentLevel.Three);
            formOutput.ClientSideCode.AddCommentStatement("// Set Enable eDOC Rendering", IndentLevel.Three);
            // The eDOC rendering flag is lowercased into a JavaScript boolean.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setEnableEDocRenderingFormatJS, this.ControlVariableName, control.EDocRenderingEnabled.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            // The scan profile call is written only when the identity exists and its Id is not
            // empty. The property name is used as it is spelled on the model.
            if (control.ScanVrsProfileIdenity != null && !string.IsNullOrEmpty(control.ScanVrsProfileIdenity.Id))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set ScanVrsProfileIdentity", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setScanVrsProfileIdJS, this.ControlVariableName, control.ScanVrsProfileIdenity.Id), IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// Set Show File Upload", IndentLevel.Three);
            // The show flag for file upload is always written. The image call that follows is
            // written only when the button is shown and has a source.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowFileUploadJS, this.ControlVariableName, control.ShowFileUpload.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);

            // All three conditions must hold. A hidden button, a missing image object or an empty
            // source writes no image call, and the viewer is left with whatever default it has.
            if (control.ShowFileUpload && control.FileUploadImage != null && !string.IsNullOrEmpty(control.FileUploadImage.ImageSource))
            {
                var fileUploadImage = string.Empty;
                // The empty initial value is always overwritten here; GetImageSourcePath needs a
                // non-empty path, which the condition above ensures.
                fileUploadImage = GetImageSourcePath(isDefaultSite, control.FileUploadImage.LoadFromStore, control.FileUploadImage.ImageSource);                
                formOutput.ClientSideCode.AddCommentStatement("// Set File Upload Image value", IndentLevel.Three);
                // The resolved path is lowercased before it is written, so Images/Upload.PNG is
                // emitted as images/upload.png. The same applies to the save, delete, page up,
                // page down, help and add-page-from-file images.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setFileUploadImageJS, this.ControlVariableName, fileUploadImage.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// Set Show Annotations", IndentLevel.Three);
            // The show annotations flag is written on its own; it is not part of the effective
            // draw flags worked out below.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowAnnotationsJS, this.ControlVariableName, control.ShowAnnotations.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);

            // Each annotation image stays empty unless its tool is effectively enabled, so
            // setAnnotationImages always receives five strings, with "" for unused tools.
            var drawHLImage = string.Empty;
            var drawLineImage = string.Empty;
            var drawFreehandImage = string.Empty;
            var drawRectImage = string.Empty;
            var drawTextImage = string.Empty;

            // A drawing tool counts as on only when both its AllowEdit flag and its Draw flag are
            // true. For example, AllowEditDrawLine true with DrawLine false gives drawLine false,
            // so no line image is resolved and DrawLine:false is written.
            var drawHighlight = control.AllowEditDrawHighlight && control.DrawHighlight;
            var drawLine = control.AllowEditDrawLine && control.DrawLine;
            var drawFreehand = control.AllowEditDrawFreehand && control.DrawFreehand;
            var drawRedaction = control.AllowEditDrawRedaction && control.DrawRedaction;
            var drawText = control.AllowEditDrawText && control.DrawText;

            // Images are resolved only for tools that are on and have a non-empty source. This
            // also keeps null or empty paths out of GetImageSourcePath.
            if (drawHighlight && control.HighlightImage != null && !string.IsNullOrEmpty(control.HighlightImage.ImageSource))
            {
                drawHLImage = GetImageSourcePath(isDefaultSite, control.HighlightImage.LoadFromStore, control.HighlightImage.ImageSource);
            }

            if (drawLine && control.LineImage != null && !string.IsNullOrEmpty(control.LineImage.ImageSource))
            {
                drawLineImage = GetImageSourcePath(isDefaultSite, control.LineImage.LoadFromStore, control.LineImage.ImageSource);
            }

            if (drawFreehand && control.FreehandImage != null && !string.IsNullOrEmpty(control.FreehandImage.ImageSource))
            {
                drawFreehandImage = GetImageSourcePath(isDefaultSite, control.FreehandImage.LoadFromStore, control.FreehandImage.ImageSource);
            }

            if (drawRedaction && control.RedactionImage != null && !string.IsNullOrEmpty(control.RedactionImage.ImageSource))
            {
                drawRectImage = GetImageSourcePath(isDefaultSite, control.RedactionImage.LoadFromStore, control.RedactionImage.ImageSource);
            }

            if (drawText && control.TextImage != null && !string.IsNullOrEmpty(control.TextImage.ImageSource))
            {
                drawTextImage = GetImageSourcePath(isDefaultSite, control.TextImage.LoadFromStore, control.TextImage.ImageSource);
            }
            
            formOutput.ClientSideCode.AddCommentStatement("// Set Allow Edit Draw Highlight", IndentLevel.Three);
            // The five AllowEdit flags are written as they are set on the control, separately from
            // the combined flags, so the client receives both the permission and the effective
            // visibility of each tool.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setAllowEditDrawHighlightJS, this.ControlVariableName, control.AllowEditDrawHighlight.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// Set Allow Edit Draw Line", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setAllowEditDrawLineJS, this.ControlVariableName, control.AllowEditDrawLine.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// Set Allow Edit Draw Freehand", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setAllowEditDrawFreehandJS, this.ControlVariableName, control.AllowEditDrawFreehand.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// Set Allow Edit Draw Redaction", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setAllowEditDrawRedactionJS, this.ControlVariableName, control.AllowEditDrawRedaction.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// Set Allow Edit Draw Text", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setAllowEditDrawTextJS, this.ControlVariableName, control.AllowEditDrawText.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// Set Show Different Annotation types", IndentLevel.Three);
            // The combined flags from above are written here, one per tool, in the same order as
            // the placeholders in the template.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setDrawAnnotationImagesJS, this.ControlVariableName, drawHighlight.ToString().ToLowerInvariant(), drawLine.ToString().ToLowerInvariant(), drawFreehand.ToString().ToLowerInvariant(), drawRedaction.ToString().ToLowerInvariant(), drawText.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// Set Annotation Images", IndentLevel.Three);
            // The annotation image paths are written as resolved, without lowercasing, unlike the
            // single-image setters in this method.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setAnnotationImagesJS, this.ControlVariableName, drawHLImage, drawLineImage, drawFreehandImage, drawRectImage, drawTextImage), IndentLevel.Three);

            // Navigation and zoom image paths follow the same rule as the annotation images: each
            // stays empty unless its button is shown and has a source.
            var previousImagePath = string.Empty;
            var nextImagePath = string.Empty;
            var bestFitImagePath = string.Empty;
            var fullSizeImagePath = string.Empty;
            var fitTWImagePath = string.Empty;
            var zoomInImagePath = string.Empty;
            var zoomOutImagePath = string.Empty;

            if (control.ShowPreviousPage && control.PreviousImage != null && !string.IsNullOrEmpty(control.PreviousImage.ImageSource))
            {
                previousImagePath = GetImageSourcePath(isDefaultSite, control.PreviousImage.LoadFromStore, control.PreviousImage.ImageSource);
            }

            if (control.ShowNextPage && control.NextImage != null && !string.IsNullOrEmpty(control.NextImage.ImageSource))
            {
                nextImagePath = GetImageSourcePath(isDefaultSite, control.NextImage.LoadFromStore, control.NextImage.ImageSource);
            }

            if (control.ShowBestFit && control.BestFitImage != null && !string.IsNullOrEmpty(control.BestFitImage.ImageSource))
            {
                bestFitImagePath = GetImageSourcePath(isDefaultSite, control.BestFitImage.LoadFromStore, control.BestFitImage.ImageSource);
            }

            if (control.ShowFullSize && control.FullSizeImage != null && !string.IsNullOrEmpty(control.FullSizeImage.ImageSource))
            {
                fullSizeImagePath = GetImageSourcePath(isDefaultSite, control.FullSizeImage.LoadFromStore, control.FullSizeImage.ImageSource);
            }

            if (control.ShowFitToWidth && control.FitToWidthImage != null && !string.IsNullOrEmpty(control.FitToWidthImage.ImageSource))
            {
                fitTWImagePath = GetImageSourcePath(isDefaultSite, control.FitToWidthImage.LoadFromStore, control.FitToWidthImage.ImageSource);
            }

            if (control.ShowZoomIn && control.ZoomInImage != null && !string.IsNullOrEmpty(control.ZoomInImage.ImageSource))
            {
                zoomInImagePath = GetImageSourcePath(isDefaultSite, control.ZoomInImage.LoadFromStore, control.ZoomInImage.ImageSource);
            }

            if (control.ShowZoomOut && control.ZoomOutImage != null && !string.IsNullOrEmpty(control.ZoomOutImage.ImageSource))
            {
                zoomOutImagePath = GetImageSourcePath(isDefaultSite, control.ZoomOutImage.LoadFromStore, control.ZoomOutImage.ImageSource);
            }

            formOutput.ClientSideCode.AddCommentStatement("// Set show Page Zoom and Size settings", IndentLevel.Three);
            // The show flags are passed in the template's order (previous, next, zoom in, zoom
            // out, full size, best fit, fit to width). This differs from the order in which the
            // paths were resolved above, so a new option must be added to both the template and
            // this argument list in the same position.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowZoomOptionsJS, this.ControlVariableName, control.ShowPreviousPage.ToString().ToLowerInvariant(), control.ShowNextPage.ToString().ToLowerInvariant(), control.ShowZoomIn.ToString().ToLowerInvariant(), control.ShowZoomOut.ToString().ToLowerInvariant(), control.ShowFullSize.ToString().ToLowerInvariant(), control.ShowBestFit.ToString().ToLowerInvariant(), control.ShowFitToWidth.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// Set Zoom Option Images", IndentLevel.Three);
            // The paths are passed in the same placeholder order as the flags: zoom in and zoom
            // out come before full size, best fit and fit to width.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setZoomOptionsJS, this.ControlVariableName, previousImagePath, nextImagePath, zoomInImagePath, zoomOutImagePath, fullSizeImagePath, bestFitImagePath, fitTWImagePath), IndentLevel.Three);

            // add page from File option
            formOutput.ClientSideCode.AddCommentStatement("// Set Show Add page to File", IndentLevel.Three);
            // The ShowImportToExisting setting drives the client's add-page-from-file option and
            // its image.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowAddPageFromFileJS, this.ControlVariableName, control.ShowImportToExisting.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            if (control.ShowImportToExisting && control.ImportExistingImage != null && !string.IsNullOrEmpty(control.ImportExistingImage.ImageSource))
            {
                var importFileImage = string.Empty;
                importFileImage = GetImageSourcePath(isDefaultSite, control.ImportExistingImage.LoadFromStore, control.ImportExistingImage.ImageSource);            
                formOutput.ClientSideCode.AddCommentStatement("// Set Add page from File", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setAddPageFromFileImageJS, this.ControlVariableName, importFileImage.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            }

            // Scanner button images default to empty. The third button's flag and image come from
            // ShowScanToExisting and ScanExistingImage, and are written as ShowAddPageToScanner
            // and AddPageToScanner.
            var selectScannerImage = string.Empty;
            var startScanImage = string.Empty;
            var addToScannerImage = string.Empty;

            if (control.ShowSelectScanner && control.SelectScannerImage != null && !string.IsNullOrEmpty(control.SelectScannerImage.ImageSource))
            {
                selectScannerImage = GetImageSourcePath(isDefaultSite, control.SelectScannerImage.LoadFromStore, control.SelectScannerImage.ImageSource);
            }

            if (control.ShowStartScan && control.StartScanImage != null && !string.IsNullOrEmpty(control.StartScanImage.ImageSource))
            {
                startScanImage = GetImageSourcePath(isDefaultSite, control.StartScanImage.LoadFromStore, control.StartScanImage.ImageSource);
            }

            if (control.ShowScanToExisting && control.ScanExistingImage != null && !string.IsNullOrEmpty(control.ScanExistingImage.ImageSource))
            {
                addToScannerImage = GetImageSourcePath(isDefaultSite, control.ScanExistingImage.LoadFromStore, control.ScanExistingImage.ImageSource);
            }

            formOutput.ClientSideCode.AddCommentStatement("// Set Show Scan Options", IndentLevel.Three);
            // The three scan flags always go out together in one object, whether or not scanning
            // is used.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowScanOptionsJS, this.ControlVariableName, control.ShowSelectScanner.ToString().ToLowerInvariant(), control.ShowStartScan.ToString().ToLowerInvariant(), control.ShowScanToExisting.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// Set Scan Option Images", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setScanOptionImagesJS, this.ControlVariableName, selectScannerImage, startScanImage, addToScannerImage), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// Set Show Save", IndentLevel.Three);
            // Save, delete, page up, page down and help each follow one pattern: the show flag is
            // always written, and a lowercased image path is written only when the button is shown
            // and has a source.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowSaveJS, this.ControlVariableName, control.ShowSave.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);

            if (control.ShowSave && control.SaveImage != null && !string.IsNullOrEmpty(control.SaveImage.ImageSource))
            {
                var saveImage = string.Empty;
                saveImage = GetImageSourcePath(isDefaultSite, control.SaveImage.LoadFromStore, control.SaveImage.ImageSource);                
                formOutput.ClientSideCode.AddCommentStatement("// Set Save Image", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setSaveImageJS, this.ControlVariableName, saveImage.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// Set Show delete", IndentLevel.Three);
            // The show delete flag drives the delete page button on the client.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowDeletePageJS, this.ControlVariableName, control.ShowDelete.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);

            if (control.ShowDelete && control.DeletePageImage != null && !string.IsNullOrEmpty(control.DeletePageImage.ImageSource))
            {
                var deletePageImage = string.Empty;
                deletePageImage = GetImageSourcePath(isDefaultSite, control.DeletePageImage.LoadFromStore, control.DeletePageImage.ImageSource);                
                formOutput.ClientSideCode.AddCommentStatement("// Set Delete Image", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setDeletePageImageJS, this.ControlVariableName, deletePageImage.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// Set Show Page Up", IndentLevel.Three);
            // The page up flag is written first; its image follows only when the button is shown
            // and has a source.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowPageUpJS, this.ControlVariableName, control.ShowPageUp.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            if (control.ShowPageUp && control.PageUpImage != null && !string.IsNullOrEmpty(control.PageUpImage.ImageSource))
            {
                var pageUpImage = string.Empty;
                pageUpImage = GetImageSourcePath(isDefaultSite, control.PageUpImage.LoadFromStore, control.PageUpImage.ImageSource);
                
                formOutput.ClientSideCode.AddCommentStatement("// Set Page Up Image", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setPageUpImageJS, this.ControlVariableName, pageUpImage.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// Set Show Page Down", IndentLevel.Three);
            // The page down flag and image follow the same pattern as page up.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowPageDownJS, this.ControlVariableName, control.ShowPageDown.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            if (control.ShowPageDown && control.PageDownImage != null && !string.IsNullOrEmpty(control.PageDownImage.ImageSource))
            {
                var pageDownImage = string.Empty;
                pageDownImage = GetImageSourcePath(isDefaultSite, control.PageDownImage.LoadFromStore, control.PageDownImage.ImageSource);
                formOutput.ClientSideCode.AddCommentStatement("// Set Page Down Image", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setPageDownImageJS, this.ControlVariableName, pageDownImage.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// Set Show Help", IndentLevel.Three);
            // The help button's flag and image follow the same pattern.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowHelpJS, this.ControlVariableName, control.ShowHelp.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            if (control.ShowHelp && control.HelpImage != null && !string.IsNullOrEmpty(control.HelpImage.ImageSource))
            {
                var helpImage = string.Empty;
                helpImage = GetImageSourcePath(isDefaultSite, control.HelpImage.LoadFromStore, control.HelpImage.ImageSource);
                formOutput.ClientSideCode.AddCommentStatement("// Set Help Image", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setHelpImageJS, this.ControlVariableName, helpImage.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
            }

            // The web scan flag is worked out from the form's actions and events instead of the
            // control's own settings, and is written after all other settings.
            this.SetInitWebScan(formOutput, control);

            formOutput.ClientSideCode.AddCommentStatement("// Show Document Viewer control", IndentLevel.Three);
            // ShowControlJS is an inherited template formatted with the variable name, so the
            // generated call targets this viewer.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.ShowControlJS, this.ControlVariableName), IndentLevel.Three);
            // Visibility handling comes from the base class and is added after all viewer
            // settings.
            this.DeployVisibleProperty(formOutput, true, false);
            // Placeholder replacement runs again after every statement has been added: once
            // through the code-placeholder call and once through the template call. It therefore
            // covers output written after the first replacement at the top of this method.
            formOutput.ClientSideCode.ReplaceCodePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);
            // Client-side event code is added after the control's own setup, so the viewer
            // variable is declared before any event code that follows it.
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);
            // The variable name is passed to AppendToItem once all client-side code for the
            // control is complete.
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }


        /// <summary>
        /// Resolves the full image path unless the path is already an absolute URL.
        /// </summary>
        /// <param name="isDefaultSite">site is default or named</param>
        /// <param name="loadFromStore">true if from store</param>
        /// <param name="imagePath">image path</param>
        /// <returns>full path</returns>
        private string GetImageSourcePath(bool isDefaultSite, bool loadFromStore, string imagePath)
        {
            if (loadFromStore)
            {
                // Store images resolve through the deployed images path, which takes the
                // default-site flag into account. Contains would throw on a null path, so callers
                // check for empty sources before calling.
                if (!imagePath.Contains("://"))
                {
                        return  imagePath = GeneralConstants.GetDeployedImagesPath(isDefaultSite, imagePath);
                }
            }
            else if (!imagePath.Contains("://"))
            {   
                // Images not loaded from the store are resolved against the base image URL, again
                // with the default-site flag.
                return imagePath = GeneralConstants.GetFullImagePathFromBaseImageUrl(isDefaultSite, imagePath);
            }


            // Only absolute URLs reach this return, whichever way loadFromStore is set.
            return imagePath;
        }

        /// <summary>
        /// Deploys the client-side setting that tells whether web scanning is initialised for the control.
        /// </summary>
        /// <param name="formOutput">The Forms Deployer output.</param>
        /// <param name="control">The control.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Globalization",
            "CA1308:NormalizeStringsToUppercase",
            Justification = "It has to be in loweer case")]
        private void SetInitWebScan(FormControlDeployerOutput formOutput, DocumentViewerControl control)
        {
            // The flag stays false, and false is written, unless a matching scan action is found
            // to be attached to some event.
            bool initWebScan = false;
            // Only SetWebScanMode actions are considered. A null or empty result skips the search
            // entirely.
            FormActionCollection webCaptureActions = this.Form.GetFormActions(FormActionType.SetWebScanMode);

            if (webCaptureActions != null && webCaptureActions.Count > 0)
            {
                // All controls are fetched once, outside the action loop, and searched again for
                // each matching action.
                FormControlCollection controlList = this.Form.GetAllControlsOfForm();

                foreach (Core.Model.Forms.Events.FormAction action in webCaptureActions)
                {
                    // The direct cast requires every SetWebScanMode action to be a
                    // WebCaptureAction; any other type would raise InvalidCastException.
                    Core.Model.Forms.Events.WebCaptureAction webCaptureAction = (Core.Model.Forms.Events.WebCaptureAction)action;

                    // Once the flag is true, this test fails for every remaining action, so the
                    // first match decides the result. Actions are matched to this viewer by
                    // control name.
                    if (!initWebScan && webCaptureAction.WebCaptureControl.ControlName == control.Name)
                    {
                        // Only these five scan-related modes turn web scanning on. An action aimed
                        // at this viewer with any other mode is ignored.
                        if (webCaptureAction.ActionMode == WebCaptureActionMode.ScanMode || webCaptureAction.ActionMode == WebCaptureActionMode.ScanToFolderAddNewDocument || webCaptureAction.ActionMode == WebCaptureActionMode.ScanToFolderNewWindow || webCaptureAction.ActionMode == WebCaptureActionMode.ScanToDocumentAddNewDocument || webCaptureAction.ActionMode == WebCaptureActionMode.ScanToDocumentNewWindow)
                        {
                            foreach (FormControl formControl in controlList)
                            {
                                // Each control's events are searched in turn. The flag is
                                // overwritten on every pass, but the loop stops on the first true,
                                // so a later false cannot undo a match.
                                initWebScan = IsWebCaptureActionInUse(formControl.FormControlEvents, webCaptureAction);

                                if (initWebScan)
                                {
                                    break;
                                }
                            }

                            // Form-level events are searched only when no control's events use the
                            // action.
                            if (!initWebScan)
                            {
                                initWebScan = IsWebCaptureActionInUse(this.Form.FormEvents, webCaptureAction);
                            }
                        }
                    }
                }
            }

            formOutput.ClientSideCode.AddCommentStatement("// Set Init Web Scan", IndentLevel.Three);
            // The result is lowercased into a JavaScript boolean, for example
            // setInitWebScan(true).
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setInitWebScanJS, this.ControlVariableName, initWebScan.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.Three);
        }

        /// <summary>
        /// Determines whether the specified web capture action is used by any of the given events.
        /// </summary>
        /// <param name="formEventCollection">The form event collection.</param>
        /// <param name="webCaptureAction">The web capture action.</param>
        /// <returns>
        ///   <c>true</c> if the web capture action is in use; otherwise, <c>false</c>.
        /// </returns>
        private bool IsWebCaptureActionInUse(FormEventCollection formEventCollection, WebCaptureAction webCaptureAction)
        {
            // The result starts false, so an empty event collection gives false. The collection
            // itself must not be null, because foreach over null throws.
            var initWebScan = false;
            

            foreach (FormEvent formEvent in formEventCollection)
            {
                // Each event is asked for an attached action with the same identity name and the
                // SetWebScanMode type. A non-null summary means that event uses the action.
                FormActionSummary associateActionSummary = formEvent.GetFormAction(webCaptureAction.Identity.Name, FormActionType.SetWebScanMode);

                if (associateActionSummary != null)
                {
                    initWebScan = true;
                    // The first event that uses the action settles the answer, so the remaining
                    // events are not searched.
                    break;
                }
            }

            // True only when some event in the collection references the action by name.
            return initWebScan;
        }

        #endregion Methods
    }
}
