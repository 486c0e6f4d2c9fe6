/*
 * Generates the browser-side JavaScript for a job list form control from its designer settings.
 * Deploy first takes the shared output from the base deployer, then appends this control's client
 * script, then adds server-side events. The client script creates the control from a template,
 * defines and runs an init function for the search values that can come from other form fields,
 * and emits a run of setter calls for dates, people, category, process, scoring, appearance,
 * columns, metadata and actions. It ends by re-running the init function on the form's
 * OnInitialiseForm event and appending the control's client-side event code.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using System.Web.Script.Serialization;

#endregion Using Directives

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// Turns a JobListControl model into client script. It relies on members of the base deployer:
    /// FormControl, Form, ControlVariableName, ShowControlJS, DeployVisibleProperty and
    /// DeployClientSideEventCode.
    /// </summary>
    public class JobListControlDeployer : FormControlDeployer
    {
        #region Member Variables

        /// <summary>
        /// JavaScript expression that reads a value from another form field at run time; {0} is the
        /// field name and {1} a member of Forms.Constants.TYPE. For a field named jobField whose
        /// type resolves to T it becomes thisForm.dataHelper.retrieveData('jobField',
        /// Forms.Constants.TYPE.T).
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        /// <summary>
        /// Creation statement loaded as the code template; its three @...@ placeholders are
        /// replaced by name, prefixed id and variable name before any other statement is added.
        /// </summary>
        private readonly string JobListJS =
            "\t\t\t var @ControlVarName@ = this.controlManager.createJobListControl('@Name@', '@Id@'); " +
            Environment.NewLine;

        /// <summary>
        /// Setter templates below take the control variable as {0} and the value as {1}. Where {1}
        /// is not wrapped in quotes here, the caller must supply a complete JavaScript literal or
        /// expression, quotes included if it is a string.
        /// </summary>
        private readonly string setSessionIdJS = "{0}.setSessionId({1}); " + Environment.NewLine;

        private readonly string setJobPropertiesUrlJS = "{0}.setJobPropertiesUrl({1}); " + Environment.NewLine;

        private readonly string setCaseReferenceJS = "{0}.setSearchCaseReference({1}); " + Environment.NewLine;

        private readonly string setJobIdJS = "{0}.setSearchJobID({1}); " + Environment.NewLine;

        /// <summary>
        /// {1} is already wrapped in single quotes, so the caller passes the bare value.
        /// </summary>
        private readonly string setProcessJS = "{0}.setSearchProcess('{1}'); " + Environment.NewLine;

        private readonly string setCategoryJS = "{0}.setSearchCategory('{1}'); " + Environment.NewLine;

        private readonly string setSearchInSubCategoriesJS = "{0}.setSearchInSubCategories({1}); " + Environment.NewLine;

        private readonly string setJobTypeJS = "{0}.setSearchJobType({1}); " + Environment.NewLine;

        private readonly string setJobStatusJS = "{0}.setSearchStatus({1}); " + Environment.NewLine;

        private readonly string setPriorityJS = "{0}.setSearchJobPriority('{1}'); " + Environment.NewLine;

        private readonly string setCreatedByJS = "{0}.setSearchCreatedBy('{1}'); " + Environment.NewLine;

        private readonly string setJobOwnerJS = "{0}.setSearchJobOwner('{1}'); " + Environment.NewLine;

        private readonly string setJobSLAJS = "{0}.setSearchJobSLA({1}); " + Environment.NewLine;

        private readonly string setDueDateJS = "{0}.setSearchExpectedFinishDate({1}); " + Environment.NewLine;

        /// <summary>
        /// Wraps {1} in new Date(...), so the caller passes a millisecond count rather than a date
        /// string.
        /// </summary>
        private readonly string setDueFromDateJS = "{0}.setSearchExpectedFinishFromDate(new Date({1})); " + Environment.NewLine;

        private readonly string setDueToDateJS = "{0}.setSearchExpectedFinishToDate(new Date({1})); " + Environment.NewLine;

        private readonly string setCompletionDateJS = "{0}.setSearchDateCompleted({1}); " + Environment.NewLine;

        private readonly string setCompletionFromDateJS = "{0}.setSearchCompletionFromDate(new Date({1})); " + Environment.NewLine;

        private readonly string setCompletionToDateJS = "{0}.setSearchCompletionToDate(new Date({1})); " + Environment.NewLine;

        private readonly string setCreatedDateJS = "{0}.setSearchDateCreated({1}); " + Environment.NewLine;

        private readonly string setCreatedFromDateJS = "{0}.setSearchCreationFromDate(new Date({1})); " + Environment.NewLine;

        private readonly string setCreatedToDateJS = "{0}.setSearchCreationToDate(new Date({1})); " + Environment.NewLine;

        private readonly string setJobStateJS = "{0}.setSearchJobState({1}); " + Environment.NewLine;

        private readonly string setRetrievalLimitJS = "{0}.setSearchRetrievalLimit({1}); " + Environment.NewLine;

        private readonly string setScoreJS = "{0}.setSearchScore('{1}'); " + Environment.NewLine;

        private readonly string setScoreOperatorJS = "{0}.setSearchScoreOperator({1}); " + Environment.NewLine;

        private readonly string setProcessVersionJS = "{0}.setSearchProcessVersion({1}); " + Environment.NewLine;

        private readonly string setWorkQueueDefinitionJS = "{0}.setSearchWorkQueueDefinition({1}); " + Environment.NewLine;

        private readonly string setMetaDataInfoJS = "{0}.setSearchMetaDataFields({1}); " + Environment.NewLine;

        private readonly string setJobListColumnsJS = "{0}.setColumns({1}); " + Environment.NewLine;

        private readonly string setJobListActionsJS = "{0}.setJobListActions({1}); " + Environment.NewLine;

        private readonly string setShowSearchOptionJS = "{0}.setShowSearch({1}); " + Environment.NewLine;

        private readonly string setBackColorJS = "{0}.setBackColor({1}); " + Environment.NewLine;

        private readonly string setForeColorJS = "{0}.setForeColor({1}); " + Environment.NewLine;

        private readonly string setFontJS = "{0}.setFont({1}); " + Environment.NewLine;

        private readonly string setTitleTextJS = "{0}.setTitleText({1}); " + Environment.NewLine;

        private readonly string setJobsMultiSelectJS = "{0}.setJobsMultiSelect({1}); " + Environment.NewLine;

        private readonly string setShowHeaderActionButtonJS = "{0}.setShowHeaderActionButton({1}); " + Environment.NewLine;

        private readonly string setShowViewSelectorJS = "{0}.setShowViewSelector({1}); " + Environment.NewLine;

        /// <summary>
        /// Takes the integer value of the BorderStyle enumeration as {1}.
        /// </summary>
        private readonly string SetBorderJS = "{0}.setBorder({1}); " + Environment.NewLine;

        private readonly string setShowQueryEditorJS = "{0}.setShowQueryEditor({1}); " + Environment.NewLine;

        private readonly string setQueryTypesJS = "{0}.setQueryTypes({1}); " + Environment.NewLine;

        /// <summary>
        /// The query id is placed between single quotes as given.
        /// </summary>
        private readonly string setInitializationQueryJS = "{0}.setInitializationQuery('{1}'); " + Environment.NewLine;

        private readonly string setInitializationQueryNameJS = "{0}.setInitializationQueryName('{1}'); " + Environment.NewLine;

        private readonly string setReturnQueryTotalJS = "{0}.setReturnQueryTotal({1}); " + Environment.NewLine;

        /// <summary>
        /// Takes only {0}; the emitted call hides the search panel and has no argument.
        /// </summary>
        private readonly string setShowJobSearchJS = "{0}.hideJobSearch(); " + Environment.NewLine;

        #endregion Member Variables

        #region Constructors and Destructor

        /// <summary>
        /// Passes every argument to the base deployer unchanged; this class keeps no state of its
        /// own beyond the script templates.
        /// </summary>
        public JobListControlDeployer(
            short cellOrientation,
            FormControl formControl,
            FormActionCollection events,
            Form form,
            Theme theme,
            FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }

        #endregion Constructors and Destructor

        #region Methods

        #region FromControlDeployer Override

        /// <summary>
        /// Deploys the specified form target device.
        /// </summary>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="isDefaultSite">Whether the site is the default site.</param>
        /// <returns>FormControlDeployerOutput</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The base FormControl is cast with as, so a control of another type yields null here
            // and is then used directly by DeployClientSideCode.
            var control = FormControl as JobListControl;
            // The base output comes first; the client code below is appended to the ClientSideCode
            // of that same output object.
            FormControlDeployerOutput output = base.Deploy(formTargetDevice, isDefaultSite);
            // Client script is added before server-side events, so the returned output carries
            // both in that order.
            DeployClientSideCode(output, control, formTargetDevice);
            DeployServerSideEvents(output, control);
            return output;
        }

        /// <summary>
        /// Deploy client side code
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The Control.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when form output is empty</exception>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "null check required")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:UsePropertiesWhereAppropriate",
            Justification = "Should be converted to lower case")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
            Justification = "this is okay")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode",
            Justification = "this is okay for now, at MI at 20")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, JobListControl control, FormTargetDevice formTargetDevice)
        {
            // Only formOutput is checked; control and formTargetDevice are used without a null
            // check.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // One serializer is reused for every value that is sent to the client as JSON below.
            var javaScriptSerializer = new JavaScriptSerializer();
            // Loading the template starts the control's script; the placeholders must be replaced
            // before further statements are added, since they refer to the template text.
            formOutput.ClientSideCode.LoadFromTemplate(JobListJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            // The element id is the control id with a leading underscore, so an id of abc becomes
            // '_abc' in the creation call.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);

            // Opens a JavaScript function wrapping the session id, job id, case reference and job
            // state setters. It is called once at once and again on OnInitialiseForm, so values
            // read from other fields are fetched again after the form has loaded.
            formOutput.ClientSideCode.AddCodeStatement("var initJobListControl = function() {", IndentLevel.Three);

            // search properties
            if (control.SessionId != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// set session Id ", IndentLevel.Three);
                // A constant source emits the name itself as a quoted literal; any other source
                // emits a retrieveData lookup on the field of that name.
                if (control.SessionId.Source != ParameterSource.Constant)
                {
                    // The field's type is resolved from the form so the lookup uses the right
                    // Forms.Constants.TYPE member; this call passes true where the job id, case
                    // reference and job state lookups pass false.
                    string sessionIdVarType = GeneralConstants.DetermineControlType(control.SessionId.Name, Form, true);
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            setSessionIdJS,
                            ControlVariableName,
                            string.Format(
                                CultureInfo.InvariantCulture,
                                GetControlValue,
                                control.SessionId.Name,
                                sessionIdVarType)),
                        IndentLevel.Three);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            setSessionIdJS,
                            ControlVariableName,
                            "'" + control.SessionId.Name + "'"),
                        IndentLevel.Three);
                }
            }

            // A page URL takes precedence over a form URL; the page name gets a .form suffix, so a
            // page named Details becomes 'Details.form'.
            if (!string.IsNullOrEmpty(control.JobPropertiesPageUrl))
            {
                formOutput.ClientSideCode.AddCommentStatement("// set Job Properties Url ", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setJobPropertiesUrlJS,
                        ControlVariableName,
                        "'" + control.JobPropertiesPageUrl + ".form'"),
                    IndentLevel.Three);
            }
            else if (control.JobPropertiesFormUrl != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// set Job Properties Url ", IndentLevel.Three);
                // A target form with an id is referenced by its Name plus .form; without one, a
                // non-empty TargetUrl is used verbatim. If neither is set, only the comment line
                // is emitted and no setter is called.
                if (!string.IsNullOrEmpty(control.JobPropertiesFormUrl.TargetForm.Id))
                {
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            setJobPropertiesUrlJS,
                            ControlVariableName,
                            "'" + control.JobPropertiesFormUrl.TargetForm.Name + ".form'"),
                        IndentLevel.Three);
                }
                else if (!string.IsNullOrEmpty(control.JobPropertiesFormUrl.TargetUrl))
                {
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            setJobPropertiesUrlJS,
                            ControlVariableName,
                            "'" + control.JobPropertiesFormUrl.TargetUrl + "'"),
                        IndentLevel.Three);
                }
            }

            formOutput.ClientSideCode.AddCommentStatement("// set Job Id ", IndentLevel.Three);
            // Unlike the session id, the job id setter is always emitted, whether its source is a
            // constant or another field.
            if (control.JobId.Source != ParameterSource.Constant)
            {
                string jobIdVarType = GeneralConstants.DetermineControlType(control.JobId.Name, Form, false);
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setJobIdJS,
                        ControlVariableName,
                        string.Format(CultureInfo.InvariantCulture, GetControlValue, control.JobId.Name, jobIdVarType)),
                    IndentLevel.Three);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setJobIdJS,
                        ControlVariableName,
                        "'" + control.JobId.Name + "'"),
                    IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// set case Reference ", IndentLevel.Three);
            if (control.CaseReference.Source != ParameterSource.Constant)
            {
                string caseReferenceVarType = GeneralConstants.DetermineControlType(control.CaseReference.Name, Form, false);
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setCaseReferenceJS,
                        ControlVariableName,
                        string.Format(CultureInfo.InvariantCulture, GetControlValue, control.CaseReference.Name, caseReferenceVarType)),
                    IndentLevel.Three);
            }
            else
            {
                // A constant case reference is escaped with JavaScriptStringEncode before being
                // placed between single quotes, so quotes or backslashes in it cannot end the
                // string literal.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setCaseReferenceJS,
                        ControlVariableName,
                        "'" + System.Web.HttpUtility.JavaScriptStringEncode(control.CaseReference.Name) + "'"),
                    IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// set Job State ", IndentLevel.Three);
            if (control.JobState.Source != ParameterSource.Constant)
            {
                string jobStateVarType = GeneralConstants.DetermineControlType(control.JobState.Name, Form, false);
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setJobStateJS,
                        ControlVariableName,
                        string.Format(CultureInfo.InvariantCulture, GetControlValue, control.JobState.Name, jobStateVarType)),
                    IndentLevel.Three);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setJobStateJS,
                        ControlVariableName,
                        "'" + control.JobState.Name + "'"),
                    IndentLevel.Three);
            }

            // Closes the init function and calls it right away, so the four values are set before
            // the date and status setters that follow.
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement("initJobListControl();", IndentLevel.Three);
            
            // The creation, completion and due date modes are always sent as ToString("d") of
            // their values; each range bound below is sent only when it is set and is not
            // DateTime.MinValue.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setCreatedDateJS, ControlVariableName, control.CreationDate.ToString("d")), IndentLevel.Three);
            // A set bound is converted to a DateTime and then to JavaScript milliseconds, which
            // the template wraps in new Date(...).
            if (control.StartTimeFrom != null && control.StartTimeFrom != DateTime.MinValue)
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setCreatedFromDateJS, ControlVariableName, GeneralConstants.ConvertToJavaScriptMilliseconds(Convert.ToDateTime(control.StartTimeFrom, CultureInfo.InvariantCulture))), IndentLevel.Three);
            if (control.StartTimeTo != null && control.StartTimeTo != DateTime.MinValue)
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setCreatedToDateJS, ControlVariableName, GeneralConstants.ConvertToJavaScriptMilliseconds(Convert.ToDateTime(control.StartTimeTo, CultureInfo.InvariantCulture))), IndentLevel.Three);

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setCompletionDateJS, ControlVariableName, control.CompletionDate.ToString("d")), IndentLevel.Three);
            if (control.FinishTimeFrom != null && control.FinishTimeFrom != DateTime.MinValue)
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setCompletionFromDateJS, ControlVariableName, GeneralConstants.ConvertToJavaScriptMilliseconds(Convert.ToDateTime(control.FinishTimeFrom, CultureInfo.InvariantCulture))), IndentLevel.Three);
            if (control.FinishTimeTo != null && control.FinishTimeTo != DateTime.MinValue)
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setCompletionToDateJS, ControlVariableName, GeneralConstants.ConvertToJavaScriptMilliseconds(Convert.ToDateTime(control.FinishTimeTo, CultureInfo.InvariantCulture))), IndentLevel.Three);

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setDueDateJS, ControlVariableName, control.DueDate.ToString("d")), IndentLevel.Three);
            if (control.DueDateFrom != null && control.DueDateFrom != DateTime.MinValue)
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setDueFromDateJS, ControlVariableName, GeneralConstants.ConvertToJavaScriptMilliseconds(Convert.ToDateTime(control.DueDateFrom, CultureInfo.InvariantCulture))), IndentLevel.Three);
            if (control.DueDateTo != null && control.DueDateTo != DateTime.MinValue)
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setDueToDateJS, ControlVariableName, GeneralConstants.ConvertToJavaScriptMilliseconds(Convert.ToDateTime(control.DueDateTo, CultureInfo.InvariantCulture))), IndentLevel.Three);

            // Creator and owner are serialized with the JavaScriptSerializer and emitted only when
            // not null.
            if (control.CreatedBy != null)
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setCreatedByJS, ControlVariableName, javaScriptSerializer.Serialize(control.CreatedBy)), IndentLevel.Three);
            if (control.JobOwner != null)
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setJobOwnerJS, ControlVariableName, javaScriptSerializer.Serialize(control.JobOwner)), IndentLevel.Three);

            // The job status is always emitted as ToString("d") of its value.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setJobStatusJS, ControlVariableName, control.Status.ToString("d")), IndentLevel.Three);

            if (control.Category != null)
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setCategoryJS, ControlVariableName, javaScriptSerializer.Serialize(control.Category)), IndentLevel.Three);
            // bool.ToString gives True or False, which is lowered to the JavaScript literals true
            // or false; the same pattern is used for every flag below.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setSearchInSubCategoriesJS, ControlVariableName, control.SearchSubCategories.ToString().ToLowerInvariant()), IndentLevel.Three);

            // Only the process id is sent, and only when a process is set; the process version,
            // job type and priority are always emitted.
            if (control.Process != null)
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setProcessJS, ControlVariableName, control.Process.Id), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setProcessVersionJS, ControlVariableName, control.ProcessVersion.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setJobTypeJS, ControlVariableName, control.JobType), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setPriorityJS, ControlVariableName, control.JobPriority), IndentLevel.Three);
            
            // Retrieval limit and process version are formatted with the invariant culture so the
            // number has no culture-specific separators.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setRetrievalLimitJS, ControlVariableName, control.RetrievalLimit.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setScoreJS, ControlVariableName, control.Score.Value), IndentLevel.Three);
            // The score operator is sent as its Int16 value.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setScoreOperatorJS, ControlVariableName, Convert.ToInt16(control.Score.Operator, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture), IndentLevel.Three);
            // The SLA enumeration value is shifted down by one before it is emitted, so a JobSLA
            // whose integer value is 1 is sent as 0 and a value of 3 as 2.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setJobSLAJS, ControlVariableName, (short)((int)control.JobSLA - 1)), IndentLevel.Three);

            // The comment line is emitted even when no back colour is set; the setter follows only
            // for a non-empty colour, converted by GeneralConstants.ConvertColor and quoted.
            formOutput.ClientSideCode.AddCommentStatement("// set Back Color ", IndentLevel.Three);
            if (!string.IsNullOrEmpty(control.BackColor))
                formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            setBackColorJS,
                            ControlVariableName,
                            "'" + GeneralConstants.ConvertColor(control.BackColor) + "'"),
                        IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Fore Color ", IndentLevel.Three);
            if (!string.IsNullOrEmpty(control.ForeColor))
                formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            setForeColorJS,
                            ControlVariableName,
                            "'" + GeneralConstants.ConvertColor(control.ForeColor) + "'"),
                        IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Font ", IndentLevel.Three);
            // The font object is serialized as a whole and sent as JSON.
            if (control.Font != null)
                formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            setFontJS,
                            ControlVariableName,
                            javaScriptSerializer.Serialize(control.Font)),
                        IndentLevel.Three);

            if (control.JobListInfo != null)
            {
                // Each column's display name is replaced by its string mapping if one exists,
                // keyed as control id, underscore, column name; an id of c1 and a column Owner
                // look up c1_Owner. An empty mapping keeps the existing display name. The model's
                // column objects are changed in place before the list is serialized.
                foreach (JobListColumnIdentity item in control.JobListInfo.Columns)
                {
                    string stringMappingId = control.Id + "_" + item.Name;
                    string columnDisplayName = GeneralConstants.GetStringMapping(Form.StringMappingsCollection, stringMappingId, "columndisplayname");
                    item.DisplayName = string.IsNullOrEmpty(columnDisplayName) ? item.DisplayName : columnDisplayName;
                }
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setJobListColumnsJS, ControlVariableName, javaScriptSerializer.Serialize(control.JobListInfo.Columns)), IndentLevel.Three);
            }

            // Metadata sends two setters: its Identity as the work queue definition and the whole
            // metadata object as the metadata fields.
            if (control.Metadata != null)
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setWorkQueueDefinitionJS,
                        ControlVariableName,
                        javaScriptSerializer.Serialize(control.Metadata.Identity)),
                    IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setMetaDataInfoJS,
                        ControlVariableName,
                        javaScriptSerializer.Serialize(control.Metadata)),
                    IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setShowSearchOptionJS, ControlVariableName, control.ShowSearch.ToString().ToLowerInvariant()), IndentLevel.Three);
            // The query editor is sent as shown only when search is also shown; with ShowSearch
            // false it is always false.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setShowQueryEditorJS, ControlVariableName, !control.ShowSearch ? "false" : control.ShowQueryEditor.ToString().ToLowerInvariant()), IndentLevel.Three);
            // The query type value is sent only when the query editor is off; when it is on, 0 is
            // sent.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setQueryTypesJS, ControlVariableName, !control.ShowQueryEditor ? (short)control.QueryType : 0), IndentLevel.Three);
            
            // visibility
            DeployVisibleProperty(formOutput, control.Visible, true);

            // The title is not inlined; the client looks it up at run time with
            // Forms.Common.Lang.GetLocaleString, using the control's TitleText string mapping as
            // the key.
            string titleText = string.Format(
                CultureInfo.InvariantCulture,
                "Forms.Common.Lang.GetLocaleString('{0}')",
                GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "TitleText"));
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setTitleTextJS, ControlVariableName, titleText), IndentLevel.Three);
            // These three setters are emitted only when their flag is false; when a flag is true
            // no call is made, and the client keeps its own setting.
            if (!control.MultiSelect)
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setJobsMultiSelectJS, ControlVariableName, control.MultiSelect.ToString().ToLowerInvariant()), IndentLevel.Three);
            if (!control.ShowHeaderActionButton)
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setShowHeaderActionButtonJS, ControlVariableName, control.ShowHeaderActionButton.ToString().ToLowerInvariant()), IndentLevel.Three);
            if (!control.ShowViewSelector)
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setShowViewSelectorJS, ControlVariableName, control.ShowViewSelector.ToString().ToLowerInvariant()), IndentLevel.Three);
            // A border setter is emitted only for a style other than BorderStyle.Default, as the
            // enumeration's integer value.
            if (!string.IsNullOrEmpty(control.BorderStyle.ToString()) && control.BorderStyle != BorderStyle.Default)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Border", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetBorderJS, ControlVariableName, (int)control.BorderStyle), IndentLevel.Three);
            }

            // An initialization query is sent only when search is hidden and the query has a
            // non-empty id; its name is escaped with JavaScriptStringEncode, while the id is
            // placed in quotes as given.
            if (!control.ShowSearch && control.InitializeQuery != null && !string.IsNullOrEmpty(control.InitializeQuery.Id))
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setInitializationQueryJS, ControlVariableName, control.InitializeQuery.Id), IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setInitializationQueryNameJS, ControlVariableName, System.Web.HttpUtility.JavaScriptStringEncode(control.InitializeQuery.Name)), IndentLevel.Three);
            }
            
            formOutput.ClientSideCode.AddCommentStatement("// show Job List", IndentLevel.Three);
            // The show call comes after all search and appearance setters; actions, the
            // OnInitialiseForm handler and the remaining setters are emitted after it.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, ShowControlJS, ControlVariableName), IndentLevel.Three);

            // custom buttons
            if (control.Actions != null && control.Actions.Count > 0)
            {
                // Only actions that already have a confirmation message get it replaced, with the
                // string mapping keyed by the control id and the action type name. Two actions of
                // the same type therefore get the same message. The action objects are changed in
                // place before serialization.
                foreach (JobListActionItem item in control.Actions)
                {
                    if (!string.IsNullOrEmpty(item.ConfirmationMessage))
                    {
                        item.ConfirmationMessage = GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, item.ActionType.ToString());
                    }
                }
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setJobListActionsJS, ControlVariableName, javaScriptSerializer.Serialize(control.Actions)), IndentLevel.Three);
            }
            else
            {
                // string.Format turns the null argument into an empty string, so the emitted call
                // is setJobListActions() with no argument.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setJobListActionsJS, ControlVariableName, null), IndentLevel.Three);
            }
            // The doubled braces are escapes for string.Format and become single braces in the
            // script. The handler runs initJobListControl again and then fires OnInitialiseForm on
            // the control itself, with thisForm as the scope.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "thisForm.on('OnInitialiseForm', function () {{ initJobListControl(); {0}.fireEvent('OnInitialiseForm'); }}, thisForm);", ControlVariableName), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setReturnQueryTotalJS, ControlVariableName, control.ReturnQueryTotal.ToString().ToLowerInvariant()), IndentLevel.Three);
            // The hide call is emitted only when ShowJobSearch is false; nothing is emitted when
            // it is true.
            if (!control.ShowJobSearch)
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setShowJobSearchJS, ControlVariableName), IndentLevel.Three);
            }
            // The control's client-side event handlers are added last, after every setter, so they
            // are registered once configuration is complete.
            DeployClientSideEventCode(control, formOutput, formTargetDevice);

            // Passes the control's variable name to the output's AppendToItem once all statements
            // have been added.
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }

        #endregion FromControlDeployer Override

        #endregion Methods
    }
}
