/*
 * Generates the client-side JavaScript for a tab item on mobile forms, on top of the base tab item
 * deployer. The constructor builds a column deployer for each column of the tab item.
 * DeployClientSideCode loads a template that creates the tab item and fills in its name, variable
 * name and localized title. It then adds statements for the id, a false visible or enabled flag,
 * the item list and an optional security-token check, and finally deploys the item's events.
 */
using System;
using System.Diagnostics.Contracts;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Forms.Deployer;
using DalsaTix.FormsServer.Html.Controls;

namespace DalsaTix.FormsServer.Html.Controls.MobileControls
{
    /// <seealso cref="DalsaTix.FormsServer.Html.Controls.TabItemControlDeployer" />
    public class TabItemControlDeployer : DalsaTix.FormsServer.Html.Controls.TabItemControlDeployer
    {
        /// <summary>
        /// One deployer per column of the tab item, in the order of control.Columns; it stays empty
        /// when Columns is null.
        /// </summary>
        private FormColumnDeployerCollection columns;
        private readonly String TabItemJS = 
            @"			 var @ControlVarName@ = this.controlManager.createTabItemControl('@Name@', @Title@); " + System.Environment.NewLine +
            "@TabControlVariables@" + System.Environment.NewLine +
            "@TabControlInitialization@" + System.Environment.NewLine;
        private readonly String AddItemsJS =
                "{0}.add([{1}]);" + System.Environment.NewLine;

        private readonly string SetVisibleJS =
                "{0}.setVisible({1}); " + System.Environment.NewLine;

        /// <summary>
        /// For variable tab1 this yields "tab1.IncrementActiveTab(); tab1.setVisible(false);",
        /// advancing the active tab before hiding this one.
        /// </summary>
        private readonly string SetHiddenTabJS =
                "{0}.IncrementActiveTab(); {0}.setVisible(false); " + System.Environment.NewLine;
        /// <summary>
        /// Initializes a new instance of the <see cref="TabItemControlDeployer" /> class.
        /// </summary>
        /// <param name="cellOrientation">The cell orientation.</param>
        /// <param name="control">The control.</param>
        /// <param name="controlEvents">The control events.</param>
        /// <param name="form">The form.</param>
        /// <param name="theme">The theme.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <exception cref="System.ArgumentNullException">control</exception>
        public TabItemControlDeployer(short cellOrientation, TabControlItem control, FormActionCollection controlEvents, Form form, Theme theme, FormTargetDevice formTargetDevice) :
            base(cellOrientation, control, controlEvents, form, theme, formTargetDevice)
        {
            // Checked first because the next lines dereference control.Columns.
            ArgumentValidator.ValidateForNotNull("control", control);

            columns = new FormColumnDeployerCollection();
            if (control.Columns != null)
            {
                foreach (var formColumn in control.Columns)
                {
                    columns.Add(FormColumnDeployerFactory.CreateFormColumnDeployer(formColumn, controlEvents, form, theme, formTargetDevice));
                }
            }
        }

        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <exception cref="System.ArgumentNullException">formOutput</exception>
        /// <remarks>
        /// This method injects the client side javascript specific to Tab Item control object. In addition to the standard Control properties (see ControlDeployer),
        ///     the following properties are also deployed:
        /// -Id
        /// -Columns
        /// </remarks>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToCode(System.String)", Justification = "This is fine here")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "TabControlCode", Justification = "This is fine here")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        protected override void DeployClientSideCode(FormControlDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            var tabItem = this.FormControl as TabControlItem;
            // One generated name serves as both the template's @Name@ and the Id statement below,
            // so both refer to the same tab.
            String tabName = "_" + BinaryConverter.GenerateGuid();
            formOutput.ClientSideCode.LoadFromTemplate(TabItemJS);

            // Adds the @TabControlCode@ placeholder after the loaded template; this method does
            // not replace it.
            formOutput.ClientSideCode.AppendToCode("@TabControlCode@");
            
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", tabName);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);
            
            formOutput.ClientSideCode.AddCommentStatement("// Set Tab Item Id", IndentLevel.Level3);
            formOutput.ClientSideCode.AddCodeStatement(
                String.Format(CultureInfo.InvariantCulture, SetIdJS, ControlVariableName, tabName),
                IndentLevel.Level3);
            
            // Only a hidden item emits a statement; bool.ToString gives "False", lowercased to the
            // JavaScript literal false.
            if (tabItem.Visible == false)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Tab Item Visible", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(
                    String.Format(CultureInfo.InvariantCulture, SetVisibleJS, ControlVariableName, tabItem.Visible.ToString().ToLowerInvariant()),
                    IndentLevel.Level3);
            }
                        
            // Same pattern as visibility: a statement is written only for a disabled item,
            // rendered as setEnable-style false via SetEnableJS.
            if (tabItem.Enabled == false)
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Tab Item enable", IndentLevel.Level3);
                formOutput.ClientSideCode.AddCodeStatement(
                    String.Format(CultureInfo.InvariantCulture, SetEnableJS, ControlVariableName, tabItem.Enabled.ToString().ToLowerInvariant()),
                    IndentLevel.Level3);
            }

            // The title key comes from the form's string mappings for this tab id and "tabtitle".
            // It is wrapped in GetLocaleString so the text is resolved in the browser: a key K
            // becomes Forms.Common.Lang.GetLocaleString('K').
            var label = String.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, tabItem.Id, "tabtitle"));
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Title@", label);

            #region Items

            formOutput.ClientSideCode.AddCommentStatement("// Add Tab Item Items", IndentLevel.Level3);
            // The variable name is trimmed so the generated call has no stray whitespace before
            // ".add".
            formOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, AddItemsJS,ControlVariableName.Trim(), "@TabColumns@"),
                IndentLevel.Level3);

            // The token check runs only when the form applies security tokens and the item has a
            // token other than null or "None".
            if (Form.ApplySecurityToken == true)
            {
                if (tabItem.SecurityToken != null && tabItem.SecurityToken != "None")
                {
                    // These statements go to ClientSideMainCode, not ClientSideCode. The token
                    // statement opens the block, the hide statement is indented one level deeper
                    // inside it, and EndCurlyBraceJS closes it.
                    formOutput.ClientSideMainCode.AddCommentStatement("// Verify security token", IndentLevel.Level3);
                    formOutput.ClientSideMainCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, SetSecurityTokenJS, tabItem.SecurityToken.Trim()), IndentLevel.Level3);
                    formOutput.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetHiddenTabJS, ControlVariableName.Trim()), IndentLevel.Level4);
                    formOutput.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, EndCurlyBraceJS), IndentLevel.Level3);
                }
            }

            DeployClientSideEventCode(tabItem, formOutput,TargetDeviceForm);

            DeployServerSideEvents(formOutput, tabItem); 

            #endregion
            // Runs last, after every statement for this item has been added, passing the item's
            // variable name.
            formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
        }
    }
}
