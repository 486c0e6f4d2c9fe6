/*
 * Generates the client-side script and server-side event wiring for a custom action button, a
 * button that owns a drop-down menu of items, each with its own actions. Deploy takes the base
 * deployer output and expands each menu item's composite actions in place on the model. It then
 * emits the button creation, its text or icon and styling, the Ext menu and its items, one click
 * handler per menu item, and the server-side event calls. Each menu item is passed to the shared
 * button-event code as a temporary ButtonControl whose Id is the item's identity, so handler names
 * and menu item variables line up per item. Icons are resolved from the asset store, a local file
 * or a remote URL, and their pixel size is measured when the button has no text.
 */
namespace DalsaTix.FormsServer.Html.Controls
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Net;
	using System.Text;
	using System.Xml.Linq;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.FormsServer.Html.Deployer.Events;
    using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
    using DalsaTix.FormsServer.Html.Deployer.Themes;
    using DalsaTix.FormsServer.Html.Forms.Themes;
	#endregion

	#region CustomActionButtonDeployer Class Definition
	/// <summary>
	/// This class contains the code to deploy a custom action button control.
	/// </summary>
	public class CustomActionButtonDeployer : FormControlDeployer
	{
		#region Constants

		/// <summary>
		/// The text used to create event handler method name
        /// {0}=buttonControlId
		/// </summary>
		private const string EventHandlerMethodName =
		  "onCustomActionButtonClick_{0}";

		/// <summary>
		/// The variable name of the custom action menu item.
		/// </summary>
		private const string MenuItemName =
		  "menuItem";
        
		/// <summary>
		/// The height of Ext custom action menu items.
		/// </summary>
		private const int MenuItemHeight =
		  24;

        /// <summary>
        /// This is width value for the container must be added in case the button has an icon on her. The width should be added is 10px. 
        /// </summary>
        private const int DownArrowWidth = 10;

		#endregion
        
        #region Javascript definitions

		/// <summary>
		/// The javascript used to create the custom action button.
		/// </summary>
        private readonly string ButtonJS =
            @"			 var @ControlVarName@ = this.controlManager.createCustomActionButtonControl('@Name@', '@Id@'); " + Environment.NewLine;

		/// <summary>
		/// The javascript to get a control's value
		/// </summary>
        readonly string GetControlValue = @"thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        /// <summary>
        /// Icon-only button markup used when the image size is known: {0} is the CSS class, {1} the
        /// inline style, {2} the image path, {3} the height and {4} the width. The whole string is
        /// a single-quoted JavaScript literal, so the result is placed as a string value inside the
        /// SetDataJS statement.
        /// </summary>
        private readonly string ButtonIconWithHeightWidthJS =
            "'<div class=\"{0}\" style=\"{1}\"><img src=\"{2}\" height=\"{3}\" width=\"{4}\"/></div>'";

        /// <summary>
        /// Icon-only button markup used when the image size could not be measured: the same class,
        /// style and path slots as the sized variant, but the img tag carries no height or width
        /// attributes.
        /// </summary>
        private readonly string ButtonIconJS =
            "'<div class=\"{0}\" style=\"{1}\"><img src=\"{2}\"/></div>'";

        /// <summary>
        /// Opening of a generated client-side handler: {0} is the handler name from the event
        /// deployer and {1} its parameter list, e.g. "var onClick_x = function (e)" when the
        /// deployer returns that name and "e" as parameters.
        /// </summary>
        private readonly string EventVariableDeclaration = "var {0} = function ({1})";

        /// <summary>
        /// Opens a validation guard around a handler body; the doubled brace is the string.Format
        /// escape, so the emitted code ends in a single "{" that must later be closed by the "} //
        /// Causes Validation" statement.
        /// </summary>
        private readonly string CausesValidationDeclaration =
            @"if(ValidForm({0})) {{";

        private readonly string ConfirmBoxDeclaration =
            "Forms.MessageHelper.Confirm(Forms.Constants.PRODUCT_NAME, @ConfirmMessage@,function(confirm_result){" +
            Environment.NewLine + "if(confirm_result=='yes'){" + Environment.NewLine;

		#endregion

		#region Constructors

		/// <summary>
		/// Intializes the CustomActionButtonDeployer object.
		/// </summary>
		/// <param name="cellOrientation">The orientation of the cell</param>
		/// <param name="formControl">The FormControl used to create the button.
		/// </param>
		/// <param name="events">The collection of events.</param>
		/// <param name="form">The form which contains the button.</param>
        /// <param name="theme">Theme information for the Form</param>
        /// <param name="formTargetDevice">The device form being deployed for.</param>
		public CustomActionButtonDeployer(short cellOrientation,
              FormControl formControl,
              FormActionCollection events,
              Form form,
              Theme theme,
              FormTargetDevice formTargetDevice) :
		  base(cellOrientation, formControl, events, form, theme, formTargetDevice)
		{
			// Turns off the base deployer's DeployControlId option for this control; the button's
			// id is instead passed explicitly, prefixed with an underscore, in the ButtonJS
			// template.
			this.DeployControlId = false;
		}

		#endregion

		#region Properties

        /// <summary>
        /// Gets the menu name.
        /// </summary>
        /// <value>The name of the menu.</value>
        public string MenuName
        {
            // The menu variable name is derived from the control id, e.g. a control with Id "abc"
            // gives "menu_abc". The same name is used both to declare the Ext menu and to attach
            // it with setMenu, so the two always match.
            get
            {
                // Without a control there is no id to build from.
                if (this.FormControl != null)
                {
                    return string.Format(CultureInfo.InvariantCulture, "menu_{0}", FormControl.Id);
                }
                // An empty name is returned rather than null when there is no form control.
                return string.Empty;
            }
        }

        /// <summary>
        /// If the custom action button is inside another container (for example a panel)
        /// then this variable will contain the parent object variable name.
        /// </summary>
        public string ParentControlVariableName { get; set; }

		#endregion

		#region FormControlDeployer implementation

		/// <summary>
		/// Deploys the custom action button that are in the form.
		/// </summary>
		/// <param name="formTargetDevice">The device form being deployed for.</param>
        /// <param name="isDefaultSite">Determines if the site is the default Forms Server site.</param>
		/// <returns>The formoutput containing the deployed control.</returns>
		public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
		{
			// The cast yields null if the control is not a CustomActionButton;
			// ExpandCompositeActions then rejects it through its argument validation.
			CustomActionButton button = this.FormControl as CustomActionButton;

			// The base output is created first so the button-specific client and server code is
			// appended to whatever the base deployer produced.
			FormControlDeployerOutput output = base.Deploy(formTargetDevice, isDefaultSite);
            // Composite actions must be expanded before both deployment steps below, because each
            // of them reads item.Actions and must see the expanded list.
            ExpandCompositeActions(button);
			// Client-side code, including the per-item handler functions, is emitted before the
			// server-side event calls that refer to those handler names.
			this.DeployClientSideCode(output, button, formTargetDevice, isDefaultSite);
			this.DeployServerSideEvents(output, button);

			return output;
		}

        /// <summary>
        /// Deploys the <see cref="DeployerOutput" /> containing the visible state and whether or not the hidden flag should be used.
        /// </summary>
        /// <param name="formOutput">The output of the form.</param>
        /// <param name="control">The associated control.</param>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
        {
            // Routes the base visible-state deployment to the variant that writes both the visible
            // and the hidden state for this control.
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        /// <summary>
        /// Deploys the margin client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Keeps the base margin behaviour unchanged for this control.
            base.DeployMarginClientSideCode(formOutput, control);
        }

        /// <summary>
        /// Expands the composite actions.
        /// </summary>
        /// <param name="button">The button.</param>
        protected virtual void ExpandCompositeActions(CustomActionButton button)
        {
            // A null button raises a validation error here, before any menu item is touched.
            ArgumentValidator.ValidateForNotNull("button", button);
            foreach (CustomActionMenuItem item in button.MenuItems)
            {
                // Replaces each item's action list on the model itself with the composite-expanded
                // list resolved against the current form. Later readers of the same model object
                // see the expanded actions.
                item.Actions = new DeployerHelper().GetCompositeActions(item.Actions, Form);
            }
        }
		#endregion

        #region Helper methods

        /// <summary>
        /// Deploys the server side events.
        /// </summary>
        /// <param name="formOutput">The output from the form deployment process.</param>
        /// <param name="control">The custom action button.</param>
        protected virtual void DeployServerSideEvents(FormControlDeployerOutput formOutput, CustomActionButton control)
        {
            // Both arguments are validated before iterating; a missing output or control raises a
            // validation error instead of a null dereference inside the loop.
            ArgumentValidator.ValidateForNotNull("control", control);
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // Deploy the Events
            foreach (CustomActionMenuItem item in control.MenuItems)
            {
                // Each menu item is identified by its own identity id, while every item shares the
                // fixed name "menuItem"; handler names are therefore distinguished by id, not by
                // name.
                string formAssociatedObjectId = item.Identity.Id;
                string formAssociatedObjectName = MenuItemName;

                // Asks the factory for a click-event deployer treating the menu item as a button;
                // when the factory returns null for the item, nothing is emitted for it.
                EventDeployer deployer = EventDeployerFactory.CreateEventDeployer(FormEventType.Clicked,
                                                                                  formAssociatedObjectName.Trim(), formAssociatedObjectId, FormControlType.Button, Form.TouchEnabled);
                if (deployer != null)
                {
                    // Written directly before the handler code, so in the generated script the
                    // statement that follows runs only when the form is not a preview.
                    formOutput.ClientSideCode.AddCodeStatement("if (!isPreviewForm)", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(deployer.GetEventHandler(formAssociatedObjectId),
                                                               IndentLevel.Three);
                    // The handler method name comes from the same deployer and id used for the
                    // client-side handler, so the server-side calls target the function created by
                    // DeployClientSideEventCode.
                    string eventName = deployer.GetEventHandlerMethodName(formAssociatedObjectId);
                    this.DeployServerSideEventCalls(formOutput, item.Actions, eventName);
                }
            }
        }
        #endregion

        #region code deployment
        /// <summary>
        /// Deploys the CustomActionButton in the client-side code of the form.
        /// </summary>
        /// <param name="formOutput">The output from the form deployment process.</param>
        /// <param name="control">The custom action button.</param>
        /// <param name="formTargetDevice">The device form being Deployed for</param>
        /// <param name="isDefaultSite">Determines if the site is the default Forms Server site.</param>
        [SuppressMessage("Microsoft.Usage", "CA2241:Provide correct arguments to formatting methods", Justification = "this is fine")]
        [SuppressMessage("Microsoft.Usage", "CA2234:PassSystemUriObjectsInsteadOfStrings", Justification = "this is fine")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.Model.Forms.Controls.CustomActionMenuItem.set_Text(System.String)", Justification = "this is fine")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
		protected virtual void DeployClientSideCode(FormControlDeployerOutput formOutput, CustomActionButton control, FormTargetDevice formTargetDevice, bool isDefaultSite)
		{
			// Validation happens before the template is loaded, so a failed check leaves the
			// output untouched.
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
			ArgumentValidator.ValidateForNotNull("control", control);
            // Loads the button-creation template and fills its placeholders. For a control with Id
            // "42" and Name " Save ", the statement creates the button with name 'Save' and id
            // '_42', assigned to this deployer's control variable.
            formOutput.ClientSideCode.LoadFromTemplate(ButtonJS);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name.Trim());
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);
            
            string textStyle = string.Empty;
            string cssStyle = string.Empty;
            // Server-side font styling applies only for the "Default" style with a server style
            // source and a font present; in every other case textStyle stays empty.
            if (control.Style == "Default" && control.StyleSource == StyleSource.Server && control.Font != null)
            {
                textStyle = GeneralConstants.GetStyle(control.Font.Name,
                    control.Font.Size.ToString(CultureInfo.InvariantCulture),
                    GeneralConstants.ConvertColor(control.Font.Color),
                    control.Font.Bold, control.Font.Italic, control.Font.Underline,
                    control.Font.Strikeout, control.Font.Overline);
            }

            // Converts the control's alignment to TextAlignment through its integer value, so the
            // two enumerations are matched by number, not by name.
            TextAlignment alignment = (TextAlignment)Enum.ToObject(typeof(TextAlignment),
                (int)control.TextAlignment);

            // A named icon sends the button through the image path, which emits its own text and
            // style statements and returns the CSS class to apply; otherwise the button is text
            // only and cssStyle stays empty.
            if (control.Icon != null && !string.IsNullOrEmpty(control.Icon.Name))
            {
                cssStyle = this.DeployButtonImage(formOutput, control, isDefaultSite, textStyle, alignment);
            }
            else
            {
                // Set the button text
                string text = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')",
                    GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id,
                    "text"));
                // The button text is not written literally. It is emitted as a locale lookup of
                // the string mapping keyed by the control id and "text", so it is resolved in the
                // browser's language.
                formOutput.ClientSideCode.AddCommentStatement("// Set Button text", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                    SetDataJS, this.ControlVariableName, text), IndentLevel.Three);
                // A non-empty textStyle is only possible when control.Font is non-null, so the
                // font members read in this branch are present.
                if (!string.IsNullOrEmpty(textStyle))
                {
                    // Emits the label style with every font flag lowered to JavaScript booleans,
                    // e.g. Bold true becomes "true", and the alignment name lowered in the same
                    // way.
                    formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                        SetLabelStyleJS, this.ControlVariableName, control.Font.Name,
                        control.Font.Size.ToString(CultureInfo.InvariantCulture),
                        GeneralConstants.ConvertColor(control.Font.Color),
                        control.Font.Bold.ToString().ToLowerInvariant(),
                        control.Font.Italic.ToString().ToLowerInvariant(),
                        control.Font.Underline.ToString().ToLowerInvariant(),
                        control.Font.Strikeout.ToString().ToLowerInvariant(),
                        control.Font.Overline.ToString().ToLowerInvariant(),
                        alignment.ToString().ToLowerInvariant()),
                        IndentLevel.Three);
                }
                else if (control.StyleSource == StyleSource.Client && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
                {
                    // When styling comes from the client, only a CSS class from the font is
                    // applied, and only if one is set.
                    formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                        SetFieldClsJS, this.ControlVariableName, control.Font.CssClass), IndentLevel.Three);
                }
            }

            // Only the icon path produces a class ("ta-imagebutton" or "ta-imagetextbutton"), so a
            // text-only button gets no class statement here.
            if (!string.IsNullOrEmpty(cssStyle))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set Button CSS class", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                    SetClassJS, this.ControlVariableName, cssStyle), IndentLevel.Three);
            }

            // Passing true attaches the declared menu to this button with setMenu and leaves out
            // the ktaMenuText entry.
            this.DeclareMenuWithItems(formOutput, control, isDefaultSite, true);
			
            // Handler functions for the menu items are emitted after the menu declaration, and the
            // button variable is appended to the item list last.
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);
			formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
		}

        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        /// <param name="associateWithButton">if set to <c>true</c> [associate with button].</param>
        protected virtual void DeclareMenuWithItems(FormControlDeployerOutput formOutput, CustomActionButton control, bool isDefaultSite, bool associateWithButton)
        {
            // Arguments are checked before any theme or service work starts.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("control", control);
            // styles stays null unless the theme branch below produces client-side menu styles;
            // the item and menu declarations then fall back to "no-icon-menu" and "kta-menu-body".
            CustomActionMenuStyles styles = null;
            // Deploy menu
            if (this.Form.ThemeSummary != null && !string.IsNullOrEmpty(this.Form.ThemeSummary.Identity.Id))
            {
                string styleSheetContents = null;
                // The theme's default stylesheet is fetched from the core asset service; when it
                // comes back null, a null content string is passed on to the theme deployer.
                Asset styleSheet = GetStyleSheetFromCore(this.Form.ThemeSummary.DefaultAssociatedStyleSheetLocation);
                if (styleSheet != null)
                {
                    // The asset bytes are decoded as UTF-8, honouring any byte-order mark, before
                    // the stylesheet reaches the theme deployer.
                    using (StreamReader reader = new StreamReader(new MemoryStream(styleSheet.AssetData), Encoding.UTF8, true))
                    {
                        styleSheetContents = reader.ReadToEnd();
                    }
                }
                // The theme deployer is given only a summary carrying the form's touch setting
                // together with the stylesheet text.
                FormSummary formSummary = new FormSummary { TouchEnabled = this.Form.TouchEnabled };
                ThemeDeployer deployer = ThemeDeployerFactory.CreateThemeDeployer(this.Theme, styleSheetContents,
                    formSummary);

                // A default or hover class is used only when that style comes from the client; a
                // server-sourced style yields null and does not trigger menu style generation.
                string defaultClass = control.DefaultStyle.StyleSource ==
                                      StyleSource.Client ? control.DefaultStyle.CssClass : null;

                string hoverClass = control.HoverStyle.StyleSource ==
                                    StyleSource.Client ? control.HoverStyle.CssClass : null;

                // Menu styles are generated only when at least one client class exists, which is
                // also the only case in which styles becomes non-null.
                if (!string.IsNullOrEmpty(defaultClass) || !string.IsNullOrEmpty(hoverClass))
                {
                    // Each generated style pair is written into a createCSSSelector call, with the
                    // pair's first entry as the first, single-quoted argument and its second entry
                    // as the second, double-quoted argument.
                    styles = deployer.DeployDefaultMenu(defaultClass, hoverClass, control.Id);

                    // With a default class, the body, menu and item-text selectors are created;
                    // with only a hover class, just the menu selector is created.
                    if (!string.IsNullOrEmpty(defaultClass))
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                                                                                 "createCSSSelector('{0}', \"{1}\");",
                                                                                 styles.KtaMenuBodyCss[0],
                                                                                 styles.KtaMenuBodyCss[1]),
                                                                   IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                                                                                 "createCSSSelector('{0}', \"{1}\");",
                                                                                 styles.NoIconMenuCss[0],
                                                                                 styles.NoIconMenuCss[1]), IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                                                                                 "createCSSSelector('{0}', \"{1}\");",
                                                                                 styles.NoIconMenuItemTextCss[0],
                                                                                 styles.NoIconMenuItemTextCss[1]),
                                                                   IndentLevel.Three);
                    }
                    else
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                                                                                 "createCSSSelector('{0}', \"{1}\");",
                                                                                 styles.NoIconMenuCss[0],
                                                                                 styles.NoIconMenuCss[1]),
                                                                   IndentLevel.Three);
                    }

                    // Hover selectors for the active item, its link and the link text are added
                    // only when a hover class exists.
                    if (!string.IsNullOrEmpty(hoverClass))
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                                                                                 "createCSSSelector('{0}', \"{1}\");",
                                                                                 styles.NoIconMenuItemActiveCss[0],
                                                                                 styles.NoIconMenuItemActiveCss[1]),
                                                                   IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                                                                                 "createCSSSelector('{0}', \"{1}\");",
                                                                                 styles.NoIconMenuItemLinkCss[0],
                                                                                 styles.NoIconMenuItemLinkCss[1]),
                                                                   IndentLevel.Three);
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                                                                                 "createCSSSelector('{0}', \"{1}\");",
                                                                                 styles.NoIconMenuItemLinkItemTextCss[0],
                                                                                 styles.NoIconMenuItemLinkItemTextCss[1]),
                                                                   IndentLevel.Three);
                    }
                }
            }


            // No menu code at all is emitted for a button without menu items, so no menu variable
            // exists and setMenu is not called.
            if (control.MenuItems.Count > 0)
            {
                List<string> menuItemIdList = new List<string>();
                foreach (CustomActionMenuItem item in control.MenuItems)
                {
                    // Each item's text is a locale lookup keyed by the item's identity id and
                    // "text", not the button's id.
                    string text = string.Format(CultureInfo.InvariantCulture,
                        "Forms.Common.Lang.GetLocaleString('{0}')",
                        GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, item.Identity.Id,
                        "text"));
                    // GetImagePath returns a JavaScript expression, and returns the literal ''
                    // (never an empty C# string) when the item has no icon. With ShowImage on,
                    // every item therefore gets an icon entry.
                    string image = GetImagePath(isDefaultSite, item);
                    string imageTag = string.Empty;
                    string height = string.Empty;
                    string cls = "no-icon-menu";
                    // The icon entry is wrapped in encodeURI in the generated script, so the path
                    // expression is encoded in the browser.
                    if (!string.IsNullOrEmpty(image) && control.ShowImage)
                    {
                        imageTag = string.Format(CultureInfo.InvariantCulture, ", icon:encodeURI({0})", image);
                    }

                    // Themed menus replace the fallback class with the theme's no-icon class name.
                    if (styles != null)
                    {
                        cls = styles.NoIconClassName;
                    }

                    // Hiding images adds a second class, e.g. "no-icon-menu kta-menu-nospace" when
                    // no theme styles exist.
                    if (!control.ShowImage)
                    {
                        cls += " kta-menu-nospace";
                    }

                    // For item id "7" with no theme and ShowImage off, the result is: var
                    // menuItem_7 = Ext.create('Ext.menu.Item', { id: 'menuItem_7',
                    // cls:'no-icon-menu kta-menu-nospace', text:
                    // Forms.Common.Lang.GetLocaleString('...'), minHeight:24 }); the doubled
                    // braces are string.Format escapes.
                    string menuItemDeclaration = string.Format(CultureInfo.InvariantCulture,
                        "var menuItem_{0} = Ext.create('Ext.menu.Item', {{ id: 'menuItem_{0}', cls:'{1}', text: {2}, minHeight:{3}{4}{5} }});",
                        item.Identity.Id, cls, text, MenuItemHeight, height, imageTag);
                    // The variable name must match the one declared just above, since it is later
                    // listed in the menu's items array.
                    string mitemVariable = string.Format(CultureInfo.InvariantCulture, "menuItem_{0}", item.Identity.Id);
                    formOutput.ClientSideCode.AddCodeStatement(menuItemDeclaration, IndentLevel.Three);
                    menuItemIdList.Add(mitemVariable);
                }

                if (menuItemIdList.Count > 0)
                {
                    // The menu text uses the button's own string mapping and is emitted only for
                    // menus not attached to the button.
                    var menuText = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')",
                        GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id,
                        "text"));
                    // The menu declaration is opened here and closed by the "});" statement after
                    // the items array, so every property line in between belongs to this object
                    // literal.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "var {0} = Ext.create('Ext.menu.Menu', {{",
                        this.MenuName), IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "id: '{0}', ",
                        this.MenuName), IndentLevel.Five);
                    // The theme's body class is used when styles exist, otherwise the fixed
                    // "kta-menu-body" class.
                    var mClass = styles != null ? styles.KtaMenuBodyClassName : "kta-menu-body";
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "cls:'{0}', ", mClass), IndentLevel.Five);
                    formOutput.ClientSideCode.AddCodeStatement("menClass: 'x-nav-menu', ", IndentLevel.Five);
                    formOutput.ClientSideCode.AddCodeStatement("margin: '0 0 0 0',", IndentLevel.Five);
                    if (!associateWithButton)
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "ktaMenuText: {0},", menuText), IndentLevel.Five);
                    }
                    formOutput.ClientSideCode.AddCodeStatement("showSeparator: false,", IndentLevel.Five);
                    formOutput.ClientSideCode.AddCodeStatement("items: [", IndentLevel.Five);
                    // Items are separated by commas except the last, e.g. three items are written
                    // as "menuItem_a,", "menuItem_b," and "menuItem_c".
                    short index = 0;
                    foreach (var item in menuItemIdList)
                    {
                        formOutput.ClientSideCode.AddCodeStatement(item +
                                                                  (index < menuItemIdList.Count - 1 ? "," : string.Empty),
                                                                  IndentLevel.Six);
                        index++;
                    }
                    formOutput.ClientSideCode.AddCodeStatement("]", IndentLevel.Five);
                    formOutput.ClientSideCode.AddCodeStatement("});", IndentLevel.Three);
                    // When attached, the menu becomes the drop-down of this button's control
                    // variable.
                    if (associateWithButton)
                    {
                        formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setMenu({1});",
                            this.ControlVariableName, this.MenuName), IndentLevel.Three);
                    }
                }
            }
        }

		/// <summary>
		/// Deploys the client side code for an events.
		/// </summary>
		/// <param name="control">The button control being deployed.</param>
		/// <param name="formOutput">The output from the deployment of this control.</param>
		/// <param name="targetDevice">The device for this form is being generated for.</param>
		protected virtual void DeployClientSideEventCode(CustomActionButton control,
			DeployerOutput formOutput, FormTargetDevice targetDevice)
		{
			// Both arguments are validated before any item is converted.
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
			ArgumentValidator.ValidateForNotNull("control", control);

            foreach (CustomActionMenuItem item in control.MenuItems)
            {
                // Builds a temporary ButtonControl per menu item so the button event and
                // confirmation code can be reused. Its single click event holds the item's
                // actions, and DeployClientSideEventCalls later casts the control back to
                // ButtonControl.
                ButtonControl menuItemControl = new ButtonControl();
                menuItemControl.Id = item.Identity.Id;
                menuItemControl.Name = MenuItemName;
                menuItemControl.FormControlEvents = new FormEventCollection();
                menuItemControl.FormControlEvents.Add(new FormEvent { Actions = item.Actions, EventType = FormEventType.Clicked });
                // Confirmation is always created, even when no message exists, because
                // DeployClientSideEventCalls reads Confirmation.Show without a null check.
                menuItemControl.Confirmation = new ConfirmationDetails();
                menuItemControl.CausesValidation = item.CausesValidation;
                // A confirmation dialog is enabled only when the item has a confirmation message
                // with a non-empty name; the message name and its source are copied over.
                if (item.ConfirmationMessage != null && !string.IsNullOrEmpty(item.ConfirmationMessage.Name))
                {
                    menuItemControl.Confirmation.Show = true;
                    menuItemControl.Confirmation.Message = item.ConfirmationMessage.Name;
                    menuItemControl.Confirmation.Source = item.ConfirmationMessage.Source.ToString();
                }

                // This factory overload also receives the item's click event, unlike the
                // server-side call; a null result skips the item.
                EventDeployer deployer = EventDeployerFactory.CreateEventDeployer(FormEventType.Clicked,
                                                                                menuItemControl.FormControlEvents[0], menuItemControl.Name, menuItemControl.Id, FormControlType.Button, this.Form.TouchEnabled);

                if (deployer != null)
                {
                    string eventName = deployer.GetEventHandlerMethodName(menuItemControl.Id);
                    // The deployer supplies the handler name, its parameter list and its setup
                    // code, and is passed along so batch generation can use its callbacks.
                    DeployClientSideEventCalls(formOutput, item.Actions, eventName, targetDevice, deployer.GetEventParameters(), deployer.GetEventData(), deployer, menuItemControl);
                }
            }
		}
        #endregion

        #region Deploy Client Side Event Calls
        /// <summary>
        /// Deploys the event using calls to other object's methods.
        /// </summary>
        /// <param name="formOutput">The output from the form deployment process.</param>
        /// <param name="eventsToCall">The list of events to call when the click event occurs.</param>
        /// <param name="eventName">The name of the client side event.</param>
        /// <param name="targetDevice">The device form being deployed for.</param>
        /// <param name="eventParameters">The event parameters.</param>
        /// <param name="setupCode">Any code needed to run before the event.</param>
        /// <param name="eventDeployer">The event deployer.</param>
        /// <param name="formControl">The form control.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "this is okay")]
        protected virtual void DeployClientSideEventCalls(DeployerOutput formOutput,
                FormActionSummaryCollection eventsToCall, string eventName, FormTargetDevice targetDevice, string eventParameters, string setupCode, EventDeployer eventDeployer, FormControl formControl)
        {
            // An empty handler name is rejected, since it would produce an unnamed variable in the
            // generated script.
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("eventsToCall", eventsToCall);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventName", eventName);

            // Starts the handler function; everything emitted below up to EndMethod forms its
            // body.
            formOutput.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture,
                EventVariableDeclaration, eventName, eventParameters));

            // The control passed in must be a ButtonControl; DeployClientSideEventCode always
            // passes the temporary one it builds per item.
            ButtonControl button = (ButtonControl)formControl;

            // Validation wraps the whole body and is closed last, after the confirmation block.
            if (button.CausesValidation)
            {
                // A button inside a container validates against the parent's variable, otherwise
                // against its own control variable.
                if (string.IsNullOrEmpty(this.ParentControlVariableName))
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                        CausesValidationDeclaration, this.ControlVariableName), IndentLevel.Four);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                        CausesValidationDeclaration, this.ParentControlVariableName), IndentLevel.Four);
                }
            }

            // The confirmation block is opened inside the validation block and closed before it,
            // so the order of the closing statements below must mirror the opening order.
            if (button.Confirmation.Show && !string.IsNullOrEmpty(button.Confirmation.Message))
            {
                // Determine if the confirmation message is coming from something 
                // we support getting a value from, or if it is raw, inline text
                string controlType = GeneralConstants.DetermineControlType(button.Confirmation.Message, this.Form, false);
                string inputValue = string.Empty;

                // Inline text is resolved through the string mapping keyed by the button id and
                // "confirmationmessage"; any other type reads the value at run time with
                // retrieveData('<message>', Forms.Constants.TYPE.<controlType>).
                if (controlType == "INLINE")
                {
                    inputValue = string.Format(CultureInfo.InvariantCulture,
                        "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, button.Id, "confirmationmessage"));
                }
                else
                {
                    inputValue = string.Format(CultureInfo.InvariantCulture,
                        this.GetControlValue,
                        button.Confirmation.Message, controlType);
                }

                // The placeholder is replaced in the statement just added, so this replacement
                // must directly follow the confirm box statement.
                formOutput.ClientSideCode.AddCodeStatement(this.ConfirmBoxDeclaration, IndentLevel.Four);
                formOutput.ClientSideCode.ReplaceCodePlaceholder("@ConfirmMessage@", inputValue);
            }

            // output stays the freshly created DeployerOutput when no batch calls are generated;
            // its code is appended after the handler ends.
            DeployerOutput output = new DeployerOutput();

            if (eventsToCall != null)
            {
                if (eventsToCall.Count > 0)
                {
                    // With actions, the batch deployer builds the calls against the form's output
                    // and returns further code that is appended after EndMethod.
                    output = EventBatchDeployer.GenerateClientSideBatchCalls(formOutput, eventsToCall, eventName,
                       formControl, this.Form, this.ControlEvents, targetDevice, setupCode, eventDeployer);
                }
                else
                {
                    // With no actions, the success callback is written inline only when the event
                    // deployer asks for it to be always deployed.
                    if (eventDeployer != null && eventDeployer.AlwaysDeployOnSuccessCallback())
                    {
                        formOutput.ClientSideCode.AddCodeStatement(eventDeployer.GetClientBatchOnSuccessCallbackCode(),
                            IndentLevel.Four);
                    }
                }

                // ActionsCompleted is fired directly when there is nothing to run or
                // HasEnabledEvents reports no enabled actions, so listeners are still notified.
                if (eventsToCall.Count == 0 || !this.HasEnabledEvents(eventsToCall))
                {
                    formOutput.ClientSideCode.AddCodeStatement("thisForm.fireEvent('ActionsCompleted', userData);", IndentLevel.Five);
                }
            }
            

            if (button.Confirmation.Show && !string.IsNullOrEmpty(button.Confirmation.Message))
            {
                // Closes the if block, the callback function and the Confirm call opened by
                // ConfirmBoxDeclaration.
                formOutput.ClientSideCode.AddCodeStatement("}}); // closing confirm Message",
                    IndentLevel.Four);
            }

            if (button.CausesValidation)
            {
                // Closes the brace opened by CausesValidationDeclaration.
                formOutput.ClientSideCode.AddCodeStatement("} // Causes Validation", IndentLevel.Four);
            }
            // The function is ended before the batch code is appended, so code returned by the
            // batch deployer sits outside the handler body.
            formOutput.ClientSideCode.EndMethod(eventName);
            formOutput.ClientSideCode.AppendToCode(output.ClientSideCode.Code.ToString());
        }
        #endregion

		#region Helper methods

        /// <summary>
        /// Sets the height and width using image.
        /// </summary>
        /// <param name="control">The custom action button.</param>
        /// <param name="path">The image path.</param>
        private static void SetHeightAndWidthUsingImage(CustomActionButton control, string path)
        {
            // Only an existing file ending in ".svg" (in any letter case) is read as XML; any
            // other path goes to Image.FromFile, which throws for missing or unreadable files, and
            // DeployButtonImage catches that exception.
            if (File.Exists(path) && path.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
            {
                XDocument doc = XDocument.Load(path);
                XElement root = doc.Root;
                double width = 0;
                double height = 0;

                if (root.Attribute("width") != null)
                {
                    // Unit suffixes are stripped without conversion, so "48px" gives 48 and
                    // "12.5pt" gives 12.5; a value that still fails to parse, such as "100%",
                    // throws to the caller.
                    width = float.Parse(root.Attribute("width").Value.Replace("px", string.Empty).Replace("pt", string.Empty), CultureInfo.InvariantCulture);
                }

                if (root.Attribute("height") != null)
                {
                    height = float.Parse(root.Attribute("height").Value.Replace("px", string.Empty).Replace("pt", string.Empty), CultureInfo.InvariantCulture);
                }

                // Sizes are applied only when both are positive; otherwise the control keeps its
                // existing Width and Height.
                if (width > 0 && height > 0)
                {
                    control.Width = width;
                    control.Height = height;
                    return;
                }
            }
            else
            {
                // otherwise, respect the images dimensions
                using (Image image = Image.FromFile(path))
                {
                    control.Width = image.Size.Width;
                    control.Height = image.Size.Height;
                }
            }
        }

        /// <summary>
        /// Looks up a stylesheet asset by name through a core service channel created for this call
        /// and disposed afterwards, using the system session id; the asset returned by the service
        /// is passed back unchanged.
        /// </summary>
        private Asset GetStyleSheetFromCore(string styleSheetName)
        {
            Asset asset = null;
            AssetIdentity assetIdentity = new AssetIdentity();
            assetIdentity.Name = styleSheetName;
            assetIdentity.AssetType = AssetType.Stylesheet;
            using (CoreServiceChannelFactory<IAssetService> assSrv = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
            {
                IAssetService assetService = assSrv.CreateChannel();
                asset = assetService.GetAsset(GlobalSettings.SystemSessionId, assetIdentity);
            }

            return asset;
        }

        /// <summary>
        /// Deploys the button image.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        /// <param name="style">The style.</param>
        /// <param name="textAlignment">The text alignment.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "We want lowercase!")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is ok.")]
        private string DeployButtonImage(FormControlDeployerOutput formOutput, CustomActionButton control, bool isDefaultSite, string style, TextAlignment textAlignment)
        {
            string imagePath = string.Empty;
            string styleClass = string.Empty;
            // Stored icons use the deployed images path unless the name already holds a full URL.
            // Other icons containing a "/" are used as given, and bare names are resolved against
            // the base image URL.
            if (control.LoadImageFromStore)
            {
                // A stored icon whose name contains "://" is a full URL and used as given.
                if (!control.Icon.Name.Contains("://"))
                {
                    imagePath = GeneralConstants.GetDeployedImagesPath(isDefaultSite, control.Icon.Name);
                }
                else
                {
                    imagePath = control.Icon.Name;
                }
            }
            else if (control.Icon.Name.IndexOf("/", StringComparison.OrdinalIgnoreCase) > -1)
            {
                imagePath = control.Icon.Name;
            }
            else
            {
                imagePath = GeneralConstants.GetFullImagePathFromBaseImageUrl(isDefaultSite, control.Icon.Name);
            }

            // A button without visible text is rendered icon-only and needs the image size; a
            // button with text gets an icon plus text instead.
            if (string.IsNullOrWhiteSpace(control.Text))
            {
                bool hasDimensions = true;
                try
                {
                    // MapPath needs a current HTTP context; without one, or when the file cannot
                    // be read or measured, the exception leads to the remote fallback below.
                    string imagePathFullPath = System.Web.HttpContext.Current.Server.MapPath(imagePath);
                    SetHeightAndWidthUsingImage(control, imagePathFullPath);
                }
                catch (System.Exception)
                {
                    try
                    {
                        //World Wide images, from other sites
                        WebRequest request = WebRequest.Create(imagePath);
                        using (WebResponse response = request.GetResponse())
                        using (Stream stream = response.GetResponseStream())
                        using (Image image = Image.FromStream(stream))
                        {
                            control.Width = image.Size.Width;
                            control.Height = image.Size.Height;
                        }
                    }
                    catch (System.Exception)
                    { // Because raw images do not have a height and width we need to correct how it is show.
                        // When neither lookup works, the icon markup is emitted without height and
                        // width attributes.
                        hasDimensions = false;
                    }
                }

                // The returned class is applied to the button by DeployClientSideCode.
                styleClass = "ta-imagebutton";
                this.DeployIconOnlyForButton(formOutput, control, style, imagePath, styleClass, hasDimensions);
            }
            else
            {
                styleClass = "ta-imagetextbutton";
                // Set the button text
                string text = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')",
                    GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id,
                    "text"));
                formOutput.ClientSideCode.AddCommentStatement("// Set Button icon with text", IndentLevel.Three);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                    SetDataJS, this.ControlVariableName, text), IndentLevel.Three);

                // For stored images, the third SetIconJS argument appends a generated GUID
                // expression, so each load requests a distinct URL; other images get an empty
                // suffix.
                if (control.LoadImageFromStore)
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                        SetIconJS, this.ControlVariableName, imagePath, "+Forms.Common.Common.GenerateGUID()"), IndentLevel.Three);
                }
                else
                {
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                        SetIconJS, this.ControlVariableName, imagePath, string.Empty), IndentLevel.Three);
                }

                // The style string is non-empty only when DeployClientSideCode built it from a
                // non-null font, so the font members read here are present.
                if (!string.IsNullOrEmpty(style))
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                        SetLabelStyleJS, this.ControlVariableName, control.Font.Name,
                        control.Font.Size.ToString(CultureInfo.InvariantCulture),
                        GeneralConstants.ConvertColor(control.Font.Color),
                        control.Font.Bold.ToString().ToLowerInvariant(),
                        control.Font.Italic.ToString().ToLowerInvariant(),
                        control.Font.Underline.ToString().ToLowerInvariant(),
                        control.Font.Strikeout.ToString().ToLowerInvariant(),
                        control.Font.Overline.ToString().ToLowerInvariant(),
                        textAlignment.ToString().ToLowerInvariant()),
                        IndentLevel.Three);
                }
                else if (control.StyleSource == StyleSource.Client && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set style", IndentLevel.Three);
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                        SetFieldClsJS, this.ControlVariableName, control.Font.CssClass), IndentLevel.Three);
                }
            }
            return styleClass;
        }

        /// <summary>
        /// Deploy a buttons with only an icon.
        /// </summary>
        /// <param name="formOutput">The form's output.</param>
        /// <param name="control">The control.</param>
        /// <param name="style">The style used in the icon.</param>
        /// <param name="imagePath">The path to the icon's image.</param>
        /// <param name="styleClass">The style.</param>
        /// <param name="hasDimensions">If the width and height must be added to ...</param>
        private void DeployIconOnlyForButton(FormControlDeployerOutput formOutput, CustomActionButton control, string style, string imagePath, string styleClass, bool hasDimensions)
        {
            // The container is made wider than the icon by DownArrowWidth, e.g. a 32 px wide icon
            // gives a 42 px wide button. PercentageWidth is passed through unchanged.
            this.SetHeightAndWidth(formOutput, control.Height, control.Width + DownArrowWidth, control.PercentageWidth);
            
               formOutput.ClientSideCode.AddCommentStatement("// Set Button icon", IndentLevel.Three);
            // With known dimensions, the img tag carries the control's height and width (without
            // the added arrow width); the markup becomes the button's data through SetDataJS.
            if (hasDimensions)
            {
                string width;
                width = control.Width.ToString(CultureInfo.InvariantCulture);
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetDataJS,
                        this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, this.ButtonIconWithHeightWidthJS, styleClass, style, imagePath, control.Height.ToString(CultureInfo.InvariantCulture), width)), IndentLevel.Three);
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetDataJS,
                        this.ControlVariableName, string.Format(CultureInfo.InvariantCulture, this.ButtonIconJS, styleClass, style, imagePath)), IndentLevel.Three);
            }
        }
        
        /// <summary>
        /// Gets the image path.
        /// </summary>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        /// <param name="item">The custom action menu item.</param>
        /// <returns>The path to the item's image</returns>
        private string GetImagePath(bool isDefaultSite, CustomActionMenuItem item)
        {
            // The default is the two-character JavaScript literal '', so callers always receive a
            // valid expression even without an icon.
            string imagePath = "''";
            if (item.Icon != null && !string.IsNullOrEmpty(item.Icon.Name))
            {
                // Stored icons that are not full URLs get the deployed path plus a GUID query
                // expression, e.g. "'<path>?'+Forms.Common.Common.GenerateGUID()", so each load
                // uses a distinct URL.
                if (item.LoadImageFromStore)
                {
                    // A stored icon whose name contains "://" is a full URL and used as given.
                    if (!item.Icon.Name.Contains("://"))
                    {
                        imagePath = "'" + GeneralConstants.GetDeployedImagesPath(isDefaultSite, item.Icon.Name) + "?'+Forms.Common.Common.GenerateGUID()";
                    }
                    else
                    {
                        imagePath = "'" + item.Icon.Name + "'";
                    }
                }
                else if (item.Icon.Name.IndexOf("://", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    imagePath = "'" + item.Icon.Name + "'";
                }
                else
                {
                    imagePath = "'" + GeneralConstants.GetFullImagePathFromBaseImageUrl(isDefaultSite, item.Icon.Name) + "?'+Forms.Common.Common.GenerateGUID()";
                }
            }

            return imagePath;
        }
        #endregion
	}
	#endregion CustomActionButtonDeployer Class Definition
}
