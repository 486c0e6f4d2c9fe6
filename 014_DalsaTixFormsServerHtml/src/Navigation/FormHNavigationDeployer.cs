/*
 * Builds the client-side JavaScript for a horizontal navigation toolbar. The constructor turns
 * every node under each top-level group of the menu's navigation tree into a button deployer.
 * Deploy fills a fixed Ext JS class template with the toolbar size and the combined output of
 * those buttons. It loads the template and sets height and width, has each button deploy itself,
 * gathers their variables, items and code into one intermediate output, and then swaps that into
 * the template's remaining placeholders.
 */
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Deployer.Navigation;
using DalsaTix.FormsServer.Html.Forms;
using System.Globalization;
using System.Security.Principal;

namespace DalsaTix.FormsServer.Html.Navigation
{
    public class FormHNavigationDeployer : NavigationDeployer
    {
        #region Private Fields

        /// <summary>
        /// Ext JS class template for the toolbar, whose @...@ tokens are replaced during Deploy. At
        /// runtime GetFormJsFileName asks the form service for a form's script path, and its
        /// success callback loads that script, removes any existing component with the same itemId
        /// from mainCardLayout, and activates a new instance: for fileName Orders and a returned
        /// path Forms/Custom/orders.js it creates Forms.Custom.orders, otherwise it creates a class
        /// named exactly Orders.
        /// </summary>
        private readonly string horizontalNavigationJS =
            @"
            Ext.define('Forms.Custom.HNavigation', {
                extend: 'Ext.toolbar.Toolbar',
                cls:'x-nav',
                height : @Height@,
                width : @Width@,
                initComponent: function() {
                    var me = this;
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

                    Ext.applyIf(me, {
                        items: [ 
                            @Items@
                        ]
                    });

                    me.callParent(arguments);
                    
                    @ApplySecurityTokenJS@
                }
            });";

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Only nodes nested one level inside each tree group become buttons, in tree order; the
        /// groups themselves produce none, and an empty tree or group adds nothing, leaving Buttons
        /// empty but not null.
        /// </summary>
        public FormHNavigationDeployer(NavigationMenu navigationMenu)
            : base(navigationMenu)
        {
            ArgumentValidator.ValidateForNotNull("NavigationMenu", navigationMenu);
            this.Menu = navigationMenu;

            Buttons = new FormNavigationButtonDeployerCollection();
            if (navigationMenu.NavigationData.treenode.Count > 0)
            {
                foreach (var group in navigationMenu.NavigationData.treenode)
                {
                    if (group.nodes.Count > 0)
                    {
                        foreach (var node in group.nodes)
                        {
                            FormNavigationButtonDeployer formButton = new FormNavigationButtonDeployer(node);
                            if (formButton != null)
                            {
                                this.Buttons.Add(formButton);
                            }
                        }
                    }
                }
            }
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// The public setter lets Buttons be replaced or set to null after construction; Deploy
        /// then skips button output, and the item, variable and code placeholders are filled from
        /// an intermediate output to which nothing was added.
        /// </summary>
        public FormNavigationButtonDeployerCollection Buttons { get; set; }

        #endregion Public Properties

        #region Public Methods

        public override FormDeployerOutput Deploy(bool isDefaultSite, SessionVariableCollection sessionVariables)
        {
            FormNavigationDeployerOutput formOutput = new FormNavigationDeployerOutput();

            // Loads the template and sets its size; this must come before the placeholder
            // replacements below, which work on the loaded template text.
            DeployClientSideCode(formOutput, sessionVariables);
            DeployLanguageStrings(formOutput, sessionVariables);
            // Collects every button's output so each template placeholder is replaced once with
            // the combined text.
            FormDeployerOutput formMenusOutput = new FormDeployerOutput();
            if (Buttons != null)
            {
                foreach (var button in Buttons)
                {
                    // The menu is passed to every button, and the first argument is always false
                    // here.
                    FormNavigationDeployerOutput formNavigationButtonDeployerOutput = button.Deploy(false, Menu, sessionVariables, isDefaultSite);
                    // A button's Variable and its Template both go into the accumulated Variable
                    // text, which later fills @MenuVariables@; Item fills @Items@ and Code fills
                    // @ApplySecurityTokenJS@.
                    formMenusOutput.ClientSideCode.AddToVariable(formNavigationButtonDeployerOutput.ClientSideCode.Variable);
                    formMenusOutput.ClientSideCode.AddToVariable(formNavigationButtonDeployerOutput.ClientSideCode.Template);
                    formMenusOutput.ClientSideCode.AppendToItem(formNavigationButtonDeployerOutput.ClientSideCode.Item);
                    formMenusOutput.ClientSideCode.AppendToCode(formNavigationButtonDeployerOutput.ClientSideCode.Code);
                }
            }

            formOutput.AddNavigationItemsOutput(formMenusOutput);

            formOutput.AddNavigationMenuVariablesOutput(formMenusOutput);
            formOutput.ReplaceSecurityAccessJS(formMenusOutput);
            return formOutput;
        }

        public override void DeployClientSideCode(FormNavigationDeployerOutput formOutput, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            formOutput.ClientSideCode.LoadFromTemplate(this.horizontalNavigationJS);
            // InvariantCulture keeps the number's text independent of the server's culture, so it
            // stays a valid JavaScript literal in the height and width settings.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Height@", Menu.NavigationData.properties.itemheight.ToString(System.Globalization.CultureInfo.InvariantCulture));
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Width@", Menu.NavigationData.properties.itemwidth.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Adds no language strings; it only rejects a null output.
        /// </summary>
        public override void DeployLanguageStrings(FormNavigationDeployerOutput formOutput, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
        }

        #endregion Public Methods
    }
}
