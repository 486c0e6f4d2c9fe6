/*
 * Generates the browser script for a process viewer control, which the code sets up either for a
 * process view or for a job view. Deploy runs the base deployment and then DeployClientSideCode.
 * That method fills the creation template and emits the visibility, read-only, orientation, zoom
 * and view settings once. It then builds a setProcessViewerProperties function holding the session
 * id and the view-specific ids, which runs at once and again on every OnInitialiseForm event. The
 * View value picks the branch: Process sets a process id, an optional version and a process name,
 * while any other view sets a job id and associated jobs.
 */
using System;
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.FormsServer.Html.Constants;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Deployer for process viewer controls; it only adds script to the base output and keeps its
    /// format strings in readonly fields.
    /// </summary>
    public class ProcessViewerControlDeployer:FormControlDeployer
    {
        #region Constants
        /// <summary>
        /// Runtime read expression: {0} is a form item name and {1} the TYPE member name returned
        /// by DetermineControlType.
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        #endregion

        #region Members

        //Java Script - ProcessViewer Control Variables
        private readonly String ProcessViewerJS = String.Concat("\t\t\t var @ControlVarName@ = this.controlManager.createProcessViewerControl('@Name@', '@Id@'); ", Environment.NewLine);

        //Set Session Id(For both  ProcessViewer and JobViewer,
        private readonly String SetSessionIdJS = String.Concat("{0}.setSessionId({1}); ", Environment.NewLine);

        //Set ProcessViewer Process Id
        private readonly String SetViewIdJS = String.Concat("{0}.setViewId({1}); ", Environment.NewLine);

        //Set JobViewer AssociatedJobs
        private readonly String SetAssociatedJobsJS = String.Concat("{0}.setAssociatedJobs({1}); ", Environment.NewLine);

        //Set ProcessViewer Process Name
        private readonly String SetProcessNameJS = String.Concat("{0}.setProcessName({1}); ", Environment.NewLine);

        //Set ProcessViewer Process Version
        private readonly String SetProcessVersionJS = String.Concat("{0}.setProcessVersion({1}); ", Environment.NewLine);

        //Set View
        private readonly String SetViewJS = String.Concat("{0}.setView('{1}'); ", Environment.NewLine);

        //Set Isreadonly
        private readonly String SetIsReadOnlyJS = String.Concat("{0}.setIsReadOnly({1}); ", Environment.NewLine);

        //Set Orientation
        private readonly String SetOrientationJS = String.Concat("{0}.setOrientation({1}); ", Environment.NewLine);
    
        //Set Zoom
        private readonly String SetZoomJS = String.Concat("{0}.setZoom({1}); ", Environment.NewLine);
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for ProcessViewerControlDeployer.
        /// </summary>
        /// <param name="cellOrientation">Cell Orientation</param>
        /// <param name="formControl">Form Control</param>
        /// <param name="form">Form</param>
        /// <param name="theme">Theme</param>
        /// <param name="formTargetDevice">Form Target Device</param>
        public ProcessViewerControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice) 
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        #endregion Constructor

        #region ControlDeployer
        /// <summary>
        /// Deploy methods for ProcessViewer.
        /// </summary>
        /// <param name="formTargetDevice">Form Target Device</param>
        /// <returns>Returns Deployment Output.</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // A control of another type gives null here, and DeployClientSideCode reads its
            // members without a null check, so FormControl must be a ProcessViewerControl.
            ProcessViewerControl processViewerControl = FormControl as ProcessViewerControl;
            // The base deployment runs first so that this deployer's statements are added to the
            // ClientSideCode it returns.
            FormControlDeployerOutput deploymentOutput = base.Deploy(formTargetDevice, isDefaultSite);

            DeployClientSideCode(deploymentOutput, processViewerControl);

            return deploymentOutput;
        }

        #endregion ControlDeployer

        #region Client Side Code

        /// <summary>
        /// To Deploy Client Side Code.
        /// </summary>
        /// <param name="formOutput">Form Output</param>
        /// <param name="control">Process viewer control</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:UsePropertiesWhereAppropriate", Justification = "Should be converted to lower case")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, ProcessViewerControl control)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            formOutput.ClientSideCode.LoadFromTemplate(ProcessViewerJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            // The id is prefixed with an underscore, so Id 7 becomes '_7' in the create call.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);

            // Visibility is emitted right after creation, before the other settings.
            DeployVisibleProperty(formOutput, control.Visible, true);

            #region SetIsReadOnly

            formOutput.ClientSideCode.AddCommentStatement("// Set isreadonly", IndentLevel.Level3);

            // IsReadOnly's ToString is lower-cased so that a boolean prints as the script literal
            // true or false.
            formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetIsReadOnlyJS,
                ControlVariableName, control.IsReadOnly.ToString().ToLowerInvariant()), IndentLevel.Level3);

            #endregion SetIsReadOnlyJS

            #region Set Orientation

            formOutput.ClientSideCode.AddCommentStatement("// Set Orientation", IndentLevel.Level3);

            // Orientation is lower-cased and quoted, so an enum value named Horizontal becomes
            // setOrientation('horizontal').
            formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetOrientationJS,
                ControlVariableName, "'" + control.Orientation.ToString().ToLowerInvariant() + "'"), IndentLevel.Level3);

            #endregion  Set Orientation JavaScript

            #region Set Zoom

            formOutput.ClientSideCode.AddCommentStatement("// Set Zoom", IndentLevel.Level3);

            // Zoom is passed unquoted and formatted with the invariant culture, so if it is a
            // fractional number it keeps '.' as its separator whatever the server culture is.
            formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetZoomJS,
                    ControlVariableName, control.Zoom), IndentLevel.Level3);

            #endregion Set Zoom JavaScript

            #region SetView

            formOutput.ClientSideCode.AddCommentStatement("// Set View", IndentLevel.Level3);

            // SetViewJS adds the quotes itself; Convert.ToString gives the View value's name with
            // its case unchanged, for example setView('Process'), unlike the lower-cased
            // orientation.
            formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetViewJS,
                ControlVariableName, Convert.ToString(control.View, System.Globalization.CultureInfo.InvariantCulture)), IndentLevel.Level3);

            // Opens the function that is closed after the view-specific branch; its body is
            // emitted mostly at Level4 and runs again on each OnInitialiseForm event, so the
            // session id and view ids are read again whenever the form is initialised.
            formOutput.ClientSideCode.AddCodeStatement("var setProcessViewerProperties = function() {", IndentLevel.Level3);

            #endregion SetView

            #region SetViewerSessionId
            formOutput.ClientSideCode.AddCommentStatement("// Set Viewer session id", IndentLevel.Level3);
            // viewIdName holds the data type returned by each DetermineControlType call below, not
            // only the one for the view id.
            string viewIdName;

            // Only a null SessionId yields the quoted EMPTY_STRING; any non-null SessionId is read
            // at run time through retrieveData, because its Source is not checked here.
            if (control.SessionId != null)
            {
                viewIdName = GeneralConstants.DetermineControlType(control.SessionId.Name, this.Form, true);

                formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetSessionIdJS,
              ControlVariableName, (String.Format(System.Globalization.CultureInfo.InvariantCulture, GetControlValue, control.SessionId.Name, viewIdName))), IndentLevel.Level4);
            }
            else
            {                 
            formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetSessionIdJS,
                ControlVariableName, "'" + EMPTY_STRING + "'"), IndentLevel.Level4);
            }
            #endregion SetSessionId

            // Process view: a named ViewId is read from form data, and the version is added only
            // when it also has a name; without a ViewId name, both id and version are still
            // emitted with empty values.
            if (control.View == ProcessViewerViewType.Process)
            {
                #region SetViewDefinitionId

                if (control.ViewId != null && !string.IsNullOrEmpty(control.ViewId.Name))
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set ProcessViewer process id", IndentLevel.Level4);
                    viewIdName = GeneralConstants.DetermineControlType(control.ViewId.Name, this.Form, false);

                    formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetViewIdJS,
                        ControlVariableName, (String.Format(System.Globalization.CultureInfo.InvariantCulture, GetControlValue, control.ViewId.Name, viewIdName))), IndentLevel.Level4);

                    // The version check is nested under the ViewId check, so a version is never
                    // sent without a process id, and a named ViewId with no version name emits no
                    // setProcessVersion call at all.
                    if (control.Version != null && !string.IsNullOrEmpty(control.Version.Name))
                    {
                        viewIdName = GeneralConstants.DetermineControlType(control.Version.Name, this.Form, false);

                        formOutput.ClientSideCode.AddCommentStatement("// Set ProcessViewer process version", IndentLevel.Level4);
                        formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetProcessVersionJS,
                        ControlVariableName, (String.Format(System.Globalization.CultureInfo.InvariantCulture, GetControlValue, control.Version.Name, viewIdName))), IndentLevel.Level4);
                    }
                }
                else
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set ProcessViewer process id", IndentLevel.Level4);
                    formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetViewIdJS,
                        ControlVariableName, "'" + EMPTY_STRING + "'"), IndentLevel.Level4);

                    formOutput.ClientSideCode.AddCommentStatement("// Set ProcessViewer process version", IndentLevel.Level4);
                    // String.Empty fills {1}, so the generated line is setProcessVersion() with no
                    // argument, unlike the quoted empty value passed to setViewId.
                    formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetProcessVersionJS,
                        ControlVariableName, String.Empty), IndentLevel.Level4);
                }
                #endregion SetViewDefinitionId

                #region SetProcessName

                // The process name is always emitted with the quoted EMPTY_STRING constant; no
                // value from the control is used here.
                formOutput.ClientSideCode.AddCommentStatement("// Set ProcessViewer process name", IndentLevel.Level4);
                formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetProcessNameJS,
                ControlVariableName, "'" + EMPTY_STRING + "'"), IndentLevel.Level4);
                #endregion SetProcessName
            }
            else if (control.ViewId != null && !string.IsNullOrEmpty(control.ViewId.Name))
            {
                #region SetViewDefinitionId

                // Any other View value with a named ViewId: the id is read at run time as the job
                // id, and AssociatedJobs is passed lower-cased, so True becomes true.
                formOutput.ClientSideCode.AddCommentStatement("// Set JobViewer job id", IndentLevel.Level4);
                viewIdName = GeneralConstants.DetermineControlType(control.ViewId.Name, this.Form, false);

                formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetViewIdJS,
                    ControlVariableName, (String.Format(System.Globalization.CultureInfo.InvariantCulture, GetControlValue, control.ViewId.Name, viewIdName))), IndentLevel.Level4);
                #endregion SetViewDefinitionId

                #region SetAssociatedJobsJS

                formOutput.ClientSideCode.AddCommentStatement("// Set JobViewer associated jobs", IndentLevel.Level4);

                formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetAssociatedJobsJS,
                ControlVariableName, control.AssociatedJobs.ToString().ToLowerInvariant()), IndentLevel.Level4);
                #endregion SetAssociatedJobs

            }
            else
            {
                #region SetViewDefinitionId

                // Without a ViewId name outside the process view, the job id is the quoted
                // EMPTY_STRING and associated jobs is set to the literal false whatever the
                // control's AssociatedJobs is.
                formOutput.ClientSideCode.AddCommentStatement("// Set JobViewer job id", IndentLevel.Level4);
                formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetViewIdJS,
                    ControlVariableName, "'" + EMPTY_STRING + "'"), IndentLevel.Level4);
                #endregion SetViewDefinitionId

                #region SetAssociatedJobs

                formOutput.ClientSideCode.AddCommentStatement("// Set JobViewer associated jobs", IndentLevel.Level4);

                formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetAssociatedJobsJS,
                ControlVariableName, "false"), IndentLevel.Level4);
                #endregion SetAssociatedJobs
            }
            

            // Closes the property function, calls it once now and hooks it to OnInitialiseForm on
            // thisForm, so the values inside are set both at load and at each initialisation.
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement("setProcessViewerProperties();", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement("thisForm.on('OnInitialiseForm', function(){setProcessViewerProperties();}, thisForm);", IndentLevel.Level3);

            formOutput.ClientSideCode.AddCommentStatement("// Show ProcessViewer", IndentLevel.Level3);
            // ShowControlJS and CleanupControlJS come from the base class and are formatted with
            // the control variable name as their only argument; no ReplaceCodePlaceholder call is
            // made in this method.
            formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, ShowControlJS, ControlVariableName), IndentLevel.Level3);
            formOutput.ClientSideCode.AddCommentStatement("// Cleanup the control for caching", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, CleanupControlJS, ControlVariableName), IndentLevel.Level3);
            // The variable name goes to AppendToItem only after every statement for this control
            // has been added.
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }

        #endregion Client Side Code
    }
}
