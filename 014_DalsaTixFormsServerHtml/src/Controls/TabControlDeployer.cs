/*
 * Generates the client-side JavaScript for a tab control and gathers the output of its tab pages.
 * The constructor renames each tab after the control and wraps it in a TabItemControlDeployer.
 * Deploy runs the base deployer, writes the createTabControl code and style classes, deploys every
 * tab item into a scratch FormDeployerOutput, and folds that into the control's own output. The
 * scratch code and initialization are merged directly, and the rest is handed over through
 * AddTabItemsControlsOutput and AddTabItemsOutput. With security tokens applied, setTabs moves to
 * the main client code, where tab items also write their token checks.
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
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Controls
{
    public class TabControlDeployer : FormControlDeployer
    {
        #region Constants

        #region Designer Constants

        private readonly string TabJS =
            "\t\t\t var @ControlVarName@ = this.controlManager.createTabControl('@Name@', '@TabPosition@', '@Id@'); " + Environment.NewLine +
            "@ControlVariables@" + Environment.NewLine;

        private readonly string SetTabsJS = @"{0}.setTabs([{1}]); " + Environment.NewLine;

        private readonly string SetDefaultClsJS = @"{0}.setDefaultCls('{1}'); " + Environment.NewLine;

        private readonly string SetHoverClsJS = @"{0}.setHoverCls('{1}'); " + Environment.NewLine;

        private readonly string SetSelectedClsJS = @"{0}.setSelectedCls('{1}'); " + Environment.NewLine;

        private readonly string SetHeaderFooterClsJS = @"{0}.setHeaderFooterCls('{1}'); " + Environment.NewLine;

        private readonly string SetContentClsJS = @"{0}.setContentCls('{1}'); " + Environment.NewLine;

        private readonly string SetActiveTabJS = @"{0}.setActiveTabNumber({1});" + Environment.NewLine;

        #endregion

        #endregion

        public TabControlDeployer(
            short cellOrientation,
            FormControl formControl,
            FormActionCollection controlEvents,
            DalsaTix.Core.Model.Forms.Form form,
            Theme theme,
            FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, controlEvents, form, theme, formTargetDevice)
        {
            // Casts to TabControl, so any other model control throws InvalidCastException; with
            // null Tabs the collection stays empty and Deploy emits no tab items.
            var control = (TabControl)FormControl;
            this.TabControlItems = new TabItemControlDeployerCollection();
            if (control.Tabs != null)
            {
                int i = 1;
                foreach (var formControl1 in control.Tabs)
                {
                    // Overwrites each tab's Name in the model with the control name and its
                    // 1-based position, e.g. Tabs_1 and Tabs_2, so a tab's name depends only on
                    // its order, never on its earlier value.
                    formControl1.Name = control.Name + "_"+i.ToString(CultureInfo.InvariantCulture);
                    this.TabControlItems.Add(new TabItemControlDeployer(cellOrientation, formControl1, controlEvents, form, theme, formTargetDevice));

                    i++;
                }
            }
        }

        #region Properties

        /// <summary>
        /// Settable from outside; Deploy skips the tab loop when it is null.
        /// </summary>
        public TabItemControlDeployerCollection TabControlItems { get; set; }
        #endregion

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AddToTemplate(System.String)", Justification = "This is fine here")]
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            var control = (TabControl)FormControl;

            // The base output is extended in place, so everything below adds to what
            // FormControlDeployer produced.
            var formOutput = base.Deploy(formTargetDevice, isDefaultSite);

            DeployClientSideCode(formOutput, control);

            // Scratch output that collects every tab item's markup and code sections before they
            // are split between this control's output and the two AddTabItems calls below.
            var deployTabFormOutput = new DalsaTix.FormsServer.Html.Forms.FormDeployerOutput();
            deployTabFormOutput.ClientSideCode.AddToTemplate(" ");
            if (TabControlItems != null)
            {
                FormControlDeployerOutput tabControlDeployerOutput;
                // Tabs are merged in collection order, so each tab's generated code appears in the
                // same order as control.Tabs.
                foreach (var tabItemControlDeployer in TabControlItems)
                {
                    tabControlDeployerOutput = tabItemControlDeployer.Deploy(formTargetDevice, isDefaultSite);
                    deployTabFormOutput.Markup.Append(tabControlDeployerOutput.Markup.Markup);
                    deployTabFormOutput.ClientSideCode.AppendToTemplate(tabControlDeployerOutput.ClientSideCode.Template);
                    deployTabFormOutput.ClientSideCode.AppendToItem(tabControlDeployerOutput.ClientSideCode.Item);
                    deployTabFormOutput.ClientSideCode.AppendToCode(tabControlDeployerOutput.ClientSideCode.Code);
                    deployTabFormOutput.ClientSideCode.AppendToInitialize(tabControlDeployerOutput.ClientSideCode.Initialization);
                    deployTabFormOutput.ServerSideCode.Code.Append(tabControlDeployerOutput.ServerSideCode.Code);
                    deployTabFormOutput.ClientSideMainCode.AppendToCode(tabControlDeployerOutput.ClientSideMainCode.Code);
                }
            }

            // Only the tab items' code and initialization go directly into this control's client
            // code. Their markup, templates and items reach the output only through
            // AddTabItemsControlsOutput and AddTabItemsOutput.
            formOutput.ClientSideCode.AppendToCode(deployTabFormOutput.ClientSideCode.Code);
            formOutput.ClientSideCode.AppendToInitialize(deployTabFormOutput.ClientSideCode.Initialization);

            // Runs after the tab items' initialization has been appended and before the
            // security-token branch below, which only decides where setTabs goes.
            SetActiveTab(control, formOutput);
            
            formOutput.AddTabItemsControlsOutput(deployTabFormOutput);
            formOutput.ServerSideCode.Append(deployTabFormOutput.ServerSideCode.Code.ToString());
            formOutput.ClientSideMainCode.AppendToCode(deployTabFormOutput.ClientSideMainCode.Code);

            // Defaults to the regular client code. With ApplySecurityToken, setTabs and
            // AddTabItemsOutput use ClientSideMainCode instead, the section where
            // TabItemControlDeployer writes its token checks and hide calls.
            var codeGenerator = formOutput.ClientSideCode;

            if (this.Form.ApplySecurityToken)
            {
                codeGenerator = formOutput.ClientSideMainCode;
            }

            codeGenerator.AddCommentStatement("// Set Tab Tabs", IndentLevel.Eight);
            codeGenerator.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,this.SetTabsJS, ControlVariableName, "@Items@"), IndentLevel.Eight);


            // Header/footer and content classes always go to ClientSideCode, even when setTabs
            // went to the main code. A null style, a style whose source is not CSS, or one with an
            // empty class emits nothing.
            if (control.TabHeaderOrFooterStyle != null && control.TabHeaderOrFooterStyle.StyleSource == StyleSource.CSS && !string.IsNullOrEmpty(control.TabHeaderOrFooterStyle.CssClass))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set headerorfooter cls", IndentLevel.Eight);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetHeaderFooterClsJS, ControlVariableName, control.TabHeaderOrFooterStyle.CssClass), IndentLevel.Eight);
            }

            if (control.TabContentStyle != null && control.TabContentStyle.StyleSource == StyleSource.CSS && !string.IsNullOrEmpty(control.TabContentStyle.CssClass))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set tabcontent cls", IndentLevel.Eight);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.SetContentClsJS, ControlVariableName, control.TabContentStyle.CssClass), IndentLevel.Eight);
            }

            // Receives the same generator that got the setTabs call, together with the scratch tab
            // output.
            formOutput.AddTabItemsOutput(codeGenerator,deployTabFormOutput);

            return formOutput;
        }

        /// <summary>
        /// Virtual so the mobile deployer can replace it. It picks the first tab that is both
        /// visible and enabled and emits its zero-based index as an initialize statement, e.g. tabs
        /// [disabled, visible and enabled] give setActiveTabNumber(1). With null Tabs, a single tab
        /// or no usable tab, nothing is emitted.
        /// </summary>
        protected virtual void SetActiveTab(TabControl control, FormControlDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("control", control);
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            
            // Set only for multiple tabs
            if (control.Tabs != null && control.Tabs.Count>1)
            {
                int index =0;
                foreach (TabControlItem tab in control.Tabs)
                {
                    if (tab.Visible && tab.Enabled)
                    {
                        break;
                    }
                    index++;
                }

                if (index < control.Tabs.Count)
                {
                    formOutput.ClientSideCode.AddInitializeStatement(
                    string.Format(CultureInfo.InvariantCulture, this.SetActiveTabJS, ControlVariableName, index.ToString(CultureInfo.InvariantCulture)),IndentLevel.Eight);
                }
            }
        }

        /// <summary>
        /// Passes straight through to FormControlDeployer; the mobile subclass overrides it and
        /// never calls this version.
        /// </summary>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            base.DeployMarginClientSideCode(formOutput, control);
        }

        /// <summary>
        /// Loads the TabJS template and fills its placeholders. It then adds visibility and the
        /// default, hover and selected CSS classes as code statements, and finally registers the
        /// control variable as an item.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, TabControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            formOutput.ClientSideCode.LoadFromTemplate(this.TabJS);

            // The element id gets a leading underscore, e.g. Id 5 becomes _5.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_"+control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);
            
            DeployVisibleProperty(formOutput, control.Visible,false);

            // The comparison ignores case, so TOP and Top both give top; any other value,
            // including left or right, gives bottom. A null TabOrientation throws
            // NullReferenceException here.
            if (control.TabOrientation.ToLowerInvariant() == "top")
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@TabPosition@","top");
            }
            else
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@TabPosition@",  "bottom");
            }

            // Each class setter is emitted only for a CSS-sourced style with a non-empty class
            // name; null styles are skipped.
            if (control.DefaultStyle != null && control.DefaultStyle.StyleSource == StyleSource.CSS && !string.IsNullOrEmpty(control.DefaultStyle.CssClass))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set default cls", IndentLevel.Eight);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,  this.SetDefaultClsJS, ControlVariableName, control.DefaultStyle.CssClass), IndentLevel.Eight);
            }

            if (control.HoverStyle != null && control.HoverStyle.StyleSource == StyleSource.CSS && !string.IsNullOrEmpty(control.HoverStyle.CssClass))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set hover cls", IndentLevel.Eight);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,  this.SetHoverClsJS, ControlVariableName, control.HoverStyle.CssClass), IndentLevel.Eight);
            }

            if (control.SelectedStyle != null && control.SelectedStyle.StyleSource == StyleSource.CSS && !string.IsNullOrEmpty(control.SelectedStyle.CssClass))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set selected cls", IndentLevel.Eight);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,  this.SetSelectedClsJS, ControlVariableName, control.SelectedStyle.CssClass), IndentLevel.Eight);
            }

            // Registers the control variable in the Item section, the same section Deploy merges
            // each tab item's Item output into.
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }
    }
}
