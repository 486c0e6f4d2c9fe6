/*
 * Generates Ext JS client script for one navigation menu item and, through child deployers, for
 * its whole subtree. The constructor mirrors the treenode hierarchy as a tree of deployers. Deploy
 * renders the current node with DeployClientSideCode and then merges each child's output into one
 * FormDeployerOutput, which it registers as navigation items and also folds into the parent's
 * variables and code. DeployClientSideCode picks a template: a submenu object, a multiview card
 * handler with its panel, or a click handler chosen by target and load type. It then fills the
 * @...@ placeholders and appends keyboard-shortcut and security-visibility script. Each template
 * is loaded or appended before its placeholders are replaced, so the order of steps inside it
 * matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Navigation;

namespace DalsaTix.FormsServer.Html.Deployer.Navigation.MobileControls
{
    /// <summary>
    /// Deploys a touch navigation menu item.
    /// </summary>
    public class FormTouchNavigationMenuItemDeployer : TouchFormDeployer
    {
        /// <summary>
        /// The node reference.
        /// </summary>
        private readonly treenode node;

        #region MenuItemJS

        /// <summary>
        /// The template for MenuItem with menu
        /// </summary>
        private readonly string MenuItemWithMenuJS = "var @Name@ = { " + Environment.NewLine +
                    "\t\t\t\t text: @Text@, " + Environment.NewLine +
                    "\t\t\t\t id: '@Name@', " + Environment.NewLine +
                    "\t\t\t\t items: [], " + Environment.NewLine +
                    "\t\t\t }; " + Environment.NewLine;

        /// <summary>
        /// The template for MenuItem
        /// </summary>
        private readonly string MenuItemJS = "var @Name@ = {" + Environment.NewLine +
                   "\t\t\t\t text: @Text@, " + Environment.NewLine +
                    "\t\t\t\t id: '@Name@', " + Environment.NewLine +
                    "\t\t\t\t leaf: true, " + Environment.NewLine +
                    "\t\t\t\t options: @Name@_fn," + Environment.NewLine +
                    "\t\t\t\t formname: '@Url@'" + Environment.NewLine +
                    "\t\t\t }; " + Environment.NewLine;

        /// <summary>
        /// The template for the javascript method of menu with redirect.
        /// </summary>
        private readonly string MenuItemClickRedirectfn = " var @Name@_fn = function(){ window.open('@Url@', '@Window@', '@Option@'); } " + Environment.NewLine;

        private readonly string MenuItemClickInsightRedirectfn = " var @Name@_fn = function() {\r\n" +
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
                "            } " + Environment.NewLine;

        /// <summary>
        /// The template for the javascript method of menu with same window redirect.
        /// </summary>
        private readonly string MenuItemClickRedirectSameWindowfn = " var @Name@_fn = function(){ Forms.Common.Common.LoadFormInSameWindow('@Url@'); } " + Environment.NewLine;

        /// <summary>
        /// The template for the javascript method of menu with popup redirect.
        /// </summary>
        private readonly string MenuItemClickPopupRedirectfn = " var @Name@_fn = function(){ window.showModalDialog('@Url@', '@Window@', '@Option@'); } " + Environment.NewLine;

        /// <summary>
        /// The template for the javscript method of menu item with Load form first time only.
        /// </summary>
        private readonly string MenuItemClickLoadFormFirsttimefn = " var @Name@_fn = function(me){ " + Environment.NewLine
                                                                 + "if (!me.clicked) {" + Environment.NewLine
                                                                 + "\t GetFormJsFileName('@FormName@', '@Name@_form', '@Url@');" + Environment.NewLine
                                                                 + "\t me.clicked=true; " + Environment.NewLine
                                                                 + "}" + Environment.NewLine
                                                                 + " else {" + Environment.NewLine
                                                                 + "\t var\u00A0cmp = Ext.getCmp('mainCardLayout');" + Environment.NewLine
                                                                 + "\t cmp.setActiveItem(cmp.getComponent('@Name@_form'));" + Environment.NewLine
                                                                 + "\t } } " + Environment.NewLine;

        /// <summary>
        /// The template for javscript method of menu item with always load forms.
        /// </summary>
        private readonly string MenuItemClickLoadFormAlwaysfn = " var @Name@_fn = function(){ GetFormJsFileName('@FormName@', '@Name@_form', '@Url@'); } " + Environment.NewLine;

        /// <summary>
        /// The multiview  menu item event.
        /// </summary>
        private readonly string MultiviewMenuItemClickfn = " var @Name@_fn = function(){ Ext.getCmp('mainCardLayout').setActiveItem(card); card.setActiveItem('@FormVariableName@'); } " + Environment.NewLine;

        /// <summary>
        /// The template for the panel deploye.
        /// </summary>
        private readonly string PanelJSFunctions = "{ " + Environment.NewLine +
                    "\t xtype:'panel', " + Environment.NewLine +
                    "\t id:'@FormVariableName@', " + Environment.NewLine +
                    "\t width:'100%', " + Environment.NewLine +
                    "\t layout:'hbox', " + Environment.NewLine +
                    "\t border: 0, " + Environment.NewLine +
                    "\t listeners : { " + Environment.NewLine +
                    "\t\t render: function(panel) { " + Environment.NewLine +
                    "\t\t\t renderPanel(panel, '@FormName@','@Url@'); " + Environment.NewLine +
                    "\t\t } " + Environment.NewLine +
                    "\t } " + Environment.NewLine +
                    "}," + Environment.NewLine;

        /// <summary>
        /// The template for the external panel deployer.
        /// </summary>
        private readonly string ExteranlPanelJSFunctions = "{" + Environment.NewLine +
                    " xtype:'panel', " + Environment.NewLine +
                    " id:'@FormVariableName@', " + Environment.NewLine +
"autoScroll:true," + Environment.NewLine +
                    "width:900, " + Environment.NewLine +
                    "height:500," + Environment.NewLine +
                    " border: 0," + Environment.NewLine +
                    "\t listeners : { " + Environment.NewLine +
                    "\t\t beforerender: function() { " + Environment.NewLine +
"this.html='<iframe src=\"@Url@\" style=\"width:100%;height:100%\"></iframe>';" + Environment.NewLine +
                    "\t\t } " + Environment.NewLine +
                    "\t } " + Environment.NewLine +
                    "}," + Environment.NewLine;

        /// <summary>
        /// Form Variable Placeholder
        /// </summary>
        private readonly string FormVariablePlaceHolder = "@FormVariableName@";

        #endregion

        #region MenuKeyMap

        /// <summary>
        /// The template for menu item key map
        /// </summary>
        private readonly string MenuKeyMapJS =
                                                    " var {0}_keymap = new Ext.util.KeyMap(Ext.getDoc(), {{ " + Environment.NewLine +
                                                    "\t\t\t\t key: Ext.event.Event.{1}, " + Environment.NewLine +
                                                    "\t\t\t\t ctrl: {2}, " + Environment.NewLine +
                                                    "\t\t\t\t shift: {3}, " + Environment.NewLine +
                                                    "\t\t\t\t alt: {4}, " + Environment.NewLine +
                                                    "\t\t\t\t handler: {0}_fn " + Environment.NewLine +
                                                    "\t\t\t }}); " + Environment.NewLine;

        #endregion

        #region MenuVisible

        /// <summary>
        /// The template for menu item visibity js.
        /// </summary>
        private readonly string MenuVisibleJS =
                                                             "\t\t\t Forms.Common.Common.CallOnAssociatedGroupsPopulated(function(){{" +
                                                                 "ProcessMenuSecurityAccessForResource2({0}_SecurityList, {1}, {0}, {2})}}); ";

        #endregion

        /// <summary>
        /// Initializes a new instance of the FormTouchNavigationMenuItemDeployer class.
        /// </summary>
        /// <param name="node">The tree node.</param>
        public FormTouchNavigationMenuItemDeployer(treenode node)
        {
            // Kept for DeployClientSideCode. Deploy passes this same object as the treenode
            // argument, so node and treenode refer to one instance on that path.
            this.node = node;
            // Children are built eagerly, so constructing the root deployer builds deployers for
            // the entire subtree at once.
            this.Nodes = new FormTouchNavigationMenuItemDeployerCollection();

            // Each child treenode gets its own deployer, whose constructor recurses into its
            // children. node.nodes must be non-null, because foreach over null throws.
            foreach (treenode node1 in this.node.nodes)
            {
                // Children are always the base menu-item type here, even when this instance is a
                // phone or tablet subclass.
                var NavMenu = new FormTouchNavigationMenuItemDeployer(node1);
                if (NavMenu != null)
                {
                    this.Nodes.Add(NavMenu);
                }
            }
        }

        /// <summary>
        /// Child deployers. A non-zero Count makes DeployClientSideCode emit the submenu template
        /// instead of a click handler.
        /// </summary>
        public FormTouchNavigationMenuItemDeployerCollection Nodes { get; set; }

        /// <summary>
        /// Deploys this instance.
        /// </summary>
        /// <returns></returns>
        public FormNavigationDeployerOutput Deploy(bool isMultiviewForm, NavigationMenu navigationMenu, SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
            // Holds this node's own script plus, further down, the merged script of all its
            // descendants.
            var output = new FormNavigationDeployerOutput();

            // This node is rendered first, so its template and code come before anything
            // contributed by its children.
            this.DeployClientSideCode(output, node, isMultiviewForm, navigationMenu, sessionVariables, isDefaultSite);
            // Collects the children's output separately, so it can be registered as this item's
            // navigation items.
            var nodeOutput = new FormDeployerOutput();
            if (Nodes != null)
            {
                foreach (FormTouchNavigationMenuItemDeployer form in Nodes)
                {
                    // Recursive call. Each child returns its own fully merged subtree, so one
                    // level of merging here also carries in the grandchildren.
                    var templabel = form.Deploy(isMultiviewForm, navigationMenu, sessionVariables, isDefaultSite);
                    // Both the child's Variable and its Template text go into the variable
                    // section. The child's generated var declarations therefore land among the
                    // variables.
                    nodeOutput.ClientSideCode.AddToVariable(templabel.ClientSideCode.Variable);
                    nodeOutput.ClientSideCode.AddToVariable(templabel.ClientSideCode.Template);
                    // Item collects the item identifiers that each child appended at the end of
                    // its DeployClientSideCode.
                    nodeOutput.ClientSideCode.AppendToItem(templabel.ClientSideCode.Item);
                    nodeOutput.ClientSideCode.AppendToCode(templabel.ClientSideCode.Code);

                    // Main code holds the multiview panel definitions. It is only filled when
                    // isMultiviewForm is true, so it is only merged then.
                    if (isMultiviewForm)
                    {
                        nodeOutput.ClientSideMainCode.AppendToCode(templabel.ClientSideMainCode.Code);
                        nodeOutput.ClientSideMainCode.AddToVariable(templabel.ClientSideMainCode.Variable);
                    }
                }
            }

            // The children's combined output is attached as this item's navigation items.
            output.AddNavigationItemsOutput(nodeOutput);

            // Variables and code are also copied up, so declarations from every level reach the
            // root's output. Items are passed only through AddNavigationItemsOutput.
            output.ClientSideCode.AddToVariable(nodeOutput.ClientSideCode.Variable);
            output.ClientSideCode.AppendToCode(nodeOutput.ClientSideCode.Code);

            if (isMultiviewForm)
            {
                output.ClientSideMainCode.AppendToCode(nodeOutput.ClientSideMainCode.Code);
                output.ClientSideMainCode.AddToVariable(nodeOutput.ClientSideMainCode.Variable);
            }
            return output;
        }

        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="treenode">The tree node.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AddToVariable(System.String)", 
            Justification="Need to check")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", 
            Justification = "Need to refactor")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", 
            Justification = "Need to refactor")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase",
            Justification = "Should be lower case")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "treenode",
            Justification = "treenode is backward compatibility")]
        public void DeployClientSideCode(DeployerOutput formOutput, treenode treenode, bool isMultiviewForm, NavigationMenu navigationMenu, SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
            // formOutput, treenode and navigationMenu must be non-null. sessionVariables may be
            // null; the parameter-mapping loop handles that case.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("treenode", treenode);
            ArgumentValidator.ValidateForNotNull("navigationMenu", navigationMenu);

            // Items that have children get only the submenu object with an empty items array. They
            // get no click handler and no MenuItemJS leaf, but the later placeholder steps still
            // run on this template.
            if (Nodes.Count > 0)
            {
                formOutput.ClientSideCode.LoadFromTemplate(this.MenuItemWithMenuJS);
            }
            else
            {
                if (isMultiviewForm)
                {
                    // Example: a node id of "n1" gives "form_n1". This name is both the panel id
                    // in the main code and the card item the handler activates.
                    var SubFormName = "form_" + treenode.id;
                    // The multiview handler switches mainCardLayout to the card and then to this
                    // item's panel, so no form script is fetched on click.
                    formOutput.ClientSideCode.LoadFromTemplate(this.MultiviewMenuItemClickfn);
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.FormVariablePlaceHolder, SubFormName);

                    // A solution form gets a panel that calls renderPanel with the form name and
                    // URL. Without one, an iframe panel is used that loads @Url@.
                    if (!string.IsNullOrEmpty(treenode.solutionform))
                    {
                        formOutput.ClientSideMainCode.AppendToCode(this.PanelJSFunctions);
                        var htmlFormsServer = new HtmlFormsServer();
                        // For non-custom forms, a non-empty formid replaces solutionform with the
                        // name returned by the core service before it is written as @FormName@.
                        if (!htmlFormsServer.IsCustomForm(treenode.solutionform))
                        {
                            if (!string.IsNullOrEmpty(treenode.formid))
                            {
                                treenode.solutionform = this.GetFormNameFromCore(treenode.formid);
                            }
                                formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@FormName@", treenode.solutionform);
                        }
                        else
                        {
                            // Example: a custom form named "OrderEntry" is written as
                            // "Forms.Custom.orderentry".
                            formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@FormName@", string.Format(CultureInfo.InvariantCulture, "Forms.Custom.{0}",treenode.solutionform.ToLowerInvariant()));
                        }
                    }
                    else
                    {
                        formOutput.ClientSideMainCode.AppendToCode(this.ExteranlPanelJSFunctions);
                    }

                    // Replaced in the main code, where the panel template was appended.
                    formOutput.ClientSideMainCode.ReplaceCodePlaceholder(FormVariablePlaceHolder, SubFormName);
                    // Every multiview leaf appends its panel name plus a trailing comma, building
                    // a comma-separated list across all items.
                    formOutput.ClientSideMainCode.AddToVariable(SubFormName +",");
                }
                else
                {
                    // An embedded solution form loaded by menu is fetched into the card layout by
                    // GetFormJsFileName. refreshcontent picks a reload on every click; otherwise
                    // the form loads once, and later clicks only switch to the existing "_form"
                    // card.
                    if (!string.IsNullOrEmpty(treenode.solutionform) && treenode.target == WindowType.embedded && treenode.loadtype == LoadType.menu)
                    {
                        if (treenode.refreshcontent)
                        {
                            formOutput.ClientSideCode.LoadFromTemplate(this.MenuItemClickLoadFormAlwaysfn);
                        }
                        else
                            formOutput.ClientSideCode.LoadFromTemplate(this.MenuItemClickLoadFormFirsttimefn);
                    }
                    else if (node.target == WindowType.popup && !node.ismodal)
                    {
                        // Non-modal popups use the showModalDialog handler. Modal popups fall
                        // through to the window.open handler at the end of the chain.
                        formOutput.ClientSideCode.LoadFromTemplate(this.MenuItemClickPopupRedirectfn);
                    }
                    else if (node.target == WindowType.embedded)
                    {
                        formOutput.ClientSideCode.LoadFromTemplate(this.MenuItemClickRedirectSameWindowfn);
                    } 
                    else if (node.InsightIdentity != null && !string.IsNullOrWhiteSpace(treenode.InsightIdentity.Url))
                    {
                        formOutput.ClientSideCode.LoadFromTemplate(this.MenuItemClickInsightRedirectfn);
                    }
                    else
                    {
                        formOutput.ClientSideCode.LoadFromTemplate(this.MenuItemClickRedirectfn);
                    }

                    // The name is resolved through the core service whenever formid is set, so
                    // this is one remote call per such node.
                    if (!string.IsNullOrEmpty(treenode.formid))
                    {
                        treenode.solutionform = this.GetFormNameFromCore(treenode.formid);
                    }
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormName@", treenode.solutionform);
                }

                // The leaf object is appended after its handler definition. The handler's "_fn"
                // variable is therefore declared before the leaf's options property refers to it.
                formOutput.ClientSideCode.AppendToTemplate(this.MenuItemJS);
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormName@", treenode.solutionform);
            }

            // Applied to the whole template after every branch. This renames the var, its "_fn"
            // handler and any "_form" card id consistently.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", GeneralConstants.ReplaceGuid(node.id));

            // For section breaks, the text, URL, window, option and shortcut steps are skipped.
            // Only the name, security and image steps apply to them.
            if (!treenode.sectionbreak)
            {
                // The text becomes a JavaScript call that looks up a locale string at runtime.
                // When no mapping exists for the node id, it is called with an empty id.
                string text = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", this.GetNavigationStringMapping(navigationMenu.NavigationData.StringMappings, treenode.id));
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Text@", text);

                var params1 = new StringBuilder();

                if (node.mappings != null)
                {
                    // Every parameter adds a trailing "&", and the last character is removed
                    // below. Example: mappings a→1 and b→2 on a node without a solution form give
                    // "?a=1&b=2". An empty, non-null mapping list leaves "?", which is then
                    // removed, giving "".
                    params1.Append("?");
                    foreach (ParamMapping param in node.mappings)
                    {
                        // For solution forms, each value is a JavaScript fragment that closes the
                        // surrounding single-quoted URL literal, concatenates a retrieveData call
                        // and reopens the quote. The URL placeholder must therefore sit inside
                        // single quotes.
                        if (!string.IsNullOrEmpty(node.solutionform))
                        {
                            if (sessionVariables != null)
                            {
                                // A mapped value that matches a session variable's name is read as
                                // a server variable; otherwise it is read inline. The match is an
                                // exact, case-sensitive string comparison, and each session
                                // variable's Identity must be non-null.
                                var varObject = sessionVariables.FirstOrDefault(x => x.Identity.Name.Equals(param.mappedvalue));
                                if (varObject != null)
                                {
                                    params1.Append(param.varname + "=' + thisForm.dataHelper.retrieveData('" + param.mappedvalue + "', Forms.Constants.TYPE.SERVER_VARIABLE) + '&");
                                }
                                else
                                {
                                    params1.Append(param.varname + "=' + thisForm.dataHelper.retrieveData('" + param.mappedvalue + "', Forms.Constants.TYPE.INLINE) + '&");
                                }
                            }
                            else
                            {
                                params1.Append(param.varname + "=' + thisForm.dataHelper.retrieveData('" + param.mappedvalue + "', Forms.Constants.TYPE.INLINE) + '&");
                            }
                        }
                        else
                        {
                            // External URLs receive the mapped value verbatim as a literal query
                            // value, without any encoding.
                            params1.Append(param.varname + "=" + param.mappedvalue + "&");
                        }
                    }

                    // Removes either the trailing "&" or the lone "?".
                    params1 = params1.Remove(params1.Length - 1, 1);
                }

                if (!string.IsNullOrEmpty(node.externalform))
                {
                    if (node.externalform.IndexOf("http://", StringComparison.OrdinalIgnoreCase) < 0
                            && node.externalform.IndexOf("https://", StringComparison.OrdinalIgnoreCase) < 0
                            && node.externalform.IndexOf("www.", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        node.externalform = "http://" + node.externalform;
                    }

                    // In multiview mode, the URL goes into the panel in the main code (the iframe
                    // src or the renderPanel argument). Otherwise it goes into the click handler
                    // template.
                    if (isMultiviewForm)
                    {
                        formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@Url@", node.externalform + params1.ToString());
                    }
                    else
                    {
                        formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Url@", node.externalform + params1.ToString());
                    }
                }
                else if (!string.IsNullOrEmpty(node.solutionform))
                {
                    if (isMultiviewForm)
                    {
                        // Example: a solution form "Orders" with one mapping id→5 gives
                        // "Orders.form?id=5".
                        formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@Url@", node.solutionform + ".form" + params1.ToString());
                    }
                    else
                    {
                        formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Url@", node.solutionform + ".form" + params1.ToString());
                    }
                }
                else if(node.InsightIdentity != null && !string.IsNullOrEmpty(node.InsightIdentity.Url))
                {
                    // Here the search text includes the quotes around the placeholder: double
                    // quotes for the iframe src in the main code, single quotes in the handlers.
                    // The text returned by GetInsightUrl replaces the quotes as well. The popup
                    // flag passed is true for multiview and false otherwise.
                    if (isMultiviewForm)
                    {
                        var popup = true;
                        node.externalform = InsightHelper.GetInsightUrl(node.InsightIdentity.Url, popup);
                        formOutput.ClientSideMainCode.ReplaceCodePlaceholder("\"@Url@\"", node.externalform);
                    }
                    else
                    {
                        var popup = false;
                        node.externalform = InsightHelper.GetInsightUrl(node.InsightIdentity.Url, popup);
                        formOutput.ClientSideCode.ReplaceTemplatePlaceholder("'@Url@'", node.externalform);
                    }
                }
                else if (isMultiviewForm)
                {
                    // Without an external form, a solution form or an Insight URL, the placeholder
                    // is cleared to an empty string.
                    formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@Url@", string.Empty);
                }
                else
                {
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Url@", string.Empty);
                }


                // @Window@ and @Option@ are always replaced in the click handler template, even in
                // multiview mode, where the handler uses neither.
                if (node.target == WindowType.NewWindow)
                {
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Window@", "_blank");
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Option@", string.Empty);
                }
                else if (node.target == WindowType.popup)
                {
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Window@", "popupwindow");

                    // The non-modal popup branch uses the showModalDialog handler, so its features
                    // are semicolon-separated dialog settings. Example: width 400 and height 300
                    // end in "dialogWidth=400px;dialogHeight=300px". The modal branch below builds
                    // comma-separated window.open features.
                    if (!node.ismodal)
                    {
                        formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Option@", "toolbar=0;"
                                            + "menubar=0;"
                                            + "directories=0;"
                                            + "status=0;"
                                            + "scrollbars=0;"
                                            + "dialogWidth=" + treenode.width + "px;"
                                            + "dialogHeight=" + treenode.height + "px");
                    }
                    else
                    {
                        formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Option@", "toolbar=0,"
                            + "menubar=0,"
                            + "directories=0,"
                            + "status=0,"
                            + "scrollbars=0,"
                            + "width=" + treenode.width + ","
                            + "height=" + treenode.height);
                    }
                }
                else
                {
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Window@", "_self");
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Option@", string.Empty);
                }

                // The shortcut text is parsed for modifier words; each modifier present anywhere
                // in the string is detected.
                if (!string.IsNullOrEmpty(this.node.accesskey))
                {
                    // These are inserted into the script as JavaScript boolean literals.
                    var ctrl = "false";
                    var alt = "false";
                    var shift = "false";

                    // The variable names are the reverse of what they detect: ctrl records whether
                    // ALT appears, and alt records whether CTRL appears. The format call below
                    // passes them crosswise, so the emitted flags match the shortcut text.
                    // Changing one side without the other swaps the modifiers.
                    if (this.node.accesskey.ToUpperInvariant().Contains("ALT"))
                    {
                        ctrl = "true";
                    }

                    if (this.node.accesskey.ToUpperInvariant().Contains("CTRL"))
                    {
                        alt = "true";
                    }

                    if (this.node.accesskey.ToUpperInvariant().Contains("SHIFT"))
                    {
                        shift = "true";
                    }

                    // Example: "Ctrl+Shift+S" becomes "S" after the modifier words and plus signs
                    // are removed.
                    var key = this.node.accesskey.ToUpperInvariant().Replace("ALT", string.Empty)
                        .Replace("CTRL", string.Empty)
                        .Replace("SHIFT", string.Empty)
                        .Replace("+", string.Empty);

                    // Only a single remaining character produces a key map. For example, "Ctrl+F5"
                    // leaves "F5", and no shortcut is emitted.
                    if (key.Length == 1)
                    {
                        // Arguments fill {0} name, {1} key constant, {2} ctrl: slot (alt
                        // variable), {3} shift: slot and {4} alt: slot (ctrl variable). The
                        // doubled braces in MenuKeyMapJS are literal braces for string.Format.
                        var MenuFiles = string.Format(CultureInfo.InvariantCulture, this.MenuKeyMapJS, GeneralConstants.ReplaceGuid(node.id), GeneralConstants.ReplaceKey(key), alt, shift, ctrl);
                        formOutput.ClientSideCode.AppendToTemplate(MenuFiles);
                    }
                }
            }//section break

            var outputScrty = new StringBuilder();

            // "true" is passed to ProcessMenuSecurityAccessForResource2 unless the item has at
            // least one access group and defaultallowall is set. In that case "false" is passed.
            string inlineSecurityString = "true";

            outputScrty = outputScrty.AppendFormat("\t\t var {0}_SecurityList = new Array(); " + Environment.NewLine, GeneralConstants.ReplaceGuid(node.id));
            if (node.accesslist != null && node.accesslist.group != null && node.accesslist.group.Count > 0)
            {
                foreach (ResourceIdentity group in node.accesslist.group)
                {
                    // Each group id is pushed into the item's SecurityList array, which is
                    // declared just above.
                    outputScrty = outputScrty.AppendFormat("\t\t {0}_SecurityList.push('{1}'); " + Environment.NewLine, GeneralConstants.ReplaceGuid(node.id), group.Id);
                }

                if (node.accesslist.defaultallowall)
                {
                    inlineSecurityString = "false";
                }
            }

            // The template uses {0} as the item name, {1} as the flag and {2} as "store".
            // node.parent is read while the argument array is built, so it must be non-null.
            outputScrty = outputScrty.AppendFormat(CultureInfo.InvariantCulture, this.MenuVisibleJS, new object[] { GeneralConstants.ReplaceGuid(node.id), inlineSecurityString, "store", GeneralConstants.ReplaceGuid(node.parent.Id) });
            formOutput.ClientSideCode.AppendToCode(outputScrty.ToString());

            // Replace the image
            string imagePath = "''";
            // Defaults to an empty JavaScript string literal when the node has no image.
            if (!string.IsNullOrEmpty(node.image))
            {
                // A store image gets a path only when it contains no "://". Otherwise the empty
                // literal is kept.
                if (node.LoadImageFromStore)
                {
                    if (!node.image.Contains("://"))
                    {
                        // The deployed path is followed by a GUID generated at runtime as the
                        // query string, so each load requests a different URL.
                        imagePath = "'" + GeneralConstants.GetDeployedImagesPath(isDefaultSite, treenode.image) + "?'+Forms.Common.Common.GenerateGUID()";
                    }
                }
                else
                {
                    // An absolute image URL is used as is. A relative one is resolved against the
                    // base image URL and gets the same runtime GUID suffix.
                    if (treenode.image.IndexOf("://", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        imagePath = "'" + treenode.image + "'";
                    }
                    else
                    {
                        imagePath = "'" + GeneralConstants.GetFullImagePathFromBaseImageUrl(isDefaultSite, treenode.image) + "?'+Forms.Common.Common.GenerateGUID()";
                    }
                }
            }
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Image@", imagePath);
            // Adds the item's identifier to Item, which the parent's Deploy collects from each
            // child.
            formOutput.ClientSideCode.AppendToItem(GeneralConstants.ReplaceGuid(node.id));
        }

        /// <summary>
        /// Gets the form name from core.
        /// </summary>
        /// <param name="formId">The form id.</param>
        /// <returns>Core form name</returns>
        string GetFormNameFromCore(string formId)
        {
            // Opens a new channel factory for every call and disposes it afterwards. The name is
            // fetched under the global system session id.
            string formName;
            using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                IFormService service = factory.CreateChannel();
                formName = service.GetFormName(GlobalSettings.SystemSessionId, formId);
            }
            return formName;
        }

        /// <summary>
        /// Returns the StringId of the first mapping whose ControlID equals nodeId (exact,
        /// case-sensitive match). Returns an empty string when there is no match or the collection
        /// is null.
        /// </summary>
        private string GetNavigationStringMapping(StringMappingEntityCollection stringMappings, string nodeId)
        {
            if (stringMappings != null)
            {
                foreach (StringMappingEntity item in stringMappings)
                {
                    if (item.ControlID == nodeId)
                    {
                        return item.StringId;
                    }
                }
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// FormTouchNavigationMenuItemDeployerCollection
    /// </summary>
    public class FormTouchNavigationMenuItemDeployerCollection : BaseCollection<FormTouchNavigationMenuItemDeployer>
    {
    }
}
