/*
 * Generates the client-side JavaScript for a workload control and adds it to the deployer output
 * that the base class returns. Deploy first gets the shared output from the base deployer, then
 * calls DeployClientSideCode to add script and finally adds the server-side events.
 * DeployClientSideCode loads a template that creates the control through the control manager and
 * fills in its placeholders. It then writes an init function that sets the session id and job
 * properties URL, followed by one setter call per display option. Every call targets the same
 * client variable, ControlVariableName, so the placeholder replacement and every format call must
 * use that one name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Web.Script.Serialization;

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
    /// Defines <c>WorkloadControlDeployer</c> class
    /// </summary>
    public class WorkloadControlDeployer : FormControlDeployer
    {
        #region private variable

        /// <summary>
        /// Defines the JavaScript to create a WorkloadControl
        /// </summary>
        private readonly string WorkloadJS = "\t\t\t var @ControlVarName@ = this.controlManager.createWorkloadControl('@Name@', '@Id@'); " + System.Environment.NewLine;

        /// <summary>
        /// The get control value
        /// </summary>
        private readonly string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        /// <summary>
        /// The Session Id
        /// </summary>
        private readonly string setSessionIdJS = @"{0}.setSessionId({1}); " + System.Environment.NewLine;

        /// <summary>
        /// The Show Search Option
        /// </summary>
        private readonly string setShowSearchOptionJS = @"{0}.setShowSearchOption({1}); " + System.Environment.NewLine;

        /// <summary>
        /// The Show Query Editor Option
        /// </summary>
        private readonly string setShowQueryEditorJS = @"{0}.setShowQueryEditor({1}); " + System.Environment.NewLine;

        /// <summary>
        /// The Query Types
        /// </summary>
        private readonly string setQueryTypesJS = @"{0}.setQueryTypes({1}); " + System.Environment.NewLine;

        /// <summary>
        /// The Paging Bar
        /// </summary>
        private readonly string setShowPagingBarJS = @"{0}.setShowPagingBar({1}); " + System.Environment.NewLine;

        /// <summary>
        /// The show column names
        /// </summary>
        private readonly string setShowColumnNamesJS = @"{0}.setShowColumnNames({1}); " + System.Environment.NewLine;

        /// <summary>
        /// The set show alternate row color
        /// </summary>
        private readonly string setShowAlternateRowColorJS = @"{0}.setShowAlternateRowColor({1}); " + System.Environment.NewLine;

        /// <summary>
        /// The Title Text
        /// </summary>
        private readonly string setTitleTextJS = @"{0}.setTitleText({1}); " + System.Environment.NewLine;

        /// <summary>       
        /// The Page Size
        /// </summary>
        private readonly string setPageSizeJS = @"{0}.setPageSize({1}); " + System.Environment.NewLine;

        /// <summary>
        /// The Initialization Query
        /// </summary>
        private readonly string setInitializationQueryJS = @"{0}.setInitializationQuery('{1}'); " + System.Environment.NewLine;

        /// <summary>
        /// The Initialization Query Name
        /// </summary>
        private readonly string setInitializationQueryNameJS = @"{0}.setInitializationQueryName('{1}'); " + System.Environment.NewLine;

        /// <summary>
        /// The Is Workqueue Control Property
        /// </summary>
        private readonly string setIsWorkQueueControlJS = @"{0}.setIsWorkQueueControl({1}); " + System.Environment.NewLine;

        /// <summary>       
        /// Work Queue Columns
        /// </summary>
        private readonly string setWorkQueueColumnsJS = @"{0}.setWorkQueueColumns({1}); " + System.Environment.NewLine;

        /// <summary>
        /// The Job Properties Form
        /// </summary>
        private readonly string setJobPropertiesUrlJS = @"{0}.setJobPropertiesUrl({1}); " + System.Environment.NewLine;

        /// <summary>
        /// The Allow Add Note Option
        /// </summary>
        private readonly string setAllowAddNoteJS = @"{0}.setAllowAddNote({1}); " + System.Environment.NewLine;

        /// <summary>
        /// The Allow View Job Option
        /// </summary>
        private readonly string setAllowViewJobJS = @"{0}.setAllowViewJob({1}); " + System.Environment.NewLine;

        /// <summary>
        /// The Allow View Properties Option
        /// </summary>
        private readonly string setAllowViewPropertiesJS = @"{0}.setAllowViewProperties({1}); " + System.Environment.NewLine;
        #endregion

        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkloadControlDeployer"/> class.
        /// </summary>
        /// <param name="cellOrientation">The Cell Orientation</param>
        /// <param name="formControl">The Form Control</param>
        /// <param name="events">The UI Event ActionProcessingExit</param>
        /// <param name="form">The form</param>
        /// <param name="theme">The theme to be scoped for this form</param>
        /// <param name="formTargetDevice">The Form Target Device</param>
        public WorkloadControlDeployer(Int16 cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }
        #endregion

        #region Deploy Stuffs

        /// <summary>
        /// Deploy Client Side Code
        /// </summary>
        /// <param name="formTargetDevice">The Form Target Device</param>
        /// <param name="isDefaultSite">Flag indicating whether this request is for default site or not</param>
        /// <returns>Returns the Workload Control Deployer Output</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The as-cast gives the typed control whose settings are read below; base.Deploy runs
            // first so that the client code added afterwards extends the output it has already
            // filled.
            WorkloadControl control = FormControl as WorkloadControl;
            FormControlDeployerOutput deployerOutput = base.Deploy(formTargetDevice, isDefaultSite);
            // Client code is added before the server-side events, so the script for this control
            // comes first in the output.
            this.DeployClientSideCode(deployerOutput, control);
            this.DeployServerSideEvents(deployerOutput, control);
            return deployerOutput;
        }

        /// <summary>
        /// Deploy Client Side Code
        /// </summary>
        /// <param name="formOutput">The Form Control Deployer Output</param>
        /// <param name="control">The Workload Control</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:UsePropertiesWhereAppropriate", Justification = "Should be converted to lower case")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, WorkloadControl control)
        {
            // Only the output object is checked here; the method reads members of control
            // throughout.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // The serializer is used once, to turn the query column list into a JSON array literal
            // for setWorkQueueColumns.
            JavaScriptSerializer javaScriptSerializer = new JavaScriptSerializer();

            // The template declares the client variable; the three placeholders must be replaced
            // before any statement that refers to that variable is added.
            formOutput.ClientSideCode.LoadFromTemplate(this.WorkloadJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);

            // The id is prefixed with an underscore, so a control with id abc is created with the
            // id string '_abc'.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

            // Every statement added until the closing brace below becomes the body of
            // initWorkloadControl. It is called once straight away and again on OnInitialiseForm,
            // so a session id read from a form field is fetched again at that time.
            formOutput.ClientSideCode.AddCodeStatement("var initWorkloadControl = function() {", IndentLevel.CurrentBlockLevel);

            string controlType, getControlValue, setSessionIdJs;
            // When SessionId is null, no setSessionId call is written and the client control keeps
            // its own default.
            if (control.SessionId != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// set session Id ", IndentLevel.NextBlockLevel);
                // A non-literal source means Name refers to a form field. For a field s whose type
                // is T, the line written is
                // ctrl.setSessionId(thisForm.dataHelper.retrieveData('s',
                // Forms.Constants.TYPE.T)); with ctrl standing for the control variable.
                if ((control.SessionId.Source != ParameterSource.Literal))
                {
                    controlType = GeneralConstants.DetermineControlType(control.SessionId.Name, this.Form, true);
                    getControlValue = string.Format(CultureInfo.InvariantCulture, this.GetControlValue, control.SessionId.Name, controlType);
                    setSessionIdJs = string.Format(CultureInfo.InvariantCulture, this.setSessionIdJS, this.ControlVariableName, getControlValue);
                    formOutput.ClientSideCode.AddCodeStatement(setSessionIdJs, IndentLevel.NextBlockLevel);
                }
                else
                {
                    // For a literal source, the name itself is the session id value and is written
                    // as a single-quoted string.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setSessionIdJS, this.ControlVariableName, "'" + control.SessionId.Name + "'"), IndentLevel.NextBlockLevel);
                }
            }

            //// Setting Job Properties Form
            string jobPropertiesUrl;
            if (control.JobPropertiesForm != null)
            {
                // The URL starts as an empty string, so when neither a target form nor a target
                // URL is set the call becomes setJobPropertiesUrl('').
                jobPropertiesUrl = string.Empty;
                if (control.JobPropertiesForm.TargetForm != null || !string.IsNullOrEmpty(control.JobPropertiesForm.TargetUrl))
                {
                    // A target form with a non-empty Id takes precedence, giving its name plus
                    // .form, for example JobProps.form. A target form with an empty Id falls back
                    // to TargetUrl, even when that URL is empty.
                    jobPropertiesUrl = control.JobPropertiesForm.TargetForm != null && !string.IsNullOrEmpty(control.JobPropertiesForm.TargetForm.Id) ? control.JobPropertiesForm.TargetForm.Name + ".form" : control.JobPropertiesForm.TargetUrl;
                }

                formOutput.ClientSideCode.AddCommentStatement("// set Job Properties Url ", IndentLevel.CurrentBlockLevel);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setJobPropertiesUrlJS, this.ControlVariableName, "'" + jobPropertiesUrl + "'"), IndentLevel.CurrentBlockLevel);
            }

            // This closes initWorkloadControl; the statements after it run only once, when the
            // script itself runs.
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.CurrentBlockLevel);
            formOutput.ClientSideCode.AddCodeStatement("initWorkloadControl();", IndentLevel.CurrentBlockLevel);

            // This control is always marked as not a work queue control; false.ToString() gives
            // False, and lowercasing makes it the JavaScript literal false.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setIsWorkQueueControlJS, this.ControlVariableName, false.ToString().ToLowerInvariant()), IndentLevel.CurrentBlockLevel);

            // Each boolean option is lowercased in the same way, so True and False become valid
            // JavaScript true and false.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowSearchOptionJS, this.ControlVariableName, control.ShowSearchOption.ToString().ToLowerInvariant()), IndentLevel.CurrentBlockLevel);
            // The query editor can only be shown together with the search option. With
            // ShowSearchOption false, false is written whatever ShowQueryEditor holds.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowQueryEditorJS, this.ControlVariableName, !control.ShowSearchOption ? "false" : control.ShowQueryEditor.ToString().ToLowerInvariant()), IndentLevel.CurrentBlockLevel);
            // The query type is written as its numeric value when ShowQueryEditor is false and as
            // 0 otherwise. The test reads the raw ShowQueryEditor flag, not the value forced on
            // the line above.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setQueryTypesJS, this.ControlVariableName, !control.ShowQueryEditor ? (Int16)control.QueryType : 0), IndentLevel.CurrentBlockLevel);

            // When QueryColumns is null, no setWorkQueueColumns call is written.
            if (control.QueryColumns != null)
            {
                foreach (WorkQueueColumnIdentity queryColumn in control.QueryColumns)
                {
                    // Translations for a column are looked up by the control id and column name
                    // joined with an underscore, for example grid1_Status, under the key
                    // columndisplayname.
                    string stringId = control.Id + "_" + queryColumn.Name;
                    string translatedColumnDisplayName = GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, stringId, "columndisplayname");
                    // DisplayName is overwritten on the model column object itself, so any later
                    // reader of QueryColumns sees the translated name. An empty translation keeps
                    // the current name.
                    queryColumn.DisplayName = string.IsNullOrEmpty(translatedColumnDisplayName) ? queryColumn.DisplayName : translatedColumnDisplayName;
                }

                // The columns are serialized after the loop so that the JSON carries the
                // translated display names.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setWorkQueueColumnsJS, this.ControlVariableName, javaScriptSerializer.Serialize(control.QueryColumns)), IndentLevel.CurrentBlockLevel);
            }

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowPagingBarJS, this.ControlVariableName, control.ShowPagingBar.ToString().ToLowerInvariant()), IndentLevel.CurrentBlockLevel);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowColumnNamesJS, this.ControlVariableName, control.ShowColumnNames.ToString().ToLowerInvariant()), IndentLevel.CurrentBlockLevel);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setShowAlternateRowColorJS, this.ControlVariableName, control.ShowAlternateRowColor.ToString().ToLowerInvariant()), IndentLevel.CurrentBlockLevel);
            // The title is not written as literal text; it is passed as a key to
            // Forms.Common.Lang.GetLocaleString, so the browser resolves the localized title at
            // run time.
            string stringMapping = GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "TitleText");
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setTitleTextJS, this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", stringMapping)), IndentLevel.CurrentBlockLevel);
            // The page size is formatted with the invariant culture, so the number has no
            // culture-specific digit grouping in the script.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setPageSizeJS, this.ControlVariableName, control.PageSize.ToString(CultureInfo.InvariantCulture)), IndentLevel.CurrentBlockLevel);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setAllowAddNoteJS, this.ControlVariableName, control.AllowAddNote.ToString().ToLowerInvariant()), IndentLevel.CurrentBlockLevel);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setAllowViewJobJS, this.ControlVariableName, control.AllowViewJob.ToString().ToLowerInvariant()), IndentLevel.CurrentBlockLevel);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setAllowViewPropertiesJS, this.ControlVariableName, control.AllowViewProperties.ToString().ToLowerInvariant()), IndentLevel.CurrentBlockLevel);

            // Visibility is written from the control's Visible flag, after all the setters and
            // before the show call.
            this.DeployVisibleProperty(formOutput, control.Visible, false);

            // The initialization query is sent only when the search option is hidden and the query
            // has a non-empty Id. The Id is inserted as it is, while the name goes through
            // EscapeForScriptString because the template puts it inside single quotes.
            if (!control.ShowSearchOption && control.InitializeQuery != null && !string.IsNullOrEmpty(control.InitializeQuery.Id))
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setInitializationQueryJS, this.ControlVariableName, control.InitializeQuery.Id), IndentLevel.CurrentBlockLevel);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setInitializationQueryNameJS, this.ControlVariableName, EscapeForScriptString(control.InitializeQuery.Name)), IndentLevel.CurrentBlockLevel);
            }

            formOutput.ClientSideCode.AddCommentStatement("// show Workload Control", IndentLevel.CurrentBlockLevel);
            // ShowControlJS comes from the base deployer and is formatted with the same control
            // variable name.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.ShowControlJS, this.ControlVariableName), IndentLevel.CurrentBlockLevel);

            //// re-initialize the control and raise its event when the form is initialised
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "thisForm.on('OnInitialiseForm', function () {{ initWorkloadControl(); {0}.fireEvent('OnInitialiseForm'); }}, thisForm);", this.ControlVariableName), IndentLevel.CurrentBlockLevel);

            // The control variable name is registered with the client code output last, once all
            // statements for this control have been added.
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }

        /// <summary>
        /// Encodes a value for use inside a single-quoted script string
        /// </summary>
        /// <param name="value">The value to encode</param>
        /// <returns>Returns the encoded value</returns>
        private static string EscapeForScriptString(string value)
        {
            // Null or empty input is returned unchanged; string.Format writes a null argument as
            // an empty string, so both cases produce ''.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Serializing a string gives a double-quoted JSON string literal in which backslashes,
            // double quotes and control characters are escaped.
            string serialized = new JavaScriptSerializer().Serialize(value);
            // Cutting off the first and last character removes the surrounding double quotes, and
            // any single quote left is then backslash-escaped so that it cannot end the
            // single-quoted literal. For example, a"b\c serializes to "a\"b\\c" and is returned as
            // a\"b\\c.
            return serialized.Substring(1, serialized.Length - 2).Replace("'", "\\'");
        }
        #endregion
    }
}
