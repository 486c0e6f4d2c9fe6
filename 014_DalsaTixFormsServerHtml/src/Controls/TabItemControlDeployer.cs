/*
 * Generates the JavaScript for a single tab page and collects the output of the columns inside it.
 * The constructor builds one column deployer per model column through FormColumnDeployerFactory.
 * Deploy starts from a fresh output without calling the base Deploy and writes the tab item's
 * creation, id, title, visibility, enable and event code. It then deploys each column into a
 * scratch FormDeployerOutput and hands that over through the AddTab methods. The generated text
 * keeps the placeholders @TabControlVariables@, @TabControlInitialization@, @TabControlCode@ and
 * @TabColumns@, which this class writes but does not fill.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms.Deployer;

namespace DalsaTix.FormsServer.Html.Controls
{
    public class TabItemControlDeployer : FormControlDeployer
    {
        #region Member Variables

        /// <summary>
        /// Filled once in the constructor and never null afterwards; empty when the model tab has
        /// no columns.
        /// </summary>
        private FormColumnDeployerCollection columns;

        #endregion
        
        #region Constants

        #region Designer Constants

        private readonly string TabItemJS =
            "\t\t\t var @ControlVarName@ = this.controlManager.createTabItemControl('@Name@'); " + Environment.NewLine +
            "@TabControlVariables@" + Environment.NewLine + 
             "@TabControlInitialization@" + Environment.NewLine;

        /// <summary>
        /// {1} is inserted unquoted, so it must be a JavaScript expression; DeployClientSideCode
        /// passes a GetLocaleString call.
        /// </summary>
        private readonly string SetTitleJS = @"{0}.setTitle({1});" + Environment.NewLine;

        private readonly string AddItemsJS = @"{0}.add({1});" + Environment.NewLine;

        /// <summary>
        /// {0} appears twice: the same variable first calls IncrementActiveTab and then hides
        /// itself.
        /// </summary>
        private readonly string SetHiddenTabJS = @"{0}.IncrementActiveTab(); {0}.setVisible(false); " + Environment.NewLine;

        #endregion

        #endregion

        public TabItemControlDeployer(short cellOrientation, TabControlItem control, FormActionCollection controlEvents, DalsaTix.Core.Model.Forms.Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, control, controlEvents,form, theme, formTargetDevice)
        {
            // Validates the tab before its Columns are read; null Columns leaves the column
            // collection empty.
            ArgumentValidator.ValidateForNotNull("control", control);
            this.columns = new FormColumnDeployerCollection();
            if (control.Columns != null)
            {
                foreach (FormColumn column in control.Columns)
                {
                    this.columns.Add(Forms.FormColumnDeployerFactory.CreateFormColumnDeployer(column, controlEvents, form, theme, formTargetDevice));
                }
            }
        }

        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            // Starts from a new output instead of calling base.Deploy, unlike TabControlDeployer.
            var formOutput = new FormControlDeployerOutput();

            DeployClientSideCode(formOutput);
            var deployFormColumnsformOutput = new Forms.FormDeployerOutput();

            if (columns != null)
            {
                Forms.FormColumnDeployerOutput columnDeployerOutput;
                foreach (var column in columns)
                {
                    // Every column receives this tab's target device and default-site flag; the
                    // other arguments are fixed values.
                    columnDeployerOutput = column.Deploy(string.Empty, DeployMode.Default, null, isDefaultSite, null, formTargetDevice, false);
                    deployFormColumnsformOutput.Markup.Append(columnDeployerOutput.Markup.Markup);
                    // Column templates and variables are added with AddToTemplate and
                    // AddToVariable, while code, initialization and server code are appended.
                    deployFormColumnsformOutput.ClientSideCode.AddToTemplate(columnDeployerOutput.ClientSideCode.Template);
                    deployFormColumnsformOutput.ClientSideCode.AddToVariable(columnDeployerOutput.ClientSideCode.Variable);
                    deployFormColumnsformOutput.ClientSideCode.AppendToCode(columnDeployerOutput.ClientSideCode.Code);
                    deployFormColumnsformOutput.ClientSideCode.AppendToInitialize(columnDeployerOutput.ClientSideCode.Initialization);
                    deployFormColumnsformOutput.ServerSideCode.Code.Append(columnDeployerOutput.ServerSideCode.Code);
                    deployFormColumnsformOutput.ClientSideMainCode.AppendToCode(columnDeployerOutput.ClientSideMainCode.Code);
                }
            }

            // Hands over variables, then code, then initialization, then columns; the columns'
            // initialization is also merged straight into this output.
            formOutput.AddTabControlVariablesOutput(deployFormColumnsformOutput);
            formOutput.AddTabCodeOutput(deployFormColumnsformOutput);
            formOutput.ClientSideCode.AppendToInitialize(deployFormColumnsformOutput.ClientSideCode.Initialization);
            formOutput.AddTabColumnsOutput(deployFormColumnsformOutput);
            
               
            formOutput.ServerSideCode.Append(deployFormColumnsformOutput.ServerSideCode.Code.ToString());
            
            formOutput.ClientSideMainCode.AppendToCode(deployFormColumnsformOutput.ClientSideMainCode.Code);

            return formOutput;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToCode(System.String)", Justification = "This is fine here")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "TabControlCode", Justification = "This is fine here")]
        protected virtual void DeployClientSideCode(FormControlDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            var control = (TabControlItem)FormControl;

            // A new GUID string is made on every call, so deploying the same tab twice gives
            // different names and ids. The name uses it with a leading underscore and setId uses
            // it without one.
            String uniqueId = BinaryConverter.GenerateGuid();
            formOutput.ClientSideCode.LoadFromTemplate(TabItemJS);

            // Adds the @TabControlCode@ placeholder to the code section before any of the tab's
            // own statements.
            formOutput.ClientSideCode.AppendToCode("@TabControlCode@");

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", "_"+uniqueId);
                        formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);

            formOutput.ClientSideCode.AddCommentStatement("// Set Tab Item Id", IndentLevel.Eight);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,this.SetIdJS, ControlVariableName, uniqueId), IndentLevel.Eight);
            
            DeployVisibleProperty(formOutput, control.Visible,false);

            DeployControlEnableDisableCode(formOutput, control);
            // The title is a JavaScript call, not a string literal: its key comes from the form's
            // string mappings for this tab's Id and tabtitle, and the text is looked up when the
            // script runs.
            string title = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "tabtitle"));

            formOutput.ClientSideCode.AddCommentStatement("// Set Tab Item Title", IndentLevel.Eight);
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,this.SetTitleJS, ControlVariableName, title), IndentLevel.Eight);

            formOutput.ClientSideCode.AddCommentStatement("// Add Tab Item Items", IndentLevel.Eight);
            // The variable name is trimmed here and in the token branch, while the other
            // statements use it untrimmed.
            formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,this.AddItemsJS, ControlVariableName.Trim(), "@TabColumns@"), IndentLevel.Eight);

            if (this.Form.ApplySecurityToken)
            {
                // The check against None is exact and case-sensitive, so none or a padded None
                // still emits a check; the token itself is trimmed before use.
                if (control.SecurityToken != null && control.SecurityToken != "None")
                {
                    formOutput.ClientSideMainCode.AddCommentStatement("// Verify security token", IndentLevel.Eight);
                    formOutput.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,this.SetSecurityTokenJS, control.SecurityToken.Trim()), IndentLevel.Eight);

                    // Emitted at IndentLevel.Ten between the token statement and the closing brace
                    // statement, so the hide call sits one level inside the token check.
                    formOutput.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,this.SetHiddenTabJS, ControlVariableName.Trim()), IndentLevel.Ten);
                    formOutput.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,this.EndCurlyBraceJS), IndentLevel.Eight);
                }
            }	
            // Passes the TargetDeviceForm property, not the formTargetDevice argument given to
            // Deploy.
            DeployClientSideEventCode(control,formOutput,TargetDeviceForm);

            DeployServerSideEvents(formOutput, control);
            
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }
    }
}
