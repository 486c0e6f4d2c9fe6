/*
 * Produces the client-side script for a form's navigation view from the toolbars on the form
 * model. GetNavigationViewDeclaration writes header and footer toolbar config objects plus the
 * createNavView call into the main code section. Deploy walks the enabled toolbars and deploys
 * each button through the touch control deployer factory, then emits a call that adds the button
 * to the navigation view. The form, events, theme and device given to the constructor are shared
 * by every method. DeployToolbars also edits the model in place, renaming buttons and forcing
 * their control type, so later readers see the changed names.
 */
#region using
using System;
using System.Globalization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Controls.MobileControls;
using DalsaTix.FormsServer.Html.Deployer;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.FormsServer.Html.Controls;
#endregion

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    /// <summary>
    /// This class implements the NavigationViewDeployer
    /// </summary>
    /// <remarks></remarks>
    public class NavigationViewDeployer
    {
        #region Private Members

        /// <summary>
        /// Prepended to top-toolbar button names by ApplyButtonPrefix, e.g. a button named "back"
        /// becomes "headerToolBar_back".
        /// </summary>
        private const string HeaderButtonPrefix = "headerToolBar";
        /// <summary>
        /// Prepended to bottom-toolbar button names, e.g. "home" becomes "footerToolBar_home".
        /// </summary>
        private const string FooterButtonPrefix = "footerToolBar";
        /// <summary>
        /// Handed unchanged to every button deployer created in AddToolbarButton.
        /// </summary>
        private FormActionCollection controlEvents;
        private Form form;
        private Theme theme;
        private FormTargetDevice formTargetDevice;

        #endregion

        #region constructor

        /// <summary>
        /// Only the form is checked for null; events, theme and device are stored as given and
        /// passed on to the button deployers.
        /// </summary>
        public NavigationViewDeployer(FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            this.controlEvents = events;
            this.form = form;
            this.theme = theme;
            this.formTargetDevice = formTargetDevice;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets the navigation view declaration.
        /// </summary>
        /// <returns>deployer output</returns>
        /// <remarks></remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a property")]
        public DeployerOutput GetNavigationViewDeclaration()
        {
            var deployerOutput = new DeployerOutput();
            // A disabled navigation view yields an empty output, with no control manager or
            // navigation view variables declared.
            if (this.form.NavigationView.Enabled)
            {
                string headerToolbarConfig = "null";
                string footerToolbarConfig = "null";
                // Each toolbar's own Enabled flag is not consulted here. If several toolbars share
                // a dock location, each one emits its config block and the last one's variable
                // name is the one passed on.
                foreach (var toolbar in this.form.NavigationView.ToolBars)
                {
                    // Toolbars docked anywhere other than top or bottom are skipped and contribute
                    // nothing.
                    if (toolbar.DockLocation == ToolBarLocation.Top)
                    {
                        headerToolbarConfig = BuildHeaderToolbar(deployerOutput, toolbar);
                    }
                    else if (toolbar.DockLocation == ToolBarLocation.Bottom)
                    {
                        footerToolbarConfig = BuildFooterToolbar(deployerOutput, toolbar);
                    }
                }

                // The format arguments stay the script literal null when no header or footer
                // toolbar exists, so the createNavView call always has both argument slots filled.
                deployerOutput.ClientSideMainCode.AddCodeStatement("var controlManager = Ext.create('Forms.MobileControlManager', {});", IndentLevel.Align);
                // The two arguments are either the literal null or the variable names returned by
                // the builders, e.g. "createNavView('NavigationView', headerToolbarConfig, null)"
                // when only a header exists.
                deployerOutput.ClientSideMainCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, "var navigationView = controlManager.createNavView('NavigationView', {0}, {1});",
                    headerToolbarConfig, footerToolbarConfig), IndentLevel.Align);
            }
            return deployerOutput;
        }

        /// <summary>
        /// Deploys this control.
        /// </summary>
        /// <returns>deployer output</returns>
        /// <remarks></remarks>
        public FormControlDeployerOutput Deploy(bool isDefaultSite)
        {
            // Only client-side and server-side code is filled; no markup is produced for the
            // navigation view.
            var formOutput = new FormControlDeployerOutput();
            DeployToolbars(formOutput, isDefaultSite);
            return formOutput;
        }

        /// <summary>
        /// Gets the name of the control.
        /// </summary>
        /// <value>The name of the control.</value>
        /// <remarks></remarks>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a property")]
        public string GetControlName()
        {
            // Constant name, independent of the form or its toolbars.
            return "navigationView";
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Prefer a public method.")]
        public string GetTitle()
        {
            var title = string.Empty;
            // Returns an empty string when the view is disabled or has no top toolbar.
            if (this.form.NavigationView.Enabled)
            {
                // Only the first top-docked toolbar supplies the title; the loop stops there.
                foreach (var toolbar in this.form.NavigationView.ToolBars)
                {
                    if (toolbar.DockLocation == ToolBarLocation.Top)
                    {
                        // The title is a script expression that looks up the label's mapped "text"
                        // string at run time, not the literal title text.
                        title = string.Format(CultureInfo.InvariantCulture,
                            "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.form.StringMappingsCollection, toolbar.TitleLabel.Id, "text"));
                        break;
                    }
                }
            }

            return title;
        }
        #endregion

        #region Deploy ToolBars

        private void DeployToolbars(FormControlDeployerOutput formOutput, bool isDefaultSite)
        {
            // Nothing is emitted when the navigation view is disabled, even if individual toolbars
            // are enabled.
            if (form.NavigationView.Enabled)
            {
                foreach (TouchToolBar toolbar in form.NavigationView.ToolBars)
                {
                    if (toolbar.Enabled)
                    {
                        // Renaming happens before any button is deployed, so the prefixed name is
                        // the one the control deployers see. The prefix is added on every call, so
                        // a toolbar deployed twice gets it twice.
                        ApplyButtonPrefix(toolbar);

                        if (toolbar.DockLocation == ToolBarLocation.Top)
                        {
                            DeployHeaderButtons(formOutput, isDefaultSite, toolbar);
                        }
                        else if (toolbar.DockLocation == ToolBarLocation.Bottom)
                        {
                            // The three calls run in order Left, Center, Right so the footer
                            // receives buttons grouped by alignment, with spacers emitted between
                            // the groups.
                            DeployFooterButtons(formOutput, isDefaultSite, toolbar, ControlAlign.Left);
                            DeployFooterButtons(formOutput, isDefaultSite, toolbar, ControlAlign.Center);
                            DeployFooterButtons(formOutput, isDefaultSite, toolbar, ControlAlign.Right);
                        }
                    }
                }
            }
        }

        private void ApplyButtonPrefix(TouchToolBar toolbar)
        {
            // The prefix depends only on dock location; a toolbar that is neither top nor bottom
            // still gets the footer prefix.
            string buttonPrefix = (toolbar.DockLocation == ToolBarLocation.Top) ? NavigationViewDeployer.HeaderButtonPrefix : NavigationViewDeployer.FooterButtonPrefix;
            foreach (TouchButtonControl touchButton in toolbar.Buttons)
            {
                touchButton.Name = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", buttonPrefix, touchButton.Name);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required!")]
        private void DeployHeaderButtons(FormControlDeployerOutput formOutput, bool isDefaultSite, TouchToolBar toolbar)
        {
            // Header buttons are emitted in collection order, whatever their alignment.
            foreach (TouchButtonControl toolbarButton in toolbar.Buttons)
            {
                var generatedVariableName = AddToolbarButton(formOutput, isDefaultSite, toolbarButton);
                // A None alignment leaves the button's configured default untouched; any other
                // value is lower-cased, e.g. ControlAlign.Right becomes 'right'.
                if (toolbarButton.ControlAlignment != ControlAlign.None)
                {
                    var buttonAlignment = toolbarButton.ControlAlignment.ToString().ToLowerInvariant();
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                        "{0}.updateConfigSetting('align', '{1}');",
                        generatedVariableName, buttonAlignment), IndentLevel.Align);
                }
                // The dock location is written as the enum name, e.g. 'Top', and is the same for
                // every button of this toolbar.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                    "Forms.NavigationViewHelper.AddButtonToNavigationView(thisForm.getNavigationView(), {0}, '{1}');",
                    generatedVariableName, toolbar.DockLocation), IndentLevel.Align);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required!")]
        private void DeployFooterButtons(FormControlDeployerOutput formOutput, bool isDefaultSite, TouchToolBar toolbar, ControlAlign controlAlignment)
        {
            foreach (TouchButtonControl toolbarButton in toolbar.Buttons)
            {
                // Only buttons whose alignment equals the requested group are deployed; a footer
                // button with ControlAlign.None matches none of the three passes and is never
                // emitted.
                if (toolbarButton.ControlAlignment == controlAlignment)
                {
                    var generatedVariableName = AddToolbarButton(formOutput, isDefaultSite, toolbarButton);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                        "Forms.NavigationViewHelper.AddButtonToNavigationView(thisForm.getNavigationView(), {0}, '{1}');",
                        generatedVariableName, toolbar.DockLocation), IndentLevel.Align);
                }
            }

            // Need to add a flexing spacer to the end of the footer toolbar i.e. taskbar otherwise alignment values (center/right) won't work
            if (controlAlignment != ControlAlign.Right)
            {
                // With buttons A (Left) and B (Right), the calls over the three passes yield A,
                // spacer, spacer, B: one spacer after the Left pass and one after the Center pass,
                // whether or not those passes added a button.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                    "Forms.NavigationViewHelper.AddButtonToNavigationView(thisForm.getNavigationView(), {{ xtype:'spacer' }}, '{0}');",
                    toolbar.DockLocation), IndentLevel.Align);
            }
        }

        /// <summary>
        /// Deploys one button and merges its output into formOutput, returning the script variable
        /// name the caller uses in the add-to-view statement.
        /// </summary>
        private string AddToolbarButton(FormControlDeployerOutput formOutput, bool isDefaultSite, TouchButtonControl toolbarButton)
        {
            // toolbar buttons are deployed as standard buttons
            toolbarButton.ControlType = FormControlType.Button;

            // The factory picks the deployer from the control type set just above, so the toolbar
            // button is always treated as a Button.
            var formControlDeployer = FormTouchControlDeployerFactory.CreateFormControlDeployer(0, toolbarButton.ControlType, toolbarButton,
                this.controlEvents, this.form, this.theme, this.formTargetDevice);

            var deployerOutput = formControlDeployer.Deploy(this.formTargetDevice, isDefaultSite);
            // The button's template goes into the variable section of the combined output, not its
            // template section.
            formOutput.ClientSideCode.AddToVariable(deployerOutput.ClientSideCode.Template);
            formOutput.ClientSideCode.AppendToCode(deployerOutput.ClientSideCode.Code);
            formOutput.ClientSideCode.AppendToInitialize(deployerOutput.ClientSideCode.Initialization);
            formOutput.ServerSideCode.Code.Append(deployerOutput.ServerSideCode.Code);
            formOutput.ClientSideMainCode.AppendToCode(deployerOutput.ClientSideMainCode.Code);

            // Read after Deploy has run, so it reflects whatever name the deployer assigned during
            // deployment.
            return formControlDeployer.ControlVariableName;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required!")]
        private string BuildHeaderToolbar(DeployerOutput toolbarConfig, TouchToolBar toolbar)
        {
            // Boolean.ToString gives "True" or "False", which is lower-cased to a valid script
            // literal.
            var enabled = toolbar.Enabled.ToString().ToLowerInvariant();
            var height = toolbar.Height.ToString(CultureInfo.InvariantCulture);
            var backgroundColor = GeneralConstants.ConvertColor(toolbar.BackgroundColor);

            // Built the same way as in GetTitle, so the header title text and GetTitle agree for
            // the first top toolbar.
            var title = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.form.StringMappingsCollection, toolbar.TitleLabel.Id, "text"));
            var labelDeployer = new HtmlLabelDeployer(toolbar.TitleLabel, form);
            var titleInlineStyle = labelDeployer.GetInlineStyle(toolbar.TitleLabel, toolbar.TitleLabel.Font, toolbar.TitleLabel.TextAlignment, null);
            var titleClass = labelDeployer.GetStyleClass(toolbar.TitleLabel, toolbar.TitleLabel.Font);
            var titleStyleSource = toolbar.TitleLabel.StyleSource.ToString();

            toolbarConfig.ClientSideMainCode.AddCodeStatement("var headerToolbarConfig = {", IndentLevel.Align);
            toolbarConfig.ClientSideMainCode.AddCodeStatement(string.Format( CultureInfo.InvariantCulture, "    enabled: {0},", enabled), IndentLevel.Align);
            toolbarConfig.ClientSideMainCode.AddCodeStatement(string.Format( CultureInfo.InvariantCulture, "    height: {0},", height), IndentLevel.Align);
            // The header decides on the title label's StyleSource, while the footer decides on the
            // toolbar's own StyleSource.
            if (toolbar.TitleLabel.StyleSource == StyleSource.Application)
            {
                toolbarConfig.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "    backgroundColor: '{0}',", backgroundColor), IndentLevel.Align);
            }
            toolbarConfig.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "    titleText: {0},", title), IndentLevel.Align);
            toolbarConfig.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "    titleStyle: '{0}',", titleInlineStyle), IndentLevel.Align);
            toolbarConfig.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "    titleClass: '{0}',", titleClass), IndentLevel.Align);
            // The last property has no trailing comma so the emitted object literal closes cleanly
            // before "};".
            toolbarConfig.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "    titleStyleSource: '{0}'", titleStyleSource), IndentLevel.Align);
            toolbarConfig.ClientSideMainCode.AddCodeStatement("};", IndentLevel.Align);

            // This name must match the variable declared above, since GetNavigationViewDeclaration
            // passes it straight into createNavView.
            return "headerToolbarConfig";
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lower case is required!")]
        private string BuildFooterToolbar(DeployerOutput toolbarConfig, TouchToolBar toolbar)
        {
            var enabled = toolbar.Enabled;
            var height = toolbar.Height;
            var backgroundColor = GeneralConstants.ConvertColor(toolbar.BackgroundColor);

            // The footer block is set off by a blank line before and after in the main code.
            toolbarConfig.ClientSideMainCode.AddNewLine();
            toolbarConfig.ClientSideMainCode.AddCodeStatement("var footerToolbarConfig = {", IndentLevel.Align);
            toolbarConfig.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "    enabled: {0},", enabled.ToString().ToLowerInvariant()), IndentLevel.Align);
            toolbarConfig.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "    height: {0},", height.ToString(CultureInfo.InvariantCulture)), IndentLevel.Align);
            if (toolbar.StyleSource == StyleSource.Application)
            {
                toolbarConfig.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "    backgroundColor: '{0}',", backgroundColor), IndentLevel.Align);
            }
            // A null CssClass becomes an empty string, so the property is always present in the
            // config.
            toolbarConfig.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "    cssClass: '{0}',", toolbar.CssClass != null ? toolbar.CssClass.ToString() : string.Empty), IndentLevel.Align);
            toolbarConfig.ClientSideMainCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "    styleSource: '{0}'", toolbar.StyleSource.ToString()), IndentLevel.Align);
            toolbarConfig.ClientSideMainCode.AddCodeStatement("};", IndentLevel.Align);
            toolbarConfig.ClientSideMainCode.AddNewLine();

            // Returned for use as the footer argument of createNavView.
            return "footerToolbarConfig";
        }
        #endregion
    }
}
