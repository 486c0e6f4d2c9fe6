/*
 * Builds the client script and HTML markup for a form that shows extra views through a navigation
 * menu. ReplaceHtmlMarkup calls GetFormNavigation, which fetches the menu from the server service
 * and keeps it in the navigationMenu field. It then writes the menu's modified time into the
 * markup and runs the base replacement. DeployClientSideMainCode loads the application template,
 * appends the OnReady script, adds the form items and fills the placeholders. Layout and sizes
 * depend on whether navigation is horizontal or vertical, and each second-level menu node becomes
 * toolbar and card-panel code. The script gets navigation content only if GetFormNavigation has
 * already run on the same instance.
 */
namespace DalsaTix.FormsServer.Html.Forms
{
    using System;
    using System.Globalization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.FormsServer.Html.Forms.Deployer;
    using DalsaTix.FormsServer.Html.Navigation;

    /// <summary>
    /// Base form deployer class.
    /// </summary>
    public class MultiviewFormDeployer : FormDeployer
    {
        #region Fields

        /// <summary>
        /// Menu loaded by GetFormNavigation and read by ReplaceClientSideMainCode for the toolbar
        /// width and buttons. It stays null until a menu id is found.
        /// </summary>
        private NavigationMenu navigationMenu;
        /// <summary>
        /// Id of the menu to fetch. It is never cleared, so a later GetFormNavigation call that
        /// finds no id fetches again with the id from an earlier call.
        /// </summary>
        private string navigationId;
        private readonly string OnReady = @"Ext.onReady(function () { " + Environment.NewLine +
                                            "	 Ext.application({ \n" + Environment.NewLine +
                                            "		 name: '@ApplicationID@', " + Environment.NewLine +
                                            "		 thisForm: {}, " + Environment.NewLine +
                                            "@Controllers@" +
                                            "		 launch: function() { " + Environment.NewLine +
                                            "			 Forms.Common.Common.IsBrowserSupported(true);" + Environment.NewLine +
                                            "		 formUrl = window.location.href;" + Environment.NewLine + Environment.NewLine +
                                            "		 Forms.Common.Common.GetFormInitializationData(undefined, undefined, false);" + Environment.NewLine +
                                            "			 thisForm = Ext.create('@ApplicationName@', {border:0,width:'100%',minHeight: window.innerHeight @BodyPadding@});" + Environment.NewLine +
                                            "			 Forms.Common.Common.SetCurrentApplicationObject(@ApplicationID@);" + Environment.NewLine +
                                            "			@Title@ " + Environment.NewLine + Environment.NewLine +
                                            "@CEBPMInit@" + Environment.NewLine +
                                            "			@HeaderVariable@ " + Environment.NewLine + Environment.NewLine +
                                            "			@HNavigationVariable@ " + Environment.NewLine + Environment.NewLine +
                                            "			@VNavigationVariable@ " + Environment.NewLine + Environment.NewLine +
                                            "			@RegisterHeaderAndNavigation@ " + Environment.NewLine +
                                            "		 var formService = Ext.create('Forms.Custom.ServiceCalls.FormService',{});" + Environment.NewLine +
                                            " function GetFormJSFileName(fileName, panel, url)" + Environment.NewLine +
                                            " { " + Environment.NewLine +
                                            "	  var formIdentity=Ext.create('Forms.Custom.Classes.FormIdentity',{});" + Environment.NewLine +
                                            "	  formIdentity.setName(fileName);" + Environment.NewLine +
                                            "	  if (fileName.indexOf('.') > 0) {" + Environment.NewLine +
                                            "		 formIdentity.setName(fileName.substr(fileName.lastIndexOf('.') + 1));" + Environment.NewLine +
                                            "	  }" + Environment.NewLine +
                                            "	  var siteIdentity=Ext.create('Forms.Custom.Classes.SiteIdentity',{}); " + Environment.NewLine +
                                            "	  siteIdentity.setName(Forms.Common.Common.GetSiteName());" + Environment.NewLine +
                                            "	  var runtimeFormIdentity=Ext.create('Forms.Custom.Classes.RuntimeFormIdentity');" + Environment.NewLine +
                                            "	  runtimeFormIdentity.setSiteIdentity(siteIdentity);" + Environment.NewLine +
                                            "	  runtimeFormIdentity.setFormIdentity(formIdentity);" + Environment.NewLine +
                                            "	  formService.GetFormJSFileName(GetFormJsFileNameSucceeded,runtimeFormIdentity,{ type: fileName, panel: panel, url:url } );" + Environment.NewLine +
                                            " }" + Environment.NewLine +
                                            " function GetFormJsFileNameSucceeded(serviceResult,userData)" + Environment.NewLine +
                                            " {" + Environment.NewLine +
                                            "	 Forms.Common.Common.LoadJsCssFile(Forms.Common.Common.GetFormsLocation()+'/'+serviceResult.d,'js');" + Environment.NewLine +
                                            "	 //if resourceAssociatedGroupList is empty, populate it" + Environment.NewLine +
                                            "	 //if mview form is browsed with no session(form has no security), and later a login has been done - then the form targets will be needing assoc groups" + Environment.NewLine +
                                            "	 if (resourceAssociatedGroupList == null)" + Environment.NewLine +
                                            "		 Forms.Common.Common.GetFormInitializationData(undefined, undefined, false);" + Environment.NewLine +
                                            "	 var panel = userData.panel;" + Environment.NewLine +
                                            "	 var type = userData.type;" + Environment.NewLine +
                                            "	 panel.add(Ext.create(type, {url:userData.url, width:'100%', minHeight: window.innerHeight}));" + Environment.NewLine +
                                            "	 panel.updateLayout();" + Environment.NewLine +
                                            "	  Forms.ProgressIndicator.Hide();" + Environment.NewLine +
                                            "}" + Environment.NewLine +
                                            "		 var card;" + Environment.NewLine +
                                            "		 var MultiViewFormMenu=Ext.create('Ext.Button',{" + Environment.NewLine +
                                            "				 text: Forms.Common.Lang.GetLocaleString('@NavigationMenuText@')," + Environment.NewLine +
                                            "				 margin : '0 5 0 5', " + Environment.NewLine +
                                            "				 cls:'x-nav-button'," + Environment.NewLine +
                                            "				 textAlign:'left'," + Environment.NewLine +
                                            "				 handler: function(){" + Environment.NewLine +
                                            "					card.getLayout().setActiveItem('multiViewForm');" + Environment.NewLine +
                                            "				}" + Environment.NewLine +
                                            "		});" + Environment.NewLine +
                                            " " + Environment.NewLine +
                                            "@MenuVariables@ " + Environment.NewLine + Environment.NewLine +
                                            "var renderPanel = function(panel, type,url) { " + Environment.NewLine +
                                            "	 Forms.ProgressIndicator.Show(); " + Environment.NewLine +
                                            "	 GetFormJSFileName(type,panel,url); " + Environment.NewLine +
                                            "} " + Environment.NewLine + Environment.NewLine + "var toolbar = Ext.create('Ext.toolbar.Toolbar', {" + Environment.NewLine +
                                            "				 cls: 'x-nav'," + Environment.NewLine +
                                            "				 width: @MenuWidth@," + Environment.NewLine +
                                            "				 layout:{type:'@MenuLayout@', autoSize: true, align: 'left' },	" + Environment.NewLine +
                                            "				 minHeight: 10," + Environment.NewLine +
                                            "				 items:[@Items@]" + Environment.NewLine +
                                            "		 }); " + Environment.NewLine +
                                            "card = Ext.create('Ext.form.Panel', {" + Environment.NewLine +
                                            "					     layout: {" + Environment.NewLine +
                                            "					      type: 'card'," + Environment.NewLine +
                                            "					      deferredRender: true" + Environment.NewLine +
                                            "					    }," + Environment.NewLine +
                                            "					  minHeight: window.innerHeight ," + Environment.NewLine +
                                            "					   border:0," + Environment.NewLine +
                                            "					   autoScroll:true," + Environment.NewLine +
                                            "					     flex: 1," + Environment.NewLine +
                                            "					   items:[" + Environment.NewLine +
                                            "					   { " + Environment.NewLine +
                                            "					 xtype:'panel', " + Environment.NewLine +
                                            "					 id:'multiViewForm'," + Environment.NewLine +
                                            "					 width:'100%', " + Environment.NewLine +
                                            "					 layout:'hbox', " + Environment.NewLine +
                                            "					border: 0, " + Environment.NewLine +
                                            "					 listeners : { " + Environment.NewLine +
                                            "					 render: function(panel) { " + Environment.NewLine +
                                            "						 this.add(thisForm);" + Environment.NewLine +
                                            "					 this.updateLayout(); " + Environment.NewLine +
                                            "					 } " + Environment.NewLine +
                                            "					 } " + Environment.NewLine +
                                            "					}," + Environment.NewLine +
                                            "					   @Code@" + Environment.NewLine +
                                            "					   ]" + Environment.NewLine +
                                            "		 });" + Environment.NewLine +
                                            "@FormItems@ " + Environment.NewLine + " @ApplySecurityTokenJS@ " + Environment.NewLine +
                                            "		 }" + Environment.NewLine +
                                            "	 });" + Environment.NewLine +
                                            "});" + Environment.NewLine +
                                            Environment.NewLine;

        private string layoutJSForVerticalNavigation = @"						 lbar: toolbar," + Environment.NewLine;

        /// <summary>
        /// Becomes the form height (500 when the height is zero) in vertical mode and 25 in
        /// horizontal mode.
        /// </summary>
        private string menuHeightPlaceholder = "@MenuHeight@";

        /// <summary>
        /// Becomes the toolbar width in OnReady: the menu item width in vertical mode, otherwise 0.
        /// </summary>
        private string menuWidthPlaceholder = "@MenuWidth@";

        /// <summary>
        /// Toolbar layout: 'vbox' stacks the buttons for vertical navigation, and 'hbox' lines them
        /// up for horizontal navigation.
        /// </summary>
        private string menuLayoutPlaceholder = "@MenuLayout@";

        /// <summary>
        /// Form layout: 'hbox' places menu and form side by side, and 'vbox' stacks them.
        /// </summary>
        private string formLayoutPlaceholder = "@FormLayout@";

        private string cardPlaceholderValue = "card";

        #endregion Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiviewFormDeployer" /> class.
        /// </summary>
        /// <param name="form">The form object.</param>
        /// <param name="theme">The theme.</param>
        public MultiviewFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice) : base(form, theme, formTargetDevice)
        {
        }

        #region Methods

        /// <summary>
        /// Deploy Client Side code of application js page.
        /// </summary>
        /// <param name="location">url</param>
        /// <param name="formOutput">Form deploy code object</param>
        /// <param name="isDefaultSite">Property of default site</param>
        public void DeployClientSideMainCode(string location, FormDeployerOutput formOutput, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // Starts the main code from the inherited application template; OnReady is appended
            // directly after it.
            formOutput.ClientSideMainCode.LoadFromTemplate(ApplicationJSTemplate);
            formOutput.ClientSideMainCode.AppendToTemplate(OnReady);
            // Runs before the replacement step below, so the replacements also act on what it
            // adds.
            AddFormItems(formOutput);
            // Virtual call that resolves to this class's override, which fills the navigation
            // placeholders.
            ReplaceClientSideMainCode(location, formOutput, isDefaultSite, localisationStringsCollection, sessionVariables);
        }

        /// <summary>
        /// Chooses the vertical menu id when navigation is not horizontal, and the horizontal id
        /// otherwise. The other orientation is never used as a fallback. When an id exists, it
        /// fetches that menu under the system session and stores it in navigationMenu for the later
        /// placeholder pass.
        /// </summary>
        public void GetFormNavigation(IMultiviewForm multiviewForm)
        {
            ArgumentValidator.ValidateForNotNull("multiviewForm", multiviewForm);
            if (!multiviewForm.IsHorizontalNavigation)
            {
                if ((Form.VerticalNavigationMenu != null) && (!string.IsNullOrEmpty(Form.VerticalNavigationMenu.Id)))
                {
                    navigationId = Form.VerticalNavigationMenu.Id;
                }
            }
            else if ((Form.HorizontalNavigationMenu != null) && (!string.IsNullOrEmpty(Form.HorizontalNavigationMenu.Id)))
            {
                navigationId = Form.HorizontalNavigationMenu.Id;
            }
            // An empty id skips the service call and leaves navigationMenu as it was.
            if (!string.IsNullOrEmpty(navigationId))
            {
                // The factory is disposed when the block ends, after the menu has been received.
                using (CoreServiceChannelFactory<IServerService> channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService proxy = channelFactory.CreateChannel();
                    NavigationMenuIdentity navigationIdentity = new NavigationMenuIdentity();
                    navigationIdentity.Id = navigationId;
                    navigationMenu = proxy.GetNavigationMenu(GlobalSettings.SystemSessionId, navigationIdentity, false);
                }
            }
        }

        /// <summary>
        /// Runs this class's template build and placeholder pass first, then the base replacement
        /// over the same text.
        /// </summary>
        protected override void DeployClientSideMainCode(string location, FormDeployerOutput formOutput, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection)
        {
            DeployClientSideMainCode(location, formOutput, isDefaultSite, localisationStringsCollection, sessionVariables);
            // Second pass; by now the navigation placeholders filled by this class are already
            // replaced.
            base.ReplaceClientSideMainCode(location, formOutput, isDefaultSite, localisationStringsCollection, sessionVariables);
        }

        /// <summary>
        /// Replaces Client-Side main code.
        /// </summary>
        /// <param name="location">url</param>
        /// <param name="formOutput">Form deploy code object</param>
        /// <param name="isDefaultSite">Property of default site</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        protected override void ReplaceClientSideMainCode(string location, FormDeployerOutput formOutput, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("formoutput", formOutput);
            // Form must implement IMultiviewForm, because the orientation, menu text and position
            // below are read from it.
            IMultiviewForm multiviewForm = Form as IMultiviewForm;
            formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Name@", Form.FormIdentity.Name);
            RegisterHeaderAndNavigation(formOutput);
            // Vertical navigation: the menu sits beside the form with its buttons stacked.
            if (!multiviewForm.IsHorizontalNavigation)
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@VNavigationVariable@", string.Empty);
                // A nonzero height is written as is; height zero writes "500".
                if (Form.Height != 0)
                {
                    formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder(menuHeightPlaceholder, Form.Height.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder(menuHeightPlaceholder, "500");
                }
                // Puts menu and form side by side and stacks the buttons (see the layout fields).
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder(formLayoutPlaceholder, "hbox");
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder(menuLayoutPlaceholder, "vbox");
                if (navigationMenu != null)
                {
                    // An item width of 0 falls back to 150, so itemwidth 0 writes "150" and
                    // itemwidth 200 writes "200".
                    int menuWidth = navigationMenu.NavigationData.properties.itemwidth;
                    if (menuWidth == 0)
                        menuWidth = 150;
                    formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder(menuWidthPlaceholder, menuWidth.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    // With no menu loaded, the toolbar width is 0.
                    formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder(menuWidthPlaceholder, "0");
                }
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@VerticalNavigation@", layoutJSForVerticalNavigation);
            }
            else
            {
                // Horizontal navigation: the menu height is fixed at 25 and its width at 0, form
                // and menu are stacked, and the buttons sit in a row.
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@HNavigationVariable@", string.Empty);
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder(menuHeightPlaceholder, "25");
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder(menuWidthPlaceholder, "0");
                // @HMenu@ becomes @ToolBar@ here and is resolved with the other @ToolBar@
                // occurrences further down. This step must therefore stay before that replacement.
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@HMenu@", @"@ToolBar@");
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder(formLayoutPlaceholder, "vbox");
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder(menuLayoutPlaceholder, "hbox");
                // A vertical menu id alongside horizontal navigation sets @NavigationWidth@ to
                // 175; otherwise the vertical placeholders are blanked.
                if ((Form.VerticalNavigationMenu != null) && (!string.IsNullOrEmpty(Form.VerticalNavigationMenu.Id)))
                {
                    formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@NavigationWidth@", "175");
                }
                else
                {
                    formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@NavigationVariable@", string.Empty);
                    // Writes '' so the script receives an empty string literal rather than
                    // nothing.
                    formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@VMenu@", "'" + string.Empty + "'");
                }
            }
            // Collects the merged output of every navigation button; only its pieces are written
            // into formOutput.
            FormDeployerOutput navigationForm = new FormDeployerOutput();
            // Only second-level nodes are deployed. Top-level nodes add nothing themselves,
            // childless ones are skipped, and deeper levels are not visited here.
            if ((navigationMenu != null) && (navigationMenu.NavigationData.treenode.Count > 0))
            {
                foreach (treenode navigationNode in navigationMenu.NavigationData.treenode)
                {
                    if (navigationNode.nodes.Count > 0)
                    {
                        foreach (treenode childNavigationNode in navigationNode.nodes)
                        {
                            FormNavigationButtonDeployer formNavigationButtonDeployer = new FormNavigationButtonDeployer(childNavigationNode);
                            if (formNavigationButtonDeployer != null)
                            {
                                // Each child's output is merged in tree order, so toolbar items
                                // and card entries follow the menu order.
                                FormNavigationDeployerOutput navigationDeploymentDetails = formNavigationButtonDeployer.Deploy(true, navigationMenu, sessionVariables, isDefaultSite);
                                navigationForm.ClientSideCode.AddToVariable(navigationDeploymentDetails.ClientSideCode.Variable);
                                // The button's template is stored as a variable too, so it reaches
                                // @MenuVariables@ along with the declarations.
                                navigationForm.ClientSideCode.AddToVariable(navigationDeploymentDetails.ClientSideCode.Template);
                                navigationForm.ClientSideCode.AppendToItem(navigationDeploymentDetails.ClientSideCode.Item);
                                navigationForm.ClientSideCode.AppendToCode(navigationDeploymentDetails.ClientSideCode.Code);
                                // Main code becomes the extra card entries for @Code@; main
                                // variables only decide how @ToolBar@ is filled below.
                                navigationForm.ClientSideMainCode.AppendToCode(navigationDeploymentDetails.ClientSideMainCode.Code);
                                navigationForm.ClientSideMainCode.AddToVariable(navigationDeploymentDetails.ClientSideMainCode.Variable);
                            }
                        }
                    }
                }
            }

            // The extra cards follow the 'multiViewForm' entry, so the text is cut before its last
            // comma: 'x,y,' becomes 'x,y'. With no main code, @Code@ is emptied.
            if (!string.IsNullOrEmpty(navigationForm.ClientSideMainCode.Code.ToString()))
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Code@", navigationForm.ClientSideMainCode.Code.Substring(0, navigationForm.ClientSideMainCode.Code.LastIndexOf(",", StringComparison.OrdinalIgnoreCase)));
            }
            else
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Code@", string.Empty);
            }

            // Any main-code variable makes @ToolBar@, including the one written from @HMenu@,
            // refer to the 'toolbar' variable. Otherwise it becomes ''.
            if (!string.IsNullOrEmpty(navigationForm.ClientSideMainCode.Variable))
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@ToolBar@", "toolbar");
            }
            else
            {
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@ToolBar@", "'" + string.Empty + "'");
            }
            {
                // With no button items, the toolbar gets no items and @NavigationMenuText@ is not
                // replaced in this method.
                if (!string.IsNullOrEmpty(navigationForm.ClientSideCode.Item))
                {
                    string navigationText;
                    // The property only picks the mapping key. The text comes from
                    // Form.StringMappingsCollection under 'navigationmenutext', or under
                    // 'formtitle' when the property is empty. The script then passes it to
                    // GetLocaleString.
                    if (!string.IsNullOrEmpty(multiviewForm.NavigationMenuText))
                    {
                        navigationText = GeneralConstants.GetStringMapping(Form.StringMappingsCollection, "navigationmenutext");
                        formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@NavigationMenuText@", navigationText);
                    }
                    else
                    {
                        string formText = GeneralConstants.GetStringMapping(Form.StringMappingsCollection, "formtitle");
                        formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@NavigationMenuText@", formText);
                    }

                    // Position 0 puts the button that returns to the main view first, so items
                    // 'a,b' give 'MultiViewFormMenu,a,b'. Any other value gives
                    // 'a,b,MultiViewFormMenu'.
                    if (multiviewForm.NavigationPosition == 0)
                    {
                        formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Items@", "MultiViewFormMenu," + navigationForm.ClientSideCode.Item);
                    }
                    else
                    {
                        formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Items@", navigationForm.ClientSideCode.Item + ",MultiViewFormMenu");
                    }
                }
                else
                {
                    formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@Items@", string.Empty);
                }
                // Button variables and templates go where OnReady declares them, ahead of
                // renderPanel and the toolbar that lists the items.
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@MenuVariables@", navigationForm.ClientSideCode.Variable);
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@FormInstance@", cardPlaceholderValue);
                // Button client code goes into @ApplySecurityTokenJS@, which follows the form
                // items at the end of launch.
                formOutput.ClientSideMainCode.ReplaceTemplatePlaceholder("@ApplySecurityTokenJS@", navigationForm.ClientSideCode.Code);
            }
        }

        /// <summary>
        /// Loading the menu here also fills navigationMenu for the client-script pass. Each
        /// orientation then drops the script for its own navigation-name placeholder before the
        /// base replacement.
        /// </summary>
        protected override void ReplaceHtmlMarkup(string location, FormDeployerOutput formOutput, bool isDefaultSite, SessionVariableCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            IMultiviewForm multiviewForm = (IMultiviewForm)Form;
            GetFormNavigation(multiviewForm);
            // Both branches write the menu's last-modified time as yyyyMMddTHHmmss: four-digit
            // year through seconds, a literal T, no separators.
            if (multiviewForm.IsHorizontalNavigation)
            {
                formOutput.Markup.RemoveFileNameScript("@HNavigationName@");
                // navigationMenu is null when the form has no navigation id; an empty value is
                // written then.
                formOutput.Markup.ReplacePlaceholder("@MVNavModified@", navigationMenu != null ? navigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) : string.Empty);
            }
            else
            {
                formOutput.Markup.RemoveFileNameScript("@VNavigationName@");
                formOutput.Markup.ReplacePlaceholder("@MVNavModified@", navigationMenu != null ? navigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) : string.Empty);
            }
            // Base markup replacement runs last, after these placeholders have been handled.
            base.ReplaceHtmlMarkup(location, formOutput, isDefaultSite, sessionVariables);
        }

        #endregion Methods
    }
}
