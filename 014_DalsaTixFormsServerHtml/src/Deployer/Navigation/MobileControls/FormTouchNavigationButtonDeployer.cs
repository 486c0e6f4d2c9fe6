/*
 * Turns one navigation tree node into JavaScript for a touch-style menu button, written into the
 * output's templates, code, variables and item lists. The constructor wraps each child node in a
 * menu item deployer. Deploy writes this button's own code through DeployClientSideCode and then
 * merges each child's output into it. DeployClientSideCode picks one click-handler template from
 * the node settings and the multiview flag, appends the button object template, then fills the @…@
 * placeholders for name, text, URL, window, access key, security and icon. The node's solutionform
 * and externalform fields are rewritten during generation, so later steps and callers see the
 * resolved values.
 */
using System;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Deployer.Navigation.MobileControls
{
    #region Navigation Button

    /// <summary>
    /// Generates code to deploy button used in javascript navigation menu
    /// </summary>
    public class FormTouchNavigationButtonDeployer : TouchFormDeployer
    {
        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="FormTouchNavigationButtonDeployer"/> using the specified <paramref name="treenode"/> as the basis for code generation
        /// </summary>
        /// <param name="treenode">The nav item configuration that will be used as the basis for the generated code</param>
        /// <returns>An initialized instance of the <see cref="FormTouchNavigationButtonDeployer"/> class</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "treenode", Justification = "This is ok for now")]
        public FormTouchNavigationButtonDeployer(Core.Model.Navigation.treenode treenode)
        {
            // A null node is rejected here, before any child is read. The node is kept as
            // TreeNode, which the placeholder and URL steps of DeployClientSideCode read.
            ArgumentValidator.ValidateForNotNull("treenode", treenode);
            TreeNode = treenode;

            // After construction Nodes is a non-null collection, empty for a leaf node.
            // DeployClientSideCode uses its Count to choose between the container template and the
            // leaf templates.
            Nodes = new FormTouchNavigationMenuItemDeployerCollection();
            if (treenode.nodes.Count > 0)
            {
                foreach (Core.Model.Navigation.treenode tree in treenode.nodes)
                {
                    // Each child node gets its own menu item deployer, in the order of the node's
                    // children, and Deploy later merges their output in that same order.
                    FormTouchNavigationMenuItemDeployer formTouchNavigationMenuItemDeployer = new FormTouchNavigationMenuItemDeployer(tree);
                    if (formTouchNavigationMenuItemDeployer != null)
                    {
                        Nodes.Add(formTouchNavigationMenuItemDeployer);
                    }
                }
            }
        }
        #endregion Constructors 
        #region Page template constants 

        private const string IconUrl = @"icon: encodeURI(@Image@),";
        
        private const string IconUrlPlaceholder = "@Icon@";
        #endregion Page template constants 
        #region JS templates 

        readonly string ButtonWithItemsJS = "var @Name@ = { " + System.Environment.NewLine +
            "\t\t\t\t text: @Text@, " + System.Environment.NewLine +
            "\t\t\t\t id: '@Name@', " + System.Environment.NewLine +
            "\t\t\t\t items: [] " + System.Environment.NewLine +
            "\t\t\t }; " + System.Environment.NewLine;

        readonly string ButtonWithOutItemsJS = "\t\t\t var @Name@ = { " + System.Environment.NewLine +
            "\t\t\t\t text: @Text@, " + System.Environment.NewLine +
            "\t\t\t\t leaf: true, " + System.Environment.NewLine +
            "\t\t\t\t options: @Name@_fn, " + System.Environment.NewLine +
            "\t\t\t\t @Icon@ " + System.Environment.NewLine +
            "\t\t\t\t listeners: { " + System.Environment.NewLine +
            "\t\t\t\t tap: function() { " + System.Environment.NewLine +
            "\t\t\t\t        @Name@_fn();" + System.Environment.NewLine +
            "\t\t\t\t    }" + System.Environment.NewLine +
            "\t\t\t\t } " + System.Environment.NewLine +
            "\t\t\t }; " + System.Environment.NewLine;

        readonly string MenuItemClickRedirectfn = " var @Name@_fn = function(){ window.open('@Url@', '@Window@', '@Option@'); } " + System.Environment.NewLine;

        /// <summary>
        /// Insight handler: asks the client service for request data with the current session id,
        /// then posts the returned value as session_id through a temporary form that targets a new
        /// window, removing the form after submit.
        /// </summary>
        readonly string MenuItemClickInsightRedirectfn = " var @Name@_fn = function() {\r\n" +
            "                var callBack=function(response){\r\n" +
            "                var mapForm = document.createElement('form');\r\n" +
            "                mapForm.target = '_blank';\r\n" +
            "                mapForm.method = 'POST';\r\n" +
            "                mapForm.action = '@Url@';\r\n" +
            "                var mapInput = document.createElement('input');\r\n" +
            "                mapInput.type = 'text';\r\n" +
            "                mapInput.name = 'session_id';\r\n" +
            "                mapInput.value = response.d;\r\n" +
            "                mapForm.appendChild(mapInput);\r\n" +
            "                Ext.getBody().appendChild(mapForm);\r\n" +
            "                mapForm.submit();\r\n" +
            "                Ext.getBody().removeChild(mapForm);\r\n" +
            "            }\r\n" +
            "                var clientService = Ext.create('Forms.Custom.ServiceCalls.ClientService',{}); \r\n" +
            "\t\t\t    clientService.GetInsightRequestData(callBack, Forms.Common.Common.GetSessionID())\r\n" +
            "            } " + System.Environment.NewLine;
        /// <summary>
        /// Same-window handler for nodes whose target is Self but which are not loaded as
        /// initialized solution forms.
        /// </summary>
        readonly string MenuItemClickRedirectSameWindowfn = " var @Name@_fn = function(){ Forms.Common.Common.LoadFormInSameWindow('@Url@'); } " + System.Environment.NewLine;
        readonly string MenuItemClickLoadFormFirsttimefn = " var @Name@_fn = function(me){ me = @Name@_fn; " + System.Environment.NewLine +
            "if (!me.clicked) {" + System.Environment.NewLine +
            "\t GetFormJsFileName('@FormName@', '@Name@_form', '@Url@');" + System.Environment.NewLine +
            "\t me.clicked=true; " + System.Environment.NewLine +
            "}" + System.Environment.NewLine +
            " else {" + System.Environment.NewLine +
            " \t var cmp = Ext.getCmp('mainCardLayout');" + System.Environment.NewLine +
            "\t cmp.setActiveItem(cmp.getComponent('@Name@_form'));" + System.Environment.NewLine +
            "\t } } " + System.Environment.NewLine;
        /// <summary>
        /// Reload handler, used when the node asks for refreshed content: every tap fetches the
        /// form script again.
        /// </summary>
        readonly string MenuItemClickLoadFormAlwaysfn = " var @Name@_fn = function(){ GetFormJsFileName('@FormName@', '@Name@_form', '@Url@'); } " + System.Environment.NewLine;
       
        readonly string MultiviewMenuItemClickfn = " var @Name@_fn = function(){ Ext.getCmp('mainCardLayout').setActiveItem(card); card.getLayout().setActiveItem('@FormVariableName@'); } " + System.Environment.NewLine;
        /// <summary>
        /// Multiview panel for a solution form. It is written to the main code, and its render
        /// listener passes the form name and URL to renderPanel.
        /// </summary>
        readonly string PanelJSFunctions = "{ " + System.Environment.NewLine +
            "\t xtype:'panel', " + System.Environment.NewLine +
            "\t id:'@FormVariableName@', " + System.Environment.NewLine +
            "\t width:'100%', " + System.Environment.NewLine +
            "\t layout:'hbox', " + System.Environment.NewLine +
            "\t border: 0, " + System.Environment.NewLine +
            "\t listeners : { " + System.Environment.NewLine +
            "\t\t render: function(panel) { " + System.Environment.NewLine +
            "\t\t\t renderPanel(panel, '@FormName@','@Url@'); " + System.Environment.NewLine +
            "\t\t } " + System.Environment.NewLine +
            "\t } " + System.Environment.NewLine +
            "},";
        readonly string ExteranlPanelJSFunctions = "{" + System.Environment.NewLine +
            " xtype:'panel', " + System.Environment.NewLine +
            " id:'@FormVariableName@', " + System.Environment.NewLine +
            "autoScroll:true," + System.Environment.NewLine +
            "width:900, " + System.Environment.NewLine +
            "height:500," + System.Environment.NewLine +
            " border: 0," + System.Environment.NewLine +
            "\t listeners : { " + System.Environment.NewLine +
            "\t\t beforerender: function() { " + System.Environment.NewLine +
            @"this.html='<iframe src=""@Url@"" style=""width:100%;height:100%""></iframe>';" + System.Environment.NewLine +
            "\t\t } " + System.Environment.NewLine +
            "\t } " + System.Environment.NewLine +
            "}," + System.Environment.NewLine;

        readonly string FormVariablePlaceHolder = "@FormVariableName@";
        /// <summary>
        /// Composite format string in which doubled braces become literal braces. {0} is the node
        /// name, {1} the Ext key constant name, and {2} to {4} the ctrl, shift and alt flags as
        /// true or false. The handler is the node's click function.
        /// </summary>
        readonly string MenuKeyMapJS = " var {0}_keymap = new Ext.util.KeyMap(Ext.getDoc(), {{ " + System.Environment.NewLine +
                "\t\t\t\t key: Ext.event.Event.{1}, " + System.Environment.NewLine +
                "\t\t\t\t ctrl: {2}, " + System.Environment.NewLine +
                "\t\t\t\t shift: {3}, " + System.Environment.NewLine +
                "\t\t\t\t alt: {4}, " + System.Environment.NewLine +
                "\t\t\t\t handler: {0}_fn " + System.Environment.NewLine +
                "\t\t\t }}); " + System.Environment.NewLine;

        /// <summary>
        /// Also a format string: {0} is the node name, used both for its security list and as the
        /// last argument, and {1} is the allowAll flag. The call is deferred until the associated
        /// groups are populated.
        /// </summary>
        readonly string MenuVisibleJS = "\t\t\t Forms.Common.Common.CallOnAssociatedGroupsPopulated(function(){{ProcessMenuSecurityAccessForResource2({0}_SecurityList, {1}, {0})}}); " + System.Environment.NewLine;
        #endregion JS templates 
        #region Public properties 

        /// <summary>
        /// Gets or sets the collection child menu item deployers for this button
        /// </summary>
        /// <value>
        /// A navigation menu item deployer collection
        /// </value>
        public FormTouchNavigationMenuItemDeployerCollection Nodes { get; set; }

        /// <summary>
        /// Gets or sets the tree node that was used to initialize this deployer
        /// </summary>
        /// <value>
        /// A treenode object
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "treenode", Justification = "Can be ignored")]
        public Core.Model.Navigation.treenode TreeNode { get; set; }

        #endregion Public properties 
        
        #region Public methods 

        /// <summary>
        /// Generates code to deploy a menu item button in the TOUCH style menu
        /// </summary>
        /// <param name="isMultiviewForm">A boolean representing whether or not the generation context is a multiview form</param>
        /// <param name="navigationMenu">The navigation menu object used in generated the output of this method</param>
        /// <param name="sessionVariables">The session vars used in generating any client-side code</param>
        /// <param name="isDefaultSite">A boolean representing whether or not the generation context is for the default site</param>
        /// <returns>The generated navigation output</returns>
        public Html.Navigation.FormNavigationDeployerOutput Deploy(bool isMultiviewForm, Core.Model.Navigation.NavigationMenu navigationMenu, Core.Model.Variables.SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
            // A fresh output is built on each call, so calling Deploy twice yields separate
            // results, though node fields changed by DeployClientSideCode stay changed.
            Html.Navigation.FormNavigationDeployerOutput formOutput = new Html.Navigation.FormNavigationDeployerOutput();

            // The button's own code is generated before the children are deployed, so the button
            // template is the first content of this output.
            DeployClientSideCode(formOutput, TreeNode, isMultiviewForm, navigationMenu, sessionVariables, isDefaultSite);

            // Children are first gathered in a separate output. That output is both attached as
            // the navigation items output and partly copied into this output below.
            FormDeployerOutput navigationItemsOutput = new FormDeployerOutput();
            if (Nodes != null)
            {
                foreach (FormTouchNavigationMenuItemDeployer formTouchNavigationMenuItemDeployer in Nodes)
                {
                    Html.Navigation.FormNavigationDeployerOutput formNavigationDeployerOutput = formTouchNavigationMenuItemDeployer.Deploy(isMultiviewForm, navigationMenu, sessionVariables, isDefaultSite);

                    // Each child's template text is added as a variable, not as a template, next
                    // to its variables. Items and code are appended in child order.
                    navigationItemsOutput.ClientSideCode.AddToVariable(formNavigationDeployerOutput.ClientSideCode.Variable);
                    navigationItemsOutput.ClientSideCode.AddToVariable(formNavigationDeployerOutput.ClientSideCode.Template);
                    navigationItemsOutput.ClientSideCode.AppendToItem(formNavigationDeployerOutput.ClientSideCode.Item);
                    navigationItemsOutput.ClientSideCode.AppendToCode(formNavigationDeployerOutput.ClientSideCode.Code);

                    // Main code, which holds the multiview panels, is carried over only in
                    // multiview generation; in any other context the children's main code is
                    // dropped.
                    if (isMultiviewForm)
                    {
                        navigationItemsOutput.ClientSideMainCode.AppendToCode(formNavigationDeployerOutput.ClientSideMainCode.Code);
                        navigationItemsOutput.ClientSideMainCode.AddToVariable(formNavigationDeployerOutput.ClientSideMainCode.Variable);
                    }
                }
            }

            formOutput.AddNavigationItemsOutput(navigationItemsOutput);

            // Only the children's variables and code are copied up; their items stay in the
            // attached navigation items output.
            formOutput.ClientSideCode.AddToVariable(navigationItemsOutput.ClientSideCode.Variable);
            formOutput.ClientSideCode.AppendToCode(navigationItemsOutput.ClientSideCode.Code);

            if (isMultiviewForm)
            {
                formOutput.ClientSideMainCode.AppendToCode(navigationItemsOutput.ClientSideMainCode.Code);
                formOutput.ClientSideMainCode.AddToVariable(navigationItemsOutput.ClientSideMainCode.Variable);
            }

            return formOutput;
        }

        /// <summary>
        /// Generates the client-side code for this menu item deployer
        /// </summary>
        /// <param name="formOutput">The output from generation</param>
        /// <param name="treeNode">The treenode that represents this menu item deployer</param>
        /// <param name="isMultiviewForm">A boolean representing whether or not the generation context is a multiview form</param>
        /// <param name="navigationMenu">The navigation menu object used in generated the output of this method</param>
        /// <param name="sessionVariables">The session vars used in generating any client-side code</param>
        /// <param name="isDefaultSite">A boolean representing whether or not the generation context is for the default site</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AddToVariable(System.String)", Justification = "It is ok for now")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Lowercase is ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needs refactoring")]
        public void DeployClientSideCode(Html.Navigation.FormNavigationDeployerOutput formOutput, Core.Model.Navigation.treenode treeNode, bool isMultiviewForm, Core.Model.Navigation.NavigationMenu navigationMenu, Core.Model.Variables.SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
            // formOutput, treeNode and navigationMenu must be non-null. sessionVariables may be
            // null, which only makes every mapped parameter read as inline data.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("treenode", treeNode);
            ArgumentValidator.ValidateForNotNull("navigationMenu", navigationMenu);

            // Nodes must be non-null here. A button with children gets only the container template
            // and skips every handler, panel and icon step, and the later replacements only fill
            // its @Name@ and @Text@.
            if (Nodes.Count > 0)
            {
                formOutput.ClientSideCode.LoadFromTemplate(ButtonWithItemsJS);
            }
            else
            {
                // For MultiviewForm, we want to display all the Panel with all child forms using card layout
                if (isMultiviewForm)
                {
                    // The raw node id gives the panel id, so an id of 42 gives form_42. The
                    // handler activates this same value.
                    string FormVariableName = "form_" + treeNode.id;
                    formOutput.ClientSideCode.LoadFromTemplate(MultiviewMenuItemClickfn);
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder(FormVariablePlaceHolder, FormVariableName);

                    //check for editing a form or a external form
                    if (!string.IsNullOrEmpty(treeNode.solutionform))
                    {
                        // The panel is appended to the main code, so @FormName@,
                        // @FormVariableName@ and @Url@ are replaced there rather than in the
                        // template.
                        formOutput.ClientSideMainCode.AppendToCode(PanelJSFunctions);
                        HtmlFormsServer server = new HtmlFormsServer();
                        // A standard form name is replaced by the core service's name when a
                        // formid exists. A custom form becomes a lowercased name under
                        // Forms.Custom, so MyForm gives Forms.Custom.myform.
                        if (!(server.IsCustomForm(treeNode.solutionform)))
                        {
                            if (!string.IsNullOrEmpty(treeNode.formid))
                            {
                                // This overwrites solutionform on the node itself, so the URL step
                                // below builds its .form address from the resolved name.
                                treeNode.solutionform = GetFormNameFromCore(treeNode.formid);
                            }
                            formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@FormName@", treeNode.solutionform);
                        }
                        else
                        {
                            formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@FormName@", string.Format(CultureInfo.InvariantCulture, "Forms.Custom.{0}", treeNode.solutionform.ToLowerInvariant() ));
                        }
                    }
                    else
                    {
                        // With no solution form the iframe panel is used, and its @Url@ is filled
                        // later from externalform, from the insight URL or with an empty string.
                        formOutput.ClientSideMainCode.AppendToCode(ExteranlPanelJSFunctions);
                    }

                    formOutput.ClientSideMainCode.ReplaceCodePlaceholder(FormVariablePlaceHolder, FormVariableName);
                    // The trailing comma lets successive panel names be joined as they are added
                    // to the main variables.
                    formOutput.ClientSideMainCode.AddToVariable(FormVariableName + ",");
                }
                else
                {
                    //To Display form in same window
                    if (!string.IsNullOrEmpty(treeNode.solutionform) && treeNode.target == DalsaTix.Core.Model.Enumerations.WindowType.Self && treeNode.loadtype == DalsaTix.Core.Model.Enumerations.LoadType.Initialized)
                    {
                        if (treeNode.refreshcontent)
                        {
                            formOutput.ClientSideCode.LoadFromTemplate(MenuItemClickLoadFormAlwaysfn);
                        }
                        else
                        {
                            formOutput.ClientSideCode.LoadFromTemplate(MenuItemClickLoadFormFirsttimefn);
                        }
                    }
                    else if (treeNode.target == DalsaTix.Core.Model.Enumerations.WindowType.Self)
                    {
                        formOutput.ClientSideCode.LoadFromTemplate(MenuItemClickRedirectSameWindowfn);
                    }
                    //for insight navigation
                    else if (treeNode.InsightIdentity != null && !string.IsNullOrWhiteSpace(treeNode.InsightIdentity.Url))
                    {
                        formOutput.ClientSideCode.LoadFromTemplate(MenuItemClickInsightRedirectfn);
                    }
                    else
                    {
                        formOutput.ClientSideCode.LoadFromTemplate(MenuItemClickRedirectfn);
                    }

                    //Mapping Form ID to serverside name 40589,29494
                    if (!string.IsNullOrEmpty(treeNode.formid))
                    {
                        // Resolution happens after the handler was chosen, so that choice used the
                        // original solutionform. The resolved name then fills @FormName@ and later
                        // the .form URL.
                        treeNode.solutionform = this.GetFormNameFromCore(treeNode.formid);
                    }

                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormName@", treeNode.solutionform);
                }

                // Appending after the handler keeps the function declaration ahead of the button
                // object that calls it.
                formOutput.ClientSideCode.AppendToTemplate(this.ButtonWithOutItemsJS);
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormName@", treeNode.solutionform);
            }

            // Name replacement runs after all templates are joined, so it fills the handler, the
            // form id '@Name@_form' and the button object in one step.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", GeneralConstants.ReplaceGuid(TreeNode.id));
            // The label is a client-side lookup by string id. A node with no mapping, or a menu
            // without mappings, passes an empty id.
            string translatedString = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GetNavigationStringMapping(navigationMenu.NavigationData.StringMappings, TreeNode.id));
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Text@", translatedString);
            string leaf = (Nodes == null || Nodes.Count == 0) ? "false" : "true";
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Leaf@", leaf);

            // Builds a query string from the parameter mappings. For a plain node, mappings a=x
            // and b=y give ?a=x&b=y once the last character is removed. For a solution form, each
            // value is spliced into the quoted JavaScript URL as a retrieveData call by closing
            // and reopening the string literal. It reads as a server variable when the mapped
            // value names a session variable, and as inline data otherwise.
            System.Text.StringBuilder extraParams = new System.Text.StringBuilder();
            if (TreeNode.mappings != null)
            {
                extraParams.Append("?");
                foreach (Core.Model.Navigation.ParamMapping param in TreeNode.mappings)
                {
                    if (!string.IsNullOrEmpty(TreeNode.solutionform))
                    {
                        if (sessionVariables != null && sessionVariables.FirstOrDefault(x => x.Identity.Name.Equals(param.mappedvalue)) != null)
                        {
                            extraParams.Append(param.varname + "=' + thisForm.dataHelper.retrieveData('" + param.mappedvalue + "', Forms.Constants.TYPE.SERVER_VARIABLE) + '&");
                        }
                        else
                        {
                            extraParams.Append(param.varname + "=' + thisForm.dataHelper.retrieveData('" + param.mappedvalue + "', Forms.Constants.TYPE.INLINE) + '&");
                        }
                    }
                    else
                    {
                        extraParams.Append(param.varname + "=" + param.mappedvalue + "&");
                    }
                }
                // This removes the trailing ampersand. With an empty mapping list it removes the
                // lone question mark instead, leaving no query.
                extraParams = extraParams.Remove(extraParams.Length - 1, 1);
            }
            // URL precedence is externalform first, then solutionform plus .form, then the insight
            // URL, else an empty string. Multiview writes into the panel in the main code, and
            // other contexts write into the handler template.
            if (!string.IsNullOrEmpty(TreeNode.externalform))
            {
                // The integration service expects the url with a scheme
                if (TreeNode.externalform.IndexOf("http://", System.StringComparison.OrdinalIgnoreCase) < 0 && TreeNode.externalform.IndexOf("https://", System.StringComparison.OrdinalIgnoreCase) < 0 && TreeNode.externalform.IndexOf("www.", System.StringComparison.OrdinalIgnoreCase) > -1)
                {
                    TreeNode.externalform = "http://" + TreeNode.externalform;
                }

                if (isMultiviewForm)
                {
                    formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@Url@", TreeNode.externalform + extraParams);
                }
                else
                {
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Url@", TreeNode.externalform + extraParams);
                }
            }
            else if (!string.IsNullOrEmpty(TreeNode.solutionform))
            {
                if (isMultiviewForm)
                {
                    formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@Url@",TreeNode.solutionform + ".form" + extraParams);
                }
                else
                {
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Url@", TreeNode.solutionform + ".form" + extraParams);
                }
            }
            else if (TreeNode.InsightIdentity != null && !string.IsNullOrEmpty(TreeNode.InsightIdentity.Url))
            {
                if (isMultiviewForm)
                {
                    // The quoted token itself is replaced, quotes included, with the value from
                    // GetInsightUrl, which is also stored in externalform. Multiview replaces the
                    // double-quoted token of the iframe panel and passes true; other contexts
                    // replace the single-quoted token and pass false.
                    bool insightContext = true;
                    TreeNode.externalform = InsightHelper.GetInsightUrl(TreeNode.InsightIdentity.Url, insightContext);
                    formOutput.ClientSideMainCode.ReplaceCodePlaceholder("\"@Url@\"", TreeNode.externalform);
                }
                else
                {
                    bool insightContext = false;
                    TreeNode.externalform = InsightHelper.GetInsightUrl(TreeNode.InsightIdentity.Url, insightContext);
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("'@Url@'", TreeNode.externalform);
                }
            }
            else
            {
                if (isMultiviewForm)
                {
                    formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@Url@", string.Empty);
                }
                else
                {
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Url@", string.Empty);
                }
            }

            // The window settings are used by the window.open handler. New opens _blank, Popup
            // opens a named window with fixed 500 by 500 options, and any other target opens
            // _self.
            if (TreeNode.target == Core.Model.Enumerations.WindowType.New)
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Window@", "_blank");
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Option@", string.Empty);
            }
            else if (TreeNode.target == Core.Model.Enumerations.WindowType.Popup)
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Window@", "popupwindow");
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Option@", "toolbar=0,menubar=0,directories=0,status=0,scrollbars=0,width=500,height=500");
            }
            else
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Window@", "_self");
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Option@", string.Empty);
            }

            // Access key and security code are added after the URL and window slots are filled,
            // and they use the node id for their variable names.
            this.DeployAccessCode(formOutput, treeNode);

            // The icon value is a JavaScript expression, not plain text. A stored image without a
            // scheme resolves to the deployed images path, and any other image without ://
            // resolves to the base image URL. Both get a generated GUID appended as the query, so
            // the query differs on each load. An image containing :// is quoted as given.
            string image = string.Empty;
            if (!string.IsNullOrEmpty(treeNode.image))
            {
                // An image from the store that already holds a scheme is a full URL and used as given.
                if (treeNode.LoadImageFromStore)
                {
                    if (!treeNode.image.Contains("://"))
                    {
                        image = "'" + GeneralConstants.GetDeployedImagesPath(isDefaultSite, treeNode.image) + "?'+Forms.Common.Common.GenerateGUID()";
                    }
                    else
                    {
                        image = "'" + treeNode.image + "'";
                    }
                }
                else if (treeNode.image.IndexOf("://", System.StringComparison.OrdinalIgnoreCase) > -1)
                {
                    image = "'" + treeNode.image + "'";
                }
                else
                {
                    image = "'" + GeneralConstants.GetFullImagePathFromBaseImageUrl(isDefaultSite, treeNode.image) + "?'+Forms.Common.Common.GenerateGUID()";
                }
            }

            // The fragment replaces @Icon@ first, and only then is @Image@ replaced, because
            // @Image@ exists only inside that fragment. Without an image the slot is cleared.
            if (!string.IsNullOrWhiteSpace(image))
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder(IconUrlPlaceholder, IconUrl);
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Image@", image);
            }
            else
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder(IconUrlPlaceholder, string.Empty);
            }

            // The node name is appended as this button's item.
            formOutput.ClientSideCode.AppendToItem(GeneralConstants.ReplaceGuid(TreeNode.id));
        }

        /// <summary>
        /// Each call opens a new channel factory, which is disposed when the call returns, and asks
        /// the core service for the form name using the system session id. The service result is
        /// returned as given.
        /// </summary>
        private string GetFormNameFromCore(string formId)
        {
            string formName;

            using (var coreFormServiceChannelFactory = Core.Model.CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                var coreService = coreFormServiceChannelFactory.CreateChannel();
                formName = coreService.GetFormName(Core.Model.GlobalSettings.SystemSessionId, formId);
            }

            return formName;
        }

        /// <summary>
        /// Returns the string id of the first mapping whose ControlID equals the node id exactly. A
        /// null collection or no match yields an empty string.
        /// </summary>
        private string GetNavigationStringMapping(Core.Model.Entities.StringMappingEntityCollection stringMappings, string nodeId)
        {
            if (stringMappings != null)
            {
                foreach (Core.Model.Entities.StringMappingEntity mapping in stringMappings)
                {
                    if (mapping.ControlID == nodeId)
                    {
                        return mapping.StringId;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// This method generates JS code for deployment.
        /// </summary>
        /// <param name="formOutput">The <paramref name="formOutput" /> instance that hold the base template for code generation.</param>
        /// <param name="treenode">The <paramref name="treenode" /> instance that hold class script to generate middle tier code.</param>

        private void DeployAccessCode(Html.Navigation.FormNavigationDeployerOutput formOutput, Core.Model.Navigation.treenode treenode)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("treenode", treenode);

            // An access key such as Ctrl+Shift+S gives ctrl and shift true, alt false, and the key
            // S.
            if (!string.IsNullOrEmpty(TreeNode.accesskey))
            {
                string alt = "false";
                string ctrl = "false";
                string shift = "false";

                // Every modifier present is detected, so "CTRL+SHIFT+S" sets both ctrl and
                // shift.
                if (TreeNode.accesskey.ToUpperInvariant().Contains("ALT"))
                {
                    alt = "true";
                }
            
               if (TreeNode.accesskey.ToUpperInvariant().Contains("CTRL"))
                {
                    ctrl = "true";
                }
                if (TreeNode.accesskey.ToUpperInvariant().Contains("SHIFT"))
                {
                    shift = "true";
                }

                // After the modifiers and plus signs are stripped, only a single remaining
                // character gets a key map. F12 leaves three characters, so no key map is written,
                // though the security code below is still emitted.
                string key = TreeNode.accesskey.ToUpperInvariant().Replace("ALT", string.Empty).Replace("CTRL", string.Empty).Replace("SHIFT", string.Empty).Replace("+", string.Empty);
                if (key.Length == 1)
                {
                    string javascriptCode = string.Format(CultureInfo.InvariantCulture,  this.MenuKeyMapJS, GeneralConstants.ReplaceGuid(TreeNode.id), GeneralConstants.ReplaceKey(key), ctrl, shift, alt);
                    formOutput.ClientSideCode.AppendToTemplate(javascriptCode);
                }
            }

            // The security list is declared even when there are no groups, and each group id is
            // pushed as a quoted string.
            System.Text.StringBuilder groups = new System.Text.StringBuilder();
            string allowAll = "true";
            groups = groups.AppendFormat("\t\t var {0}_SecurityList = new Array(); " + Environment.NewLine, GeneralConstants.ReplaceGuid( TreeNode.id));
            if (TreeNode.accesslist != null && TreeNode.accesslist.group != null && TreeNode.accesslist.group.Count > 0)
            {
                foreach (ResourceIdentity group in TreeNode.accesslist.group)
                {
                    groups = groups.AppendFormat("\t\t {0}_SecurityList.push('{1}'); " + Environment.NewLine, GeneralConstants.ReplaceGuid(TreeNode.id), group.Id);
                }

                // allowAll starts as true and becomes false only when groups exist and
                // defaultallowall is set. It is passed as the second argument to
                // ProcessMenuSecurityAccessForResource2.
                if (TreeNode.accesslist.defaultallowall)
                {
                    allowAll = "false";
                }
            }

            // The visibility call goes into the code after the list declaration and pushes, so the
            // list is filled before the callback can run.
            groups = groups.AppendFormat(CultureInfo.InvariantCulture, this.MenuVisibleJS, GeneralConstants.ReplaceGuid(TreeNode.id), allowAll);
            formOutput.ClientSideCode.AppendToCode( groups.ToString());
        }
        #endregion Public methods 
    }

    /// <summary>
    /// Strongly typed form navigation button deployer collection used in generation code for mobile navigation
    /// </summary>
    public class FormTouchNavigationButtonDeployerCollection : Core.Model.BaseCollection<FormTouchNavigationButtonDeployer>
    {
        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="FormTouchNavigationButtonDeployerCollection"/> class.
        /// </summary>
        /// <returns>An empty instance of a <see cref="FormTouchNavigationButtonDeployerCollection"/></returns>
        public FormTouchNavigationButtonDeployerCollection()
        {
        }
        #endregion Constructors 
    }

    #endregion
}
