/*
 * Generates the browser-side JavaScript for a mobile capture control on a form. Deploy starts from
 * the base deployer's output. DeployClientSideCode then loads a creation template and appends one
 * setter call per property, built from the format-string fields, and adds the event wiring.
 * DeployServerSideEvents finishes with handler registrations and server-side calls. Session,
 * document, folder, profile, frame and levelness settings are written only when present; the other
 * setters are written unconditionally. Values taken from other form controls are read when the
 * script runs, through a data-helper expression, not fixed at deploy time.
 */
using System;
using System.Collections.Generic;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
using System.Security.Permissions;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Globalization;

namespace DalsaTix.FormsServer.Html.Controls.Capture
{
    /// <summary>
    /// Contains methods for deploying MobileCaptureControl elements.  A subclass of <see cref="FormControlDeployer"/>.
    /// </summary>
    public class MobileCaptureControlDeployer : FormControlDeployer
    {
        /// <summary>
        /// Builds a JavaScript expression that reads another control's value at run time: {0} is
        /// that control's name and {1} is the type constant name returned by
        /// GeneralConstants.DetermineControlType.
        /// </summary>
        private const string GetControlValue = "this.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        private readonly string MobileCaptureControlJS = "\t\t\t var @ControlVarName@ = this.controlManager.createMobileCaptureControl('@Name@'); " + Environment.NewLine;
        private readonly string setFolderTypeJS = "{0}.setFolderType('{1}'); " + Environment.NewLine;
        private readonly string setDocumentTypeJS = "{0}.setDocumentType('{1}'); " + Environment.NewLine;
        /// <summary>
        /// Doubled braces are string.Format escapes, so the emitted call receives a literal object,
        /// e.g. setDocumentId({"Name":"DocNo", "Type":Forms.Constants.TYPE.X}) for a source control
        /// named DocNo.
        /// </summary>
        private readonly string setDocumentIdJS = "{0}.setDocumentId({{\"Name\":\"{1}\", \"Type\":Forms.Constants.TYPE.{2}}}); " + Environment.NewLine;
        private readonly string setFolderIdJS = "{0}.setFolderId({{\"Name\":\"{1}\", \"Type\":Forms.Constants.TYPE.{2}}}); " + Environment.NewLine;
        private readonly string setScanVrsProfileIdJS = "{0}.setScanVrsProfileId(\"{1}\"); " + Environment.NewLine;
        private readonly string setLevelnessThresholdJS = "{0}.setLevelnessThreshold({{ \"Enabled\":{1}, \"DeclinationPitch\":{2}, \"DeclinationRoll\":{3}, \"ThresholdPitch\":{4}, \"ThresholdRoll\":{5} }}); " + Environment.NewLine;
        private readonly string setFrameSettingsJS = "{0}.setFrameSettings({{ \"BorderColor\":\"{1}\", \"Height\":{2}, \"Width\":{3}, \"OuterColor\":\"{4}\", \"BorderThickness\":{5} }}); " + Environment.NewLine;
        private readonly string setPreviewEnabledJS = "{0}.setPreviewEnabled({1}); " + Environment.NewLine;
        private readonly string setStabilityDelayThresholdJS = "{0}.setStabilityDelayThreshold({1}); " + Environment.NewLine;
        private readonly string setStabilityIndicatorEnabledJS = "{0}.setStabilityIndicatorEnabled({1}); " + Environment.NewLine;
        private readonly string setAcceptButtonJS = "{0}.setAcceptButton(thisForm.controlManager.getControlByName('{1}')); " + Environment.NewLine;
        private readonly string setRetakeButtonJS = "{0}.setRetakeButton(thisForm.controlManager.getControlByName('{1}')); " + Environment.NewLine;
        private readonly string setDoneButtonJS = "{0}.setDoneButton(thisForm.controlManager.getControlByName('{1}')); " + Environment.NewLine;
        private readonly string setPageDetectJS = "{0}.setPageDetectEnabled({1}); " + Environment.NewLine;
        private readonly string setSessionIdJS = "{0}.setSessionId({1}); " + Environment.NewLine;
        private readonly string setAxisZoomThresholdJS = "{0}.setAxisZoomThreshold({1}); " + Environment.NewLine;     
        /// <summary>
        /// Initializes a new instance of <see cref="MobileCaptureControlDeployer"/>.
        /// </summary>
        /// <param name="cellOrientation">The orientation of the HTML table cell containing the form control.</param>
        /// <param name="formControl">The form control to deploy forms and scripts for.</param>
        /// <param name="events">The events associated with the form control.</param>
        /// <param name="form">The form that the form control to deploy belongs to.</param>
        /// <param name="theme">The theme definition.</param>
        /// <param name="formTargetDevice">the target device.</param>
        public MobileCaptureControlDeployer(Int16 cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme,formTargetDevice)
        {
        }

        /// <summary>
        /// Deploy scripts and/or HTML for the MobileCaptureControl element's form control. 
        /// </summary>
        /// <param name="formTargetDevice">The form target device</param>
        /// <param name="isDefaultSite">Whether we are deploying the default site or not</param>
        /// <returns>Returns a <see cref="FormControlDeployerOutput"/> with the output.</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // FormControl must be a MobileCaptureControl; otherwise the cast yields null and the
            // later property reads fail.
            var control = this.FormControl as MobileCaptureControl;
            FormControlDeployerOutput output = base.Deploy(formTargetDevice,isDefaultSite);

            // Client-side setup is appended after the base output and before the server-side
            // events, so the control variable exists before any handler code refers to it.
            DeployClientSideCode(output, control,formTargetDevice);
            DeployServerSideEvents(output, control);

            return output;
        }

        /// <summary>
        /// For each event on the control, the factory builds a deployer from the event type, the
        /// event object and the trimmed name and id. The handler method name comes from the trimmed
        /// control name. The event's actions are then emitted as client-side calls that use that
        /// deployer's parameters and data.
        /// </summary>
        protected override void DeployClientSideEventCode(FormControl control, FormControlDeployerOutput formOutput,FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("control", control);
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            foreach (FormEvent eventObject in control.FormControlEvents)
            {
                EventDeployer eventDeployer =
                    EventDeployerFactory.CreateEventDeployer(eventObject.EventType, eventObject, control.Name.Trim(),control.Id);
                string methodName = eventDeployer.GetEventHandlerMethodName(control.Name.Trim());
                DeployClientSideEventCalls((DeployerOutput)formOutput, eventObject.Actions, methodName, formTargetDevice, eventDeployer.GetEventParameters(), eventDeployer.GetEventData(),eventDeployer);
            }
        }

        /// <summary>
        /// Writes client-side code in two passes over the same events: first all handler
        /// registrations, then the server-side calls for each handler method. Unlike the
        /// client-side path, this uses the factory overload that takes no event object.
        /// </summary>
        protected override void DeployServerSideEvents(FormControlDeployerOutput formOutput, FormControl control)
        {
            ArgumentValidator.ValidateForNotNull("control", control);
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // Handler registrations are wrapped in a run-time check, so they are skipped when the
            // form runs as a preview. With no events, an empty if block is still emitted.
            formOutput.ClientSideCode.AddCodeStatement("if (!isPreviewForm){",IndentLevel.USING);
            foreach (FormEvent eventObject in (control.FormControlEvents))
            {
                EventDeployer eventDeployer =
                    EventDeployerFactory.CreateEventDeployer(eventObject.EventType, control.Name.Trim(),control.Id);
                formOutput.ClientSideCode.AddCodeStatement(eventDeployer.GetEventHandler(control.Name.Trim()), IndentLevel.USING);
            }
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.USING);
            // Second pass: a fresh deployer per event yields the same handler method name as the
            // first pass, and that name is paired with the event's server-side actions.
            foreach (FormEvent eventObject in (control.FormControlEvents))
            {
                EventDeployer eventDeployer =
                    EventDeployerFactory.CreateEventDeployer(eventObject.EventType, control.Name.Trim(),control.Id);
                string methodName = eventDeployer.GetEventHandlerMethodName(control.Name.Trim());
                DeployServerSideEventCalls(formOutput, eventObject.Actions, methodName);
            }
        }

        /// <summary>
        /// Deploys the JavaScript that is client side specific.
        /// </summary>
        /// <param name="formOutput">The output object.</param>
        /// <param name="control">The form control to deploy forms and scripts for.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString", Justification = "For testing")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "For Testing")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int16.ToString", Justification = "For testing")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, MobileCaptureControl control, FormTargetDevice formTargetDevice)
        {
            // Only formOutput is validated here; control is dereferenced immediately below and
            // must not be null.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The creation statement is loaded first, so every setter appended afterwards can
            // refer to the variable it declares.
            formOutput.ClientSideCode.LoadFromTemplate(MobileCaptureControlJS);

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);

    
            // Session id is optional; when it is null, no setSessionId call is written.
            if (control.SessionId != null)
            {
                // A non-constant source is resolved at run time. For a source named Sid this emits
                // v.setSessionId(this.dataHelper.retrieveData('Sid',
                // Forms.Constants.TYPE.<type>)).
                if (control.SessionId.Source != ParameterSource.Constant)
                {
                    string controlType = GeneralConstants.DetermineControlType(control.SessionId.Name, Form, false);
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, setSessionIdJS, 
                            ControlVariableName, string.Format(CultureInfo.InvariantCulture, GetControlValue, control.SessionId.Name, controlType)), IndentLevel.USING);
                }
                else
                {
                    // A constant is passed as a quoted literal: Name "abc" gives
                    // v.setSessionId('abc').
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, setSessionIdJS,
                            ControlVariableName, "'" + control.SessionId.Name + "'"), IndentLevel.USING);
                }
            }
            
            // The plugin-load call is written unconditionally, after any session id and before the
            // remaining setters.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "Forms.Common.Common.LoadCordovaPlugin();"), IndentLevel.USING);
            // Presence is tested on the Name, but the value written into the script is the Id.
            if ((control.DocumentType != null) && (control.DocumentType.Name !=null))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Document Type", IndentLevel.USING);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setDocumentTypeJS, ControlVariableName, control.DocumentType.Id), IndentLevel.USING);
            }
            // The document id is passed as a name/type pair, so the client reads the value from
            // that named control; DetermineControlType supplies the type constant.
            if ((control.DocumentId != null) && (control.DocumentId.Name != null))
            {
                string controlType = GeneralConstants.DetermineControlType(control.DocumentId.Name, Form, false);
                formOutput.ClientSideCode.AddCommentStatement("// Set Document Id", IndentLevel.USING);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setDocumentIdJS, ControlVariableName, control.DocumentId.Name.ToString(), controlType), IndentLevel.USING);
            }

            // Same pattern as document type: Name gates the call, Id is emitted.
            if ((control.FolderType != null) && (control.FolderType.Name != null))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Folder Type", IndentLevel.USING);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setFolderTypeJS, ControlVariableName, control.FolderType.Id), IndentLevel.USING);
            }
            // Same name/type pair form as the document id, pointing at the control that holds the
            // folder id.
            if ((control.FolderId != null) && (control.FolderId.Name != null))
            {
                string controlType = GeneralConstants.DetermineControlType(control.FolderId.Name, Form, false);
                formOutput.ClientSideCode.AddCommentStatement("// Set Folder Id", IndentLevel.USING);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setFolderIdJS, ControlVariableName, control.FolderId.Name.ToString(), controlType), IndentLevel.USING);
            }  
            
            // The profile id is wrapped in double quotes in the script and is skipped when it is
            // null.
            if ((control.ScanVrsProfileIdentity != null) && (control.ScanVrsProfileIdentity.Id != null))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Scan Vrs Profile Id", IndentLevel.USING);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setScanVrsProfileIdJS, ControlVariableName, control.ScanVrsProfileIdentity.Id), IndentLevel.USING);
            } 
           
            //PreviewEnabled
            formOutput.ClientSideCode.AddCommentStatement("// Set Preview enabled value", IndentLevel.USING);
            // bool.ToString() returns "True"/"False"; lowercasing turns this into the JavaScript
            // literals true/false. The same conversion is used for the other boolean settings
            // below.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setPreviewEnabledJS, ControlVariableName, control.PreviewEnabled.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.USING);


            // FrameSettings
            if (control.FrameSettings != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Frame Color value", IndentLevel.USING);
                // Both colours are reordered by ProcessColor and then lowercased before being
                // placed in the frame-settings object.
                string borderColor = ProcessColor(control.FrameSettings.BorderColor);
                string outerColor = ProcessColor(control.FrameSettings.OuterColor);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setFrameSettingsJS, ControlVariableName, borderColor.ToString().ToLower(CultureInfo.InvariantCulture), control.FrameSettings.Height, control.FrameSettings.Width, outerColor.ToString().ToLower(CultureInfo.InvariantCulture), control.FrameSettings.BorderThickness), IndentLevel.USING);
            }
            // AxisZoomThreshold and StabilityDelayThreshold
            formOutput.ClientSideCode.AddCommentStatement("// Set Stability Delay Threshold value", IndentLevel.USING);
            // AxisThreshold is written through setAxisZoomThreshold; the lowercase conversion
            // leaves numeric text unchanged.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setAxisZoomThresholdJS, ControlVariableName, control.AxisThreshold.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.USING);

            formOutput.ClientSideCode.AddCommentStatement("// Set Stability Delay Threshold value", IndentLevel.USING);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setStabilityDelayThresholdJS, ControlVariableName, control.StabilityDelayThreshold.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.USING);
           
            // LevelnessThreshold
            if (control.LevelnessThreshold != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Levelness Threshold Enabled value", IndentLevel.USING);
                // All five levelness values go into one object literal. Enabled becomes
                // true/false, and the four numbers are inserted as their string form.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setLevelnessThresholdJS, ControlVariableName, control.LevelnessThreshold.Enabled.ToString().ToLower(CultureInfo.InvariantCulture), control.LevelnessThreshold.DeclinationPitch.ToString().ToLower(CultureInfo.InvariantCulture), control.LevelnessThreshold.DeclinationRoll.ToString().ToLower(CultureInfo.InvariantCulture), control.LevelnessThreshold.ThresholdPitch.ToString().ToLower(CultureInfo.InvariantCulture), control.LevelnessThreshold.ThresholdRoll.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.USING);
            }
           
            //StabilityIndicatorEnabled
            formOutput.ClientSideCode.AddCommentStatement("// Set Stability Indicator Enabled value", IndentLevel.USING);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setStabilityIndicatorEnabledJS, ControlVariableName, control.StabilityIndicatorEnabled.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.USING);

            //AcceptButton
            formOutput.ClientSideCode.AddCommentStatement("// Set Accept Button value", IndentLevel.USING);
            // AcceptButton, RetakeButton and DoneButton are read without null checks, so all three
            // must be set. The script looks each button up by name through the control manager
            // when it runs.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setAcceptButtonJS, ControlVariableName, control.AcceptButton.Name), IndentLevel.USING);

            //RetakeButton
            formOutput.ClientSideCode.AddCommentStatement("// Set Retake Button value", IndentLevel.USING);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setRetakeButtonJS, ControlVariableName, control.RetakeButton.Name), IndentLevel.USING);

            //DoneButton
            formOutput.ClientSideCode.AddCommentStatement("// Set Done Button value", IndentLevel.USING);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setDoneButtonJS, ControlVariableName, control.DoneButton.Name), IndentLevel.USING);

            //Set Visible to true
            formOutput.ClientSideCode.AddCommentStatement("// show Mobile Capture Control", IndentLevel.USING);
            // ShowControlJS is inherited from the base deployer and takes only the variable name.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, ShowControlJS, ControlVariableName), IndentLevel.USING);

            //Page Detection Enabled
            formOutput.ClientSideCode.AddCommentStatement("// Set page detection enabeld", IndentLevel.USING);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setPageDetectJS, ControlVariableName, control.PageDetectionEnabled.ToString().ToLower(CultureInfo.InvariantCulture)), IndentLevel.USING);

            // Resolves @Name@ tokens inside the code statements added above, separately from the
            // template replacement done earlier.
            formOutput.ClientSideCode.ReplaceCodePlaceholder("@Name@", control.Name);

            // Event code is generated after all property setters, so handlers are attached to a
            // fully configured control.
            this.DeployClientSideEventCode(control, formOutput,formTargetDevice);

            // Placeholder replacement runs again after the event code, so any @ControlVarName@
            // tokens added by the event deployers are resolved too.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);
            formOutput.ClientSideCode.ReplaceCodePlaceholder("@ControlVarName@", ControlVariableName);
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }

        /// <summary>
        /// Moves the two characters after the leading character to the end. Example: "#80FF0000"
        /// drops "#" to give "80FF0000", takes "80", leaves "FF0000", and inserts "80" at index 6
        /// to return "FF000080". The input must be at least 9 characters long; a shorter string
        /// cannot supply the six characters that Insert(6, ...) needs.
        /// </summary>
        private string ProcessColor(string color)
        {
            string intermediateColor = color.Remove(0, 1);
            string output = intermediateColor.Substring(0, 2);
            intermediateColor = intermediateColor.Remove(0, 2);
            return intermediateColor.Insert(6, output);
        }
    }
}
