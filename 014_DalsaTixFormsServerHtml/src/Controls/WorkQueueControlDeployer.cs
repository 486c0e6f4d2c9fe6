using System;
using System.Globalization;
using System.Web;
using System.Web.Script.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.FormsServer.Html.Constants;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// This is the deployer class for the work queue control.
    /// </summary>
    public class WorkQueueControlDeployer : FormControlDeployer
    {
        #region Private Members

        /// <summary>
        /// The javascript for getting the control value
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        /// <summary>
        /// The workqueue construction javascript...
        /// </summary>
        private readonly string WorkQueueJS =
            "			 var @ControlVarName@ = this.controlManager.createWorkQueueControl('@Name@', '@Id@'); " + Environment.NewLine;

        /// <summary>
        /// The Sets the Session Id javascript...
        /// </summary>
        private readonly string setSessionIdJS = "{0}.setSessionId({1}); " + Environment.NewLine;

        /// <summary>
        /// The Sets the Resource Id javascript...
        /// </summary>
        private readonly string setResourceIdJS = "{0}.setResourceId({1}); " + Environment.NewLine;

        /// <summary>
        /// The Sets the Case Reference javascript...
        /// </summary>
        private readonly string setCaseReferenceJS =
            "{0}.setCaseReference({1}); " + Environment.NewLine;

        /// <summary>
        /// The Sets the Case job Id javascript...
        /// </summary>
        private readonly string setCaseJobIdJS = "{0}.setCaseJobId({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the process..
        /// </summary>
        private readonly string setProcessJS = "{0}.setProcess('{1}'); " + Environment.NewLine;

        /// <summary>
        ///  the javascript to set the activity name.
        /// </summary>
        private readonly string setActivityNameJS = "{0}.setActivityName('{1}'); " + Environment.NewLine;

        /// <summary>
        ///  the javascript to set the activity type.
        /// </summary>
        private readonly string setActivityTypeJS = "{0}.setActivityType({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set whether only case tasks are shown.
        /// </summary>
        private readonly string setCaseTasksOnlyJS = "{0}.setCaseTasksOnly({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the priority of the activity. 
        /// </summary>
        private readonly string setPriorityJS = "{0}.setPriority('{1}'); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the priority comparison type of the activity. 
        /// </summary>
        private readonly string setPriorityTypeJS = "{0}.setPriorityType({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the query DuedateOrder type of the activity. 
        /// </summary>
        private readonly string setDueDateOrderJS = "{0}.setDueDateType({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the query assigned to type of the activity. 
        /// </summary>
        private readonly string setAssignedToJS = "{0}.setAssignedTo({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the activity SLA type. 
        /// </summary>
        private readonly string setActivitySLAJS = "{0}.setActivitySLA({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the Job SLA type. 
        /// </summary>
        private readonly string setJobSLAJS = "{0}.setJobSLA({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the due date filter type. 
        /// </summary>
        private readonly string setDueDateTypeJS = "{0}.setDueDateFilterType({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set from due date filter.
        /// </summary>
        private readonly string setFromDueDateJS = "{0}.setFromDueDate({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set to due date filter.
        /// </summary>
        private readonly string setToDueDateJS = "{0}.setToDueDate({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the job state filter. 
        /// </summary>
        private readonly string setJobStateJS = "{0}.setJobState({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the meta data info for work queue rendering. 
        /// </summary>
        private readonly string setMetaDataInfoJS = "{0}.setMetaDataInfo({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set data columns info for work queue rendering. 
        /// </summary>
        private readonly string setWorkQueueColumnsJS = "{0}.setWorkQueueColumns({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to add data columns to data store. 
        /// </summary>
        private readonly string populateWorkQueueDataStoreFieldsJS =
            "{0}.populateWorkQueueDataStoreFields(); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set work queue identity. 
        /// </summary>
        private readonly string setWorkTypeJS = "{0}.setWorkType({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set search option enabled/disabled. 
        /// </summary>
        private readonly string setShowSearchOptionJS = "{0}.setShowSearchOption({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set paging bar enabled/disabled. 
        /// </summary>
        private readonly string setShowPagingBarJS = "{0}.setShowPagingBar({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set ShowColumnNames enabled/disabled. 
        /// </summary>
        private readonly string setShowColumnNamesJS = "{0}.setShowColumnNames({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set ShowAlternateRowColor enabled/disabled. 
        /// </summary>
        private readonly string setShowAlternateRowColorJS = "{0}.setShowAlternateRowColor({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set allow auto complete option enabled/disabled. 
        /// </summary>
        private readonly string setAllowAutoCompleteJS = "{0}.setAllowAutoComplete({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set allow reassign option enabled/disabled. 
        /// </summary>
        private readonly string setAllowReassignJS = "{0}.setAllowReassign({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set allowAddNote option enabled/disabled. 
        /// </summary>
        private readonly string setAllowAddNoteJS = "{0}.setAllowAddNote({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set Allow ViewJob option enabled/disabled. 
        /// </summary>
        private readonly string setAllowViewJobJS = "{0}.setAllowViewJob({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the title text. 
        /// </summary>
        private readonly string setTitleTextJS = "{0}.setTitleText({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the sort column. 
        /// </summary>
        private readonly string setSortColumnJS = "{0}.setSortColumn({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the sort order. 
        /// </summary>
        private readonly string setSortOrderJS = "{0}.setSortOrder({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set maximum activities retrieved.
        /// </summary>
        private readonly string setActivitiesToRetrieveJS =
            "{0}.setActivitiesToRetrieve({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set pagesize. 
        /// </summary>
        private readonly string setPageSizeJS = "{0}.setPageSize({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the back color. 
        /// </summary>
        private readonly string setBackColorJS = "{0}.setBackColor({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the fore color. 
        /// </summary>
        private readonly string setForeColorJS = "{0}.setForeColor({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set the font. 
        /// </summary>
        private readonly string setFontJS = "{0}.setFont({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set query editor to True/False. 
        /// </summary>
        private readonly string setShowQueryEditorJS = "{0}.setShowQueryEditor({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set query types. 
        /// </summary>
        private readonly string setQueryTypesJS = "{0}.setQueryTypes({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set initialization query. 
        /// </summary>
        private readonly string setInitializationQueryJS = "{0}.setInitializationQuery('{1}'); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set initialization query Name. 
        /// </summary>
        private readonly string setInitializationQueryNameJS = "{0}.setInitializationQueryName('{1}'); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set IsWorkQueueControl enabled. 
        /// </summary>
        private readonly string setIsWorkQueueControlJS = "{0}.setIsWorkQueueControl({1}); " + Environment.NewLine;

        /// <summary>
        /// The javascript to set queryTotalReturned enabled. 
        /// </summary>
        private readonly string setReturnQueryTotalJS = "{0}.setReturnQueryTotal({1}); " + Environment.NewLine;
        #endregion

        #region Constructor
        /// <summary>
        /// Initalizes a new instance of the <see cref="WorkQueueControlDeployer" /> class.
        /// </summary>
        /// <param name="cellOrientation">Identifies the layout cell that the form control will appear in.</param>
        /// <param name="formControl">The form control that this deployer is for.</param>
        /// <param name="form">The form that is being rendered.</param>
        /// <param name="theme">The theme to which this form is being rendered.</param>
        /// <param name="formTargetDevice">The device for which the form is being rendered.</param>
        public WorkQueueControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {

        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Deploys the form control.
        /// </summary>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="isDefaultSite">checks if default site</param>
        /// <returns>
        /// The strongly typed representation of this form control.
        /// </returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The cast yields null when FormControl is not a WorkQueueControl, and the control is
            // used without a check below.
            WorkQueueControl workQueueControl = FormControl as WorkQueueControl;

            // Call for common rules.
            var formControlOutput = base.Deploy(formTargetDevice, isDefaultSite);

            // Deploy the client side code
            DeployClientSideCode(formControlOutput, workQueueControl);

            return formControlOutput;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// This method will deploy the client side JS for this control.
        /// </summary>
        /// <param name="formOutput">The form controls output to generate the JS code for. </param>
        /// <param name="control">The form control that needs to be rendered.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:UsePropertiesWhereAppropriate", Justification = "Should be converted to lower case")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, WorkQueueControl control)
        {
            // Only formOutput is validated here; control is used as given.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // A single serializer turns the font, metadata, columns and work type identity into
            // JSON object literals.
            JavaScriptSerializer oSerializer = new JavaScriptSerializer();
            // The template is loaded first, and its @…@ placeholders are replaced before any
            // statement is appended. The Id is prefixed with an underscore, so Id "12" becomes
            // '_12'.
            formOutput.ClientSideCode.LoadFromTemplate(WorkQueueJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);

            //add the method that initialized the work queue
            formOutput.ClientSideCode.AddCodeStatement("var initWorkQueueControl = function() {", IndentLevel.Three);

            // Session Id and resource Id are optional and are skipped when null. Case reference,
            // case job Id and job state below are dereferenced without a check, so they must
            // always be set.
            if (control.SessionId != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// set session Id ", IndentLevel.Four);

                // For a non-static source, Name is the name of another form control. The script
                // then reads that control's value in the browser through dataHelper.retrieveData.
                // For a static source, Name itself is the value and is written as a single-quoted
                // literal.
                if (control.SessionId.Source != Core.Model.Enumerations.ParameterSource.Static)
                {
                    // The session Id lookup passes true as the last argument; the resource, case
                    // and job lookups below pass false.
                    var controlType = GeneralConstants.DetermineControlType(control.SessionId.Name, Form, true);

                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            setSessionIdJS,
                            ControlVariableName,
                            string.Format(CultureInfo.InvariantCulture, GetControlValue, control.SessionId.Name, controlType)),
                        IndentLevel.Four);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, setSessionIdJS, ControlVariableName, "'" + control.SessionId.Name + "'"), IndentLevel.Four);
                }
            }

            if (control.ResourceId != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// set resource Id ", IndentLevel.Four);
                if (control.ResourceId.Source != Core.Model.Enumerations.ParameterSource.Static)
                {
                    var controlType = GeneralConstants.DetermineControlType(control.ResourceId.Name, Form, false);

                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            setResourceIdJS,
                            ControlVariableName,
                            string.Format(CultureInfo.InvariantCulture, GetControlValue, control.ResourceId.Name, controlType)),
                        IndentLevel.Four);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            setResourceIdJS,
                            ControlVariableName,
                            "'" + control.ResourceId.Name + "'"),
                        IndentLevel.Four);
                }
            }

            formOutput.ClientSideCode.AddCommentStatement("// set case Reference ", IndentLevel.Four);
            if (control.CaseReference.Source != Core.Model.Enumerations.ParameterSource.Static)
            {
                var controlType = GeneralConstants.DetermineControlType(control.CaseReference.Name, Form, false);

                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setCaseReferenceJS,
                        ControlVariableName,
                        string.Format(CultureInfo.InvariantCulture, GetControlValue, control.CaseReference.Name, controlType)),
                    IndentLevel.Four);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setCaseReferenceJS,
                        ControlVariableName,
                        "'" + HttpUtility.JavaScriptStringEncode(control.CaseReference.Name) + "'"),
                    IndentLevel.Four);
            }

            formOutput.ClientSideCode.AddCommentStatement("// set case Id ", IndentLevel.Four);
            if (control.CaseJobId.Source != Core.Model.Enumerations.ParameterSource.Static)
            {
                var controlType = GeneralConstants.DetermineControlType(control.CaseJobId.Name, Form, false);

                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setCaseJobIdJS,
                        ControlVariableName,
                        string.Format(CultureInfo.InvariantCulture, GetControlValue, control.CaseJobId.Name, controlType)),
                    IndentLevel.Four);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setCaseJobIdJS, ControlVariableName, "'" + control.CaseJobId.Name + "'"), IndentLevel.Four);
            }

            formOutput.ClientSideCode.AddCommentStatement("// set Job State ", IndentLevel.Four);
            if (control.JobState.Source != Core.Model.Enumerations.ParameterSource.Static)
            {
                var controlType = GeneralConstants.DetermineControlType(control.JobState.Name, Form, false);

                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setJobStateJS,
                        ControlVariableName,
                        string.Format(CultureInfo.InvariantCulture, GetControlValue, control.JobState.Name, controlType)),
                    IndentLevel.Four);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setJobStateJS,
                        ControlVariableName,
                        "'" + control.JobState.Name + "'"),
                    IndentLevel.Four);
            }
            
            //end method
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Three);
            //call the method that initializes the work queue
            formOutput.ClientSideCode.AddCodeStatement("initWorkQueueControl();", IndentLevel.Three);
            // These comment lines are written even when the matching colour or font is absent.
            formOutput.ClientSideCode.AddCommentStatement("// set Back Color ", IndentLevel.Three);

            // Colours are sent only when non-empty, after conversion by ConvertColor, as quoted
            // strings.
            if (!string.IsNullOrEmpty(control.BackColor))
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                       CultureInfo.InvariantCulture,
                        setBackColorJS,
                        ControlVariableName,
                        "'" + GeneralConstants.ConvertColor(control.BackColor) + "'"),
                    IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// set Fore Color ", IndentLevel.Three);

            if (!string.IsNullOrEmpty(control.ForeColor))
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                       CultureInfo.InvariantCulture,
                        setForeColorJS,
                        ControlVariableName,
                        "'" + GeneralConstants.ConvertColor(control.ForeColor) + "'"),
                    IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// set Font ", IndentLevel.Three);

            if (control.Font != null)
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setFontJS, ControlVariableName, oSerializer.Serialize(control.Font)),
                    IndentLevel.Three);
            }

            // The activity name and priority templates wrap the value in single quotes. Activity
            // type, assigned-to and the SLA values are sent as enum integers.
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, setActivityNameJS, ControlVariableName, control.ActivityName), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, setActivityTypeJS, ControlVariableName, (int)control.ActivityType), IndentLevel.Three);
            // Boolean.ToString yields "True" or "False", so it is lower-cased to form a script
            // literal: true becomes "true". The same applies to every flag below.
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(
                    CultureInfo.InvariantCulture,
                    setCaseTasksOnlyJS,
                    ControlVariableName,
                    control.CaseTasksOnly.ToString().ToLowerInvariant()),
                    IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, setPriorityJS, ControlVariableName, control.Priority), IndentLevel.Three);
            // IsWorkQueueControl is always sent as true by this deployer.
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, setIsWorkQueueControlJS, ControlVariableName, true.ToString().ToLowerInvariant()), IndentLevel.Three);
           
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, setPriorityTypeJS, ControlVariableName, control.PriorityType), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, setDueDateOrderJS, ControlVariableName, control.DueDateType), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, setAssignedToJS, ControlVariableName, (int)control.AssignedTo), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, setActivitySLAJS, ControlVariableName, (int)control.ActivitySLA), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, setJobSLAJS, ControlVariableName, (int)control.JobSLA), IndentLevel.Three);
            // Due date settings are optional. When present, the filter type is always sent, and
            // each bound is sent only when non-empty.
            if (control.DueDateSettings != null)
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setDueDateTypeJS, ControlVariableName, (int)control.DueDateSettings.DueDateFilterType),
                        IndentLevel.Three);
                if (!string.IsNullOrEmpty(control.DueDateSettings.SinceOrFromDate.DueDate))
                {
                    // The due date text is inserted as given, without quotes, so it must already
                    // be a valid script expression.
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            setFromDueDateJS,
                            ControlVariableName,
                            control.DueDateSettings.SinceOrFromDate.DueDate),
                        IndentLevel.Three);
                }

                if (!string.IsNullOrEmpty(control.DueDateSettings.ToDate.DueDate))
                {
                    formOutput.ClientSideCode.AddCodeStatement(
                        string.Format(CultureInfo.InvariantCulture, setToDueDateJS, ControlVariableName, control.DueDateSettings.ToDate.DueDate),
                        IndentLevel.Three);
                }
            }

            if (!string.IsNullOrEmpty(control.Process))
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setProcessJS, ControlVariableName, control.Process), IndentLevel.Three);
            }

            if (control.Metadata != null)
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setMetaDataInfoJS, ControlVariableName, oSerializer.Serialize(control.Metadata)),
                    IndentLevel.Three);
            }

            if (control.WorkQueueInfo != null)
            {
                // Each column's DisplayName is replaced in the model by its "columndisplayname"
                // mapping, keyed by control Id, an underscore and the column name. For example,
                // control "wq1" and column "Status" look up "wq1_Status". An empty or missing
                // mapping keeps the existing name. This must run before the columns are serialised
                // below, or the script would carry the unmapped names.
                foreach (var column in control.WorkQueueInfo.Columns)
                {
                    string toValidate = control.Id + "_" + column.Name;
                    string stringMappingValue = GeneralConstants.GetStringMapping(
                        Form.StringMappingsCollection, toValidate, "columndisplayname");
                    column.DisplayName = string.IsNullOrEmpty(stringMappingValue) ? column.DisplayName : stringMappingValue;
                }

                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setWorkQueueColumnsJS, ControlVariableName, oSerializer.Serialize(control.WorkQueueInfo.Columns)),
                    IndentLevel.Three);
                formOutput.ClientSideCode.AddCommentStatement(
                    "// add the fields to the data store accordingly(depending upon columns created)", IndentLevel.Three);
                // This must come after setWorkQueueColumns, because the data store fields are
                // built from the columns already set on the client.
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, populateWorkQueueDataStoreFieldsJS, ControlVariableName), IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture, setWorkTypeJS, ControlVariableName, oSerializer.Serialize(control.WorkQueueInfo.Identity)),
                        IndentLevel.Three);
            }
            
            formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setShowSearchOptionJS, ControlVariableName, control.ShowSearchOption.ToString().ToLowerInvariant()), IndentLevel.Three);
            // When the search option is off, the query editor is always sent as false, whatever
            // ShowQueryEditor holds.
            formOutput.ClientSideCode.AddCodeStatement(
                   string.Format(CultureInfo.InvariantCulture, setShowQueryEditorJS, ControlVariableName, !control.ShowSearchOption ? "false" : control.ShowQueryEditor.ToString().ToLowerInvariant()), IndentLevel.Three);
            // Query types are sent only when ShowQueryEditor is false; otherwise 0 is written. For
            // example, ShowQueryEditor true with any QueryType emits setQueryTypes(0). This tests
            // the raw ShowQueryEditor value, not the one forced to false on the line above.
            formOutput.ClientSideCode.AddCodeStatement(
                   string.Format(CultureInfo.InvariantCulture, setQueryTypesJS, ControlVariableName, !control.ShowQueryEditor ? (short)control.QueryType : 0), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setShowPagingBarJS, ControlVariableName, control.ShowPagingBar.ToString().ToLowerInvariant()), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setShowColumnNamesJS, ControlVariableName, control.ShowColumnNames.ToString().ToLowerInvariant()), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setShowAlternateRowColorJS, ControlVariableName, control.ShowAlternateRowColor.ToString().ToLowerInvariant()), IndentLevel.Three);

            string titleStringMappingId = control.Id;
            // The title mapping is keyed by the control Id alone. The mapped value is passed to
            // Forms.Common.Lang.GetLocaleString, so the text is resolved in the browser. No
            // setTitleText call is emitted when no non-empty mapping exists.
            string stringMappingTitle = this.Form.StringMappingsCollection.Exists(mapping => mapping.ControlID == titleStringMappingId) ?
                this.Form.StringMappingsCollection.Find(mapping => mapping.ControlID == titleStringMappingId).StringId :
                null;
            if (!string.IsNullOrEmpty(stringMappingTitle))
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setTitleTextJS, ControlVariableName, string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", stringMappingTitle)), IndentLevel.Three);
            }

            // Sort column and sort order are sent as enum integers, formatted with the invariant
            // culture.
            formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setSortColumnJS,
                        ControlVariableName,
                        ((int)control.SortColumn).ToString(CultureInfo.InvariantCulture)),
                        IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setAllowAutoCompleteJS, ControlVariableName, control.AllowAutoComplete.ToString().ToLowerInvariant()), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setSortOrderJS, ControlVariableName, ((int)control.SortOrder).ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setAllowAddNoteJS, ControlVariableName, control.AllowAddNote.ToString().ToLowerInvariant()), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setAllowViewJobJS, ControlVariableName, control.AllowViewJob.ToString().ToLowerInvariant()), IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setAllowReassignJS, ControlVariableName, control.AllowReassign.ToString().ToLowerInvariant()), IndentLevel.Three);
            // The counts use the invariant culture, so the number never carries group separators
            // from the server culture.
            formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        setActivitiesToRetrieveJS,
                        ControlVariableName,
                        control.NumberOfActivitiesToRetrieve.ToString(CultureInfo.InvariantCulture)),
                        IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(
                        CultureInfo.InvariantCulture, setPageSizeJS, ControlVariableName, control.PageSize.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
            // The visibility statement is added before the show call below.
            DeployVisibleProperty(formOutput, control.Visible, false);

            // The initialisation query is emitted only when all of these hold: the form's site is
            // not the default site, the search option is hidden, and the query has a non-empty Id.
            // This test reads Form.Site, not the isDefaultSite argument passed to Deploy.
            if (!this.Form.Site.IsDefaultSite && !control.ShowSearchOption && control.InitializeQuery != null && !string.IsNullOrEmpty(control.InitializeQuery.Id))
            {
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setInitializationQueryJS, ControlVariableName, control.InitializeQuery.Id), IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setInitializationQueryNameJS, ControlVariableName, HttpUtility.JavaScriptStringEncode(control.InitializeQuery.Name)), IndentLevel.Three);
            }

            // The show call comes after every setter, so the control is configured before it is
            // displayed.
            formOutput.ClientSideCode.AddCommentStatement("// show Workqueue Control", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, ShowControlJS, ControlVariableName), IndentLevel.Three);

            // Registered after the control is shown, this handler re-runs initWorkQueueControl so
            // values read through dataHelper are fetched again once the form initialises. It then
            // raises the control's own OnInitialiseForm event. The doubled braces in the format
            // string become single braces in the script.
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(
                    CultureInfo.InvariantCulture,
                    "thisForm.on('OnInitialiseForm', function () {{ initWorkQueueControl(); {0}.fireEvent('OnInitialiseForm'); }}, thisForm);",
                    ControlVariableName),
                IndentLevel.Three);

            // Query total is set after the OnInitialiseForm handler is registered, so it is in
            // place before that event fires.
            formOutput.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, setReturnQueryTotalJS, ControlVariableName, control.ReturnQueryTotal.ToString().ToLowerInvariant()), IndentLevel.Three);
            // The finished script is attached to the output under the control's variable name.
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }
        #endregion
    }
}
