/*
 * Generates the client-side JavaScript for capture controls on deployed forms. This covers field
 * definitions, the mini viewer and its label containers, event handler wiring, and the handlers
 * that load document, folder and activity forms. Most helpers write into a DeployerOutput's
 * ClientSideCode in one of two ways: they add statements directly, or they build a method in a
 * fresh DeployerOutput and append its code to the caller's template. Generated identifiers are
 * built from ControlVariableName, so pieces emitted by different methods refer to one another by
 * name. For example, CreateMiniViewerControl declares the {var}MiniViewer object that
 * GenerateClientCodeForMiniViewerControl later resizes and places, so the caller must emit the
 * former earlier in the script. The two overrides plug event deployment into the base
 * FormControlDeployer, while the protected helpers are called by derived capture deployers in
 * whatever order they need.
 */
namespace DalsaTix.FormsServer.Html.Controls.Capture
{
    #region using

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;

    #endregion

    /// <summary>
    /// Form Control Deployer for capture controls
    /// </summary>
    public class CaptureControlDeployer : FormControlDeployer
    {
        #region Constants and Fields

        /// <summary>
        /// javascript that retrieves the value of a control
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        /// <summary>
        /// javascript that hides the label
        /// </summary>
        private readonly string FieldLabelJS =
                    "var @ControlVarName@Label = Ext.create('Ext.form.Label', {'text': @Text@,'width':@Width@,'height':@Height@,@Style@,'margin': '0 0 2 0', 'id': '@ControlVarName@Label' });" + Environment.NewLine;

        /// <summary>
        /// javascript that initializes the mini viewer field
        /// </summary>
        private readonly string MiniViewerJS =
                    "var {0}MiniViewer = this.controlManager.createCaptureMiniViewerField({0}MiniViewerFieldDef);" + Environment.NewLine;

        /// <summary>
        /// javascript that creates the fields component that will contain the mini viewer and the textbox
        /// </summary>
        private readonly string MiniViewerFieldsJS =
                    "var {0}MiniViewerFields = this.controlManager.createContainerMiniViewerControl('{0}MiniViewerFields', '{1}', {2}, {3});" + Environment.NewLine;

        /// <summary>
        /// javascript that creates the fields component that will contain the mini viewer and the textbox for flexible layout forms
        /// </summary>
        private readonly string MiniViewerFieldsJSFlexible =
                    "var {0}MiniViewerFields = this.controlManager.createInnerMiniViewerContainer('{0}MiniViewerFields', '{1}', {2}, {3});" + Environment.NewLine;

        /// <summary>
        /// javascript that creates the container component that will in turn contain the fields component and the label
        /// </summary>
        private readonly string MiniViewerContainerJS =
                    "var {0}MiniViewerContainer = this.controlManager.createContainerMiniViewerControl('{0}MiniViewerContainer', '{1}', {2}, {3});" + Environment.NewLine;

        /// <summary>
        /// javascript that creates the container component that will in turn contain the fields component and the label for flexible layout forms
        /// </summary>
        private readonly string MiniViewerContainerJSFlexible =
                    "var {0}MiniViewerContainer = this.controlManager.createFlexibleContainerMiniViewerControl('{0}MiniViewerContainer', '{1}', {2}, {3}, {4});" + Environment.NewLine;

        /// <summary>
        /// JavaScript to set document variant
        /// </summary>
        private readonly string setDocumentVariantJS = "{0}.setDocumentVariantName({1}); " + Environment.NewLine;
        
        /// <summary>
        /// JavaScript to set activity variant
        /// </summary>
        private readonly string setActivityVariantJS = "{0}.setActivityVariantName({1}); " + Environment.NewLine;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the CaptureControlDeployer class
        /// </summary>
        /// <param name="cellOrientation">
        /// The cell orientation.
        /// </param>
        /// <param name="formControl">
        /// The control.
        /// </param>
        /// <param name="events">
        /// The events.
        /// </param>
        /// <param name="form">
        /// The form.
        /// </param>
        /// <param name="theme">
        /// The theme.
        /// </param>
        /// <param name="formTargetDevice">
        /// Target device for this form
        /// </param>
        public CaptureControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice) 
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }
        #endregion

        #region Other Methods

        /// <summary>
        /// Deploys all server side event handling methods (code-behind).
        /// </summary>
        /// <param name="formOutput">The deployer output.</param>
        /// <param name="control">The Control.</param>
        protected override void DeployServerSideEvents(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Both arguments are checked before anything is written, so a null argument throws and
            // leaves formOutput unchanged.
            ArgumentValidator.ValidateForNotNull("control", control);
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The handler registrations of the first pass are wrapped in a client-side guard, so
            // they run only when the generated isPreviewForm variable is falsy.
            formOutput.ClientSideCode.AddCodeStatement("if (!isPreviewForm){", IndentLevel.Three);

            // First pass: every event of the control is offered to the factory, and the handler
            // text each deployer returns is emitted inside the guard.
            foreach (FormEvent item in control.FormControlEvents)
            {
                // The control name is trimmed here and in the second pass, so handler text and
                // handler method names are built from the same string even if the designer left
                // surrounding spaces.
                EventDeployer e = EventDeployerFactory.CreateEventDeployer(item.EventType, control.Name.Trim(), control.Id, control.ControlType, false);

                // Event types for which the factory returns null produce nothing here, and in the
                // second pass they produce no call method either.
                if (e != null)
                {
                    formOutput.ClientSideCode.AddCodeStatement(e.GetEventHandler(control.Name.Trim()), IndentLevel.Three);
                }
            }

            // The guard is closed unconditionally, so a control with no events still gets an
            // empty, balanced if block.
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Three);

            // Second pass: only events that carry at least one action get server-side call code.
            // An event whose Actions is null or empty is registered in the first pass but gets no
            // call method here.
            foreach (FormEvent item in control.FormControlEvents)
            {
                if (item.Actions != null && item.Actions.Count > 0)
                {
                    // A new deployer is requested for each event instead of reusing the one from
                    // the first pass, so the arguments must match the first pass for the names to
                    // agree.
                    EventDeployer e = EventDeployerFactory.CreateEventDeployer(item.EventType, control.Name.Trim(), control.Id, control.ControlType, false);

                    if (e != null)
                    {
                        // The method name comes from the same trimmed control name used for
                        // GetEventHandler above, so the registration and the generated calls refer
                        // to the same handler name.
                        string methodName = e.GetEventHandlerMethodName(control.Name.Trim());
                        // Delegates to the base class, which turns the event's actions into calls
                        // inside the method with this name.
                        this.DeployServerSideEventCalls(formOutput, item.Actions, methodName);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the capture control via the control dispatcher. 
        ///  Create the control that will be available in the rendered form
        /// </summary>
        /// <param name="formOutput">The form output, it is a class that holds output specific to a form control</param>
        /// <param name="control">The FormControl that the form output is generated for</param>
        /// <param name="formTargetDevice">Target device for the form</param>
        protected override void DeployClientSideEventCode(FormControl control, FormControlDeployerOutput formOutput, FormTargetDevice formTargetDevice)
        {
            // Validation happens before the loop, so a null control or output throws before any
            // client event code is written.
            ArgumentValidator.ValidateForNotNull("control", control);
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // Unlike the server-side pass, every event is handed on here, including events with a
            // null or empty Actions collection; the base DeployClientSideEventCalls decides what
            // to do with those.
            foreach (FormEvent item in control.FormControlEvents)
            {
                // Find the event deploying class for the event type
                EventDeployer e = EventDeployerFactory.CreateEventDeployer(item.EventType, item, control.Name.Trim(), control.Id, control.ControlType, false);

                // An unknown event type yields no deployer and is skipped silently.
                if (e != null)
                {
                    // Get an unique and descriptive name for the event method
                    string methodName = e.GetEventHandlerMethodName(control.Name.Trim());
                    // The parameter list, event data and the deployer itself are passed along with
                    // the target device, so the base class can shape the generated handler for
                    // that device.
                    this.DeployClientSideEventCalls(formOutput, item.Actions, methodName, formTargetDevice, e.GetEventParameters(), e.GetEventData(), e);
                }
            }
        }

        /// <summary>
        /// Deploys the read only.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="isReadOnly">if set to <c>true</c> [is read only].</param>
        protected void DeployReadOnlyForField(DeployerOutput formOutput, bool isReadOnly)
        {
            // Read-only handling is emitted only when the form is none of ProcessTab, InboxFolder,
            // ValidationTab or ProcessFolder. For those four types nothing is written, whatever
            // isReadOnly says.
            if (this.Form.FormType != FormType.ProcessTab &&
                this.Form.FormType != FormType.InboxFolder && 
                this.Form.FormType != FormType.ValidationTab &&
                this.Form.FormType != FormType.ProcessFolder)
            {
                // For every other form type the base DeployReadOnly writes the read-only code into
                // formOutput.
                this.DeployReadOnly(formOutput, isReadOnly);
            }
        }

        /// <summary>
        /// Subscribes to internal events within the form that are important to CIP control functionality
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        protected void SubscribeInternalEvents(DeployerOutput formOutput)
        {
            // formOutput must be non-null because the handler is added to its ClientSideCode.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The template goes through string.Format, so its literal JavaScript braces are
            // doubled and {0} becomes the control variable. The generated handler sets
            // thisForm.CaptureControlInitialized and fires CaptureControlInitialized only on the
            // first focus_after_render; later firings find the flag set and do nothing.
            string handler =
                "{0}.on('focus_after_render', function() {{ " + @"
                // the focus_after_render event is fired as soon as the CaptureControl is done with loading the doc/fol forms for the first time
                // this event will be used by SetFocus form action that needs to set focus on process tab in form load/render
                if (!thisForm.CaptureControlInitialized) {{
                    thisForm.CaptureControlInitialized = true; 
                    thisForm.fireEvent('CaptureControlInitialized'); 
                }}
            }});";

            // Invariant culture keeps the formatting independent of the server's locale; the
            // control variable name is the only substitution.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, handler, this.ControlVariableName), IndentLevel.Three);
        }

        /// <summary>
        /// Creates a field object.
        /// </summary>
        /// <param name="control">The FormControl that the form output is generated for</param>
        /// <returns>returns a deployer output object</returns>
        protected virtual DeployerOutput CreateField(FormControl control)
        {
            // The control is required because its Id, Name and TabIndex are read below.
            ArgumentValidator.ValidateForNotNull("control", control);
            // The statements go into a new output that is returned, so the caller decides where in
            // the form's script the field definition lands and can add more to it, as
            // CallUpdateInheritedField does.
            DeployerOutput formOutput = new DeployerOutput();

            // The blank line and comment separate this field's definition from the previous
            // control's code in the generated script.
            formOutput.ClientSideCode.AddNewLine();
            formOutput.ClientSideCode.AddCommentStatement("// Set field definition fields required by field factory.", IndentLevel.Two);
            // Declares {var}fieldDef as an empty object; every following statement adds one
            // property to it, so this declaration must come first.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0}fieldDef = {{}};", this.ControlVariableName), IndentLevel.Two);
            // The id is built on the client by joining the capture reference type's identity id,
            // an underscore and the trimmed control id. For example, control id " Amount " gives
            // thisForm.CaptureReferenceType.Identity.Id + '_Amount'.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.id = thisForm.CaptureReferenceType.Identity.Id + '_{1}';", this.ControlVariableName, control.Id.Trim()), IndentLevel.Two);
            // The trimmed control name is written between single quotes exactly as it stands.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.name = '{1}';", this.ControlVariableName, control.Name.Trim()), IndentLevel.Two);

            // Folder forms are FolderForm, InboxFolder, ProcessFolder and VerificationFolder;
            // every other form type counts as a document form.
            bool isFolder = this.IsFolderForm(this.Form.FormType);

            // The flag is written as the lowercase JavaScript literals true or false, not through
            // bool.ToString, which would give True or False.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.isFolder = {1};", this.ControlVariableName, isFolder ? "true" : "false"), IndentLevel.Two);
            // TabIndex is emitted as a bare number; composite formatting of the numeric value
            // needs no quoting.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef.tab = {1};", this.ControlVariableName, control.TabIndex), IndentLevel.Two);

            // The caller owns the returned output; nothing has been added to any other output at
            // this point.
            return formOutput;
        }

        /// <summary>
        /// Creates a minviewer control object.
        /// </summary>
        /// <param name="control">The FormControl that the form output is generated for</param>
        /// <param name="miniViewerWidth">width of MiniViewer</param>
        /// <returns>returns a deployer output object</returns>
        protected DeployerOutput CreateMiniViewerControl(FormControl control, int miniViewerWidth)
        {
            // The control supplies the id, name, height and tab index of the mini viewer
            // definition.
            ArgumentValidator.ValidateForNotNull("control", control);
            DeployerOutput formOutput = new DeployerOutput();

            formOutput.ClientSideCode.AddCommentStatement("// Set mini viewer field definition fields required by field factory.", IndentLevel.Three);
            // Declares {var}MiniViewerFieldDef, which collects the properties below before the
            // viewer is created from it in the last statement.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0}MiniViewerFieldDef = {{}};", this.ControlVariableName), IndentLevel.Three);
            // The id uses the same client-side prefix and trimmed control id as CreateField, so
            // the mini viewer and the field share an id value.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewerFieldDef.id = thisForm.CaptureReferenceType.Identity.Id + '_{1}';", this.ControlVariableName, control.Id.Trim()), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewerFieldDef.name = '{1}';", this.ControlVariableName, control.Name.Trim()), IndentLevel.Three);
            // The width comes from the caller, while the height on the next line is taken from the
            // control itself.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewerFieldDef.width = {1};", this.ControlVariableName, miniViewerWidth), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewerFieldDef.height = {1};", this.ControlVariableName, control.Height), IndentLevel.Three);

            // Same folder test as CreateField, so the field and its mini viewer agree on whether
            // they belong to a folder.
            bool isFolder = this.IsFolderForm(this.Form.FormType);

            // Written as lowercase JavaScript true or false.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewerFieldDef.isFolder = {1};", this.ControlVariableName, isFolder ? "true" : "false"), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewerFieldDef.tab = {1};", this.ControlVariableName, control.TabIndex), IndentLevel.Three);

            // Creates {var}MiniViewer from the definition through the control manager.
            // GenerateClientCodeForMiniViewerControl refers to this variable, so this output must
            // come earlier in the generated script.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.MiniViewerJS, this.ControlVariableName), IndentLevel.Three);
            return formOutput;
        }

        /// <summary>
        /// Create the client side code for the mini viewer control associated with the capture control
        /// </summary>
        /// <param name="formOutput">Deployer output object that holds all the generated code</param>
        /// <param name="control">Capture control for which mini viewer is to be created</param>
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Requires cast")]
        protected void CreateClientSideCodeForMiniViewer(DeployerOutput formOutput, FormControl control)
        {
            // A null output or control makes the method return silently without generating
            // anything.
            if (formOutput != null && control != null)
            {
                // Only text field, check box and combo box capture controls are handled; any other
                // control type generates no mini viewer code.
                if (control is TextFieldCaptureControl)
                {
                    // The explicit cast after the type test is the reason for the CA1800
                    // suppression on this method.
                    TextFieldCaptureControl textFieldCaptureControl = (TextFieldCaptureControl)control;
                    // Each branch passes the same eight settings read from its own control type,
                    // so the shared generator stays independent of the concrete class.
                    this.GenerateClientCodeForMiniViewerControl(formOutput, control, textFieldCaptureControl.MiniViewerHeight, textFieldCaptureControl.MiniViewerWidth, textFieldCaptureControl.MiniViewerPosition, textFieldCaptureControl.Label, textFieldCaptureControl.ShowLabel, textFieldCaptureControl.LabelPosition);
                }
                else if (control is CheckBoxCaptureControl)
                {
                    CheckBoxCaptureControl checkBoxCaptureControl = (CheckBoxCaptureControl)control;
                    // Same call as the text field branch, using the check box control's mini
                    // viewer and label settings.
                    this.GenerateClientCodeForMiniViewerControl(formOutput, control, checkBoxCaptureControl.MiniViewerHeight, checkBoxCaptureControl.MiniViewerWidth, checkBoxCaptureControl.MiniViewerPosition, checkBoxCaptureControl.Label, checkBoxCaptureControl.ShowLabel, checkBoxCaptureControl.LabelPosition);
                }
                else if (control is ComboBoxCaptureControl)
                {
                    ComboBoxCaptureControl comboBoxCaptureControl = (ComboBoxCaptureControl)control;
                    // Same call as the text field branch, using the combo box control's mini
                    // viewer and label settings.
                    this.GenerateClientCodeForMiniViewerControl(formOutput, control, comboBoxCaptureControl.MiniViewerHeight, comboBoxCaptureControl.MiniViewerWidth, comboBoxCaptureControl.MiniViewerPosition, comboBoxCaptureControl.Label, comboBoxCaptureControl.ShowLabel, comboBoxCaptureControl.LabelPosition);
                }
            }
        }

        /// <summary>
        /// Sets the height of the lowest containering component to be equal to or slightly greater than the greatest 
        /// height of the Fields and Label components it contains
        /// </summary>
        /// <param name="formOutput">Deployer output object that holds all the generated code</param>
        /// <param name="control">Capture control</param>
        /// <param name="position">Label Position</param>
        /// <param name="label">Label control</param>
        protected void SetControlHeight(DeployerOutput formOutput, FormControl control, LabelPosition position, FormControl label)
        {
            // Nothing is emitted unless the output, the control and the label are all present.
            if (formOutput != null && control != null && label != null)
            {
                // With the label on the left it sits beside the field, so the container only needs
                // the control's own height.
                double finalHeight = control.Height;

                if (position != LabelPosition.Left)
                {
                    // For any other label position the label's height, raised to at least 20, is
                    // stacked on top. For example, a label of 14 and a control of 22 give 20 + 22
                    // = 42, while a label of 30 gives 52.
                    finalHeight = (label.Height < 20 ? 20 : label.Height) + control.Height;
                }

                formOutput.ClientSideCode.AddCommentStatement("// Set control height", IndentLevel.Three);
                // Invariant formatting keeps a fractional height written with a dot, so the
                // generated JavaScript parses.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setHeight({1});", this.ControlVariableName, finalHeight.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
            }
        }

        /// <summary>
        /// Adds javascript to set a document into a control. Please override this for the specialized capture control
        /// </summary>
        /// <param name="formOutput">The deployer output object to hold the generated client code</param>
        protected virtual void AddDocumentFormLoadMethod(FormControlDeployerOutput formOutput)
        {
            // Virtual so specialized capture deployers can emit a different SetDocumentForm; the
            // output is required because the method is appended to its template.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The method is built in a scratch output, and only its code text is appended to
            // formOutput's template below.
            DeployerOutput output = new DeployerOutput();

            // SetDocumentForm is the callback that the generated OnSelectDocument handler passes
            // to getDocumentFormByName, or calls directly when no document type is given, so the
            // two must end up in the same script scope.
            output.ClientSideCode.StartMethod("var SetDocumentForm = function (documentForm, doc)", IndentLevel.Two);
            // Forwards both arguments unchanged to the capture control's setDocumentForm.
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setDocumentForm(documentForm, doc);", this.ControlVariableName), IndentLevel.Three);
            output.ClientSideCode.EndMethod("SetDocumentForm", IndentLevel.Two);

            // Appends the finished function text to the form template rather than adding it as
            // statements.
            formOutput.ClientSideCode.AppendToTemplate(output.ClientSideCode.Code);
        }

        /// <summary>
        /// Add specialized folder javascript code to the form output object
        /// </summary>
        /// <param name="formOutput">The deployer output object to hold the generated client code</param>
        protected virtual void AddFolderFormLoadMethod(FormControlDeployerOutput formOutput)
        {
            // Virtual so specialized capture deployers can replace the folder loading function.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            DeployerOutput output = new DeployerOutput();

            // SetFolderForm is the callback that the generated OnSelectFolder handler passes to
            // getFolderFormByName.
            output.ClientSideCode.StartMethod("var SetFolderForm = function (folderForm, folder)", IndentLevel.Two);
            // Forwards both arguments unchanged to the capture control's setFolderForm.
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setFolderForm(folderForm, folder);", this.ControlVariableName), IndentLevel.Three);
            output.ClientSideCode.EndMethod("SetFolderForm", IndentLevel.Two);

            // Appended to the template in the same way as the document variant.
            formOutput.ClientSideCode.AppendToTemplate(output.ClientSideCode.Code);
        }

        /// <summary>
        /// Add specialized folder selected  javascript code to the form output object
        /// </summary>
        /// <param name="formOutput">The deployer output object to hold the generated client code</param>
        /// <param name="formType">Form Type</param>
        protected virtual void AddFolderSelectedMethod(FormControlDeployerOutput formOutput, FormType formType)
        {
            // formOutput must be non-null because the finished function is appended to its
            // template.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            DeployerOutput output = new DeployerOutput();

            // The handler name is prefixed with the trimmed FormControl name, not with
            // ControlVariableName, so code that subscribes to it must build the name the same way.
            output.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, "var {0}OnSelectFolder = function (folder, folderType, skipFormLoad)", this.FormControl.Name.Trim()), IndentLevel.Two);
            // The handler returns early when the caller asks to skip form loading or when the
            // control reports folder fields as disabled.
            output.ClientSideCode.StartIf(string.Format(CultureInfo.InvariantCulture, "skipFormLoad || !{0}.getEnableFolderFields()", this.ControlVariableName), IndentLevel.Three);
            output.ClientSideCode.AddCodeStatement("return;", IndentLevel.Four);
            output.ClientSideCode.EndIf("getEnableFolderFields", IndentLevel.Three);
            // A new Forms.TAController is created on every selection, so the handler keeps no
            // controller state between calls.
            output.ClientSideCode.AddCodeStatement("var formsController = Ext.create('Forms.TAController',{});", IndentLevel.Three);
            // The form type is cast to short so its numeric enum value is embedded. The controller
            // looks up the folder form by type and calls SetFolderForm with the result.
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "formsController.getFolderFormByName(SetFolderForm, folderType, folder, {0});", (short)formType), IndentLevel.Three);
            output.ClientSideCode.EndMethod("OnSelectFolder", IndentLevel.Two);

            formOutput.ClientSideCode.AppendToTemplate(output.ClientSideCode.Code);
        }

        /// <summary>
        /// Add specialized document selected  javascript code to the form output object
        /// </summary>
        /// <param name="formOutput">The deployer output object to hold the generated client code</param>
        /// <param name="formType">Form Type</param>
        protected virtual void AddDocumentSelectedMethod(FormControlDeployerOutput formOutput, FormType formType)
        {
            // formOutput must be non-null because the finished function is appended to its
            // template.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            DeployerOutput output = new DeployerOutput();

            // As with folders, the handler name is built from the trimmed FormControl name.
            output.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, "var {0}OnSelectDocument = function (doc, docType, skipFormLoad)", this.FormControl.Name.Trim()), IndentLevel.Two);
            // The handler skips loading when skipFormLoad is truthy or document fields are
            // disabled on the control.
            output.ClientSideCode.StartIf(string.Format(CultureInfo.InvariantCulture, "skipFormLoad || !{0}.getEnableDocumentFields()", this.ControlVariableName), IndentLevel.Three);
            output.ClientSideCode.AddCodeStatement("return;", IndentLevel.Four);
            output.ClientSideCode.EndIf("getEnableDocumentFields", IndentLevel.Three);
            // With a document type the form is fetched through the controller; without one, the
            // else branch further down hands the arguments straight to SetDocumentForm.
            output.ClientSideCode.StartIf("docType != null", IndentLevel.Three);

            // Only verification tab forms store the document id, and the generated code writes it
            // only when doc.id is truthy.
            if (formType == FormType.VerificationTab)
            {
                output.ClientSideCode.StartIf("doc.id", IndentLevel.Four);
                // The id is kept in the browser's sessionStorage under DocumentInstanceId, so it
                // is available to later code in the same browser tab.
                output.ClientSideCode.AddCodeStatement("sessionStorage.setItem('DocumentInstanceId', doc.id);", IndentLevel.Five);
                output.ClientSideCode.EndIf("doc.id", IndentLevel.Four);
            }

            output.ClientSideCode.AddCodeStatement("var formsController = Ext.create('Forms.TAController',{});", IndentLevel.Four);
            // The numeric form type and SetDocumentForm are passed to the controller, which loads
            // the document form for docType and doc.
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "formsController.getDocumentFormByName(SetDocumentForm, docType, doc, {0});", (short)formType), IndentLevel.Four);
            output.ClientSideCode.EndIf("docType", IndentLevel.Three);
            output.ClientSideCode.StartElse(IndentLevel.Three);
            // In the else branch docType is null, so SetDocumentForm receives null as the document
            // form together with the document.
            output.ClientSideCode.AddCodeStatement("SetDocumentForm(docType, doc);", IndentLevel.Four);
            output.ClientSideCode.EndElse(IndentLevel.Three);
            output.ClientSideCode.EndMethod("OnSelectDocument", IndentLevel.Two);

            formOutput.ClientSideCode.AppendToTemplate(output.ClientSideCode.Code);
        }

        /// <summary>
        /// Add method that can be used to set form variables values
        /// </summary>
        /// <param name="formOutput">Deployer output object to hold the generated client code</param>
        protected virtual void AddRetrieveFormVariableValuesMethod(FormControlDeployerOutput formOutput)
        {
            // formOutput must be non-null because PopulateFormVariables is appended to its
            // template.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            DeployerOutput output = new DeployerOutput();

            // The function name is fixed as PopulateFormVariables; no control name is part of it,
            // unlike the selection handlers.
            output.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, "var {0} = function ()", "PopulateFormVariables"), IndentLevel.Two);

            // Looks up a form variable named FolderId; forms without such a variable skip this
            // block.
            output.ClientSideCode.AddCodeStatement("var formIDFormVar = thisForm.formVariables.getFormVariableByName('FolderId');", IndentLevel.Three);
            output.ClientSideCode.StartIf("formIDFormVar !== undefined", IndentLevel.Three);
            // The current folder is read from the capture control on each call, so the variable
            // reflects the folder shown at that moment.
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var folderForm = {0}.getFolder();", this.ControlVariableName), IndentLevel.Four);
            output.ClientSideCode.StartIf("folderForm !== null", IndentLevel.Four);
            // The folder's id is copied into the FolderId variable only when the control returned
            // a folder.
            output.ClientSideCode.AddCodeStatement("formIDFormVar.setVariableValue(folderForm.id);", IndentLevel.Five);
            output.ClientSideCode.EndIf("folderForm !== null", IndentLevel.Four);
            output.ClientSideCode.EndIf("formIDFormVar !== undefined", IndentLevel.Three);

            // Same pattern for the document: the DocumentId variable is filled only if it exists
            // and the control currently has a document.
            output.ClientSideCode.AddCodeStatement("var docIDFormVar = thisForm.formVariables.getFormVariableByName('DocumentId');", IndentLevel.Three);
            output.ClientSideCode.StartIf("docIDFormVar !== undefined", IndentLevel.Three);
            output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var documentForm = {0}.getDocument();", this.ControlVariableName), IndentLevel.Four);
            output.ClientSideCode.StartIf("documentForm  !== null", IndentLevel.Four);
            // Copies the current document's id into the DocumentId form variable.
            output.ClientSideCode.AddCodeStatement("docIDFormVar.setVariableValue(documentForm.id);", IndentLevel.Five);
            output.ClientSideCode.EndIf("documentForm  !== null", IndentLevel.Four);
            output.ClientSideCode.EndIf("docIDFormVar !== undefined", IndentLevel.Three);

            output.ClientSideCode.EndMethod("PopulateFormVariables", IndentLevel.Two);

            // Appended to the template like the other generated functions.
            formOutput.ClientSideCode.AppendToTemplate(output.ClientSideCode.Code);
        }

        /// <summary>
        /// Add method to prompt all fields valid
        /// </summary>
        /// <param name="formOutput">Deployer output object to hold the generated client code</param>
        protected void AddPromptAllFieldsValidMethod(DeployerOutput formOutput)
        {
            // formOutput must be non-null because the generated handler is appended to its
            // template.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            DeployerOutput output = new DeployerOutput();

            // The handler name is the trimmed FormControl name followed by OnPromptAllFieldsValid,
            // matching the name passed to EndMethod below.
            output.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, "var {0}OnPromptAllFieldsValid = function (eventObj)", this.FormControl.Name.Trim()), IndentLevel.Two);
            output.ClientSideCode.AddCommentStatement("// if the Activity Tab form is Valid then set allFieldsValid to true", IndentLevel.Four);
            output.ClientSideCode.AddCommentStatement("// pass activity form as input to the ValidForm function", IndentLevel.Four);
            // ValidForm is called with undefined first and the first item of
            // this.getActivityTab(), so the handler must be invoked with a this that provides
            // getActivityTab.
            output.ClientSideCode.StartIf("ValidForm(undefined, this.getActivityTab().items.items[0])", IndentLevel.Three);
            // The result is reported through eventObj.allFieldsValid rather than a return value,
            // so the caller of the event reads the flag from the object it passed in.
            output.ClientSideCode.AddCodeStatement("eventObj.allFieldsValid = true;", IndentLevel.Four);
            output.ClientSideCode.EndIf("ValidForm(undefined, this.getActivityTab().items.items[0])", IndentLevel.Three);
            output.ClientSideCode.StartElse(IndentLevel.Four);
            // Any form that ValidForm does not accept sets the flag to false explicitly, so a
            // stale true from an earlier call is overwritten.
            output.ClientSideCode.AddCodeStatement("eventObj.allFieldsValid = false;", IndentLevel.Five);
            output.ClientSideCode.EndElse(IndentLevel.Four);
            output.ClientSideCode.EndMethod(string.Format(CultureInfo.InvariantCulture, "{0}OnPromptAllFieldsValid", this.FormControl.Name.Trim()));

            formOutput.ClientSideCode.AppendToTemplate(output.ClientSideCode.Code);
        }

        /// <summary>
        /// Calls the UpdateInheritedField javascript method
        /// </summary>
        /// <param name="fieldDefOutput">DeployerOutput for field definition settings for the control being deployed</param>
        protected void CallUpdateInheritedField(DeployerOutput fieldDefOutput)
        {
            // fieldDefOutput must be non-null because the reassignment is added to it.
            ArgumentValidator.ValidateForNotNull("fieldDefOutput", fieldDefOutput);

            // Same folder test as CreateField, so only field definitions that were marked as
            // folder fields are updated.
            bool isFolder = this.IsFolderForm(this.Form.FormType);

            if (isFolder)
            {
                fieldDefOutput.ClientSideCode.AddNewLine();
                // Reassigns {var}fieldDef with the result of UpdateFieldDefinition for the capture
                // reference type. It refers to the variable declared by CreateField, so this
                // statement must follow that output; document forms get nothing.
                fieldDefOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}fieldDef = UpdateFieldDefinition(thisForm.CaptureReferenceType, {0}fieldDef);", this.ControlVariableName), IndentLevel.Three);
                fieldDefOutput.ClientSideCode.AddNewLine();
            }
        }

        /// <summary>
        /// Generates wingscan key to be embedded in wingscan invocation link
        /// </summary>
        /// <returns>Generated Wingscan key</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Will be used")]
        protected string GenerateWingScanKey()
        {
            // The second flag is always true.
            bool focused = true;

            // Joins the machine name, the current UTC time in ISO 8601 form ending in Z, and two
            // booleans with '&'. Composite formatting writes the booleans as True, so the plain
            // key ends with &True&True.
            string key = string.Format(CultureInfo.InvariantCulture, "{0}&{1}&{2}&{3}", Environment.MachineName, DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture), true, focused);

            string encodedKey = string.Empty;
            // Each character is XORed with 18. Applying the same loop to the result restores the
            // plain key, since XOR with a fixed value undoes itself.
            for (int i = 0; i < key.Length; i++)
            {
                // The cast back to char keeps each encoded value in the UTF-16 range, so the key
                // length is unchanged.
                encodedKey = encodedKey + (char)(key[i] ^ 18);
            }

            // The result may contain control characters, so a caller that puts it into a link has
            // to encode it first.
            return encodedKey;
        }

        /// <summary>
        /// Adds the final completed activity form and its resources as dependencies
        /// </summary>
        /// <param name="folder">Folder location where the completed activity form has been deployed</param>
        /// <param name="sessionVariables">Process variables</param>
        /// <param name="controlRenderedCallback">Deployer output object to hold the generated client code</param>
        protected void IncludeActivityForm(string folder, SessionVariableCollection sessionVariables, DeployerOutput controlRenderedCallback)
        {
            // Only the callback output is required; folder and sessionVariables may be null.
            ArgumentValidator.ValidateForNotNull("controlRenderedCallback", controlRenderedCallback);

            // The form URL is written with @…@ placeholders that are filled in by the replacements
            // below; @PRODUCTVERSION@ is not replaced in this method.
            controlRenderedCallback.ClientSideCode.AddCodeStatement("var ProcessTabForm = '@Root@@Path@/@CaptureActivityFormName@.formjs?FormName=@FormName@&productVersion=@PRODUCTVERSION@&GlobalModified=@GlobalModified@';", IndentLevel.Three);
            // The generated code loads the activity form script relative to the forms location at
            // run time.
            controlRenderedCallback.ClientSideCode.AddCodeStatement("Forms.Common.Common.LoadJsCssFile(Forms.Common.Common.GetFormsLocation() + '/' + ProcessTabForm, 'js');", IndentLevel.Three);

            // The placeholder pair @Root@@Path@ is replaced as one token by the deployment folder.
            controlRenderedCallback.ClientSideCode.ReplaceCodePlaceholder("@Root@@Path@", folder);

            // The deployed file name part is URL-encoded because it becomes a path segment of the
            // script URL.
            string fileName = GeneralConstants.UrlEncode(DeployerHelper.GetDeployedFileNamePartForForm(this.Form.FormIdentity, this.Form.FormType, false, true));
            controlRenderedCallback.ClientSideCode.ReplaceCodePlaceholder("@CaptureActivityFormName@", fileName);

            // @GlobalModified@ is replaced only when session variables exist; with a null or empty
            // collection this method leaves the placeholder in the statement.
            if (sessionVariables != null && sessionVariables.Count > 0)
            {
                // Sorting descending by LastModifiedDateTime and taking the first element picks
                // the latest modification. The count check above ensures there is a first element.
                SessionVariable globalMaxModifiedOn = sessionVariables.OrderByDescending(date => date.LastModifiedDateTime).FirstOrDefault();
                // The latest time is written as yyyyMMddTHHmmss with the invariant culture, so the
                // value stays free of locale-specific separators.
                controlRenderedCallback.ClientSideCode.ReplaceCodePlaceholder("@GlobalModified@", globalMaxModifiedOn.LastModifiedDateTime.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture));
            }

            // FormName is Name_Id_Version of the form identity, joined with underscores and not
            // URL-encoded.
            controlRenderedCallback.ClientSideCode.ReplaceCodePlaceholder("@FormName@", this.Form.FormIdentity.Name + "_" + this.Form.FormIdentity.Id + "_" + this.Form.FormIdentity.Version);
        }

        /// <summary>
        /// Sets the variable/process tab in the global controller and triggers form onload
        /// </summary>
        /// <param name="controlRenderedCallback">Deployer output object to hold the generated client code</param>
        protected void SetActivityTabAndCallOnLoad(DeployerOutput controlRenderedCallback)
        {
            // The callback output is required because the function is added to it.
            ArgumentValidator.ValidateForNotNull("controlRenderedCallback", controlRenderedCallback);

            // Declares setActivityTabAndTriggerOnLoad; the userData it receives is passed on to
            // the form's load function.
            controlRenderedCallback.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, "var setActivityTabAndTriggerOnLoad = function (userData)"), IndentLevel.Two);
            controlRenderedCallback.ClientSideCode.AddCodeStatement("var formsController = Ext.create('Forms.TAController',{});", IndentLevel.Three);
            // Every occurrence of DocumentReview, Verification, Validation and Scan is removed
            // from the form name, in that order, to get the activity name passed to
            // getActivityForm. For example, "InvoiceVerification" becomes "Invoice".
            controlRenderedCallback.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "formsController.getActivityForm(SetVariablesForm, null, '{0}', thisForm);", this.Form.FormIdentity.Name.Replace("DocumentReview", string.Empty).Replace("Verification", string.Empty).Replace("Validation", string.Empty).Replace("Scan", string.Empty)), IndentLevel.Three);
            // The load function name uses the full form name, after
            // GeneralConstants.ReplaceCharacters, not the shortened activity name above.
            string formOnLoadName = GeneralConstants.ReplaceCharacters(this.Form.FormIdentity.Name);
            // The form's onFormLoad_ function is called right after getActivityForm is started,
            // within the same generated function.
            controlRenderedCallback.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "onFormLoad_{0}(userData);", formOnLoadName), IndentLevel.Three);
            controlRenderedCallback.ClientSideCode.EndMethod("setActivityTabAndTriggerOnLoad", IndentLevel.Two);
        }

        /// <summary>
        /// Includes the capture library
        /// </summary>
        /// <param name="formOutput">Deployer output object to hold the generated client code</param>
        /// <param name="captureControlName">Name of the js library without the extension</param>
        /// <param name="folder">Folder location where the final form will be deployed</param>
        protected void IncludeCaptureControl(DeployerOutput formOutput, string captureControlName, string folder)
        {
            // Both formOutput and folder are validated, so a null folder throws even though the
            // generated text does not use it.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("folder", folder);

            // The library file is loaded only when window.CEBPM.controller.BaseController does not
            // exist yet, so forms that already have the capture controller do not load it a second
            // time.
            formOutput.ClientSideCode.AppendToTemplate("\t\tif ( !(window.CEBPM && window.CEBPM.controller && window.CEBPM.controller.BaseController) ) {" + Environment.NewLine);
            // The library path is fixed under Forms/Controls/Capture, and @PRODUCTVERSION@ is left
            // as a placeholder in the URL.
            formOutput.ClientSideCode.AppendToTemplate(string.Format(CultureInfo.InstalledUICulture, "\t\t\tvar captureControlFile = 'Forms/Controls/Capture/{0}?productVersion=@PRODUCTVERSION@';", captureControlName));
            formOutput.ClientSideCode.AppendToTemplate(Environment.NewLine);
            // Loads the capture library as a JavaScript file relative to the forms location.
            formOutput.ClientSideCode.AppendToTemplate("\t\t\tForms.Common.Common.LoadJsCssFile(Forms.Common.Common.GetFormsLocation() + '/' + captureControlFile, 'js');");
            formOutput.ClientSideCode.AppendToTemplate(Environment.NewLine);
            formOutput.ClientSideCode.AppendToTemplate("\t\t}" + Environment.NewLine);
            // A trailing space is appended after the closing brace of the guard.
            formOutput.ClientSideCode.AppendToTemplate(" ");
        }

        /// <summary>
        /// Adds code to handle deletion of the capture control
        /// </summary>
        /// <param name="formOutput">Deployer output object to hold the generated client code</param>
        /// <param name="control">Capture control that will be handled</param>
        /// <param name="createControlTemplate">Template used to create control</param>
        /// <param name="controllerName">Name of the controller</param>
        protected void AddInitializeAndCleanupHandlers(DeployerOutput formOutput, FormControl control, string createControlTemplate, string controllerName)
        {
            // The control is required because its name and width go into the creation template.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);

            formOutput.ClientSideCode.AppendToTemplate(Environment.NewLine);
            // initializeForm gets the current application, looks up the activity controller,
            // creates the control if needed, and fires initialize_form on it.
            formOutput.ClientSideCode.AppendToTemplate("\t\tvar initializeForm = function() {" + Environment.NewLine);
            formOutput.ClientSideCode.AppendToTemplate("\t\t\tvar appObject = Forms.Common.Common.GetCurrentApplicationObject().getApplication();" + Environment.NewLine);
            // controllerName is inserted into the JavaScript as it stands, so the caller must pass
            // a complete JavaScript expression, such as a quoted controller name.
            formOutput.ClientSideCode.AppendToTemplate(string.Format(CultureInfo.CurrentCulture, "\t\t\tthisForm.activityController = appObject.getController({0});" + Environment.NewLine, controllerName));
            // The control is created only while its variable is still null, so repeated
            // initialize_form events reuse the existing control.
            formOutput.ClientSideCode.AppendToTemplate(string.Format(CultureInfo.InvariantCulture, "\t\t\tif({0} === null) {{" + Environment.NewLine, this.ControlVariableName));
            // createControlTemplate goes through string.Format with {0} the control variable, {1}
            // the untrimmed control name and {2} the width from GenerateControlWidth with its
            // defaults. Literal braces in the template must therefore be doubled.
            formOutput.ClientSideCode.AppendToTemplate(string.Format(CultureInfo.InvariantCulture, createControlTemplate, this.ControlVariableName, control.Name, this.GenerateControlWidth(control)));
            formOutput.ClientSideCode.AppendToTemplate(Environment.NewLine);
            formOutput.ClientSideCode.AppendToTemplate("\t\t\t}" + Environment.NewLine);
            // The control receives initialize_form with the application, the activity controller
            // and itself as arguments.
            formOutput.ClientSideCode.AppendToTemplate(string.Format(CultureInfo.CurrentCulture, "\t\t\t{0}.fireEvent('initialize_form', appObject, thisForm.activityController, {0});" + Environment.NewLine, this.ControlVariableName));
            formOutput.ClientSideCode.AppendToTemplate("\t\t};" + Environment.NewLine);

            // cleanupForm fires cleanup_form on the control with the same three arguments, without
            // destroying it.
            formOutput.ClientSideCode.AppendToTemplate("\t\tvar cleanupForm = function() {" + Environment.NewLine);
            formOutput.ClientSideCode.AppendToTemplate("\t\t\tvar appObject = Forms.Common.Common.GetCurrentApplicationObject().getApplication();" + Environment.NewLine);
            formOutput.ClientSideCode.AppendToTemplate(string.Format(CultureInfo.CurrentCulture, "\t\t\t{0}.fireEvent('cleanup_form', appObject, thisForm.activityController, {0});" + Environment.NewLine, this.ControlVariableName));
            formOutput.ClientSideCode.AppendToTemplate("\t\t};" + Environment.NewLine);

            // deleteForm destroys the control object.
            formOutput.ClientSideCode.AppendToTemplate("\t\tvar deleteForm = function() {" + Environment.NewLine);
            formOutput.ClientSideCode.AppendToTemplate(string.Format(CultureInfo.CurrentCulture, "\t\t\t{0}.destroy();" + Environment.NewLine, this.ControlVariableName));
            formOutput.ClientSideCode.AppendToTemplate("\t\t};" + Environment.NewLine);

            // initializeForm runs once immediately and is also registered for later
            // initialize_form events on thisForm.
            formOutput.ClientSideCode.AppendToTemplate("\t\tinitializeForm();" + Environment.NewLine);
            formOutput.ClientSideCode.AppendToTemplate("\t\tthisForm.on('initialize_form', initializeForm, thisForm);" + Environment.NewLine);
            formOutput.ClientSideCode.AppendToTemplate("\t\tthisForm.on('cleanup_form', cleanupForm, thisForm);" + Environment.NewLine);
            // Cleanup and delete run only when thisForm fires cleanup_form or delete_form; each
            // handler runs with thisForm as its scope.
            formOutput.ClientSideCode.AppendToTemplate("\t\tthisForm.on('delete_form', deleteForm, thisForm);" + Environment.NewLine);
            formOutput.ClientSideCode.AppendToTemplate(Environment.NewLine);
        }

        /// <summary>
        /// Add JavaScript code to generate JS objects for document and activity variants on form
        /// </summary>
        /// <param name="formOutput">Deployer output object to hold the generated client code</param>
        /// <param name="documentVariant">Map for document variant</param>
        /// <param name="activityVariant">Map for activity variant</param>
        protected void AddVariantSettings(DeployerOutput formOutput, MappedItem documentVariant, MappedItem activityVariant)
        {
            // Either variant may be null or nameless; each one is emitted independently of the
            // other.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // Document Variant
            if (documentVariant != null && !string.IsNullOrEmpty(documentVariant.Name))
            {
                // The client-side control type constant is derived from the variant's Source, so
                // retrieveData reads the value as the matching type.
                string controlType = GeneralConstants.DetermineControlType(documentVariant.Source);
                formOutput.ClientSideCode.AddCommentStatement("// set document variant", IndentLevel.Four);
                // The nested format produces, for a variant named DocVar with control type X, the
                // statement
                // {var}.setDocumentVariantName(thisForm.dataHelper.retrieveData('DocVar',
                // Forms.Constants.TYPE.X));. The value is therefore read in the browser when the
                // statement runs, not at deployment.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setDocumentVariantJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, GetControlValue, documentVariant.Name, controlType)), IndentLevel.Four);
            }

            // Activity Variant
            if (activityVariant != null && !string.IsNullOrEmpty(activityVariant.Name))
            {
                string controlType2 = GeneralConstants.DetermineControlType(activityVariant.Source);
                formOutput.ClientSideCode.AddCommentStatement("// set activity variant", IndentLevel.Four);
                // Same construction as the document variant, using setActivityVariantName and the
                // activity variant's name and source.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setActivityVariantJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, GetControlValue, activityVariant.Name, controlType2)), IndentLevel.Four);
            }
        }

        /// <summary>
        /// Generates the width of the capture control
        /// </summary>
        /// <param name="control">The capture control</param>
        /// <param name="showLabel">Whether the label is shown</param>
        /// <param name="label">Label control</param>
        /// <param name="labelPosition">Position of the label</param>
        /// <param name="showMiniViewer">Whether the mini viewer is shown</param>
        /// <returns>Width of the control as string</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Defaults make the calling code much cleaner in this case, it prevents the calling code from passing unecessary and unused params")]
        protected string GenerateControlWidth(FormControl control, bool showLabel = false, FormControl label = null, LabelPosition labelPosition = LabelPosition.Left, bool showMiniViewer = false)
        {
            // A null control returns an empty string rather than throwing.
            if (control != null)
            {
                // Full-screen flexible layouts always use the percentage width, quoted, for
                // example '50%', and ignore the label and mini viewer arguments.
                if (this.Form.FormLayout == FormLayout.FlexibleFullScreen)
                {
                    return string.Format(CultureInfo.InvariantCulture, "'{0}%'", control.PercentageWidth.ToString(CultureInfo.InvariantCulture));
                }
                if (control != null && label != null)
                {
                    // Only a shown label on the left without a mini viewer widens the result. For
                    // example, control 150 and label 80 give "230".
                    if (showLabel && labelPosition == LabelPosition.Left && !showMiniViewer)
                    {
                        return (control.Width + label.Width).ToString(CultureInfo.InvariantCulture);
                    }
                }
                // In every other case the control's own width is returned as an invariant number
                // string.
                return control.Width.ToString(CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }

        /// <summary>
        /// Validates if the form is either FolderForm, ProcessFolder, InboxFolder or VerificationFolder
        /// </summary>
        /// <param name="formType">Form Type</param>
        /// <returns>Boolean</returns>
        private bool IsFolderForm(FormType formType)
        {
            // Exactly these four form types count as folder forms; every other type is treated as
            // a document form.
            if (formType == FormType.FolderForm ||
                formType == FormType.InboxFolder ||
                formType == FormType.ProcessFolder ||
                formType == FormType.VerificationFolder)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Calculates the width of the miniviewer container control
        /// </summary>
        /// <param name="labelWidth">Width of the label</param>
        /// <param name="controlWidth">Width of the capture control</param>
        /// <param name="miniViewerWidth">Width of the mini viewer</param>
        /// <param name="miniViewerPosition">Position of the mini viewer</param>
        /// <param name="labelPosition">Position of the label</param>
        /// <returns>Widht of the container control as double</returns>
        private double CalculateWidthForMiniviewerContainer(double labelWidth, double controlWidth, double miniViewerWidth, MiniViewerPosition miniViewerPosition, LabelPosition labelPosition)
        {
            // Starts from zero; both branches below always assign a value.
            double finalWidth = 0;
            double xYPositionWidth = 0;

            // With the mini viewer on the left or right, the control and viewer sit side by side,
            // so their widths add up.
            if (miniViewerPosition == MiniViewerPosition.MiniViewerLeftLabelLeft || miniViewerPosition == MiniViewerPosition.MiniViewerRightLabelLeft)
            {
                xYPositionWidth = miniViewerWidth + controlWidth;
            }
            else
            {
                // For any other viewer position they are stacked, so the wider of the two sets the
                // width.
                xYPositionWidth = Math.Max(controlWidth, miniViewerWidth);
            }

            // A label on the left or right adds its width. For example, control 120, viewer 100
            // and label 80 with RightLabelLeft and a left label give 220 + 80 = 300.
            if (labelPosition == LabelPosition.Left || labelPosition == LabelPosition.Right)
            {
                finalWidth = xYPositionWidth + labelWidth;
            }
            else
            {
                // A label above or below only needs to fit. With TopLabelLeft and a top label, the
                // same widths give max(max(120, 100), 80) = 120.
                finalWidth = Math.Max(xYPositionWidth, labelWidth);
            }
            return finalWidth;
        }

        /// <summary>
        /// Generates code for capture control with mini viewer
        /// </summary>
        /// <param name="formOutput">Deployer output object that holds all the generated code</param>
        /// <param name="control">Capture control</param>
        /// <param name="miniViewerHeight">Height of the mini viewer</param>
        /// <param name="miniViewerWidth">Width of the mini viewer</param>
        /// <param name="miniViewerPosition">Position of the mini viewer</param>
        /// <param name="miniViewerLabel">Label for the mini viewer</param>
        /// <param name="showLabel">Whether the label is to shown</param>
        /// <param name="labelPosition">Position of the label</param>
        private void GenerateClientCodeForMiniViewerControl(DeployerOutput formOutput, FormControl control, int miniViewerHeight, int miniViewerWidth, MiniViewerPosition miniViewerPosition, LabelControl miniViewerLabel, bool showLabel, LabelPosition labelPosition)
        {
            // The defaults put the control first and the viewer second in a horizontal fields
            // container. The positions handled in the switch below override this; any other
            // position keeps it.
            string fieldsContainerLayout = "hbox";
            string miniViewerContainerItems = string.Empty;
            string miniViewerName = this.ControlVariableName + "MiniViewer";
            string fieldsContainerName = this.ControlVariableName + "MiniViewerFields";
            miniViewerContainerItems = "[" + this.ControlVariableName + "," + miniViewerName + "]";

            // Without a shown label, the outer container holds only the fields container.
            string containerItems = "[" + fieldsContainerName + "]";

            string containerLayout = "hbox";
            // Only a shown top label turns the outer container vertical; in that case the
            // control's height is also raised by 4.
            if (labelPosition == LabelPosition.Top)
            {
                if (showLabel)
                {
                    containerLayout = "vbox";
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setHeight({1});", this.ControlVariableName, (control.Height + 4).ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                }
            }

            formOutput.ClientSideCode.AddCommentStatement("// Set MiniViewer height and width", IndentLevel.Three);
            // Sizes the viewer created by CreateMiniViewerControl, so that code must already have
            // run in the generated script.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewer.setHeight({1});", this.ControlVariableName, miniViewerHeight.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewer.setWidth({1});", this.ControlVariableName, miniViewerWidth.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);

            // Hide the control's own label
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.hideLabel = true;", this.ControlVariableName), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setLabelWidth(0);", this.ControlVariableName), IndentLevel.Three);

            // When the label is shown, miniViewerLabel must be non-null, since its style, size and
            // id are read.
            if (showLabel)
            {
                // Generate Mini viewer Label code
                StringBuilder labelJS = new StringBuilder(this.FieldLabelJS);
                // The style placeholder is filled first, and the height placeholder next, while
                // the text is still in the local StringBuilder.
                this.ReplaceStylePlaceHolderForMiniViewerLabel(labelJS, miniViewerLabel);
                labelJS.Replace("@Height@", miniViewerLabel.Height.ToString(CultureInfo.InvariantCulture));
                formOutput.ClientSideCode.AddCodeStatement(labelJS.ToString(), IndentLevel.Three);
                // The remaining placeholders are replaced on the accumulated output after the
                // label statement has been added, so the label text is present when they are
                // replaced.
                formOutput.ClientSideCode.ReplaceCodePlaceholder("@ControlVarName@", this.ControlVariableName);
                // The label text is resolved in the browser through GetLocaleString, using the
                // string mapping key found for the label's id and the text property.
                string text = String.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')",
                    GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, miniViewerLabel.Id, "text"));
                formOutput.ClientSideCode.ReplaceCodePlaceholder("@Text@", text);
                // The label component is made 5 wider than the designed label width.
                formOutput.ClientSideCode.ReplaceCodePlaceholder("@Width@", (miniViewerLabel.Width + 5).ToString(CultureInfo.InvariantCulture));
                // end of label code

                // Generate container items by adding the label code
                containerItems = "[" + this.ControlVariableName + "Label" + "," + fieldsContainerName + "]";
            }

            // Every handled position gives the control a right margin of 20. The items order is
            // viewer first for Bottom and Left, and control first for Right and Top.
            switch (miniViewerPosition)
            {
                case MiniViewerPosition.MiniViewerBottomLabelLeft:
                    // A vertical fields container places the viewer above the control.
                    fieldsContainerLayout = "vbox";
                    miniViewerContainerItems = "[" + miniViewerName + "," + this.ControlVariableName + "]";
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setMargin({1}, {2}, {3}, {4});", this.ControlVariableName, 0, 20, 0, 0), IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewer.margin = '{1} {2} {3} {4}';", this.ControlVariableName, 0, 0, 2, 0), IndentLevel.Three);
                    break;
                case MiniViewerPosition.MiniViewerRightLabelLeft:
                    // A horizontal container places the control left of the viewer.
                    fieldsContainerLayout = "hbox";
                    miniViewerContainerItems = "[" + this.ControlVariableName + "," + miniViewerName + "]";
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setMargin({1}, {2}, {3}, {4});", this.ControlVariableName, 0, 20, 0, 0), IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewer.margin = '{1} {2} {3} {4}';", this.ControlVariableName, 0, 2, 0, 2), IndentLevel.Three);
                    break;
                case MiniViewerPosition.MiniViewerTopLabelLeft:
                    // A vertical container lists the control first, so the viewer sits below it.
                    fieldsContainerLayout = "vbox";
                    miniViewerContainerItems = "[" + this.ControlVariableName + "," + miniViewerName + "]";
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setMargin({1}, {2}, {3}, {4});", this.ControlVariableName, 0, 20, 0, 0), IndentLevel.Three);
                    // With a left label the viewer gets a top margin of 2; otherwise it gets no
                    // margin at all.
                    if (showLabel && labelPosition == LabelPosition.Left)
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewer.margin = '{1} {2} {3} {4}';", this.ControlVariableName, 2, 0, 0, 0), IndentLevel.Three);
                    }
                    else
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewer.margin = '{1} {2} {3} {4}';", this.ControlVariableName, 0, 0, 0, 0), IndentLevel.Three);
                    }

                    break;
                case MiniViewerPosition.MiniViewerLeftLabelLeft:
                    // A horizontal container lists the viewer first, so it appears left of the
                    // control.
                    fieldsContainerLayout = "hbox";
                    miniViewerContainerItems = "[" + miniViewerName + "," + this.ControlVariableName + "]";
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setMargin({1}, {2}, {3}, {4});", this.ControlVariableName, 0, 20, 0, 0), IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewer.margin = '{1} {2} {3} {4}';", this.ControlVariableName, 0, 2, 0, 0), IndentLevel.Three);
                    break;
            }

            // Generate the container control for the mini viewer
            if (this.Form.FormLayout == FormLayout.FlexibleHalfScreen)
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.MiniViewerFieldsJS, this.ControlVariableName, Guid.NewGuid().ToString().Replace("-", string.Empty), miniViewerContainerItems, "'" + fieldsContainerLayout + "'"), IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.MiniViewerContainerJS, this.ControlVariableName, Guid.NewGuid().ToString().Replace("-", string.Empty), containerItems, "'" + containerLayout + "'"), IndentLevel.Three);
            }
            else if (this.Form.FormLayout == FormLayout.FlexibleFullScreen)
            {
                // Full-screen layouts use the flexible container creators. The inner container is
                // stretched to 100%, and the outer container gets the percentage width from
                // GenerateControlWidth.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.MiniViewerFieldsJSFlexible, this.ControlVariableName, Guid.NewGuid().ToString().Replace("-", string.Empty), miniViewerContainerItems, "'" + fieldsContainerLayout + "'"), IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewerFields.width='100%';", this.ControlVariableName), IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.MiniViewerContainerJSFlexible, this.ControlVariableName, Guid.NewGuid().ToString().Replace("-", string.Empty), containerItems, "'" + containerLayout + "'", GenerateControlWidth(control)), IndentLevel.Three);
            }

            // The control's margins, in top, right, bottom, left order, are applied to the outer
            // container. This statement is emitted for every layout, including layouts that take
            // neither branch above.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewerContainer.margin = '{1} {2} {3} {4}';", this.ControlVariableName, control.Margin.Top.ToString(CultureInfo.InvariantCulture), control.Margin.Right.ToString(CultureInfo.InvariantCulture), control.Margin.Bottom.ToString(CultureInfo.InvariantCulture), control.Margin.Left.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);

            // set the width and height of the container object
            if (this.CellOrientation == 0)
            {
                // The control width is increased by 20 to match the right margin set in the
                // switch. The label width counts only when the label is shown.
                double containerWidth = this.CalculateWidthForMiniviewerContainer(showLabel ? miniViewerLabel.Width : 0, control.Width + 20, miniViewerWidth, miniViewerPosition, labelPosition);

                if (miniViewerPosition == MiniViewerPosition.MiniViewerBottomLabelLeft || miniViewerPosition == MiniViewerPosition.MiniViewerTopLabelLeft)
                {
                    // For stacked positions the heights add up. For example, control 22, viewer
                    // 100 and label 16 give 138.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewerContainer.setHeight({1});", this.ControlVariableName, (control.Height + miniViewerHeight + miniViewerLabel.Height).ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                }
                else
                {
                    // For side-by-side positions the control height is left out. The same numbers
                    // give 100 + 16 = 116.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewerContainer.setHeight({1});", this.ControlVariableName, (miniViewerHeight + miniViewerLabel.Height).ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
                }

                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}MiniViewerContainer.setWidth({1});", this.ControlVariableName, containerWidth.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
            }
        }

        /// <summary>
        /// Replaces the style in the label JS template with the correct style JS
        /// </summary>
        /// <param name="labelJS">the current labelJS to replace the placeholder in</param>
        /// <param name="label">capture control</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase",Justification="needed")]
        private void ReplaceStylePlaceHolderForMiniViewerLabel(StringBuilder labelJS, LabelControl label)
        {
            // Only the Default style is handled. For any other style name, or for an unhandled
            // source, only the removal at the end applies.
            if (label.Style == "Default" && label.StyleSource == StyleSource.Inline)
            {
                if (label.Font != null)
                {
                    // Inline styling is emitted as a call to GenerateInlineStyle, filled in from
                    // the label's font. A null font leaves @Style@ to the final removal.
                    labelJS.Replace("@Style@", "style:@InlineStyle@");
                    labelJS.Replace("@InlineStyle@", "Forms.Common.Common.GenerateInlineStyle('@fontname@', @fontsize@, '@color@', @bold@, @italic@, @underline@, @strikethrough@, @overline@ , @alignment@)");
                    labelJS.Replace("@fontname@", label.Font.Name);
                    labelJS.Replace("@fontsize@", label.Font.Size.ToString(CultureInfo.InvariantCulture));
                    labelJS.Replace("@color@", GeneralConstants.ConvertColor(label.Font.Color));
                    // Boolean font flags are lowercased so the emitted values are the JavaScript
                    // literals true and false.
                    labelJS.Replace("@bold@", label.Font.Bold.ToString().ToLowerInvariant());
                    labelJS.Replace("@italic@", label.Font.Italic.ToString().ToLowerInvariant());
                    labelJS.Replace("@underline@", label.Font.Underline.ToString().ToLowerInvariant());
                    labelJS.Replace("@strikethrough@", label.Font.Strikeout.ToString().ToLowerInvariant());
                    labelJS.Replace("@overline@", label.Font.Overline.ToString().ToLowerInvariant());
                    // Alignment is always passed as null for mini viewer labels.
                    labelJS.Replace("@alignment@", "null");
                }
            }
            else if (label.Style == "Default" && label.StyleSource == StyleSource.CssClass)
            {
                // A CSS class is applied only when the font names a non-empty class.
                if (label.Font != null && !string.IsNullOrEmpty(label.Font.CssClass))
                {
                    labelJS.Replace("@Style@", "cls:'@Cls@'");
                    labelJS.Replace("@Cls@", label.Font.CssClass);
                }
            }
            else if (label.Style == "Default" && label.StyleSource == StyleSource.Theme)
            {
                // Theme styling always uses the fixed label class x-form-item-label.
                labelJS.Replace("@Style@", "cls:'x-form-item-label'");
            }

            // Removes any remaining placeholder together with its leading comma. The label object
            // literal then goes directly from height to margin and stays valid.
            labelJS.Replace(",@Style@", string.Empty);
        }
        #endregion
    }
}
