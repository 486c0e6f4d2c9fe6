/*
 * Generates the browser script for an entity instance form control and adds it to the output of
 * the base deployer. Deploy runs the base deployment first and then DeployClientSideCode. That
 * method fills a creation template with the control's name, id and script variable name, then
 * appends setter calls built from the format-string fields. Session and entity instance ids are
 * set inside a script function that runs once at load and again on each OnInitialiseForm event.
 * Definition id, definition name, permission flags, read-only flags and border are set only once.
 * A handler on OnLoadCompleted shows the control, and the variable name is finally passed to
 * AppendToItem.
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
    /// Deployer for entity instance controls; all of its output goes into the ClientSideCode of the
    /// FormControlDeployerOutput produced by the base class, and its script fields are readonly, so
    /// they are never changed after construction.
    /// </summary>
    public class EntityInstanceControlDeployer : FormControlDeployer
    {
        /// <summary>
        /// Script expression that reads a value when the script runs: {0} is the name of the form
        /// item holding it and {1} the TYPE member name, so a name txtId and type T give
        /// thisForm.dataHelper.retrieveData('txtId', Forms.Constants.TYPE.T).
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";
        private readonly String EntityInstanceJS = String.Concat("\t\t\t var @ControlVarName@ = this.controlManager.createEntityInstanceControl('@Name@', '@Id@'); ", Environment.NewLine);

        //Set Session Id
        private readonly String SetSessionIdJS = String.Concat("{0}.setSessionId({1}); ", Environment.NewLine);

        //Set Entity Definition Id
        private readonly String SetEntityDefIdJS = String.Concat("{0}.setEntityDefinitionId({1});", Environment.NewLine);

        //Set Entity Definition Name
        private readonly String SetEntityDefNameJS = String.Concat("{0}.setEntityDefinitionName({1});", Environment.NewLine);

        //Set Entity Instance Id
        private readonly String SetEntityInstanceIdJS = String.Concat("{0}.setEntityInstanceId({1});", Environment.NewLine);

        //Set Entity Instance AddEntity
        private readonly String SetAllowAddJS = String.Concat("{0}.setAllowAdd({1});", Environment.NewLine);

        //Set Entity Instance UpdateEntity
        private readonly String SetAllowUpdateJS = String.Concat("{0}.setAllowUpdate({1});", Environment.NewLine);

        //Set Entity Instance DeleteEntity
        private readonly String SetAllowDeleteJS = String.Concat("{0}.setAllowDelete({1});", Environment.NewLine);

        //Show Entity Instance
        private readonly String ShowEntityInstanceJS = String.Concat("thisForm.on('OnLoadCompleted',function(){@ControlVarName@.showEntityInstance();@ControlVarName@.callAfterRender();});", Environment.NewLine);

        //Set Border
        private readonly String SetBorderJS = String.Concat("{0}.setBorder({1}); ", Environment.NewLine);

        //Set Readonly Instance
        private readonly String SetReadonlyInstanceJS = String.Concat("{0}.setReadonlyInstance({1}); ", Environment.NewLine);

        //Set Readonly Fieds
        private readonly String SetReadonlyFieldsJS = String.Concat("{0}.setReadonlyFields({1}); ", Environment.NewLine);

        //set Rounded Corner
        private readonly String SetRoundedCorner = String.Concat("{0}.setRoundedCorner(); ", Environment.NewLine);


        #region Constructor

        /// <summary>
        /// Passes every argument through unchanged; the deployer keeps no state of its own beyond
        /// the script string fields.
        /// </summary>
        public EntityInstanceControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice) 
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }
        #endregion Constructor


        #region Deploy
        /// <summary>
        /// Deploy method for Entity instance control.
        /// </summary>
        /// <param name="formTargetDevice">Form Target Device</param>
        /// <returns>Returns Deployment Output.</returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // The as cast yields null for any other control type, and DeployClientSideCode reads
            // the control's members without a null check, so FormControl must be an
            // EntityInstanceControl here.
            EntityInstanceControl entityInstanceControl = FormControl as EntityInstanceControl;
            // The base output is produced first and the script below is added to its
            // ClientSideCode, so this call has to come before DeployClientSideCode.
            FormControlDeployerOutput deploymentOutput = base.Deploy(formTargetDevice, isDefaultSite);

            DeployClientSideCode(deploymentOutput, entityInstanceControl);

            return deploymentOutput;
        }

        #endregion


        #region Client Side Code

        /// <summary>
        /// CA1308 is suppressed because values are lower-cased on purpose: .NET prints booleans as
        /// True and False, while the generated script needs the literals true and false.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:UsePropertiesWhereAppropriate", Justification = "Should be converted to lower case")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, EntityInstanceControl control)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            formOutput.ClientSideCode.LoadFromTemplate(EntityInstanceJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            // The id gets an underscore prefix, so a control with Id 42 appears as '_42' in the
            // creation call.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            // The same variable name is later used as {0} in every setter format string, so all
            // generated calls target the object created here.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);

            // Opens a script function that is closed after the instance id; its body is emitted at
            // Level4 and runs again on each OnInitialiseForm event.
            formOutput.ClientSideCode.AddCodeStatement("var setEntityInstanceProperties = function() {", IndentLevel.Level3);

            #region SetSessionId

            formOutput.ClientSideCode.AddCommentStatement("// Set Session ID", IndentLevel.Level4);

            string sessionIdDataType;

            // A non-static session id is fetched from form data when the script runs, with its
            // type taken from DetermineControlType (called with true only for the session id in
            // this method); a static one is written as a quoted literal, so a Name of abc yields
            // setSessionId('abc').
            if (control.SessionId.Source != ParameterSource.Static)
            {
                sessionIdDataType = GeneralConstants.DetermineControlType(control.SessionId.Name, this.Form, true);

                formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetSessionIdJS,
                ControlVariableName, (String.Format(System.Globalization.CultureInfo.InvariantCulture, GetControlValue, control.SessionId.Name, sessionIdDataType))), IndentLevel.Level4);
            }
            else
                formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetSessionIdJS, ControlVariableName, "'" + control.SessionId.Name + "'"), IndentLevel.Level4);

            #endregion SetSessionId

            #region SetEntityInstanceId

            formOutput.ClientSideCode.AddCommentStatement("// Set Entity instanceid", IndentLevel.Level4);
            string entityInstanceDataType;

            // A null or empty instance id name emits the quoted EMPTY_STRING constant instead of a
            // retrieveData call, so setEntityInstanceId is still called.
            if (!string.IsNullOrEmpty(control.EntityInstanceId.Name))
            {
                entityInstanceDataType = GeneralConstants.DetermineControlType(control.EntityInstanceId.Name, this.Form, false);

                formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetEntityInstanceIdJS,
                ControlVariableName.Trim(), (String.Format(System.Globalization.CultureInfo.InvariantCulture, GetControlValue, control.EntityInstanceId.Name, entityInstanceDataType))), IndentLevel.Level4);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetEntityInstanceIdJS,
                ControlVariableName.Trim(), "'" + EMPTY_STRING + "'"), IndentLevel.Level4);
            }

            #endregion SetEntityInstanceId

            // Closes the function, runs it once immediately and registers it again for
            // OnInitialiseForm, so the session and instance ids are read from form data again
            // whenever the form is initialised; the definition values after this point are set
            // only once.
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement("setEntityInstanceProperties();", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement("thisForm.on('OnInitialiseForm', function(){setEntityInstanceProperties();}, thisForm);", IndentLevel.Level3);

            #region SetEntityDefinitionId

            formOutput.ClientSideCode.AddCommentStatement("// Set Entity Definition Id", IndentLevel.Level3);
            string entityDefintionIDDataType;

            // The definition id follows the same rule as the instance id but is emitted at Level3
            // outside the function, so it is evaluated once when the generated code runs.
            if (!string.IsNullOrEmpty(control.EntityDefinitionID.ID))
            {
                entityDefintionIDDataType = GeneralConstants.DetermineControlType(control.EntityDefinitionID.ID, this.Form, false);

                formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetEntityDefIdJS,
                ControlVariableName.Trim(), (String.Format(System.Globalization.CultureInfo.InvariantCulture, GetControlValue, control.EntityDefinitionID.ID, entityDefintionIDDataType))), IndentLevel.Level3);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetEntityDefIdJS,
                ControlVariableName.Trim(), "'" + EMPTY_STRING + "'"), IndentLevel.Level3);
            }

            #endregion SetEntityDefinitionId

            #region SetEntityDefinitionName

            formOutput.ClientSideCode.AddCommentStatement("// Set Entity Definition Name", IndentLevel.Level3);
            string entityDefinitionNameDataType;

            // A non-empty definition name is treated as the name of a form item, passed to
            // DetermineControlType and retrieveData, and is not written as literal text.
            if (!string.IsNullOrEmpty(control.EntityDefinitionName))
            {
                entityDefinitionNameDataType = GeneralConstants.DetermineControlType(control.EntityDefinitionName, this.Form, false);

                formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetEntityDefNameJS,
                ControlVariableName.Trim(), (String.Format(System.Globalization.CultureInfo.InvariantCulture, GetControlValue, control.EntityDefinitionName, entityDefinitionNameDataType))), IndentLevel.Level3);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetEntityDefNameJS,
                ControlVariableName.Trim(), "'" + EMPTY_STRING + "'"), IndentLevel.Level3);
            }

            #endregion SetEntityDefinitionName

            // Visibility is delegated to the inherited DeployVisibleProperty; its position here
            // fixes where its statements appear in the generated script, between the definition
            // settings and the permission flags.
            DeployVisibleProperty(formOutput, control.Visible, true);

            #region SetAllowAdd
            formOutput.ClientSideCode.AddCommentStatement("// Set Allow Add", IndentLevel.Level3);
            // A boolean flag's ToString gives True or False, which is lower-cased with the
            // invariant culture into a script literal, so AllowAdd false gives setAllowAdd(false);
            // the next four settings use the same conversion.
            formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetAllowAddJS,
                ControlVariableName, control.AllowAdd.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture)), IndentLevel.Level3);
            #endregion SetAllowAdd

            #region SetAllowUpdate
            formOutput.ClientSideCode.AddCommentStatement("// Set Allow Update", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetAllowUpdateJS,
                ControlVariableName, control.AllowUpdate.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture)), IndentLevel.Level3);
            #endregion SetAllowUpdate

            #region SetAllowDelete
            formOutput.ClientSideCode.AddCommentStatement("// Set Allow Delete", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetAllowDeleteJS,
                ControlVariableName, control.AllowDelete.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture)), IndentLevel.Level3);
            #endregion SetAllowDelete

            #region SetReadonlyInstance
            formOutput.ClientSideCode.AddCommentStatement("// Set ReadonlyInstance", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetReadonlyInstanceJS,
                ControlVariableName, control.ReadOnlyInstance.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture)), IndentLevel.Level3);

            #endregion SetReadonlyInstance

            #region SetReadonlyFields
            formOutput.ClientSideCode.AddCommentStatement("// Set ReadonlyFields", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetReadonlyFieldsJS,
                ControlVariableName, control.ReadOnlyFields.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture)), IndentLevel.Level3);

            #endregion SetReadonlyFields

            #region SetBorder

            if (!string.IsNullOrEmpty(control.Border.ToString()))
            {
                bool showBorder = true;
                // All emits setBorder(true), None emits setBorder(false), Rounded emits only
                // setRoundedCorner() with no setBorder call, and any other value adds no border
                // statement.
                switch (control.Border)
                {
                    case BorderStyle.All:

                        formOutput.ClientSideCode.AddCommentStatement("// Set Border", IndentLevel.Level3);
                        showBorder = true;

                        formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetBorderJS,
                        ControlVariableName, showBorder.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture)), IndentLevel.Level3);

                        break;

                    case BorderStyle.None:

                        formOutput.ClientSideCode.AddCommentStatement("// Set Border", IndentLevel.Level3);
                        showBorder = false;

                        formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetBorderJS,
                        ControlVariableName, showBorder.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture)), IndentLevel.Level3);

                        break;

                    case BorderStyle.Rounded:

                        formOutput.ClientSideCode.AddCommentStatement("// Set Rounded Corner", IndentLevel.Level3);

                        formOutput.ClientSideCode.AddCodeStatement(String.Format(System.Globalization.CultureInfo.InvariantCulture, SetRoundedCorner,
                        ControlVariableName), IndentLevel.Level3);

                        break;

                    default:
                        break;
                }
            }
            #endregion SetBorder

            formOutput.ClientSideCode.AddCommentStatement("// Show Entity instance control", IndentLevel.Level3);
            // The handler defers showEntityInstance and callAfterRender until OnLoadCompleted
            // fires, so showing the control waits for that event instead of running inline with
            // the setters.
            formOutput.ClientSideCode.AddCodeStatement(ShowEntityInstanceJS, IndentLevel.Level3);

            // ShowEntityInstanceJS is added with its @ControlVarName@ tokens still in place, so
            // this replacement must come after that AddCodeStatement or the show statement would
            // keep the literal token.
            formOutput.ClientSideCode.ReplaceCodePlaceholder("@ControlVarName@", ControlVariableName);

            // The control variable name is handed to AppendToItem only after every statement for
            // the control has been added.
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }



        #endregion Client Side Code
    }
}
