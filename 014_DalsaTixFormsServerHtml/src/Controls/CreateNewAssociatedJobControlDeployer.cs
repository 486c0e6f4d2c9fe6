/*
 * Builds the client-side JavaScript for a create-new-associated-job form control on top of the
 * output of the base FormControlDeployer. Deploy lets the base class produce its output first,
 * then DeployClientSideCode loads a creation template, fills its placeholders and appends setter
 * statements to the same ClientSideCode. Case reference, case job id and the optional session id
 * are set inside a per-control JavaScript function that runs once immediately and is registered
 * again for the form's OnInitialiseForm event. Each of these values is embedded as a literal or,
 * for non-constant sources, read at runtime through the GetControlValue template. Styling,
 * visibility, business-process flag and category follow, and the script ends by showing the
 * control and appending it under its variable name.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.FormsServer.Html.Deployer;
using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.FormsServer.Html.Constants;
using System.Web.Script.Serialization;

namespace DalsaTix.FormsServer.Html.Controls
{
    /// <summary>
    /// The Control class for Create New Associated Job Control
    /// </summary>
    public class CreateNewAssociatedJobControlDeployer : FormControlDeployer
    {
        #region constants
        /// <summary>
        /// Runtime lookup of a form value: {0} is the parameter name and {1} the type suffix on
        /// Forms.Constants.TYPE. For example, name CaseRef with type T gives
        /// thisForm.dataHelper.retrieveData('CaseRef', Forms.Constants.TYPE.T).
        /// </summary>
        const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";
        #endregion 

        #region variables
        /// <summary>
        /// In these setter templates {0} receives the control variable name and {1} a finished
        /// JavaScript expression, which must already carry its own quotes when it is a literal.
        /// </summary>
        private readonly string setSessionIdJS = "{0}.setSessionId({1}); " + Environment.NewLine;
        private string createNewAssociatedJobControlJS = "\t\t\t var @ControlVarName@ = this.controlManager.createCreateNewAssociatedJobControl('@Name@', '@Id@'); " + Environment.NewLine;
        private string setCaseReferenceJS = "{0}.setCaseReference({1}); " + Environment.NewLine;
        private string setCaseJobIdJS = "{0}.setCaseJobId({1}); " + Environment.NewLine;
        /// <summary>
        /// Instance copy of GetControlValue; it is formatted with a parameter name and the type
        /// from GeneralConstants.DetermineControlType.
        /// </summary>
        private string controlValue = GetControlValue;
        private string setBackColorJS = "{0}.setBackColor({1}); " + Environment.NewLine;
        private string setForeColorJS = "{0}.setForeColor({1}); " + Environment.NewLine;
        private string setFontJS = "{0}.setFont({1}); " + Environment.NewLine;
        private string setVisibleJS = "{0}.setVisible({1}); " + Environment.NewLine;
        /// <summary>
        /// {1} receives a lowercased boolean, so it reads as JavaScript true or false.
        /// </summary>
        private string setAllowBPCreationJS = "{0}.setAllowBusinessProcessCreation({1});" + Environment.NewLine;
        /// <summary>
        /// {1} is placed inside single quotes, so callers pass encoded string content; unlike the
        /// templates above, no newline is appended.
        /// </summary>
        private string setCategoryIdJS = "{0}.setCategoryId('{1}');";
        private string setCategoryNameJS = "{0}.setCategoryName('{1}');";
        #endregion

        /// <summary>
        /// initializes a new instance of the <see cref="CreateNewAssociatedJobControlDeployer" /> class.
        /// </summary>
        /// <param name="cellOrientation">The cell orientation.</param>
        /// <param name="formControl">The Form control.</param>
        /// <param name="form">The form definition.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="formTargetDevice">The target device.</param>
        public CreateNewAssociatedJobControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        { }


        /// <summary>
        /// Deploys the FormControl to HTML and CSS.
        /// </summary>
        /// <param name="formTargetDevice">The target Device.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        /// <returns>
        /// The output of the Deployer.
        /// </returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // DeployClientSideCode uses members of control without a null check, so FormControl
            // must be a CreateNewAssociatedJobControl.
            CreateNewAssociatedJobControl control = this.FormControl as CreateNewAssociatedJobControl;

            // we get the control output
            FormControlDeployerOutput formOutput = base.Deploy(formTargetDevice, isDefaultSite);

            // deploy the Control client javascript
            this.DeployClientSideCode(formOutput, control);

            // The returned output is the base output with this control's script added to its
            // ClientSideCode.
            return formOutput;
        }

        /// <summary>
        /// Deploys the visible state.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
        {
            // Replaces the default visible-state handling with the base helper that handles both
            // the visible and the hidden state.
            this.DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The Form control.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Should be in lower case")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, CreateNewAssociatedJobControl control)
        {
            // Only formOutput is validated; control is used directly.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // One serializer serves the Font object; EncodeJSString creates its own.
            JavaScriptSerializer serializer = new JavaScriptSerializer();

            // The template must be loaded before the placeholders are replaced.
            formOutput.ClientSideCode.LoadFromTemplate(this.createNewAssociatedJobControlJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            // The id gets an underscore prefix, so an Id of 42 becomes _42 in the script.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

            #region set common properties
            // Opens a function named after the control variable, so several such controls on one
            // form do not clash; its body is written at IndentLevel.Five until the closing brace.
            formOutput.ClientSideCode.AddCodeStatement("var setCaseProperties_" + this.ControlVariableName + " = function() {", IndentLevel.Four);
            #region set case Reference
            formOutput.ClientSideCode.AddCommentStatement("// set case Reference ", IndentLevel.Five);
            // Non-constant sources are read from form data at runtime; constants are embedded as
            // string literals.
            if (control.CaseReference.Source != ParameterSource.Constant)
            {
                // The third argument is false for the case reference and job id but true for the
                // session id; the result becomes the TYPE suffix.
                string setCaseReference = GeneralConstants.DetermineControlType(control.CaseReference.Name, this.Form, false);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setCaseReferenceJS, this.ControlVariableName, string.Format(System.Globalization.CultureInfo.InvariantCulture, this.controlValue, control.CaseReference.Name, setCaseReference)), IndentLevel.Five);
            }
            else
            {
                // The constant is encoded before quoting, so a value a"b is written as 'a\"b'.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setCaseReferenceJS, this.ControlVariableName, "'" + EncodeJSString(control.CaseReference.Name) + "'"), IndentLevel.Five);
            }
            #endregion
            #region set case Id
            formOutput.ClientSideCode.AddCommentStatement("// set case Id ", IndentLevel.Five);
            if (control.CaseJobId.Source != ParameterSource.Constant)
            {
                string setCaseJobId = GeneralConstants.DetermineControlType(control.CaseJobId.Name, this.Form, false);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setCaseJobIdJS, this.ControlVariableName, string.Format(System.Globalization.CultureInfo.InvariantCulture, this.controlValue, control.CaseJobId.Name, setCaseJobId)), IndentLevel.Five);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setCaseJobIdJS, this.ControlVariableName, "'" + control.CaseJobId.Name + "'"), IndentLevel.Five);
            }
            #endregion 
            #region set session Id
            formOutput.ClientSideCode.AddCommentStatement("// set session Id ", IndentLevel.Five);
            // The session id is optional and no setter is written when it is null, while
            // CaseReference and CaseJobId are read without a check and must be set.
            if (control.SessionId != null)
            {
                if (control.SessionId.Source != ParameterSource.Constant)
                {
                    string setSessionId = GeneralConstants.DetermineControlType(control.SessionId.Name, this.Form, true);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setSessionIdJS, this.ControlVariableName, string.Format(System.Globalization.CultureInfo.InvariantCulture, this.controlValue, control.SessionId.Name, setSessionId)), IndentLevel.Five);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setSessionIdJS, this.ControlVariableName, "'" + control.SessionId.Name + "'"), IndentLevel.Five);
                }
            }
            #endregion 
            // Closes the function opened above; the following lines depend on it being defined
            // first.
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Four);
            // Runs the function once right away so the case values are set when the control is
            // created.
            formOutput.ClientSideCode.AddCodeStatement("setCaseProperties_" + this.ControlVariableName + "();", IndentLevel.Four);
            // Registers the same function for OnInitialiseForm, so the case values are set again
            // whenever the form raises that event.
            formOutput.ClientSideCode.AddCodeStatement("thisForm.on('OnInitialiseForm', function(){setCaseProperties_" + this.ControlVariableName + "();}, thisForm);", IndentLevel.Four);
            // Doubled braces are literal braces in string.Format, producing
            // thisForm.on('cleanup_form', function(){ctl.fireEvent('cleanup_form');}, thisForm)
            // for a variable named ctl, which forwards form cleanup to the control.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, "thisForm.on('cleanup_form', function(){{{0}.fireEvent('cleanup_form');}}, thisForm);", this.ControlVariableName), IndentLevel.Four);
            #region set Back Color
            formOutput.ClientSideCode.AddCommentStatement("// set Back Color ", IndentLevel.Four);
            // A null or empty color writes only the comment; otherwise the converted color is
            // quoted.
            if (!string.IsNullOrEmpty(control.BackColor))
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setBackColorJS, this.ControlVariableName, "'" + GeneralConstants.ConvertColor(control.BackColor) + "'"), IndentLevel.Four);
            }
            #endregion

            #region set Fore Color
            formOutput.ClientSideCode.AddCommentStatement("// set Fore Color ", IndentLevel.Four);
            if (!string.IsNullOrEmpty(control.ForeColor))
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setForeColorJS, this.ControlVariableName, "'" + GeneralConstants.ConvertColor(control.ForeColor) + "'"), IndentLevel.Four);
            }
            #endregion

            #region set Font
            formOutput.ClientSideCode.AddCommentStatement("// set Font ", IndentLevel.Four);
            if(control.Font != null)
            {  
                // The Font object is serialized to a JSON object literal passed straight to
                // setFont.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setFontJS, this.ControlVariableName, serializer.Serialize(control.Font)), IndentLevel.Four);
            }
            #endregion

            #region set Visible
            // Only hidden controls get a statement, so this branch always writes
            // setVisible(false); visible controls write nothing here.
            if(!control.Visible)
            { 
                // bool.ToString gives False, which is lowercased to the JavaScript keyword false.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setVisibleJS, this.ControlVariableName, control.Visible.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant()), IndentLevel.Four);
            }
            #endregion

            #region Allow Business process creation
            // Written for every control, whether the flag is true or false.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setAllowBPCreationJS, this.ControlVariableName, control.AllowCreateBusinessProcess.ToString(System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant()), IndentLevel.Four);
            #endregion

            #region Category Id of Business Process
            // A whitespace-only category id counts as missing and takes the fixed fallback below.
            if(control.Category != null && !string.IsNullOrWhiteSpace(control.Category.Id))
            {
                // The Id and Name are encoded as JavaScript string content and inserted inside single quotes.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setCategoryIdJS, this.ControlVariableName, EncodeJSString(control.Category.Id)), IndentLevel.Four);
                // The name is encoded as well, and a null name becomes an empty string literal.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setCategoryNameJS, this.ControlVariableName, EncodeJSString(control.Category.Name)), IndentLevel.Four);

            }
            else
            {
                // Without a usable category, a fixed id literal is used and the name comes from
                // the localized CFG_Spi_DefName string.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setCategoryIdJS, this.ControlVariableName, "DF6F07856D1D47BBB68F35901162EAD1"), IndentLevel.Four);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.setCategoryNameJS, this.ControlVariableName, Strings.GetString(StringName.CFG_Spi_DefName)), IndentLevel.Four);
            }
            #endregion  
            #endregion
            #region show the control

            formOutput.ClientSideCode.AddCommentStatement("// show Workqueue Control", IndentLevel.Four);
            // ShowControlJS comes from the base class and is formatted with the control variable
            // name.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, this.ShowControlJS, this.ControlVariableName), IndentLevel.Four);
                           
            #endregion

            // Registers the generated script under the control variable name.
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }

        /// <summary>
        /// Encodes a value as the content of a JavaScript string literal, without the surrounding quotes.
        /// </summary>
        /// <param name="value">The value to encode.</param>
        /// <returns>The encoded content, or an empty string for null.</returns>
        private static string EncodeJSString(string value)
        {
            // Null becomes an empty string, so callers write '' instead of failing.
            if (value == null)
            {
                // Callers add the surrounding quotes themselves.
                return string.Empty;
            }

            // Serializing a string yields a double-quoted JSON string with escapes inside.
            string serialized = new JavaScriptSerializer().Serialize(value);
            // Strips the outer quotes: a"b serializes to "a\"b" of six characters, and
            // Substring(1, 4) leaves a\"b.
            return serialized.Substring(1, serialized.Length - 2);
        }
    }
}
