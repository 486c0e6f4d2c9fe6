/*
 * Generates the Ext JS script for one navigation tree node and, through child deployers, for
 * everything beneath it. The constructor wraps each direct child node in a
 * FormNavigationMenuItemDeployer. Deploy first builds this node's own script, then runs each
 * child's Deploy and merges the results into a separate accumulator before folding it into the
 * returned output. DeployClientSideCode chooses a template from the node's shape: a drop-down
 * button when it has children, a separator for a section break, or otherwise a click function
 * followed by a plain button. It then fills the @...@ placeholders and calls DeployAccessCode for
 * the hotkey and the security script. In multiview mode panel definitions go to
 * ClientSideMainCode, and the node's solutionform and externalform fields are overwritten while
 * deploying.
 */
using System.Collections.Generic;

using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Forms.Deployer;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.FormsServer.Html.Forms;
using System;
using System.Globalization;
using System.Linq;
using System.Web;
using DalsaTix.Core.Model.Factories;
using System.ServiceModel;
using DalsaTix.FormsServer.Common;
using System.Text;
using DalsaTix.Scripting;

namespace DalsaTix.FormsServer.Html.Navigation
{
    /// <summary>
    /// This is a helper class that is responsible for deploying the navigation button menu item objects as html file.
    /// </summary>
    public class FormNavigationButtonDeployer : FormDeployer
    {
        /// <summary>
        /// Gets or sets the form controls.
        /// </summary>
        /// <value>The form controls.</value>
        public FormNavigationMenuItemDeployerCollection Nodes
        { get; set; }

        private readonly string MenuSeparatorJS = @" var @Name@ = Ext.create('Ext.menu.Separator', { " + System.Environment.NewLine + @"			 }); " + System.Environment.NewLine;
        private readonly string ButtonWithItemsJS = @" var @Name@ = Ext.create('Ext.Button', { " + System.Environment.NewLine +
                                  @"				 margin : '0 5 0 5', " + System.Environment.NewLine +
                                  @"				 height : @Height@, " + System.Environment.NewLine +
                                  @"				 textAlign : 'left', " + System.Environment.NewLine +
                                  @"				 text : @Text@, " + System.Environment.NewLine +
                                  @"				 id : '@NavigationName@' + '@NavigationId@' + '-itemEl', " + System.Environment.NewLine +
                                  @"				 cls : 'x-nav-button', " + System.Environment.NewLine +
                                  @"				 icon:encodeURI(@Image@), " + System.Environment.NewLine +
                                  @"				 menu : { " + System.Environment.NewLine +
                                  @"					 showSeparator: false, " + System.Environment.NewLine +
                                  @"					 cls:'kta-menu-body', " + System.Environment.NewLine +
                                  @"				  menClass: 'x-nav-menu', " + System.Environment.NewLine +
                                  @"						items: [ " + System.Environment.NewLine +
                                  @"					 @Items@ " + System.Environment.NewLine +
                                  @"				 ]} " + System.Environment.NewLine +
                                  @"			 }); " + System.Environment.NewLine;

        private readonly string ButtonWithOutItemsJS = @"			 var @Name@ = Ext.create('Ext.Button', { " + System.Environment.NewLine +
                                  @"				 margin : '0 5 0 5', " + System.Environment.NewLine +
                                  @"				 height : @Height@, " + System.Environment.NewLine +
                                  @"				 textAlign : 'left', " + System.Environment.NewLine +
                                  @"				 cls : 'x-nav-button', " + System.Environment.NewLine +
                                  @"				 icon:encodeURI(@Image@), " + System.Environment.NewLine +
                                  @"				 text : @Text@, " + System.Environment.NewLine +
                                  @"				 id : '@NavigationName@' + '@NavigationId@' + '-itemEl', " + System.Environment.NewLine +
                                  @"				 listeners: { " + System.Environment.NewLine +
                                  @"					 click: @Name@_fn " + System.Environment.NewLine +
                                  @"				 } " + System.Environment.NewLine +
                                  @"			 }); " + System.Environment.NewLine;

        private readonly string MenuItemClickRedirectfn = @" var @Name@_fn = function(){" + System.Environment.NewLine +
                                                         @"sessionStorage.setItem(Forms.Constants.FORM_REFERRER, window.location.href);" + System.Environment.NewLine +
                                                         @"window.open('@Url@', '@Window@', '@Option@'); } " + System.Environment.NewLine;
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
                                                                "            } " + System.Environment.NewLine;

        private readonly string MenuItemClickLoadFormFirsttimefn = @" var @Name@_fn = function(){ " + System.Environment.NewLine +
                                                                  @"if (!this.clicked) {" + System.Environment.NewLine +
                                                                  @"	 GetFormJsFileName('@FormName@', '@Name@_form', '@Url@');" + System.Environment.NewLine +
                                                                  @"	 this.clicked=true; " + System.Environment.NewLine +
                                                                  @"}" + System.Environment.NewLine +
                                                                  @" else {" + System.Environment.NewLine +
                                                                  @"	 Ext.getCmp('mainCardLayout').getLayout().setActiveItem('@Name@_form');" + System.Environment.NewLine +
                                                                  @"	 } } " + System.Environment.NewLine;

        /// <summary>
        /// Load-always click function, chosen when refreshcontent is true: every click calls
        /// GetFormJsFileName again.
        /// </summary>
        private readonly string MenuItemClickLoadFormAlwaysfn = @" var @Name@_fn = function(){ GetFormJsFileName('@FormName@', '@Name@_form', '@Url@'); } " + System.Environment.NewLine;

        private readonly string MultiviewMenuItemClickfn = @" var @Name@_fn = function(){ Ext.getCmp('mainCardLayout').getLayout().setActiveItem(card); card.getLayout().setActiveItem('@FormVariableName@'); } " + System.Environment.NewLine;

        /// <summary>
        /// Panel definition appended to ClientSideMainCode for a multiview node with a solution
        /// form; its render listener calls renderPanel with the form name and URL. The trailing
        /// comma lets several panels be concatenated one after another.
        /// </summary>
        private readonly string PanelJSFunctions = @"{ " + System.Environment.NewLine +
                                                   @"	 xtype:'panel', " + System.Environment.NewLine +
                                                   @"	 id:'@FormVariableName@', " + System.Environment.NewLine +
                                                   @"	 width:'100%', " + System.Environment.NewLine +
                                                   @"	 layout:'hbox', " + System.Environment.NewLine +
                                                   @"	 border: 0, " + System.Environment.NewLine +
                                                   @"	 listeners : { " + System.Environment.NewLine +
                                                   @"		 render: function(panel) { " + System.Environment.NewLine +
                                                   @"			 renderPanel(panel, '@FormName@','@Url@'); " + System.Environment.NewLine +
                                                   @"		 } " + System.Environment.NewLine +
                                                   @"	 } " + System.Environment.NewLine +
                                                   @"},";

        private readonly string ExteranlPanelJSFunctions = @"{" + System.Environment.NewLine +
                                                          @" xtype:'panel', " + System.Environment.NewLine +
                                                          @" id:'@FormVariableName@', " + System.Environment.NewLine +
                                                          "autoScroll:true," + System.Environment.NewLine +
                                                          "width:900, " + System.Environment.NewLine +
                                                          "height:500," + System.Environment.NewLine +
                                                          @" border: 0," + System.Environment.NewLine +
                                                          @"	 listeners : { " + System.Environment.NewLine +
                                                          @"		 beforerender: function() { " + System.Environment.NewLine +
                                                          "this.html=\'<iframe src=\"@Url@\" style=\"width:100%;height:100%\"></iframe>\';" + System.Environment.NewLine +
                                                          @"		 } " + System.Environment.NewLine +
                                                          @"	 } " + System.Environment.NewLine +
                                                          "},"+System.Environment.NewLine;

        /// <summary>
        /// Placeholder shared by the multiview click function and both panel templates, so one
        /// variable name links a click to its panel.
        /// </summary>
        private readonly string FormVariablePlaceHolder = "@FormVariableName@";

        /// <summary>
        /// Composite format string for string.Format, not a placeholder template, so literal script
        /// braces are doubled. {0} is the node-derived name (also used for the {0}_fn handler), {1}
        /// a constant name on Ext.event.Event, and {2} to {4} are ctrl, shift and alt as "true" or
        /// "false".
        /// </summary>
        private readonly string MenuKeyMapJS = @" var {0}_keymap = new Ext.util.KeyMap(Ext.getDoc(), {{ " + System.Environment.NewLine +
                                              @"				 key: Ext.event.Event.{1}, " + System.Environment.NewLine +
                                              @"				 ctrl: {2}, " + System.Environment.NewLine +
                                              @"				 shift: {3}, " + System.Environment.NewLine +
                                              @"				 alt: {4}, " + System.Environment.NewLine +
                                              @"				 handler: {0}_fn " + System.Environment.NewLine +
                                              @"			 }}); " + System.Environment.NewLine;

        /// <summary>
        /// Format string with {0} as the node-derived name and {1} as the default-allow flag. The
        /// access check is deferred until associated groups are populated, then receives the
        /// {0}_SecurityList array and the component variable {0}; braces are doubled for
        /// string.Format.
        /// </summary>
        private readonly string MenuVisibleJS = @"			 Forms.Common.Common.CallOnAssociatedGroupsPopulated(function(){{ProcessMenuSecurityAccessForResource({0}_SecurityList, {1}, {0}, null)}}); " + System.Environment.NewLine;

        /// <summary>
        /// Initializes a new instance of the <see cref="FormNavigationButtonDeployer"/> class.
        /// </summary>
        /// <param name="treenode">The treenode.</param>
        /// <exception cref="System.ArgumentNullException">The required parameter was empty.</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "This is valid for us.")]
        public FormNavigationButtonDeployer(treenode treenode)
        {
            // Throws ArgumentNullException for a null node, before any child deployers are built.
            ArgumentValidator.ValidateForNotNull("treenode", treenode);

            this.treenode = treenode;

            // Nodes is always non-null after construction, which DeployClientSideCode relies on
            // when it reads Nodes.Count without a check.
            Nodes = new FormNavigationMenuItemDeployerCollection();
            if (this.treenode.nodes.Count > 0)
            {
                foreach (treenode node in this.treenode.nodes)
                {
                    // One deployer per direct child, in the order of treenode.nodes, so Deploy
                    // later emits the children's script in that same order.
                    FormNavigationMenuItemDeployer childMenuItem = new FormNavigationMenuItemDeployer(node);
                    if (childMenuItem != null)
                    {
                        // Add this button ot the global list of controls
                        Nodes.Add(childMenuItem);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the treenode.
        /// </summary>
        /// <value>The treenode.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification = "This is a proper name for us.")]
        private treenode treenode { get; set; }

        /// <summary>
        /// Deploys this form to the specified folder with the specified name.
        /// </summary>
        /// <param name="isMultiviewForm"></param>
        /// <param name="navigationMenu"></param>
        /// <param name="sessionVariables"></param>
        /// <param name="isDefaultSite"></param>
        /// <returns></returns>
        public FormNavigationDeployerOutput Deploy(bool isMultiviewForm, NavigationMenu navigationMenu, SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
            // Each call builds a fresh output, so Deploy can run more than once. Each run still
            // rewrites solutionform or externalform on the node when those apply.
            FormNavigationDeployerOutput formOutput = new FormNavigationDeployerOutput();

            // The node's own script is produced first, so its code and variables come before those
            // of its children.
            DeployClientSideCode(formOutput, this.treenode, isMultiviewForm, navigationMenu, sessionVariables, isDefaultSite);
            
            // Children are merged into this separate accumulator, which is later registered as a
            // whole and partly copied into formOutput.
            FormDeployerOutput formNavigationItemsOutput = new FormDeployerOutput();
            // Step #7: Deploy the navigation item forms
            if (this.Nodes != null)
            {
                // Step #7: Deploy the navigation item forms
                foreach (FormNavigationMenuItemDeployer childMenuItem in this.Nodes)
                {
                    // Every child receives the same mode, menu, session variables and site flag as
                    // this node.
                    FormNavigationDeployerOutput childOutput = childMenuItem.Deploy(isMultiviewForm, navigationMenu, sessionVariables, isDefaultSite);
                    // A child's Variable section goes into the accumulator's Variable section.
                    formNavigationItemsOutput.ClientSideCode.AddToVariable(childOutput.ClientSideCode.Variable);
                    // A child's Template text is also added to the accumulator's Variable section
                    // rather than to its Template section.
                    formNavigationItemsOutput.ClientSideCode.AddToVariable(childOutput.ClientSideCode.Template);
                    // Child item names are appended to the accumulator's Item list.
                    formNavigationItemsOutput.ClientSideCode.AppendToItem(childOutput.ClientSideCode.Item);
                    // The child's Code, which holds its security script, is appended.
                    formNavigationItemsOutput.ClientSideCode.AppendToCode(childOutput.ClientSideCode.Code);
                    if (isMultiviewForm)
                    {
                        // Main-code output only exists in multiview mode, so it is merged only
                        // then.
                        formNavigationItemsOutput.ClientSideMainCode.AppendToCode(childOutput.ClientSideMainCode.Code);
                        formNavigationItemsOutput.ClientSideMainCode.AddToVariable(childOutput.ClientSideMainCode.Variable);
                    }
                }
            }
            // The whole accumulator is registered with the output first. Afterwards only its
            // Variable and Code sections, plus main code in multiview mode, are copied into
            // formOutput's own sections.
            formOutput.AddNavigationItemsOutput(formNavigationItemsOutput);
            formOutput.ClientSideCode.AddToVariable(formNavigationItemsOutput.ClientSideCode.Variable);
            formOutput.ClientSideCode.AppendToCode(formNavigationItemsOutput.ClientSideCode.Code);
            if (isMultiviewForm)
            {
                formOutput.ClientSideMainCode.AppendToCode(formNavigationItemsOutput.ClientSideMainCode.Code);
                formOutput.ClientSideMainCode.AddToVariable(formNavigationItemsOutput.ClientSideMainCode.Variable);
            }
            // The returned output carries this node's button or separator script together with all
            // merged child output.
            return formOutput;
        }

        /// <summary>
        /// Deploys this control's client side code.
        /// </summary>
        /// <param name="isMultiviewForm"></param>
        /// <param name="formOutput">The form output.</param>
        /// <param name="treenode">The treenode.</param>
        /// <param name="navigationMenu"></param>
        /// <param name="sessionVariables"></param>
        /// <param name="isDefaultSite"></param>
        /// <exception cref="System.ArgumentNullException">The required parameter was empty.</exception>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToItem(System.String)", Justification = "This is fine here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AddToVariable(System.String)", Justification = "This is fine here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "treenode", Justification = "This is fine here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "This is needed there")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is fine here")]
        protected virtual void DeployClientSideCode(FormNavigationDeployerOutput formOutput, treenode treenode, bool isMultiviewForm, NavigationMenu navigationMenu, SessionVariableCollection sessionVariables, bool isDefaultSite)
        {
            // Both arguments are validated, but navigationMenu is later dereferenced without a
            // check.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("treenode", treenode);

            // Step #1: Load the appropriate template depending on the type of nav button
            if (Nodes.Count > 0)
            {
                // Step #2: This has child nodes, use the template with child nodes
                formOutput.ClientSideCode.LoadFromTemplate(ButtonWithItemsJS);
            }
            else if (treenode.sectionbreak == true)
            {
                // Step #3: This has no child nodes, and is a sectionbreak, use the template with sectionbreak
                formOutput.ClientSideCode.LoadFromTemplate(MenuSeparatorJS);
            }
            else
            {
                // Stays null outside multiview mode, where no panel is created.
                string formIndividualVariableName = null;
                if (isMultiviewForm)
                {
                    // The panel id is "form_" followed by the raw node id; for example, id 17
                    // gives "form_17". The click function and the panel both receive this value.
                    formIndividualVariableName = "form_" + treenode.id;
                    formOutput.ClientSideCode.LoadFromTemplate(MultiviewMenuItemClickfn);
                    // This fills the placeholder in the click function; the panel's copy in main
                    // code is filled separately further down.
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder(FormVariablePlaceHolder,formIndividualVariableName );

                    if(!string.IsNullOrEmpty(treenode.solutionform))
                    {
                        // The panel text is appended with its placeholders intact, and they are
                        // then filled through ReplaceCodePlaceholder on the main code.
                        formOutput.ClientSideMainCode.AppendToCode(PanelJSFunctions);
                        HtmlFormsServer htmlFormsServer = new HtmlFormsServer();
                        // Non-custom forms are referenced by plain form name; custom forms get a
                        // namespaced script name in the else branch.
                        if (!htmlFormsServer.IsCustomForm(treenode.solutionform))
                        {
                            if (!string.IsNullOrEmpty(treenode.formid))
                            {
                                // When formid is set, the name fetched from the core service
                                // overrides solutionform and is written back to the node, so the
                                // URL built later uses the fetched name too.
                                treenode.solutionform = GetFormNameFromCore(treenode.formid);
                            }
                            formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@FormName@",treenode.solutionform);
                        }
                        else
                        {
                            // Custom forms are named "Forms.Custom." plus the lower-cased form
                            // name; for example, "OrderForm" becomes "Forms.Custom.orderform". The
                            // URL still uses solutionform unchanged.
                            formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@FormName@", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Forms.Custom.{0}", treenode.solutionform.ToLowerInvariant()));
                        }
                    }
                    else
                    {
                        // Without a solution form, the node is shown as an iframe panel loading
                        // the URL chosen below.
                        formOutput.ClientSideMainCode.AppendToCode(ExteranlPanelJSFunctions);
                    }

                    // Sets the panel id to the same "form_" value used by the click function.
                    formOutput.ClientSideMainCode.ReplaceCodePlaceholder(FormVariablePlaceHolder, formIndividualVariableName);
                    // Adds the panel variable name followed by a comma to the main-code variable
                    // list.
                    formOutput.ClientSideMainCode.AddToVariable(formIndividualVariableName + ",");
                }
                else
                {
                    // On-demand form loading requires all three conditions: a solution form, an
                    // IFrame target and LoadType.OnDemand. Any other combination falls through to
                    // the insight or redirect handlers.
                    if(!string.IsNullOrEmpty(treenode.solutionform) && treenode.target == WindowType.IFrame && treenode.loadtype== LoadType.OnDemand)
                    {
                        if (treenode.refreshcontent)
                        {
                            // Step #4: This has no child nodes, not a sectionbreak, with target as IFrame. So, load the every-time form.
                            formOutput.ClientSideCode.LoadFromTemplate(MenuItemClickLoadFormAlwaysfn);
                        }
                        else
                        {
                            // Step #5: This has no child nodes, not a sectionbreak, with target as IFrame. So, load the first-time form.
                            formOutput.ClientSideCode.LoadFromTemplate(MenuItemClickLoadFormFirsttimefn);
                        }
                    }
                    else if (treenode.InsightIdentity != null && !string.IsNullOrWhiteSpace(treenode.InsightIdentity.Url))
                    {
                        // Chosen only when the node has an insight identity with a non-blank URL
                        // and the on-demand form case did not apply.
                        formOutput.ClientSideCode.LoadFromTemplate(MenuItemClickInsightRedirectfn);
                    }
                    else
                    {
                        // Fallback for every remaining childless node, including nodes that only
                        // have an external form.
                        formOutput.ClientSideCode.LoadFromTemplate(MenuItemClickRedirectfn);
                    }
                    // The same formid override as in the multiview branch. It runs after the
                    // template choice, so that choice used solutionform as stored on the node.
                    if (!string.IsNullOrEmpty(treenode.formid))
                    {
                        treenode.solutionform = GetFormNameFromCore(treenode.formid);
                    }
                    // Only the two form-loading templates contain @FormName@.
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormName@", treenode.solutionform);
                }
                // The button is appended after the click function so one template holds both the
                // function variable and the button that uses it as its listener.
                formOutput.ClientSideCode.AppendToTemplate(ButtonWithOutItemsJS);
            }

           // Placeholders are filled only after the full template is composed, so one replacement
           // covers the click function, the button or menu, and the separator alike. The @Name@
           // value is the node id passed through GeneralConstants.ReplaceGuid.
           formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", GeneralConstants.ReplaceGuid(this.treenode.id));
                   
            // Get the text from the String mappings.  It should be the locale file .key
            string strNavigationText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GetNavigationStringMapping(navigationMenu.NavigationData.StringMappings, this.treenode.id));
            // @Text@ becomes a script expression that looks up the locale string at run time, not
            // a literal. When no mapping exists, the key is an empty string.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Text@", strNavigationText);
            // @NavigationId@ uses the raw node id, while @Name@ uses the ReplaceGuid form of the
            // same id.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@NavigationId@",this.treenode.id);
            // navigationMenu and its NavigationData must be non-null here.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@NavigationName@", navigationMenu.Name);

            // Initially always set this to the navigation width. The navigation width was never getting set before, but the navigation button width was stored
            // in the treenode.width.  Therefore, we will ignore the treenode.width, and just take the width from the navigation, which is the width set in the NavigationData.

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Width@", "139");
            
            // Initially always set this to the navigation button height
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Height@", "20");

            // Step #6: Replace the parameters on the loaded template
            // Populate the href on the template
            StringBuilder urlstr = new StringBuilder();
            // A query string is built only when mappings is non-null. With an empty list, "?" is
            // appended and then removed again below, leaving no query.
            if (this.treenode.mappings != null)
            {
                // Every mapping adds a trailing '&', which is trimmed after the loop.
                urlstr.Append("?");
                // Parameters are written in the order of the node's mappings.
                foreach (ParamMapping param in this.treenode.mappings)
                {
                    // For solution forms each value becomes script that reads data at run time,
                    // which relies on @Url@ sitting inside single quotes in the template. For
                    // example, varname "id" with mapped value "custId" produces: id=' +
                    // thisForm.dataHelper.retrieveData('custId', ...) + '&.
                    if (!string.IsNullOrEmpty(this.treenode.solutionform))
                    {
                        // With no session variables supplied, every mapped value is read as inline
                        // data.
                        if (sessionVariables != null)
                        {
                            // A session variable matches only when its Identity.Name equals the
                            // mapped value exactly, using case-sensitive string equality. The
                            // first match wins.
                            SessionVariable sv = sessionVariables.FirstOrDefault(x => x.Identity.Name.Equals(param.mappedvalue));
                            if (sv != null)
                            {
                                // Secure session variables are read with the SECURE_SESSION type;
                                // other matched variables use SERVER_VARIABLE.
                                if (sv.IsSecure)
                                {
                                    urlstr.Append(param.varname + "=' + thisForm.dataHelper.retrieveData('" + param.mappedvalue + "', Forms.Constants.TYPE.SECURE_SESSION) + '&");
                                }
                                else
                                {
                                    urlstr.Append(param.varname + "=' + thisForm.dataHelper.retrieveData('" + param.mappedvalue + "', Forms.Constants.TYPE.SERVER_VARIABLE) + '&");
                                }
                            }
                            else
                            {
                                // A mapped value that names no session variable is read as inline
                                // data.
                                urlstr.Append(param.varname + "=' + thisForm.dataHelper.retrieveData('" + param.mappedvalue + "', Forms.Constants.TYPE.INLINE) + '&");
                            }
                        }
                        else
                        {
                            urlstr.Append(param.varname + "=' + thisForm.dataHelper.retrieveData('" + param.mappedvalue + "', Forms.Constants.TYPE.INLINE) + '&");
                        }
                    }
                    else
                    {
                        // Without a solution form the mapping is written as literal text, for
                        // example "a=1&".
                        urlstr.Append(param.varname + "=" + param.mappedvalue + "&");
                    }
                }

                // Remove last &
                urlstr = urlstr.Remove(urlstr.Length - 1, 1);
            }

            // Determine what to launch and what the url needs to be
            if (!string.IsNullOrEmpty(this.treenode.externalform))
            {
                if (this.treenode.externalform.IndexOf("http://", StringComparison.OrdinalIgnoreCase) < 0 && this.treenode.externalform.IndexOf("https://", StringComparison.OrdinalIgnoreCase) < 0  && this.treenode.externalform.IndexOf("www.", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    this.treenode.externalform = "http://" + this.treenode.externalform;
                }

                // In multiview mode the URL goes into the main-code panel; otherwise it goes into
                // the click-function template.
                if (isMultiviewForm)
                {
                    // The query string is added directly after the external address.
                    formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@Url@", this.treenode.externalform + urlstr.ToString());
                }
                else
                {
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Url@", this.treenode.externalform + urlstr.ToString());
                }
            }
            else if (!string.IsNullOrEmpty(this.treenode.solutionform)) // Replace the @Url@ placeholder with the solutionform
            {
                if (isMultiviewForm)
                {
                    // A solution form's URL is its name plus ".form" plus the query; for example,
                    // form "Orders" with mapping a=1 gives "Orders.form?a=1".
                    formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@Url@", this.treenode.solutionform + ".form" + urlstr.ToString());
                }
                else
                {
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Url@", this.treenode.solutionform + ".form" +  urlstr.ToString());
                }
            }
            else if(this.treenode.InsightIdentity != null && !string.IsNullOrEmpty(this.treenode.InsightIdentity.Url))
            {
                if(isMultiviewForm)
                {
                    // This local flag only selects the multiview form of the insight URL.
                    var isMultiViewForm = true;
                    // The computed insight URL is stored in the node's externalform.
                    this.treenode.externalform = InsightHelper.GetInsightUrl(this.treenode.InsightIdentity.Url, isMultiViewForm);
                    // The replacement target includes surrounding double quotes, so the value
                    // returned by GetInsightUrl replaces the quotes as well.
                    formOutput.ClientSideMainCode.ReplaceCodePlaceholder("\"@Url@\"", this.treenode.externalform);
                }
                else
                {
                    var isMultiViewForm = false;
                    // The same URL computation with the multiview flag off; it is also stored on
                    // the node.
                    this.treenode.externalform = InsightHelper.GetInsightUrl(this.treenode.InsightIdentity.Url, isMultiViewForm);
                    // Here the target includes the single quotes around '@Url@' in the insight
                    // template, so the returned value is inserted as a script expression in place
                    // of the quoted text.
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("'@Url@'", this.treenode.externalform);
                }
            }
            else
            {
                if (isMultiviewForm)
                {
                    // With no external form, solution form or insight URL, the URL is left empty.
                    formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@Url@", string.Empty);
                }
                else
                {
                    formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Url@", string.Empty);
                }
            }

            // @Window@ and @Option@ are used only by the redirect template; the other templates do
            // not contain them.
            if (this.treenode.target == WindowType.NewWindow)
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Window@", "_blank");
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Option@", string.Empty);
            }
            else if (this.treenode.target == WindowType.PopUp)
            {
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Window@", "popupwindow");
                // Pop-up targets open a named window without toolbars or scrollbars, sized from
                // the node's width and height.
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Option@",
                                                                     string.Format(CultureInfo.InvariantCulture,
                                                                                   "toolbar=0,menubar=0,directories=0,status=0,scrollbars=0,width={0},height={1})",
                                                                                   this.treenode.width, this.treenode.height));
            }
            else
            {
                // Any other target, IFrame included, opens in the current window.
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Window@", "_self");
                formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Option@", string.Empty);
            }
            // Deploy the access code
            DeployAccessCode(formOutput, treenode);

            // Set the image
            var localImagepath = "''";
            // With no image the icon stays "''", an empty script string.
            if (!string.IsNullOrEmpty(treenode.image))
            {
                // Store images are used only when the value has no "://"; a store image given as
                // an absolute URL leaves the icon empty.
                if(treenode.LoadImageFromStore)
                {
                    if (!treenode.image.Contains("://"))
                    {
                        // A GUID is generated in the browser and appended after '?', so each page
                        // load requests a different image URL.
                        localImagepath = "'" + GeneralConstants.GetDeployedImagesPath(isDefaultSite, treenode.image) + "?'+Forms.Common.Common.GenerateGUID()";
                    }
                }
                else if (treenode.image.IndexOf("://", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    // Absolute image URLs are used exactly as given, without the GUID suffix.
                    localImagepath = "'" + treenode.image + "'";
                }
                else
                {
                    // Relative image paths are resolved against the base image URL for the default
                    // or non-default site.
                    localImagepath = "'" + GeneralConstants.GetFullImagePathFromBaseImageUrl(isDefaultSite, treenode.image) + "?'+Forms.Common.Common.GenerateGUID()";
                }
            }
            // The template wraps this value in encodeURI.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Image@", localImagepath);

            // Registers the node-derived name as an item so the parent can place this button, menu
            // or separator.
            formOutput.ClientSideCode.AppendToItem(GeneralConstants.ReplaceGuid(this.treenode.id));
        }

        /// <summary>
        /// Deploys the access code.
        /// </summary>
        /// <param name="formOutput"></param>
        /// <param name="treenode"></param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "treenode", Justification = "This is fine here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToItem(System.String)", Justification = "This is fine here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AddToVariable(System.String)", Justification = "This is fine here")]
        private void DeployAccessCode(FormNavigationDeployerOutput formOutput, treenode treenode)
        {
            // This also checks treenode, but the body reads this.treenode instead of the
            // parameter.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("treenode", treenode);

            // Replace the @NavigationID@ and @Key@ and load the key based hotkey template
            if (!string.IsNullOrEmpty(this.treenode.accesskey))
            {
                // These strings go into the script as boolean literals.
                string alt = "false";
                string ctrl = "false";
                string shift = "false";

                // Every modifier present is detected. For example, "ALT+K" sets alt to true and
                // leaves the key as "K", and "CTRL+SHIFT+K" sets both ctrl and shift.
                if
                (this.treenode.accesskey.ToUpperInvariant().Contains("ALT"))
                {
                    alt = "true";
                }

                if (this.treenode.accesskey.ToUpperInvariant().Contains("CTRL"))
                {
                    ctrl = "true";
                }

                if (this.treenode.accesskey.ToUpperInvariant().Contains("SHIFT"))
                {
                    shift = "true";
                }

                // The key is what remains after the modifier words and '+' signs are removed; for
                // example, "ctrl+shift+k" gives "K".
                string key = this.treenode.accesskey.ToUpperInvariant().Replace("ALT", string.Empty).
                    Replace("CTRL", string.Empty).Replace("SHIFT", string.Empty).Replace("+", string.Empty);

                // Only a single remaining character gets a key map; "ALT+F5" leaves "F5", whose
                // length is 2, so no hotkey is generated.
                if (key.Length == 1)
                {
                    // This runs after all placeholder replacement, so the key map is fully
                    // formatted here with string.Format instead of placeholders.
                    string loadedtempalte = string.Format(CultureInfo.InvariantCulture, MenuKeyMapJS,
                        GeneralConstants.ReplaceGuid(this.treenode.id), GeneralConstants.ReplaceKey(key), ctrl, shift, alt);
                    // The key map is appended to the template after the button, so it can
                    // reference the {0}_fn handler.
                    formOutput.ClientSideCode.AppendToTemplate(loadedtempalte);
                }
            }

            // Create the JS array of groups for this
            StringBuilder sb = new StringBuilder();
            // The default-allow flag is "true" unless a group list exists and defaultallowall is
            // set.
            string isDefaultAllow = "true";
            sb = sb.AppendLine(@"		 if (!Forms.Common.Common.IsPreviewForm()) {");

            // One array per node, named from the same ReplaceGuid value used for the button
            // variable.
            sb = sb.AppendFormat(@"		 var {0}_SecurityList = new Array(); " + System.Environment.NewLine, GeneralConstants.ReplaceGuid(this.treenode.id));

            // Add each group to the array
            if (this.treenode.accesslist != null && this.treenode.accesslist.group != null && this.treenode.accesslist.group.Count > 0)
            {
                // Each group's Id is pushed as a quoted string, in list order.
                foreach (ResourceIdentity ri in this.treenode.accesslist.group)
                {
                    sb = sb.AppendFormat(@"		 {0}_SecurityList.push('{1}'); " + System.Environment.NewLine, GeneralConstants.ReplaceGuid(this.treenode.id), ri.Id);
                }
                if (this.treenode.accesslist.defaultallowall)
                {
                    // When groups are present and defaultallowall is true, the flag passed to the
                    // script is "false". Without any groups, defaultallowall is not read.
                    isDefaultAllow = "false";
                }
            }
            
            // Use the array in the additional code
            sb = sb.AppendFormat(CultureInfo.InvariantCulture, MenuVisibleJS, GeneralConstants.ReplaceGuid(this.treenode.id), isDefaultAllow);
            // Closes the preview-check block opened above.
            sb = sb.AppendLine("		 }");

            // The security script goes to the Code section, which Deploy copies upward for
            // children and parents alike.
            formOutput.ClientSideCode.AppendToCode(sb.ToString());
        }

        /// <summary>
        /// Get Form Name from Core
        /// </summary>
        /// <param name="formId">The form id.</param>
        /// <returns>Returns the formname</returns>
        private string GetFormNameFromCore(string formId)
        {
            // Assigned only after the service call returns; an exception from the service
            // propagates to the caller.
            string formName;
            // A new channel factory is created for every call and disposed by the using block, so
            // each node with a formid makes its own service round trip.
            using (var channel = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                var proxy = channel.CreateChannel();

                // The lookup runs under the system session id, not the user's session.
                formName = proxy.GetFormName(GlobalSettings.SystemSessionId, formId);
            }
            return formName;
        }
        
        /// <summary>
        /// Get String mapping of a string id.
        /// </summary>
        /// <param name="stringMappings">The string mappings.</param>
        /// <param name="nodeId">The node id.</param>
        /// <returns>Returns the mapped string</returns>
        private string GetNavigationStringMapping(StringMappingEntityCollection stringMappings, string nodeId)
        {
            // A null collection gives an empty string, so the script asks for the locale string
            // with an empty key.
            if (stringMappings != null)
            {
                // Linear scan over all mappings; the first entity whose ControlID equals the node
                // id wins.
                foreach (StringMappingEntity entity in stringMappings)
                {
                    if (entity.ControlID == nodeId)
                        return entity.StringId;
                }    
            }
            // No match also gives an empty string rather than null.
            return string.Empty;
        }
    }
}
