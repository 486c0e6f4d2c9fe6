/*
 * Turns one navigation tree node, and recursively all its children, into generated ExtJS client
 * script for a menu. The constructor mirrors the treenode hierarchy as a tree of deployers, and
 * Deploy walks it depth first. Each node fills a fresh FormNavigationDeployerOutput from the
 * @Placeholder@ templates below, then merges its children's outputs into it. Multiview forms also
 * emit panel definitions into ClientSideMainCode. Building a node can call the core form service
 * to resolve form names, and it writes the results back onto the shared treenode objects.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Forms.Deployer;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;

namespace DalsaTix.FormsServer.Html.Navigation
{
	public class FormNavigationMenuItemDeployer : FormDeployer
	{
		#region ClientSideJS

		private readonly string MenuItemSeparatorJS = " var @Name@ = Ext.create('Ext.menu.Separator', { "
						   + Environment.NewLine + "\t\t\t }); " + Environment.NewLine;

		private readonly string MenuItemWithMenuJS = " var @Name@ = Ext.create('Ext.menu.Item', { "
						   + Environment.NewLine + "\t\t\t\t text : @Text@, "
						   + Environment.NewLine + "\t\t\t\t id :'@NavigationName@' + '_@NavigationId@', "
						   + Environment.NewLine + "\t\t\t\t cls:'no-icon-menu', "
						   + Environment.NewLine + "\t\t\t\t icon:encodeURI(@Image@), "
						   + Environment.NewLine + "\t\t\t\t menu : { "
						   + Environment.NewLine + "\t\t\t\t\t showSeparator: false, "
						   + Environment.NewLine + "\t\t\t\t\t cls:'kta-menu-body', "
						   + Environment.NewLine + "\t\t\t\t  menClass: 'x-nav-menu', "
						   + Environment.NewLine + "\t\t\t\t\t\titems: [ "
						   + Environment.NewLine + "\t\t\t\t\t @Items@ "
						   + Environment.NewLine + "\t\t\t\t ]} "
						   + Environment.NewLine + "\t\t\t }); "
						   + Environment.NewLine;

		private readonly string MenuItemJS = Environment.NewLine
						   + "\t\t\t var @Name@ = Ext.create('Ext.menu.Item', { "
						   + Environment.NewLine + "\t\t\t\t text : @Text@, "
						   + Environment.NewLine + "\t\t\t\t id :'@NavigationName@' + '_@NavigationId@', "
						   + Environment.NewLine + "\t\t\t\t cls:'no-icon-menu', "
						   + Environment.NewLine + "\t\t\t\t icon:encodeURI(@Image@), "
						   + Environment.NewLine + "\t\t\t\t listeners: { "
						   + Environment.NewLine + "\t\t\t\t\t click: @Name@_fn "
						   + Environment.NewLine + "\t\t\t\t } "
						   + Environment.NewLine + "\t\t\t }); "
						   + Environment.NewLine;

		private readonly string MenuItemClickRedirectfn = " var @Name@_fn = function(){" + Environment.NewLine + "sessionStorage.setItem(Forms.Constants.FORM_REFERRER, window.location.href);" + Environment.NewLine + "window.open('@Url@', '@Window@', '@Option@'); } " + Environment.NewLine;

        private readonly string MenuItemClickInsightRedirectfn = " var @Name@_fn = function() { \r\n"
                    + "                    var callBack=function(response){\r\n"
                    + "                    var mapForm = document.createElement('form');\r\n"
                    + "                    mapForm.target = '_blank';\r\n"
                    + "                    mapForm.method = 'POST';\r\n"
                    + "                    mapForm.action = '@Url@';\r\n"
                    + "                    var mapInput = document.createElement('input');\r\n"
                    + "                    mapInput.type = 'text';\r\n"
                    + "                    mapInput.name = 'session_id';\r\n"
                    + "                    mapInput.value = response.d;\r\n"
                    + "                    mapForm.appendChild(mapInput);\r\n"
                    + "                    Ext.getBody().appendChild(mapForm);\r\n"
                    + "                    mapForm.submit();\r\n"
                    + "                    Ext.getBody().removeChild(mapForm);\r\n"
                    + "                }\r\n"
                    + "                var clientService = Ext.create('Forms.Custom.ServiceCalls.ClientService',{}); \r\n"
                    + "\t\t\t    clientService.GetInsightRequestData(callBack, Forms.Common.Common.GetSessionID())\r\n"
                    + "            } " + Environment.NewLine;

		private readonly string MenuItemClickPopupRedirectfn = " var @Name@_fn = function(){ " + Environment.NewLine
										 + "var embeddedWebpage = thisForm.controlManager.createEmbeddedWebpageControl(); " + Environment.NewLine
										 + Environment.NewLine + "// Set control height and width " + Environment.NewLine
										 + "embeddedWebpage.setHeight('100%'); " + Environment.NewLine
										 + "embeddedWebpage.setWidth('100%'); " + Environment.NewLine
										 + Environment.NewLine + "// Set control margins " + Environment.NewLine
										 + "embeddedWebpage.setMargin(0, 0, 0, 0); " + Environment.NewLine
										 + Environment.NewLine + "// Set EmbeddedPage src " + Environment.NewLine
										 + "embeddedWebpage.setControlData('@Url@'); " + Environment.NewLine
										 + Environment.NewLine + "// Set EmbeddedPage border " + Environment.NewLine
										 + "embeddedWebpage.setBorder(0); " + Environment.NewLine
										 + "var win = new Ext.Window({ " + Environment.NewLine
										 + "   id: 'embeddedWebpage', "
										 + Environment.NewLine + "\twidth: @Width@, "
										 + Environment.NewLine + "   height: @Height@, "
										 + Environment.NewLine + "   modal: true, "
										 + Environment.NewLine + "   parentForm: thisForm, "
										 + Environment.NewLine + "   layout: 'fit', "
										 + Environment.NewLine + "   closable: true, "
										 + Environment.NewLine + "\tautoScroll:false, "
										 + Environment.NewLine + "   items: embeddedWebpage, "
										 + Environment.NewLine + "}); "
										 + Environment.NewLine + "win.show(); "
										 + Environment.NewLine + " } "
										 + Environment.NewLine;

		private readonly string MenuItemClickLoadFormFirsttimefn = " var @Name@_fn = function(){ "
										 + Environment.NewLine + "if (!this.clicked) {"
                                         + Environment.NewLine + "\t GetFormJsFileName('@FormName@', '@Name@_form', '@Url@');"
										 + Environment.NewLine + "\t this.clicked=true; "
										 + Environment.NewLine + "}"
										 + Environment.NewLine + " else {"
											 + Environment.NewLine + "\t Ext.getCmp('mainCardLayout').getLayout().setActiveItem('@Name@_form');"
										 + Environment.NewLine + "\t } } "
										 + Environment.NewLine;

		/// <summary>
		/// Variant used when refreshcontent is set, so the form is reloaded on every click.
		/// </summary>
		private readonly string MenuItemClickLoadFormAlwaysfn = " var @Name@_fn = function(){ GetFormJsFileName('@FormName@', '@Name@_form', '@Url@'); } "
										 + Environment.NewLine;

		private readonly string MultiviewMenuItemClickfn = " var @Name@_fn = function(){ Ext.getCmp('mainCardLayout').getLayout().setActiveItem(card); card.getLayout().setActiveItem('@FormVariableName@'); } "
										 + Environment.NewLine;

		private readonly string PanelJSFunctions = "{ "
								 + Environment.NewLine + "\t xtype:'panel', "
								 + Environment.NewLine + "\t id:'@FormVariableName@', "
								 + Environment.NewLine + "\t width:'100%', "
								 + Environment.NewLine + "\t layout:'hbox', "
								 + Environment.NewLine + "\t border: 0, "
								 + Environment.NewLine + "\t listeners : { "
								 + Environment.NewLine + "\t\t render: function(panel) { "
								 + Environment.NewLine + "\t\t\t renderPanel(panel, '@FormName@','@Url@'); "
								 + Environment.NewLine + "\t\t } "
								 + Environment.NewLine + "\t } "
								 + Environment.NewLine + "},"
								 + Environment.NewLine;

        private readonly string ExteranlPanelJSFunctions = "{"
								 + Environment.NewLine + " xtype:'panel', "
								 + Environment.NewLine + " id:'@FormVariableName@', "
                                 + Environment.NewLine + "autoScroll:true,"
								 + Environment.NewLine + "width:900, "
								 + Environment.NewLine + "height:500,"
								 + Environment.NewLine + " border: 0,"
								 + Environment.NewLine + "\t listeners : { "
								 + Environment.NewLine + "\t\t beforerender: function() { "
								 + Environment.NewLine + "this.html='<iframe src=\"@Url@\" style=\"width:100%;height:100%\"></iframe>';"
								 + Environment.NewLine + "\t\t } "
								 + Environment.NewLine + "\t } "
								 + Environment.NewLine + "},"
								 + Environment.NewLine;

		/// <summary>
		/// Placeholder for the panel id, filled with "form_" plus the node id in multiview mode.
		/// </summary>
		private readonly string FormVariablePlaceHolder = "@FormVariableName@";
		#endregion

		/// <summary>
		/// string.Format template, so literal braces are doubled. Its arguments are {0} the node
		/// variable name, {1} the key name after Ext.event.Event, and {2}, {3}, {4} the ctrl, shift
		/// and alt flags.
		/// </summary>
		private readonly string MenuKeyMapJS = " var {0}_keymap = new Ext.util.KeyMap(Ext.getDoc(), {{ "
							   + Environment.NewLine + "\t\t\t\t key: Ext.event.Event.{1}, "
							   + Environment.NewLine + "\t\t\t\t ctrl: {2}, "
							   + Environment.NewLine + "\t\t\t\t shift: {3}, "
							   + Environment.NewLine + "\t\t\t\t alt: {4}, "
							   + Environment.NewLine + "\t\t\t\t handler: {0}_fn "
							   + Environment.NewLine + "\t\t\t }}); "
							   + Environment.NewLine;

		/// <summary>
		/// string.Format template that waits until associated groups are populated, then passes the
		/// node's security list, the display flag {1} and the node variable to
		/// ProcessMenuSecurityAccessForResource.
		/// </summary>
		private readonly string MenuVisibleJS = "\t\t\t Forms.Common.Common.CallOnAssociatedGroupsPopulated(function(){{ProcessMenuSecurityAccessForResource({0}_SecurityList, {1}, {0})}}); ";

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="treenode">The treenode.</param>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification="This is valid for us.")]
		public FormNavigationMenuItemDeployer(treenode treenode)
		{
			// Building a deployer recurses over the whole subtree, creating one child deployer per
			// child treenode in the same order, so Nodes always mirrors treenode.nodes.
			ArgumentValidator.ValidateForNotNull("treenode", treenode);

			this.treenode = treenode;
			this.Nodes = new FormNavigationMenuItemDeployerCollection();

			if (this.treenode.nodes.Count > 0)
			{
				foreach (treenode node in this.treenode.nodes)
				{
					FormNavigationMenuItemDeployer deployer = new FormNavigationMenuItemDeployer(node);

					if (deployer != null)
					{
						this.Nodes.Add(deployer);
					}
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// Child deployers. DeployClientSideCode picks the submenu template whenever this is
		/// non-empty.
		/// </summary>
		public FormNavigationMenuItemDeployerCollection Nodes { get; set; }
		/// <summary>
		/// The node this deployer renders. Deploy passes it to DeployClientSideCode, so there the
		/// parameter and this.treenode are the same object.
		/// </summary>
		[SuppressMessage("StyleCop.CSharp.NamingRules", "SA1300:ElementMustBeginWithUpperCaseLetter", Justification="This is a proper name for us.")]
		private treenode treenode { get; set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// Deploys the navigation menu.
		/// </summary>
		public FormNavigationDeployerOutput Deploy(bool isMultiviewForm, NavigationMenu navigationMenu, SessionVariableCollection sessionVariables, bool isDefaultSite)
		{
			// Create return object
			FormNavigationDeployerOutput output = new FormNavigationDeployerOutput();

			// Deploy Client-side code
			this.DeployClientSideCode(output, this.treenode, isMultiviewForm, navigationMenu, sessionVariables, isDefaultSite);

			// Process Children
			FormDeployerOutput childOutput = new FormDeployerOutput();

			// This node's own script is generated before the children are merged. Placeholder
			// replacements on output therefore cannot reach child code, and each child resolves
			// its placeholders in its own fresh output.
			if (this.Nodes != null)
			{
				foreach (FormNavigationMenuItemDeployer node in this.Nodes)
				{
					// Recurssively call the deploy method, getting the output
					FormNavigationDeployerOutput nodeOutput = node.Deploy(isMultiviewForm, navigationMenu, sessionVariables, isDefaultSite);
					// Both a child's variable section and its finished template, the declarations
					// built from @Name@ and the other placeholders, go into the variable section.
					// This lets a parent's submenu reference child item variables that have
					// already been declared.
					childOutput.ClientSideCode.AddToVariable(nodeOutput.ClientSideCode.Variable);
					childOutput.ClientSideCode.AddToVariable(nodeOutput.ClientSideCode.Template);
					// Child item names collect in childOutput. They reach output only through
					// AddNavigationItemsOutput, because output.ClientSideCode itself receives no
					// Item below.
					childOutput.ClientSideCode.AppendToItem(nodeOutput.ClientSideCode.Item);
					childOutput.ClientSideCode.AppendToCode(nodeOutput.ClientSideCode.Code);

					if (isMultiviewForm)
					{
						// Panel definitions exist only in multiview mode, so main code is merged
						// only then.
						childOutput.ClientSideMainCode.AppendToCode(nodeOutput.ClientSideMainCode.Code);
						childOutput.ClientSideMainCode.AddToVariable(nodeOutput.ClientSideMainCode.Variable);
					}
				}
			}

			// Add node output
			output.AddNavigationItemsOutput(childOutput);

			// Add child output
			output.ClientSideCode.AddToVariable(childOutput.ClientSideCode.Variable);
			// Child code, including each child's security block, follows this node's code, giving
			// a depth-first, parent-first order.
			output.ClientSideCode.AppendToCode(childOutput.ClientSideCode.Code);

			if (isMultiviewForm)
			{
				output.ClientSideMainCode.AppendToCode(childOutput.ClientSideMainCode.Code);
				output.ClientSideMainCode.AddToVariable(childOutput.ClientSideMainCode.Variable);
			}

			// Return the output
			return output;
		}

		#endregion

		#region Source Generation

		/// <summary>
		/// Deploys the client side code.
		/// </summary>
		/// <param name="formOutput">The output.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="This is fine here")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification="this is ok")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="3", Justification="This is fine here")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId="DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToItem(System.String)", Justification="This is fine here")]
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="treenode", Justification="This is fine here")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId="DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AddToVariable(System.String)", Justification="This is fine here")]
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification="This is fine here")]
		protected virtual void DeployClientSideCode(FormNavigationDeployerOutput formOutput, treenode treenode, bool isMultiviewForm, NavigationMenu navigationMenu, SessionVariableCollection sessionVariables, bool isDefaultSite)
		{
			// Fills formOutput in a fixed order. It first picks templates, then replaces @Name@,
			// text, URL, window and key-map values, then appends the security code, the image and
			// the item name. navigationMenu must be non-null for any node that is not a section
			// break, and treenode.parent must be non-null because its Id is read.
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
			ArgumentValidator.ValidateForNotNull("treenode", treenode);

			//create menu item client script
			if (this.Nodes.Count > 0)
			{
				// A node with children always gets the submenu template, even when sectionbreak is
				// set.
				formOutput.ClientSideCode.LoadFromTemplate(this.MenuItemWithMenuJS);
			}
			else
			{
				if (!treenode.sectionbreak)
				{
					if (isMultiviewForm)
					{
						// For example, node id "12" gives the panel id "form_12". The click
						// handler and the panel both use this value, so they stay linked.
						string formVariableName = "form_" + treenode.id;
						formOutput.ClientSideCode.LoadFromTemplate(this.MultiviewMenuItemClickfn);
						formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.FormVariablePlaceHolder, formVariableName);

						// A solution form gets a panel that renders the form. Any other target
						// gets an iframe panel.
						if (!string.IsNullOrEmpty(treenode.solutionform))
						{
							formOutput.ClientSideMainCode.AppendToCode(this.PanelJSFunctions);

							// Update Template with Form Name.
							HtmlFormsServer htmlFormsServer = new HtmlFormsServer();

							// The custom-form check uses the stored solutionform before it is
							// replaced by a name looked up from formid.
							if (!htmlFormsServer.IsCustomForm(treenode.solutionform))
							{
								if (!string.IsNullOrEmpty(treenode.formid))
								{
									// Overwrites solutionform on the tree node itself, so the URL
									// built later uses the resolved name.
									treenode.solutionform = this.GetFormNameFromCore(treenode.formid);
								}

								formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@FormName@", treenode.solutionform);
							}
							else
							{
								// A custom form is referenced by its namespaced name in lowercase,
								// for example Forms.Custom.myform.
								formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@FormName@", string.Format(CultureInfo.InvariantCulture, "Forms.Custom.{0}", new object[] { treenode.solutionform.ToLowerInvariant() }));
							}
						}
						else
						{
							formOutput.ClientSideMainCode.AppendToCode(this.ExteranlPanelJSFunctions);
						}

						formOutput.ClientSideMainCode.ReplaceCodePlaceholder(this.FormVariablePlaceHolder, formVariableName);
						// The trailing comma lets the collected names form a comma-separated list.
						formOutput.ClientSideMainCode.AddToVariable(formVariableName + ",");
					}
					else
					{
						// The handler is chosen in order: a solution form loading in the Forms
						// window as a page, then a non-modal new window, then Insight, then a
						// plain redirect. An Insight node whose target is a non-modal new window
						// therefore gets the popup handler.
						if (!string.IsNullOrEmpty(treenode.solutionform) && treenode.target == WindowType.Forms && treenode.loadtype == LoadType.Page)
						{
							if (treenode.refreshcontent)
							{
								formOutput.ClientSideCode.LoadFromTemplate(this.MenuItemClickLoadFormAlwaysfn);
							}
							else
							{
								formOutput.ClientSideCode.LoadFromTemplate(this.MenuItemClickLoadFormFirsttimefn);
							}
						}
						else if ((this.treenode.target == WindowType.NewWindow) && (!this.treenode.ismodal))
						{
							formOutput.ClientSideCode.LoadFromTemplate(this.MenuItemClickPopupRedirectfn);
						}
                        else if (treenode.InsightIdentity != null && !string.IsNullOrWhiteSpace(treenode.InsightIdentity.Url))
                        {
                            formOutput.ClientSideCode.LoadFromTemplate(this.MenuItemClickInsightRedirectfn);
                        }
                        else
						{
							formOutput.ClientSideCode.LoadFromTemplate(this.MenuItemClickRedirectfn);
						}

						// Update Template with Form Name.
						if (!string.IsNullOrEmpty(treenode.formid))
						{
							// Same form-name lookup as in multiview mode, but applied whatever
							// template was chosen.
							treenode.solutionform = this.GetFormNameFromCore(treenode.formid);
						}

						formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@FormName@", treenode.solutionform);
					}

					// The item declaration is appended to the click function before @Name@ is
					// replaced, so one replacement names both the function and the item.
					formOutput.ClientSideCode.AppendToTemplate(this.MenuItemJS);
				}
				else
				{
					//Create client-script for seperator
					formOutput.ClientSideCode.LoadFromTemplate(this.MenuItemSeparatorJS);
				}
			}

			// Also applies to separators and submenus. The id is passed through
			// GeneralConstants.ReplaceGuid before use as a script identifier.
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", GeneralConstants.ReplaceGuid(this.treenode.id));

			// Section breaks skip the text, URL, window and access-key steps but still receive the
			// security code and image below.
			if (!treenode.sectionbreak)
			{
				// Update Template with Text.
				string menuText = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", new object[] { this.GetNavigationStringMapping(navigationMenu.NavigationData.StringMappings, this.treenode.id) });
				// A node without a string mapping produces GetLocaleString('').
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Text@", menuText);
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@NavigationId@", this.treenode.id);
				formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@NavigationName@", navigationMenu.Name);

				// Update Template with Mappings.
				StringBuilder mapBuilder = new StringBuilder();

				// Builds a query string. For an external target, mappings a→x and b→y give
				// "?a=x&b=y" once the final '&' is removed.
				if (this.treenode.mappings != null)
				{
					// With a non-null but empty mapping list, the removal of the last character
					// drops this '?', leaving an empty query.
					mapBuilder.Append('?');

					foreach (ParamMapping param in this.treenode.mappings)
					{
						if (!string.IsNullOrEmpty(this.treenode.solutionform))
						{
							// OOB Form Mapping
							if (sessionVariables != null)
							{
								// For a solution form each value is fetched at runtime, and the
								// text is spliced into the quoted @Url@ literal by closing and
								// reopening the quotes. A name matching a known session variable
								// is read as a server variable; anything else is read inline.
								SessionVariable sessionVariable = sessionVariables.FirstOrDefault(x => x.Identity.Name.Equals(param.mappedvalue));

								if (sessionVariable != null)
								{
									// Mapping an existing variable
									mapBuilder.Append(param.varname + "=' + thisForm.dataHelper.retrieveData('" + param.mappedvalue + "', Forms.Constants.TYPE.SERVER_VARIABLE) + '&");
								}
								else
								{
									// Mapping an unknown variable value
									mapBuilder.Append(param.varname + "=' + thisForm.dataHelper.retrieveData('" + param.mappedvalue + "', Forms.Constants.TYPE.INLINE) + '&");
								}
							}
							else
							{
								// With no session variable collection, every mapped value is
								// treated as inline.
								mapBuilder.Append(param.varname + "=' + thisForm.dataHelper.retrieveData('" + param.mappedvalue + "', Forms.Constants.TYPE.INLINE) + '&");
							}
						}
						else
						{
							// External Form - Straight URL Mapping
							mapBuilder.Append(param.varname + "=" + param.mappedvalue + "&");
						}
					}

					// Remove last separater
					mapBuilder = mapBuilder.Remove(mapBuilder.Length - 1, 1);
				}

				// An external form takes priority over a solution form, then Insight, then an
				// empty URL.
				if (!string.IsNullOrEmpty(this.treenode.externalform))
				{
					if (this.treenode.externalform.IndexOf("http://", StringComparison.OrdinalIgnoreCase) < 0 && this.treenode.externalform.IndexOf("https://", StringComparison.OrdinalIgnoreCase) < 0 && this.treenode.externalform.IndexOf("www.", StringComparison.OrdinalIgnoreCase) > -1)
					{
						this.treenode.externalform = "http://" + this.treenode.externalform;
					}

					if (isMultiviewForm)
					{
						// In multiview mode the URL goes into the panel code in ClientSideMainCode
						// rather than the click-handler template.
						formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@Url@", this.treenode.externalform + mapBuilder.ToString());
					}
					else
					{
						formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Url@", this.treenode.externalform + mapBuilder.ToString());
					}
				}
				else if (!string.IsNullOrEmpty(this.treenode.solutionform))
				{
					if (isMultiviewForm)
					{
						formOutput.ClientSideMainCode.ReplaceCodePlaceholder("@Url@", this.treenode.solutionform + ".form" + mapBuilder.ToString());
					}
					else
					{
						formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Url@", this.treenode.solutionform + ".form" + mapBuilder.ToString());
					}
				}
                else if (this.treenode.InsightIdentity != null && !string.IsNullOrEmpty(this.treenode.InsightIdentity.Url))
                {
                    if (isMultiviewForm)
                    {
						bool isMultiView = true;
                        // The placeholder is matched together with its double quotes, the form it
                        // takes in the iframe panel. GetInsightUrl's result therefore replaces the
                        // quotes too and is inserted as is.
                        this.treenode.externalform = InsightHelper.GetInsightUrl(this.treenode.InsightIdentity.Url, isMultiView);
                        formOutput.ClientSideMainCode.ReplaceCodePlaceholder("\"@Url@\"", this.treenode.externalform);
                    }
                    else
                    {
						bool isMultiView = false;
                        this.treenode.externalform = InsightHelper.GetInsightUrl(this.treenode.InsightIdentity.Url, isMultiView);
                        // Here the single quotes around '@Url@' in the Insight handler are
                        // replaced along with it.
                        formOutput.ClientSideCode.ReplaceTemplatePlaceholder("'@Url@'", this.treenode.externalform);
                    }
                }
				else
				{
					// A node with no target still has its @Url@ placeholder cleared to an empty
					// string.
					if (isMultiviewForm)
					{
						formOutput.ClientSideMainCode.ReplaceCodePlaceholder(
"@Url@", string.Empty);
					}
					else
					{
						formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Url@", string.Empty);
					}
				}

				// Update Template with Window.
				if (this.treenode.target == WindowType.NewTab)
				{
					// These window replacements touch only the templates that contain @Window@ or
					// @Option@, such as the redirect handler.
					formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Window@", "_blank");
					formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Option@", string.Empty);
				}
				else if (this.treenode.target == WindowType.NewWindow)
				{
					formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Window@", "popupwindow");

					if (!this.treenode.ismodal)
					{
						// A non-modal new window uses the popup handler, which needs only the
						// Ext.Window size.
						formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Height@", this.treenode.height.ToString(CultureInfo.InvariantCulture));
						formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Width@", this.treenode.width.ToString(CultureInfo.InvariantCulture));
					}
					else
					{
						// For example, width 800 and height 600 end the feature string with
						// "width=800,height=600".
						formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Option@", "toolbar=0,menubar=0,directories=0,status=0,scrollbars=0,width=" + this.treenode.width + ",height=" + this.treenode.height);
					}
				}
				else
				{
					formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Window@", "_self");
					formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Option@", string.Empty);
				}

				// Update client script with accesskey
				if (!string.IsNullOrEmpty(this.treenode.accesskey))
				{
					// The flags are script literals inserted straight into the key-map template.
					string bAlt = "false";
					string bCtrl = "false";
					string bShift = "false";

					// Each modifier present is detected, so "CTRL+ALT+K" sets both ctrl and alt.
					if (this.treenode.accesskey.ToUpperInvariant().Contains("ALT"))
					{
						bAlt = "true";
					}
					if (this.treenode.accesskey.ToUpperInvariant().Contains("CTRL"))
					{
						bCtrl = "true";
					}
					if (this.treenode.accesskey.ToUpperInvariant().Contains("SHIFT"))
					{
						bShift = "true";
					}

					// Removing the modifier words and '+' leaves the key, for example "K" from
					// "CTRL+ALT+K".
					string keyval = this.treenode.accesskey.ToUpperInvariant().Replace("ALT", string.Empty).Replace("CTRL", string.Empty).Replace("SHIFT", string.Empty).Replace("+", string.Empty);

					// Only a single remaining character creates a key map. "ALT+F10" leaves "F10"
					// and is ignored.
					if (keyval.Length == 1)
					{
						// Appended after @Name@ has already been replaced, which is why this
						// template uses string.Format positions rather than placeholders.
						string strKeyMap = string.Format(CultureInfo.InvariantCulture, this.MenuKeyMapJS, new object[] { GeneralConstants.ReplaceGuid(this.treenode.id), GeneralConstants.ReplaceKey(keyval), bCtrl, bShift, bAlt });
						formOutput.ClientSideCode.AppendToTemplate(strKeyMap);
					}
				}
			}

			// Update client script to determine if the node should be visible at runtime.
			StringBuilder secBuilder = new StringBuilder();
			// By default the item shows for users outside the listed groups. It flips to "false"
			// only when groups are listed and defaultallowall is set.
			string strDisplayIfNotInGroup = "true";

			// The visibility check is skipped when previewing the form.
			secBuilder = secBuilder.AppendLine("\t\t if (!Forms.Common.Common.IsPreviewForm()) {");

			// Create an ordered list of groups for display
			secBuilder = secBuilder.AppendFormat("\t\t var {0}_SecurityList = new Array(); " + Environment.NewLine, GeneralConstants.ReplaceGuid(this.treenode.id));

			// Add the Groups
			if (this.treenode.accesslist != null && this.treenode.accesslist.group != null && this.treenode.accesslist.group.Count > 0)
			{
				// Set the groups
				foreach (ResourceIdentity resource in this.treenode.accesslist.group)
				{
					// Pushes each group id in accesslist order.
					secBuilder = secBuilder.AppendFormat("\t\t {0}_SecurityList.push('{1}'); " + Environment.NewLine, GeneralConstants.ReplaceGuid(this.treenode.id), resource.Id);
				}

				// Set display mode where all not displayed
				if (this.treenode.accesslist.defaultallowall)
				{
					strDisplayIfNotInGroup = "false";
				}
			}

			// Add the groups display order and visible
			secBuilder = secBuilder.AppendFormat(CultureInfo.InvariantCulture, MenuVisibleJS, GeneralConstants.ReplaceGuid(this.treenode.id), strDisplayIfNotInGroup, GeneralConstants.ReplaceGuid(this.treenode.parent.Id));

			// Add the remainding securtity logic
			secBuilder = secBuilder.AppendLine(Environment.NewLine + "\t\t }");
			// Security logic goes into the code section, not the template, so it runs after the
			// declarations.
			formOutput.ClientSideCode.AppendToCode(secBuilder.ToString());

			// Update Template with ImageUrl.
			string menuItemImageUrl = "''";

			// Without an image, the icon expression is the empty script string ''.
			if (!string.IsNullOrEmpty(treenode.image))
			{
				// For store images, only plain names produce a path. A store image containing
				// "://" keeps ''.
				if (treenode.LoadImageFromStore)
				{
					if (!treenode.image.Contains("://"))
					{
						// The appended random GUID query makes each page load request a distinct
						// image URL.
						menuItemImageUrl = "'" + GeneralConstants.GetDeployedImagesPath(isDefaultSite, treenode.image) + "?'+Forms.Common.Common.GenerateGUID()";
					}
				}
				else
				{
					if (treenode.image.IndexOf("://", StringComparison.OrdinalIgnoreCase) > -1)
					{
						// An absolute URL is used unchanged, without the GUID suffix.
						menuItemImageUrl = "'" + treenode.image + "'";
					}
					else
					{
						menuItemImageUrl = "'" + GeneralConstants.GetFullImagePathFromBaseImageUrl(isDefaultSite, treenode.image) + "?'+Forms.Common.Common.GenerateGUID()";
					}
				}
			}

			// @Image@ receives a script expression, not a bare URL, which the template wraps in
			// encodeURI.
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Image@", menuItemImageUrl);
			// Records this node's variable name as the output's item.
			formOutput.ClientSideCode.AppendToItem(GeneralConstants.ReplaceGuid(this.treenode.id));
		}

		/// <summary>
		/// Gets the name of the form from core.
		/// </summary>
		/// <param name="formId">The form id.</param>
		private string GetFormNameFromCore(string formId)
		{
			// Opens a new core form service channel factory on every call and disposes it when
			// done. The lookup uses the system session id, not the user's session.
			string formName = null;

			using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
			{
				IFormService proxy = factory.CreateChannel();
				formName = proxy.GetFormName(GlobalSettings.SystemSessionId, formId);
			}

			return formName;
		}

		#endregion

		/// <summary>
		/// Returns the StringId of the first mapping whose ControlID matches the node id. A null
		/// collection or no match gives an empty string.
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
}
