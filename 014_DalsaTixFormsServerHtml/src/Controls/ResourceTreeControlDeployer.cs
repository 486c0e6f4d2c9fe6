using System;
using System.Globalization;
using System.Web.Script.Serialization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using Agility.Common.Validation;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// This class is responsible for deploying the Forms.Controls.ResourceTreeControl.
    /// The deployed control is modal dialog screen which contains Agility specific trees dialog.
    /// </summary>
    public class ResourceTreeControlDeployer : FormControlDeployer
    {
        /// <summary>
        /// The client side code that retrieves the value of another control
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        /// <summary>
        /// The client side code to be inserted into the parent container
        /// </summary>
        private readonly string ResourceControlJS = "\t\t\t var @ControlVarName@ = this.controlManager.createResourceTreeControl('@Name@',@MultiSelect@, '@Id@'); " + Environment.NewLine + "\t\t thisForm.controlManager.addControlToCollection(@ControlVarName@);" + Environment.NewLine;

        /// <summary>
        /// The placeholder in ResourcecontrolJS that needs to be substituted with the value of hte multiselect property
        /// </summary>
        private readonly string MultiSelectPlaceholder = "@MultiSelect@";

        /// <summary>
        /// The JavaScript part of admin registration that is resposible for setting the session id
        /// </summary>
        private readonly string setSessionIdJS = "{0}.setSessionId({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for showing the categories or not
        /// </summary>
        private readonly string setShowCategoriesJS = "{0}.setShowCategories({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for setting a specific category
        /// </summary>
        private readonly string setCategoryJS = "{0}.setCategory('{1}'); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for showing the groups or not
        /// </summary>
        private readonly string setShowGroupsJS = "{0}.setShowGroups({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for showing the icons or not
        /// </summary>
        private readonly string setShowIconsJS = "{0}.setShowIcons({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for showing the workers or not
        /// </summary>
        private readonly string setShowWorkersJS = "{0}.setShowWorkers({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for showing the external users or not
        /// </summary>
        private readonly string setShowExternalUsersJS = "{0}.setShowExternalUsers({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for showing the roles or not
        /// </summary>
        private readonly string setShowRolesJS = "{0}.setShowRoles({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for showing the role memebers or not
        /// </summary>
        private readonly string setShowRoleMembersJS = "{0}.setShowRoleMembers({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for showing the supervisor options only
        /// </summary>
        private readonly string setShowSupervisorsOnlyJS = "{0}.setShowSupervisorsOnly({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for showing the subordinate options only
        /// </summary>
        private readonly string setShowSubordinatesOnly = "{0}.setShowSubordinatesOnly({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of setting the subordinate types
        /// </summary>
        private readonly string setSubordinateType = "{0}.setSubordinateType({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for setting the process id
        /// </summary>
        private readonly string setProcessIdJS = "{0}.setProcessId('{1}'); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for setting the supervisor level
        /// </summary>
        private readonly string setManagerialLevelJS = "{0}.setManagerialLevel({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for setting the Include All Category option
        /// </summary>
        private readonly string setIncludeAllCategoryJS = "{0}.setIncludeAllCategory({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for allowing the selection of workers
        /// </summary>
        private readonly string setAllowSelectWorkersJS = "{0}.setAllowSelectWorkers({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for allowing the selection of roles
        /// </summary>
        private readonly string setAllowSelectRolesJS = "{0}.setAllowSelectRoles({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for allowing the selection of role members
        /// </summary>
        private readonly string setAllowSelectRoleMembersJS = "{0}.setAllowSelectRoleMembers({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for allowing the selection of external users
        /// </summary>
        private readonly string setAllowSelectExternalUsersJS = "{0}.setAllowSelectExternalUsers({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for allowing the selection of groups
        /// </summary>
        private readonly string setAllowSelectGroupsJS = "{0}.setAllowSelectGroups({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for setting the flag to indicate whether to include user or user's team members
        /// </summary>
        private readonly string setIncludeUserJS = "{0}.setIncludeUser({1}); " + Environment.NewLine;

        /// <summary>
        /// The JavaScript part of admin registration that is responsible for allowing the selection of categories
        /// </summary>
        private readonly string setAllowSelectCategoriesJS = "{0}.setAllowSelectCategories({1}); " + Environment.NewLine;
        
        /// <summary>
        /// The JavaScript part of admin registration that is responsible for setting the supervisor ID
        /// </summary>
        private readonly string setSupervisorIdJS = "{0}.setSupervisorId('{1}'); " + Environment.NewLine;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceTreeControlDeployer"/>.
        /// </summary>
        /// <param name="cellOrientation"><see cref="FormTableControlDeployer"/> for detail.</param>
        /// <param name="formControl"><see cref="FormTableControlDeployer"/> for detail.</param>
        /// <param name="events"><see cref="FormTableControlDeployer"/> for detail.</param>
        /// <param name="form"><see cref="FormTableControlDeployer"/> for detail.</param>
        /// <param name="theme"><see cref="FormTableControlDeployer"/> for detail.</param>
        /// <param name="formTargetDevice"><see cref="FormDeployer"/> for detail.</param>
        public ResourceTreeControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
            // Height and width are not emitted by the base deployer for this control.
            // DeployClientSideCode calls SetHeightAndWidth itself, because the size it sends
            // depends on whether a label is shown and where it sits.
            DeployHeightAndWidth = false;
        }

        /// <summary>
        /// Deploy the <see cref="ResourceTreeControl"/>.
        /// </summary> 
        /// <param name="formTargetDevice"><see cref="FormTargetDevice" /> to generate out target to.</param>
        /// <param name="isDefaultSite"><see cref="FormsDeployer"/> for detail.</param>
        /// <returns><see cref="FormControlDeployerOutput"/> contains deployed item.</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            ResourceTreeControl resourceTreeControl = FormControl as ResourceTreeControl;
            // The base deployer builds the output first. Everything this class generates is
            // appended to that output, so the base code comes before the resource tree code in the
            // client script.
            FormControlDeployerOutput result = base.Deploy(formTargetDevice, isDefaultSite);
   
            DeployClientSideCode(result, resourceTreeControl, formTargetDevice);

            // Server-side events are deployed only for single-select controls. The client-side
            // event code and the Consume Categories option below follow the same rule, so a
            // multi-select control gets none of the three.
            if (!resourceTreeControl.MultiSelect)
            {
                DeployServerSideEvents(result, resourceTreeControl);
            }

            return result;
        }

        /// <summary>
        /// Deploy only the visible state for the control if there is also a hidden flag associated with the control.
        /// If a hidden flag is given, when rendering on the view (client-side code) the hidden flag should be checked
        /// and ensure that the control is not being overridden.
        /// </summary>
        /// <param name="formOutput"><see cref="DeployerOutput" /> collects all dependencies in deployment.</param>
        /// <param name="control">The control in which the visible state will be deployed for</param>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
        {
            // Both the visible state and the hidden state are deployed for this control, not only
            // the visible state.
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        /// <summary>
        /// Deploys the client-side specific code for the ResourceTreeControl
        /// </summary>
        /// <param name="formOutput">The output object that gets updated with dependencies and client-side code after the deploy method is called.</param>
        /// <param name="control">The ResourceTreeControl object in the Forms object model representing the resourcetree control being deployed</param>
        /// <param name="formTargetDevice">Indicates the <see cref="FormTargetDevice"/> being targeted for deployment</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:UsePropertiesWhereAppropriate", Justification = "Should be converted to lower case")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, ResourceTreeControl control, FormTargetDevice formTargetDevice)
        {
            // Only formOutput is checked here. The control argument is used directly afterwards.
            ArgumentValidator.ValidateForNotNull(nameof(formOutput), formOutput);

            // This serializer is used only for the category value.
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            formOutput.ClientSideCode.LoadFromTemplate(ResourceControlJS);
            // The client-side id is the model id with a leading underscore.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);
            // bool.ToString() gives "True" or "False". It is lower-cased here and in every setter
            // below so the script receives the literals true and false; this is also why the
            // CA1308 lower-case warning is suppressed.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder(MultiSelectPlaceholder, control.MultiSelect.ToString().ToLowerInvariant());

            // This comment is written into the generated script ahead of the label code. The
            // session id itself is set later, inside initResourceTreeProperties.
            formOutput.ClientSideCode.AddCommentStatement("// set session Id ", IndentLevel.Three);

            // Label code and label-adjusted sizing are emitted only when a label exists and
            // ShowLabel is set. Otherwise the control is sized by its own height and width alone.
            if (control.Label != null && control.ShowLabel)
            {
                string labelString = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')",
                    GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Label.Id, "text"));
   
                formOutput.ClientSideCode.AddCommentStatement("// Set resourcetree label", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelJS, ControlVariableName, labelString), IndentLevel.Three);

                formOutput.ClientSideCode.AddCommentStatement("// Set resourcetree label Align", IndentLevel.Three);
                // Any position other than Left is treated as a label on top, both for alignment
                // and for sizing.
                if (control.LabelPosition == LabelPosition.Left)
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, ControlVariableName, "left"), IndentLevel.Three);
                    // A label on the left sits beside the control, so the label width is added to
                    // the control width and the height is unchanged. For example, a 100-wide label
                    // with a 200-wide control gives a width of 300.
                    SetHeightAndWidth(formOutput, control.Height, control.Label.Width + control.Width, control.PercentageWidth);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, ControlVariableName, "top"), IndentLevel.Three);
                    // A label on top adds its height to the control's height, and the label counts
                    // as at least 20 units. For example, a 12-high label over a 150-high control
                    // gives 20 + 150 = 170, while a 30-high label gives 180. The width stays the
                    // control's own width.
                    SetHeightAndWidth(formOutput, (control.Label.Height < 20d ? 20d : control.Label.Height) + control.Height, control.Width, control.PercentageWidth);
                }

                formOutput.ClientSideCode.AddCommentStatement("// Set resourcetree label height", IndentLevel.Three);
                // Label sizes are formatted with the invariant culture so decimals use "." in the
                // script, whatever the server's locale.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(
                    CultureInfo.InvariantCulture, SetLabelHeightJS, ControlVariableName, control.Label.Height.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);

                formOutput.ClientSideCode.AddCommentStatement("// Set resourcetree label width", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(
                    CultureInfo.InvariantCulture, SetLabelWidthJS, ControlVariableName, control.Label.Width.ToString(CultureInfo.InvariantCulture)), IndentLevel.Three);
            }
            else
            {
                SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);
            }

            // The session id is set inside a named function so the same assignment can run twice:
            // once now, and again on OnInitialiseForm. When the id comes from another control, its
            // value is read at each call rather than fixed at deploy time.
            formOutput.ClientSideCode.AddCodeStatement("var initResourceTreeProperties = function() {", IndentLevel.Three);

            // Set the session id. This could be a hard coded value, a user input, or a value from another control.
            string controlType;
            // Any source other than Manual means the session id names another control on the form.
            // The generated script then reads that control's value at run time, using the data
            // type that DetermineControlType finds for it.
            if (control.SessionId.Source != ParameterSource.Manual)
            {
                controlType = GeneralConstants.DetermineControlType(control.SessionId.Name, Form, true);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, 
                    setSessionIdJS, ControlVariableName, string.Format(CultureInfo.InvariantCulture, GetControlValue, control.SessionId.Name, controlType)), IndentLevel.Four);
            }
            else
            {
                // A manual session id is a fixed value, so it is written into the script as a
                // quoted string literal.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(
                    CultureInfo.InvariantCulture, setSessionIdJS, ControlVariableName, "'"+control.SessionId.Name+"'"), IndentLevel.Four);
            }

            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Three);

            formOutput.ClientSideCode.AddCodeStatement("initResourceTreeProperties();", IndentLevel.Three);

            // This registers the init function to run again when the form raises OnInitialiseForm.
            // Because of this, a session id bound to another control picks up that control's value
            // once the form has initialised.
            formOutput.ClientSideCode.AddCodeStatement("thisForm.on('OnInitialiseForm', function(){{initResourceTreeProperties();}}, thisForm);", IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Show Categories ", IndentLevel.Three);
            // Show Categories is always emitted, even when no specific category is set below.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setShowCategoriesJS, ControlVariableName, control.ShowCategories.ToString().ToLowerInvariant()), IndentLevel.Three);

            if (control.Category != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// set Show Categories ", IndentLevel.Three);
                // The category is passed through JavaScriptSerializer before it is placed into the
                // setCategory template. No category call is emitted when Category is null.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setCategoryJS, ControlVariableName, serializer.Serialize(control.Category)), IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// set Show Groups", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setShowGroupsJS, ControlVariableName, control.ShowGroups.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Show Workers", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setShowWorkersJS, ControlVariableName, control.ShowWorkers.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Show External Users", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setShowExternalUsersJS, ControlVariableName, control.ShowExternalUsers.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Show Roles", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setShowRolesJS, ControlVariableName, control.ShowRoles.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Show Role Members", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setShowRoleMembersJS, ControlVariableName, control.ShowRoleMembers.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Show Icons", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setShowIconsJS, ControlVariableName, control.ShowIcons.ToString().ToLowerInvariant()), IndentLevel.Three);

            // The process id is emitted only when it is present and non-empty, so the client keeps
            // its own default otherwise.
            if (control.ProcessId != null && !string.IsNullOrEmpty(control.ProcessId.Id))
            {
                formOutput.ClientSideCode.AddCommentStatement("// set process Id ", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setProcessIdJS, ControlVariableName, control.ProcessId.Id), IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// set Include All Category", IndentLevel.Three);
            // Include All Category is always sent, whether or not a process id or category was
            // set.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setIncludeAllCategoryJS, ControlVariableName, control.IncludeAllCategory.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Show Supervisors only", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setShowSupervisorsOnlyJS, ControlVariableName, control.SupervisorsOnly.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Show Subordinates Only", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setShowSubordinatesOnly, ControlVariableName, control.SubordinatesOnly.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Subordinate Type", IndentLevel.Three);
            // The subordinate type is sent as the integer value of the enum, not its name.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setSubordinateType, ControlVariableName, (int)control.SubordinateType), IndentLevel.Three);

            // Nothing is emitted for SupervisorLevel.None. Any other level is sent as its numeric
            // value, because the "d" format writes the enum as a decimal number.
            if (control.SupervisorLevel != SupervisorLevel.None)
            {
                formOutput.ClientSideCode.AddCommentStatement("// set Supervisor Level", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setManagerialLevelJS, ControlVariableName, control.SupervisorLevel.ToString("d")), IndentLevel.Three);
            }

            // The supervisor id is emitted only when a supervisor with a non-empty id is set.
            if (control.Supervisor != null && !string.IsNullOrEmpty(control.Supervisor.Id))
            {
                formOutput.ClientSideCode.AddCommentStatement("// set Supervisor Id ", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setSupervisorIdJS, ControlVariableName, control.Supervisor.Id), IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// set Consume Workers ", IndentLevel.Three);
            // The Consume* options control which kinds of nodes the user may select. The Show*
            // options above only control which kinds appear in the tree.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setAllowSelectWorkersJS, ControlVariableName, control.ConsumeWorkers.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Consume Groups ", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setAllowSelectGroupsJS, ControlVariableName, control.ConsumeGroups.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Consume Roles ", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setAllowSelectRolesJS, ControlVariableName, control.ConsumeRoles.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Consume Role Members ", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setAllowSelectRoleMembersJS, ControlVariableName, control.ConsumeRoleMembers.ToString().ToLowerInvariant()), IndentLevel.Three);

            formOutput.ClientSideCode.AddCommentStatement("// set Consume External Resource ", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setAllowSelectExternalUsersJS, ControlVariableName, control.ConsumeExternalUsers.ToString().ToLowerInvariant()), IndentLevel.Three);

            // Selecting categories is configured only in single-select mode.
            if (!control.MultiSelect)
            {
                formOutput.ClientSideCode.AddCommentStatement("// set Consume Categories ", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setAllowSelectCategoriesJS, ControlVariableName, control.ConsumeCategories.ToString().ToLowerInvariant()), IndentLevel.Three);
            }

            formOutput.ClientSideCode.AddCommentStatement("// set Include User ", IndentLevel.Three);
            // The IncludeUsersOnly property drives the client's setIncludeUser call.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setIncludeUserJS, ControlVariableName, control.IncludeUsersOnly.ToString().ToLowerInvariant()), IndentLevel.Three);

            // State is deployed after all the tree options are set, and before the event handlers
            // and label styling are added.
            DeployState(formOutput, control);

            if (!control.MultiSelect)
            {
                DeployClientSideEventCode(control, formOutput, formTargetDevice);
            }
            
            // An explicit label font is applied only when the label uses the Default style and
            // takes its style from the control. A label styled by CSS class gets its class
            // instead, and only when that class is non-empty. In any other case no label style is
            // emitted.
            if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.Control && control.Label.Font != null)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label font", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelStyleJS, ControlVariableName,
                    control.Label.Font.Name, control.Label.Font.Size, GeneralConstants.ConvertColor(control.Label.Font.Color), control.Label.Font.Bold.ToString().ToLowerInvariant(),
                    control.Label.Font.Italic.ToString().ToLowerInvariant(), control.Label.Font.Underline.ToString().ToLowerInvariant(), control.Label.Font.Strikeout.ToString().ToLowerInvariant(),
                    control.Label.Font.Overline.ToString().ToLowerInvariant(), control.Label.TextAlignment.ToString().ToLowerInvariant()), IndentLevel.Three);
            }
            else if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == StyleSource.CssClass && control.Label.Font != null
                && !string.IsNullOrEmpty(control.Label.Font.CssClass))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set dropdown label font", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelClsJS, ControlVariableName, control.Label.Font.CssClass), IndentLevel.Three);
            }
    
            // Cleanup is emitted after every other setter so that it runs last for this control.
            formOutput.ClientSideCode.AddCommentStatement("// Cleanup the control for caching", IndentLevel.Three);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, CleanupControlJS, ControlVariableName), IndentLevel.Three);

            // The control variable name is appended to the output item once all of the control's
            // script has been written.
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }
    }
}
