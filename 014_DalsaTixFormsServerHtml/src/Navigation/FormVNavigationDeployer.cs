/*
 * Produces the client-side script for a vertical navigation menu, with one button for each
 * second-level node of the menu tree. The constructor builds the buttons from the tree. Deploy
 * loads the script template, sets the width, deploys every button and merges their variables,
 * templates, items and code into one output. That merged output is then handed to the navigation
 * output to fill the items, menu variables and security script. The generated script defines the
 * Ext class Forms.Custom.VNavigation, whose items function returns the button items and contains
 * the helpers that load a form into the main card layout.
 */
namespace DalsaTix.FormsServer.Html.Navigation
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.FormsServer.Html.Deployer.Navigation;
    using DalsaTix.FormsServer.Html.Forms;
    using System;
    using System.Globalization;

    /// <summary>
    /// <see cref="FormVNavigationDeployer"/> is inherited from <see cref="NavigationDeployer"/> and it is related with the Vertical for runtime form and it is responsible for the web form creation process
    /// </summary>
    public class FormVNavigationDeployer : NavigationDeployer
    {
        #region private variables
        private readonly string verticalNavigationJS = @"
            Ext.define('Forms.Custom.VNavigation', {

                    width : @Width@,

                    items: function() {
                    var formService = Ext.create('Forms.Custom.ServiceCalls.FormService',{});                    
                    function GetFormJsFileName(fileName, itemId, url)
                    { 
                        var formIdentity=Ext.create('Forms.Custom.Classes.FormIdentity',{});
                        formIdentity.setName(fileName);
                        var siteIdentity=Ext.create('Forms.Custom.Classes.SiteIdentity',{}); 
                        siteIdentity.setName(Forms.Common.Common.GetSiteName());
                        var runtimeFormIdentity=Ext.create('Forms.Custom.Classes.RuntimeFormIdentity');
                        runtimeFormIdentity.setSiteIdentity(siteIdentity);
                        runtimeFormIdentity.setFormIdentity(formIdentity);
                        formService.GetFormJSFileName(GetFormJsFileNameSucceeded,runtimeFormIdentity, { fileName: fileName, itemId: itemId,  url:url} );
                    }
                    function GetFormJsFileNameSucceeded(serviceResult,userData)
                    {
                        var fileName=userData.fileName;
                        var itemId=userData.itemId;
                        var url=userData.url;
                        Forms.Common.Common.LoadJsCssFile(Forms.Common.Common.GetFormsLocation() + '/' + serviceResult.d, 'js');
                        var component=Ext.getCmp('mainCardLayout').getComponent(itemId);
                        if (component) {
                            Ext.getCmp('mainCardLayout').remove(component);
                            component = null;
                        }

                        if(serviceResult.d=='Forms/Custom/'+ fileName.toLowerCase()+'.js')  
                            Ext.getCmp('mainCardLayout').getLayout().setActiveItem(Ext.create('Forms.Custom.'+fileName.toLowerCase(), {url:url, itemId:itemId,border:0}));
                        else
                            Ext.getCmp('mainCardLayout').getLayout().setActiveItem(Ext.create(fileName, {url:url, itemId:itemId,border:0}));
                    }
                    @MenuVariables@
                    
                    @ApplySecurityTokenJS@
                        return [ @Items@ ];
                    }
            });";
        #endregion
        /// <summary>
        /// class constructor
        /// </summary>
        /// <param name="navigationMenu"><see cref="NavigationMenu"/> the deployerable object</param>
        public FormVNavigationDeployer(NavigationMenu navigationMenu)
            : base(navigationMenu)
        {
            ArgumentValidator.ValidateForNotNull("NavigationMenu", navigationMenu);

            // Menu is kept for DeployClientSideCode, which reads the item width from it, and for
            // each button's Deploy call.
            Menu = navigationMenu;

            Buttons = new FormNavigationButtonDeployerCollection();
            // Only the children of top-level nodes become buttons; top-level nodes themselves and
            // deeper levels are not visited here. For example, top-level nodes with 3 and 0
            // children give 3 buttons.
            if (navigationMenu.NavigationData.treenode.Count > 0)
            {
                foreach (treenode t in navigationMenu.NavigationData.treenode)
                {
                    if (t.nodes.Count > 0)
                    {
                        foreach (treenode sub in t.nodes)
                        {
                            FormNavigationButtonDeployer button = new FormNavigationButtonDeployer(sub);
                            if (button != null)
                            {
                                Buttons.Add(button);
                            }
                        }
                    }
                }
            }
        }

        #region public prorerties
        /// <summary>
        /// <see cref="FormNavigationButtonDeployerCollection"/> collection of the buttons 
        /// </summary>
        public FormNavigationButtonDeployerCollection Buttons { get; set; }
        #endregion

        #region public methods
        /// <summary>
        /// Override method <see cref="Deploy"/> form <see cref="NavigationDeployer"/>
        /// </summary>
        /// <param name="isDefaultSite"><see cref="Boolean"/> inidicated have to bi root path 'forms' or 'FormSite'</param>
        /// <param name="sessionVariables"><see cref="SessionVariableCollection"/> output variables at form deployment</param>
        /// <returns><see cref="DalsaTix.FormsServer.Html.Forms.FormDeployerOutput"/>)</returns>
        public override FormDeployerOutput Deploy(bool isDefaultSite, SessionVariableCollection sessionVariables)
        {
            // DeployClientSideCode must run first because it loads the template that the later
            // replacements work on.
            FormNavigationDeployerOutput outputImpl = new FormNavigationDeployerOutput();
            DeployClientSideCode(outputImpl, sessionVariables);

            DeployLanguageStrings(outputImpl, sessionVariables);

            // A scratch output that collects the combined client-side parts of all buttons before
            // they are merged into outputImpl.
            FormDeployerOutput navigationButtons = new FormDeployerOutput();

            // Buttons can be reassigned through its public setter, so it is checked for null. Each
            // button is deployed with false and the caller's isDefaultSite, and its Variable and
            // Template are both added to the shared variable section.
            if (Buttons != null)
                foreach (FormNavigationButtonDeployer button in Buttons)
                {
                    //Deploy button
                    FormNavigationDeployerOutput temp = button.Deploy(false, Menu, sessionVariables, isDefaultSite);
                    //Combine Variables
                    navigationButtons.ClientSideCode.AddToVariable(temp.ClientSideCode.Variable);
                    //Combine dynamic functions between all the buttons
                    navigationButtons.ClientSideCode.AddToVariable(temp.ClientSideCode.Template);
                    //Add the menu items (buttons) into the item collection
                    navigationButtons.ClientSideCode.AppendToItem(temp.ClientSideCode.Item);
                    //Combine code
                    navigationButtons.ClientSideCode.AppendToCode(temp.ClientSideCode.Code);
                }

            // Add the tabpanel controls
            outputImpl.AddNavigationItemsOutput(navigationButtons);
            // The same merged button output feeds the items, the menu variables and the security
            // script, in that order.
            outputImpl.AddNavigationMenuVariablesOutput(navigationButtons);
            outputImpl.ReplaceSecurityAccessJS(navigationButtons);
            return outputImpl;
        }

        /// <summary>
        /// <see cref="DeployClientSideCode"/> overrdie method from <see cref="NavigationDeployer"/>
        /// </summary>
        /// <param name="formOutput"><see cref="FormNavigationDeployerOutput"/></param>
        /// <param name="sessionVariables"><see cref="SessionVariableCollection"/> session variables</param>
        public override void DeployClientSideCode(FormNavigationDeployerOutput formOutput, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            formOutput.ClientSideCode.LoadFromTemplate(verticalNavigationJS);
            // Formatting with the invariant culture keeps culture-specific number formatting out
            // of the generated script's width value.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Width@",
                Menu.NavigationData.properties.itemwidth.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Override method from base <see cref="NavigationDeployer"/>
        /// </summary>
        /// <param name="formOutput"><see cref="FormNavigationDeployerOutput"/></param>
        /// <param name="sessionVariables"><see cref="SessionVariableCollection"/> session variables</param>
        public override void DeployLanguageStrings(FormNavigationDeployerOutput formOutput, SessionVariableCollection sessionVariables)
        {
            // The vertical menu adds no language strings; this override only checks its argument.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
        }
        #endregion
    }
}
