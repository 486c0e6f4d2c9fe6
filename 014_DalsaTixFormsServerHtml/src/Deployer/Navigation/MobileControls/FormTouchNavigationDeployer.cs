namespace DalsaTix.FormsServer.Html.Deployer.Navigation.MobileControls
{
    using System.Globalization;

    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Forms;
    using DalsaTix.FormsServer.Html.Navigation;

    /// <summary>
    /// Builds the touch menu script from a template; each entry's button deployer supplies its own
    /// item, variable and code fragments.
    /// </summary>
    public class FormTouchNavigationDeployer : NavigationDeployer
    {
        #region Private Constants

        /// <summary>
        /// Replacement variable with the name of the navigation menu, indicated in the JavaScript template.
        /// </summary>
        private const string NavigationName = "@NAVIGATIONNAME@";


        #endregion Private Constants
        /// <summary>
        /// The client side template for touch navigation menu.
        /// </summary>
        private readonly string touchVerticalNavigationJS =
        @"
            Ext.define('Forms.Custom.TouchNavigation.@NAVIGATIONNAME@', {
                    getMenu: function(form) {
                        var formService = Ext.create('Forms.Custom.ServiceCalls.FormService',{});                    
                        function GetFormJsFileName(fileName, itemId, url) { 
                            Ext.Viewport.setMasked(true);
                            var formIdentity=Ext.create('Forms.Custom.Classes.FormIdentity',{});
                            formIdentity.setName(fileName);
                            var siteIdentity=Ext.create('Forms.Custom.Classes.SiteIdentity',{}); 
                            siteIdentity.setName(Forms.Common.Common.GetSiteName());
                            var runtimeFormIdentity=Ext.create('Forms.Custom.Classes.RuntimeFormIdentity');
                            runtimeFormIdentity.setSiteIdentity(siteIdentity);
                            runtimeFormIdentity.setFormIdentity(formIdentity);
                            formService.GetFormJSFileName(GetFormJsFileNameSucceeded,runtimeFormIdentity, { fileName: fileName, itemId: itemId,  url:url});
                        }

                        function GetFormJsFileNameSucceeded(serviceResult,userData) {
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
                                Ext.getCmp('mainCardLayout').setActiveItem(Ext.create('Forms.Custom.'+fileName.toLowerCase(), {url:url, id:itemId,border:0}));
                            else
                                Ext.getCmp('mainCardLayout').setActiveItem(Ext.create(fileName, {url:url, id:itemId,border:0}));

                            Ext.Viewport.hideAllMenus();
                        }

                        @MenuVariables@

                        @ApplySecurityTokenJS@

                        var storedata = { items: [ @Items@ ] };

                        var menus = Ext.create('Ext.Menu', storedata);
                        menus.setWidth(@Width@);
                        return menus;
                }
            });";

        /// <summary>
        /// Initializes a new instance of the FormTouchNavigationDeployer class.
        /// </summary>
        /// <param name="menu"><see cref="NavigationMenu"/></param>
        public FormTouchNavigationDeployer(NavigationMenu menu)
            : base(menu)
        {
            // The base constructor has already received the menu, so this check only guards this
            // class's own use of it below.
            ArgumentValidator.ValidateForNotNull("menu", menu);
            this.Menu = menu;
            this.Buttons = new FormTouchNavigationButtonDeployerCollection();
            // Works on the second level of the tree, collected here with its children kept.
            // Buttons are made only from children of those nodes.
            treenodecollection nodes = new treenodecollection();
            foreach (treenode top in menu.NavigationData.treenode)
            {
                foreach (treenode subnode in top.nodes)
                {
                    nodes.Add(subnode);
                }
            }
            foreach (treenode node in nodes)
            {
                if (node.nodes.Count > 0)
                    foreach (treenode n in node.nodes)
                    {
                        FormTouchNavigationButtonDeployer button = new FormTouchNavigationButtonDeployer(n);
                        // Buttons receives only entries whose constructor returned an instance.
                        if (button != null) this.Buttons.Add(button);
                    }
            }
        }
        #region Properties

        /// <summary>
        /// Deploy skips button output when this is null, so setting it to null leaves the menu with
        /// no items.
        /// </summary>
        public FormTouchNavigationButtonDeployerCollection Buttons { get; set; }
        #endregion

        #region Public methods
        /// <summary>
        /// The method is used to genare the client-side code for a menu depending on its Navigation Deployer version represented by this instance.
        /// </summary>   
        /// <param name="sessionVariables"><see cref="SessionVariableCollection"/></param>
        /// <param name="isDefaultSite">value indicating whether the current site is the default site</param> 
        /// <returns>The result information of deployment, like client-side code of menu 
        /// (JS and CSS),translation resources and common variables.</returns>
        public override FormDeployerOutput Deploy(bool isDefaultSite, SessionVariableCollection sessionVariables)
        {


            // Order matters here. The template must be loaded before its placeholders are
            // replaced, and the button output is merged only after that.
            FormNavigationDeployerOutput formOuput = new FormNavigationDeployerOutput();
            //Add client side code
            this.DeployClientSideCode(formOuput, sessionVariables);

            //Add language string
            this.DeployLanguageStrings(formOuput, sessionVariables);

            FormDeployerOutput deployerOutput = new FormDeployerOutput();
            // Every button is deployed with the same menu and session variables, so the fragments
            // are collected in the order of the collection.
            if (this.Buttons != null)
                foreach (FormTouchNavigationButtonDeployer button in this.Buttons)
                {
                    FormNavigationDeployerOutput buttonBasictOutput = button.Deploy(false, this.Menu, sessionVariables, isDefaultSite);
                    // Both the button's variable and its template go into the variable section,
                    // which ends up at @MenuVariables@ in the menu script.
                    deployerOutput.ClientSideCode.AddToVariable(buttonBasictOutput.ClientSideCode.Variable);
                    deployerOutput.ClientSideCode.AddToVariable(buttonBasictOutput.ClientSideCode.Template);
                    // Item fragments are appended in button order and form the contents of the
                    // items array at @Items@.
                    deployerOutput.ClientSideCode.AppendToItem(buttonBasictOutput.ClientSideCode.Item);
                    deployerOutput.ClientSideCode.AppendToCode(buttonBasictOutput.ClientSideCode.Code);
                }
            // These three calls fill @Items@, @MenuVariables@ and @ApplySecurityTokenJS@. The
            // pieces come from all buttons, not from the menu itself.
            formOuput.AddNavigationItemsOutput(deployerOutput);
            formOuput.AddNavigationMenuVariablesOutput(deployerOutput);
            formOuput.ReplaceSecurityAccessJS(deployerOutput);
            return formOuput;
        }



        /// <summary>
        /// The method is used to genare the client-side code) for a touch menu depending on its Navigation Deployer version 
        /// represented by this instance.
        /// </summary>       
        /// <param name="formOutput">instance to represented the result run time output. This instance can be null</param>
        /// <param name="sessionVariables"><see cref="SessionVariableCollection"/></param>
        public override void DeployClientSideCode(FormNavigationDeployerOutput formOutput, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // Loading replaces any code already in the output, so this must run before any
            // placeholder replacement.
            formOutput.ClientSideCode.LoadFromTemplate(this.touchVerticalNavigationJS);
            // The menu name becomes part of the Ext.define class name, so it passes through
            // ReplaceCharacters before substitution.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder(NavigationName, GeneralConstants.ReplaceCharacters(this.Menu.Identity.Name));
            // The invariant culture keeps a '.' decimal separator, because a comma would break the
            // setWidth call in the script.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Width@", this.Menu.NavigationData.properties.itemwidth.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The method is used to genare the client-side used to load resource language files for a touch vertical menu depending on its Navigation Deployer version represented by this instance.
        /// </summary>       
        /// <param name="formOutput">Output from deployment</param>
        /// <param name="sessionVariables">Session variables</param>
        public override void DeployLanguageStrings(FormNavigationDeployerOutput formOutput, SessionVariableCollection sessionVariables)
        {
            // Touch menus add no language strings of their own beyond the base behaviour.
            base.DeployLanguageStrings(formOutput, sessionVariables);
        }
        #endregion


        #region Private Methods

        /// <summary>
        /// Flattens the tree to its second level. Every returned node has its children cleared, and
        /// the nodes are the ones held in the given tree, not copies made here.
        /// </summary>
        treenodecollection GetNodes(treenodecollection nodes)
        {
            // Throws when the tree is null; an empty tree gives an empty collection.
            ArgumentValidator.ValidateForNotNull("nodes", nodes);
            treenodecollection nodesnew = new treenodecollection();
            foreach (treenode node in nodes)
            {
                foreach (treenode subnode in node.nodes)
                {
                    // Clearing here changes the node in the collection that was passed in, so the
                    // caller's tree loses these children as well.
                    subnode.nodes.Clear();
                    nodesnew.Add(subnode);
                }
            }

            return nodesnew;
        }

        #endregion Private Methods
    }
}
