/*
 * Generates one CSS text for a form theme. It combines rules built from the theme object's default
 * font and colours with declarations taken from named classes in an associated style sheet. Deploy
 * always writes the panel-wide font and colour rules first. When the theme names a style sheet
 * location, it then builds a StyleSheetParser over the sheet text and runs one method per control
 * kind: each looks up the theme's class name for that control, lets CssStyles sort the
 * declarations into font, border, background and other groups, and writes those groups under fixed
 * widget selectors in the single css buffer, with the raw sheet text appended last.
 * DeployDefaultMenu does not write to that buffer; it returns selector and declaration pairs for a
 * menu whose class names end in a caller-supplied suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms;
namespace DalsaTix.FormsServer.Html.Deployer.Themes
{
    /// <summary>
    /// Deploy is virtual and the nested helper types are protected, so a derived deployer can
    /// change the overall sequence and still reuse the parser and the declaration grouping.
    /// </summary>
    public class ThemeDeployer
    {
        /// <summary>
        /// Supplies the default font and colour settings and every per-control class name. The
        /// constructor rejects null, so the Deploy methods read it without checks.
        /// </summary>
        private Theme theme;

        /// <summary>
        /// Output buffer shared by every Deploy method. It is created once in the constructor and
        /// never cleared, so each call to Deploy appends to whatever earlier calls wrote.
        /// </summary>
        private StringBuilder css;

        /// <summary>
        /// May be null. When set, it is both the text the parser reads class declarations from and
        /// the text appended after all generated rules.
        /// </summary>
        private string styleSheetContent;

        /// <summary>
        /// Stays null until Deploy reaches the associated style sheet branch or DeployDefaultMenu
        /// runs. The per-control Deploy methods use it without a null check, so they can only run
        /// after it has been assigned.
        /// </summary>
        private StyleSheetParser styleSheetParser;

        /// <summary>
        /// Only theme is checked here. A null styleSheetContent is accepted and handled later,
        /// either by skipping the sheet or by the error Deploy raises when a location is set.
        /// </summary>
        public ThemeDeployer(Theme theme, string styleSheetContent)
        {
            ArgumentValidator.ValidateForNotNull("theme", theme);

            this.theme = theme;
            this.styleSheetContent = styleSheetContent;
            css = new StringBuilder();
        }

        /// <summary>
        /// Returns the generated rules followed by the raw sheet text. With no associated location,
        /// only the panel rules and the raw text (if any) are returned. With a location but null
        /// content, a user exception is thrown after the panel rules have already gone into the
        /// buffer.
        /// </summary>
        public virtual string Deploy()
        {
            // Panel rules depend only on theme properties, so they are written first and
            // unconditionally. Later per-control rules for the same selectors, such as label or
            // .x-form-field, come after them in the output and so win at equal specificity.
            DeployPanelTheme();

            //Associated Style sheet.
            if (!String.IsNullOrEmpty(theme.DefaultAssociatedStyleSheetLocation))
            {
                // A location without content is treated as an error rather than skipped.
                if (styleSheetContent != null)
                {
                    // The parser must exist before the calls below, since each of them reads from
                    // it.
                    styleSheetParser = new StyleSheetParser(styleSheetContent);
                    // These calls run in a fixed order, and that order is the order of their
                    // blocks in the output. The order matters where two methods target the same
                    // elements, for example DeployLabelTheme restyling label selectors that
                    // DeployPanelTheme already wrote, or DeployMenuTheme styling .x-menu-item-text
                    // after the panel rule for it.
                    DeployMenuTheme();
                    DeployButtonTheme();
                    DeployTableTheme();
                    DeployLabelTheme();
                    DeployTabTheme();
                    DeployTextBoxTheme();
                    DeployDropDownTheme();
                    DeployCalendarTheme();
                    DeployCheckboxTheme();
                    DeployRadioButtonTheme();
                    DeployHyperLinkTheme();
                    DeployHRuleStyleTheme();
                    DeployCellHeaderTheme();
                    DeployCellTheme();
                    DeployCaptureControlsTheme();
                    DeployCCMControlStyles();
                }
                else
                {
                    // Raised through the shared exception handler with only the error code and no
                    // extra data.
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.TH_ASSO_STYLE_CONTENT_NULL, null);
                }
            }

            // The raw sheet is appended whether or not a location was set, so its own rules follow
            // every generated rule in the result.
            if (styleSheetContent != null)
            {
                css.Append(styleSheetContent);
            }

            return css.ToString();
        }

        /// <summary>
        /// Builds the menu styles for a custom action menu, using class names made unique by the given identifier.
        /// </summary>
        /// <param name="defaultClassName"></param>
        /// <param name="hoverClassName"></param>
        /// <param name="uniqueClassIdentifier"></param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "This is fine.")]
        public Core.Model.Forms.Controls.CustomActionMenuStyles DeployDefaultMenu(string defaultClassName, string hoverClassName, string uniqueClassIdentifier)
        {
            // Each property of the result is set only on the branches below. When both class names
            // are empty, the object is returned as constructed.
            Core.Model.Forms.Controls.CustomActionMenuStyles menuStyles = new Core.Model.Forms.Controls.CustomActionMenuStyles();

            if (!String.IsNullOrEmpty(defaultClassName) || !String.IsNullOrEmpty(hoverClassName))
            {
                // This replaces the shared parser field with one built from the same content; a
                // missing style sheet is read as an empty one.
                styleSheetParser = new StyleSheetParser(this.styleSheetContent ?? string.Empty);

                if (!String.IsNullOrEmpty(defaultClassName))
                {
                    // Parsed with addImportant true, so every declaration, font ones included,
                    // ends in !important.
                    CssStyles cssStyles = styleSheetParser.GetCssClassProperties(defaultClassName, true);

                    cssStyles.BorderCss.AppendLine("border-width:0 !important;");

                    // The reset goes at the start of the background group and only when the class
                    // sets some background. Because it comes first, a background-image declared by
                    // the class itself still follows it in the block and takes effect.
                    if (cssStyles.BackgroundCss.Length > 0)
                    {
                        cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                    }

                    //Menu body
                    StringBuilder menuBodyCss = new StringBuilder();
                    // The menu body gets background and other declarations only; font and border
                    // are not used here.
                    menuBodyCss.Append(cssStyles.BackgroundCss.ToString());
                    menuBodyCss.Append(cssStyles.MiscellaneousCss.ToString());

                    List<string> menuBodyRule = new List<string>();
                    // Each rule is a two-item list: the selector, then the declarations on one
                    // line. With uniqueClassIdentifier "42", this selector is
                    // ".x-menu.kta-menu-body_42 .x-menu-body" and the class name set below is
                    // "kta-menu-body_42".
                    menuBodyRule.Add(String.Format(System.Globalization.CultureInfo.InvariantCulture, ".x-menu.kta-menu-body_{0} .x-menu-body", uniqueClassIdentifier));
                    // CssStyles writes one declaration per line, so the line endings are stripped
                    // here. Each declaration still ends with ';', so the joined text stays valid
                    // CSS.
                    menuBodyRule.Add(RemoveLineEndings(menuBodyCss.ToString()));
                    menuStyles.KtaMenuBodyCss = menuBodyRule;
                    menuStyles.KtaMenuBodyClassName = String.Format(System.Globalization.CultureInfo.InvariantCulture, "kta-menu-body_{0}", uniqueClassIdentifier);

                    //No icon menu
                    StringBuilder noIconMenuCss = new StringBuilder();
                    // The no-icon menu container takes only the other declarations; its item text
                    // below adds the font group.
                    noIconMenuCss.Append(cssStyles.MiscellaneousCss.ToString());

                    List<string> noIconMenuRule = new List<string>();
                    noIconMenuRule.Add(String.Format(System.Globalization.CultureInfo.InvariantCulture, ".no-icon-menu_{0}", uniqueClassIdentifier));
                    noIconMenuRule.Add(RemoveLineEndings(noIconMenuCss.ToString()));
                    menuStyles.NoIconMenuCss = noIconMenuRule;
                    menuStyles.NoIconClassName = String.Format(System.Globalization.CultureInfo.InvariantCulture, "no-icon-menu_{0}", uniqueClassIdentifier);

                    //No icon menu item text
                    StringBuilder noIconMenuItemTextCss = new StringBuilder();
                    noIconMenuItemTextCss.Append(cssStyles.FontCss.ToString());
                    noIconMenuItemTextCss.Append(cssStyles.MiscellaneousCss.ToString());

                    List<string> noIconMenuItemTextRule = new List<string>();
                    noIconMenuItemTextRule.Add(String.Format(System.Globalization.CultureInfo.InvariantCulture, ".no-icon-menu_{0} .x-menu-item-text", uniqueClassIdentifier));
                    noIconMenuItemTextRule.Add(RemoveLineEndings(noIconMenuItemTextCss.ToString()));
                    menuStyles.NoIconMenuItemTextCss = noIconMenuItemTextRule;
                }
                else
                {
                    // Without a default class, the no-icon rule and class name are still produced,
                    // with empty declarations, so the class name exists even when only a hover
                    // class is given. The menu body and item text properties stay unset.
                    List<string> noIconMenuRule = new List<string>();
                    noIconMenuRule.Add(String.Format(System.Globalization.CultureInfo.InvariantCulture, ".no-icon-menu_{0}", uniqueClassIdentifier));
                    noIconMenuRule.Add(string.Empty);
                    menuStyles.NoIconMenuCss = noIconMenuRule;
                    menuStyles.NoIconClassName = String.Format(System.Globalization.CultureInfo.InvariantCulture, "no-icon-menu_{0}", uniqueClassIdentifier);
                }

                // The hover class fills the active-item rules on its own, whether or not a default
                // class was given. With no hover class, these three properties stay unset.
                if (!String.IsNullOrEmpty(hoverClassName))
                {
                    CssStyles cssStyles = styleSheetParser.GetCssClassProperties(hoverClassName, true);

                    cssStyles.BorderCss.AppendLine("border-width:0 !important;");

                    if (cssStyles.BackgroundCss.Length > 0)
                    {
                        cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                    }

                    //Active menu item
                    StringBuilder itemActiveCss = new StringBuilder();
                    // The active item and its link get the same border, background and other
                    // declarations. The text inside the link gets font and other declarations.
                    itemActiveCss.Append(cssStyles.BorderCss.ToString());
                    itemActiveCss.Append(cssStyles.BackgroundCss.ToString());
                    itemActiveCss.Append(cssStyles.MiscellaneousCss.ToString());

                    List<string> itemActiveRule = new List<string>();
                    // There is no space before .x-menu-item-active, so the selector matches one
                    // element carrying both classes, for example
                    // ".no-icon-menu_42.x-menu-item-active".
                    itemActiveRule.Add(String.Format(System.Globalization.CultureInfo.InvariantCulture, ".no-icon-menu_{0}.x-menu-item-active", uniqueClassIdentifier));
                    itemActiveRule.Add(RemoveLineEndings(itemActiveCss.ToString()));
                    menuStyles.NoIconMenuItemActiveCss = itemActiveRule;

                    //Active menu item link
                    StringBuilder itemLinkCss = new StringBuilder();
                    itemLinkCss.Append(cssStyles.BorderCss.ToString());
                    itemLinkCss.Append(cssStyles.BackgroundCss.ToString());
                    itemLinkCss.Append(cssStyles.MiscellaneousCss.ToString());

                    List<string> itemLinkRule = new List<string>();
                    itemLinkRule.Add(String.Format(System.Globalization.CultureInfo.InvariantCulture, ".no-icon-menu_{0}.x-menu-item-active .x-menu-item-link", uniqueClassIdentifier));
                    itemLinkRule.Add(RemoveLineEndings(itemLinkCss.ToString()));
                    menuStyles.NoIconMenuItemLinkCss = itemLinkRule;

                    //Active menu item link text
                    StringBuilder itemLinkTextCss = new StringBuilder();
                    itemLinkTextCss.Append(cssStyles.FontCss.ToString());
                    itemLinkTextCss.Append(cssStyles.MiscellaneousCss.ToString());

                    List<string> itemLinkTextRule = new List<string>();
                    itemLinkTextRule.Add(String.Format(System.Globalization.CultureInfo.InvariantCulture, ".no-icon-menu_{0}.x-menu-item-active .x-menu-item-link .x-menu-item-text", uniqueClassIdentifier));
                    itemLinkTextRule.Add(RemoveLineEndings(itemLinkTextCss.ToString()));
                    menuStyles.NoIconMenuItemLinkItemTextCss = itemLinkTextRule;
                }
            }

            return menuStyles;
        }
        /// <summary>
        /// Removes line endings from a string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string RemoveLineEndings(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            // "\r\n" is removed first, then any lone "\n" or "\r", so all three line ending styles
            // vanish. For example, "a;\r\nb;\n" becomes "a;b;".
            return value.Replace("\r\n", string.Empty).Replace("\n", string.Empty).Replace("\r", string.Empty);
        }


        /// <summary>
        /// Builds one declaration block from the theme's default colour and font settings and
        /// copies it into many framework selectors, so base text styling needs no style sheet. For
        /// example, font Arial at size 10 with bold set gives a color line, then
        /// font-family:Arial;, font-size:10pt; and font-weight:bold;. None of these declarations
        /// carries !important.
        /// </summary>
        private void DeployPanelTheme()
        {
            System.Text.StringBuilder result = new StringBuilder();
            // The colour text comes from GeneralConstants.ConvertColor, and the font size is
            // always written in points.
            result.AppendLine("color:" + Constants.GeneralConstants.ConvertColor(theme.DefaultForeColour) + " ;");
            result.AppendLine("font-family:" + theme.DefaultFont + ";");
            result.AppendLine("font-size:" + theme.DefaultFontSize + "pt;");

            if (theme.DefaultFontBold)
            {
                result.AppendLine("font-weight:bold;");
            }

            if (theme.DefaultFontItalics)
            {
                result.AppendLine("font-style:italic;");
            }

            // Underline and strike-through must share one text-decoration declaration, because a
            // second one would replace the first. The else branch therefore writes at most one of
            // the two.
            if ((theme.DefaultFontULine) && (theme.DefaultFontStrike))
            {
                result.AppendLine("text-decoration:line-through underline;");
            }
            else
            {
                if (theme.DefaultFontStrike)
                {
                    result.AppendLine("text-decoration:line-through;");
                }
                if (theme.DefaultFontULine)
                {
                    result.AppendLine("text-decoration: underline;");
                }
            }

            //Bug Fix: id 37998.
            //Panel text
            this.css.AppendLine(".x-panel-body-default,.x-panel-body {");
            // Append copies the block's current text, so the same declarations are reused for
            // every selector below without being rebuilt.
            this.css.Append(result);
            this.css.AppendLine("}");

            // Body
            this.css.AppendLine(".x-body {");
            this.css.Append(result);
            this.css.AppendLine("}");
            this.css.AppendLine(".x-form-item, .x-form-field {");
            this.css.Append(result);
            this.css.AppendLine("}");
            //Button text
            this.css.AppendLine(".x-btn-default-small:not(.x-datepicker-month a) .x-btn-inner {");
            // The :not(.x-datepicker-month a) part keeps the date picker's month buttons out of
            // this button text rule.
            this.css.Append(result);
            this.css.AppendLine("}");

            //Hyper link text
            this.css.AppendLine("a {");
            this.css.Append(result);
            this.css.AppendLine("}");

            //TextBox text
            //DropDown
            //Calendar
            //TextArea

            //Bug Fix: id:37998.
            this.css.AppendLine("input, textarea, select {");
            this.css.Append(result);
            this.css.AppendLine("}");

            //Label text
            this.css.AppendLine("label:not(.page-heading):not(.page-heading-last){");
            // Labels with the page-heading classes are excluded from the default text styling.
            this.css.Append(result);
            this.css.AppendLine("}");

            this.css.AppendLine("textarea.x-form-field{");
            this.css.Append(result);
            this.css.AppendLine("}");

            // Message box display fields are excluded, here and in DeployLabelTheme.
            this.css.AppendLine(".x-form-field, .x-form-display-field:not(.messagebox-displayfield) {");
            this.css.Append(result);
            this.css.AppendLine("}");

            this.css.AppendLine(".x-form-item-label {");
            this.css.Append(result);
            this.css.AppendLine("}");

            //Task Theme Section.
            //Tab Text
            this.css.AppendLine(".x-tab button {");
            this.css.Append(result);
            this.css.AppendLine("}");

            //Table Heading Text
            this.css.AppendLine(".x-column-header {");
            this.css.Append(result);
            this.css.AppendLine("}");
            //Bug Fix: id: 37998.
            this.css.AppendLine(".x-grid-row .x-grid-cell {");
            this.css.Append(result);
            this.css.AppendLine("}");


            //Status Bar Text
            this.css.AppendLine(".x-btn-default-toolbar-small .x-btn-inner {");
            this.css.Append(result);
            this.css.AppendLine("}");

            //Menu Text
            this.css.AppendLine(".x-menu-item-text {");
            this.css.Append(result);
            this.css.AppendLine("}");

            //Task Background Theme
            this.css.AppendLine(".x-panel-default:not(.x-panel-docked-bottom) {");
            // Only the background colour is written for the task panel, and bottom-docked panels
            // are left out. The font block is not applied to this selector.
            this.css.AppendLine("background-color:" + Constants.GeneralConstants.ConvertColor(theme.DefaultBackColour) + " ;");
            this.css.AppendLine("}");
        }

        /// <summary>
        /// Parsed with addImportant false, so font declarations lose !important while border,
        /// background and other declarations keep it. The same four groups are written to display
        /// fields, form items and fields, and labels.
        /// </summary>
        private void DeployLabelTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultLabelStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultLabelStyle, false);

                this.css.AppendLine(".x-form-display-field:not(.messagebox-displayfield){");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine("}");

                //Form item label styles
                this.css.Append(".x-form-item-label,.x-form-item, .x-form-field{");
                // The Append before this line puts the selector and the first declaration on one
                // output line; the result is still valid CSS.
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine("}");


                this.css.Append("label:not(.page-heading):not(.page-heading-last){");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine("}");

            }
        }

        /// <summary>
        /// Splits the class across two elements. The input or textarea gets background, other and
        /// font declarations. The border goes to the text wrapper around it.
        /// </summary>
        private void DeployTextBoxTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultTextBoxStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultTextBoxStyle, false);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                //Single Line. 
                this.css.AppendLine(".x-form-field-text input,.x-form-field-text textarea {");
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine("}");

                //Border
                this.css.AppendLine(".x-form-field-text .x-form-text-wrap-default {");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine("}");
            }
        }

        /// <summary>
        /// Works like the text box but uses addImportant true. The whole class is also applied to
        /// each .x-boundlist-item, the entries of the open list, so those entries get the field's
        /// border, background and font.
        /// </summary>
        private void DeployDropDownTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultDropDownStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultDropDownStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                //Single Line. 
                this.css.AppendLine(".x-form-field-combobox input{");
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine("}");

                //The Box for the border theme.
                this.css.AppendLine(".x-form-field-combobox .x-form-text-wrap-default{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine("}");

                //The DropDown Values Border, Background and Items.
                this.css.AppendLine(".x-boundlist-item {");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine("}");
            }
        }

        /// <summary>
        /// Same split as the text box, applied to date fields, with font declarations keeping
        /// !important.
        /// </summary>
        private void DeployCalendarTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultCalendarStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultCalendarStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }
                //Single Line. 

                //Control
                this.css.AppendLine(".x-form-field-date input{");
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine("}");

                //Border
                this.css.AppendLine(".x-form-field-date .x-form-text-wrap-default {");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine("}");
            }
        }

        /// <summary>
        /// All four groups go to the checkbox wrapper. Font declarations have no !important because
        /// addImportant is false.
        /// </summary>
        private void DeployCheckboxTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultCheckBoxStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultCheckBoxStyle, false);

                this.css.AppendLine(".x-form-type-checkbox .x-form-cb-wrap {");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine("}");
            }
        }

        /// <summary>
        /// All four groups style the radio field. The font group is written a second time for the
        /// label placed after the radio.
        /// </summary>
        private void DeployRadioButtonTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultRadioButtonStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultRadioButtonStyle, false);

                this.css.AppendLine(".x-form-type-radio {");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-form-type-radio .x-form-cb-label-default.x-form-cb-label-after{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine("}");
            }
        }

        /// <summary>
        /// The :not list keeps navigation buttons, buttons, menu links, tabs, date picker dates and
        /// the kccmletterbooktemplatelink class out of this rule, so it themes the remaining
        /// anchors.
        /// </summary>
        private void DeployHyperLinkTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultHyperlinkStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultHyperlinkStyle, false);

                this.css.AppendLine("a:not(.x-nav-button):not(.x-btn):not(.x-menu-item-link):not(.x-tab):not(.x-datepicker-date):not(.kccmletterbooktemplatelink){");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine("}");
            }
        }

        /// <summary>
        /// A horizontal rule shows no text. So when the class sets no background-color, its font
        /// group is written with every "color" turned into "background-color", which fills the rule
        /// instead. For example, " color: red ;" becomes " background-color: red ;". When a
        /// background-color is present, the font group is written unchanged.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "it is okay")]
        private void DeployHRuleStyleTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultHRuleStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultHRuleStyle, false);

                this.css.AppendLine("hr {");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());

                // The text is lowercased and then searched ignoring case, so a background-color in
                // any casing counts.
                if (cssStyles.BackgroundCss.ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture).LastIndexOf("background-color", StringComparison.CurrentCultureIgnoreCase) == -1)
                {
                    this.css.AppendLine(cssStyles.FontCss.ToString().Replace("color", "background-color"));
                }
                else
                {
                    this.css.AppendLine(cssStyles.FontCss.ToString());
                }
                this.css.AppendLine("}");
            }
        }

        /// <summary>
        /// The panel header bar gets border, background and other declarations. Its span and its
        /// title text get font and other declarations.
        /// </summary>
        private void DeployCellHeaderTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultCellHeaderStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultCellHeaderStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                this.css.AppendLine(".x-panel-header.x-header.x-panel-header-horizontal.x-docked.x-panel-header-default-horizontal {");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                //Bug Fix: ID:39090. 
                this.css.AppendLine(".x-panel-header.x-header.x-panel-header-horizontal.x-docked.x-panel-header-default-horizontal span{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");


                this.css.AppendLine(".x-panel-header .x-title-text {");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }
        }

        /// <summary>
        /// Writes a single .theme-cell-style rule with border, background and other declarations.
        /// The font group is not used, and no background-image reset is added.
        /// </summary>
        private void DeployCellTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultCellStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultCellStyle, true);

                // The selector is written in three pieces but comes out as ".theme-cell-style {".
                this.css.Append(".");
                this.css.Append("theme-cell-style");
                this.css.AppendLine(" {");

                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());

                this.css.AppendLine("}");
            }
        }

        /// <summary>
        /// Handles two independent classes. The default class styles navigation bars, menus, nav
        /// buttons and no-icon menus; the hover class styles their over and active states. Each
        /// lookup returns a fresh CssStyles, so the zero border width and background reset added
        /// for one class do not leak into the other.
        /// </summary>
        private void DeployMenuTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultMenuDefaultStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultMenuDefaultStyle, true);

                // Zero border width is added to the border group. It is then written to every
                // container below that takes the border group.
                cssStyles.BorderCss.AppendLine("border-width:0 !important;");

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                this.css.AppendLine(".x-nlg .x-nav{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-nav{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-menu{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                // Same menu body rule that DeployDefaultMenu builds, but for the unsuffixed
                // kta-menu-body class.
                this.css.AppendLine(".x-menu.kta-menu-body .x-menu-body{");
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");


                // Nav buttons take border and other declarations only. The background stays on the
                // bar, and font goes to the inner element below.
                this.css.AppendLine(".x-nav-button {");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-nav-button .x-btn-inner{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");


                this.css.AppendLine(".no-icon-menu{");
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".no-icon-menu .x-menu-item-text{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }

            if (!String.IsNullOrEmpty(theme.DefaultMenuHoverStyle))
            {

                // Hover declarations go to the over and active states of nav buttons and to active
                // no-icon menu items, with the same zero border width and background reset as the
                // default class.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultMenuHoverStyle, true);

                cssStyles.BorderCss.AppendLine("border-width:0 !important;");

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                this.css.AppendLine(".x-nbr .x-nav-button.xbtn--menu-active{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-nav-button.x-btn-menu-active{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-nav-button.x-btn-over{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                // Text inside a hovered nav button takes only the font group.
                this.css.AppendLine(".x-nav-button.x-btn-over span{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-nav-button.x-btn-menu-active span{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                // These three rules mirror the active-item rules that DeployDefaultMenu builds,
                // here for the unsuffixed no-icon-menu class.
                this.css.AppendLine(".no-icon-menu.x-menu-item-active{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".no-icon-menu.x-menu-item-active .x-menu-item-link{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".no-icon-menu.x-menu-item-active .x-menu-item-link .x-menu-item-text{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

            }
        }

        /// <summary>
        /// Handles five independent button classes from the theme; each is skipped when its class
        /// name is empty. Every block writes the button box with border, background and other
        /// declarations, and the .x-btn-inner text with font and other declarations.
        /// </summary>
        private void DeployButtonTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultButtonStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultButtonStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }
                //If there any background images it must be removed.

                this.css.AppendLine(".x-btn:not(.x-toolbar-item) {");
                // Toolbar items are left out of the box rule. The text rule that follows excludes
                // nav buttons instead, so toolbar button text is still styled.
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-btn:not(.x-nav-button) .x-btn-inner{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                //message box buttons
                this.css.AppendLine(".x-message-box .x-btn {");
                // Message box buttons get the same groups again under their own selectors.
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-message-box .x-btn .x-btn-inner{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }

            //Image Text Button.
            if (!String.IsNullOrEmpty(theme.DefaultImageButtonStyle))
            {
                // Image text buttons are buttons that also carry ta-imagetextbutton. Their
                // selectors have one more class than the general button rule, so they are more
                // specific and override it.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultImageButtonStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }
                //If there any background images it must be removed.

                this.css.AppendLine(".x-btn:not(.x-toolbar-item).ta-imagetextbutton {");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-btn:not(.x-toolbar-item).ta-imagetextbutton .x-btn-inner{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }

            if (!String.IsNullOrEmpty(theme.DefaultCalendarButtonStyle))
            {
                // Applies to buttons in the date picker footer.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultCalendarButtonStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }


                this.css.AppendLine(".x-datepicker-footer a.x-btn {");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-datepicker-footer a.x-btn .x-btn-inner{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }

            if (!String.IsNullOrEmpty(theme.DefaultTableButtonStyle))
            {
                // Applies to buttons inside grids that are not tree panels.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultTableButtonStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                this.css.AppendLine(".x-grid:not(.x-tree-panel) a.x-btn {");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-grid:not(.x-tree-panel) a.x-btn .x-btn-inner{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }

            //Upload a file button for upload field controls
            if (!String.IsNullOrEmpty(theme.DefaultFileUploadButtonStyle))
            {
                // Applies to the file button of upload fields. Its box rule excludes toolbar items
                // and its text rule excludes nav buttons, like the general button rule.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultFileUploadButtonStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                this.css.AppendLine(".x-btn.x-form-file-btn:not(.x-toolbar-item) {");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-btn.x-form-file-btn:not(.x-nav-button) .x-btn-inner{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }
        }

        /// <summary>
        /// Handles five table classes: normal rows, alternate rows, selected rows, the header and
        /// the frame. For the three row classes, declarations whose text starts with height are
        /// kept off the row element. For normal rows, those height values move to the inner cell.
        /// Alternate and selected rows still write the full other group, height included, on their
        /// cells. Grids inside tree panels are excluded throughout.
        /// </summary>
        private void DeployTableTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultTableTableRowStyle))
            {
                CssStyles cssStyles;
                cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultTableTableRowStyle, false);

                // Non-alternating rows are matched with :not(.x-grid-item-alt), so alternate rows
                // get only their own class below. Rows of .cebpm-table-field grids get the same
                // rule.
                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-grid-item:not(.x-grid-item-alt), .cebpm-table-field .x-grid-item{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                string miscellaneousCssTemp = string.Empty;
                //Bug fix: ID:39004. Height of non alternating rows is moved to the inner cell.
                string backgroundWithHeightCssTemp = string.Empty;
                // MiscellaneousCss holds one " prop !important;" per line. Splitting on ';' gives
                // each declaration with the previous line break in front, plus a final piece that
                // is only whitespace. Every test trims first, and the whitespace piece is skipped.
                string[] miscellaneousCssSplit = cssStyles.MiscellaneousCss.ToString().Split(new char[] { ';' });
                foreach (string miscellaneousValue in miscellaneousCssSplit)
                {
                    if (!string.IsNullOrWhiteSpace(miscellaneousValue.Trim()))
                    {
                        // Only pieces starting with height are dropped from the row. For "
                        // line-height: 18px !important", "height" is found at index 5, so the
                        // piece stays on the row.
                        if (miscellaneousValue.Trim().IndexOf("height", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            miscellaneousCssTemp = miscellaneousCssTemp + miscellaneousValue + ";";
                        }
                        // Any piece containing height goes to the inner cell with !important
                        // removed, so "height: 20px !important" becomes "height: 20px ". Pieces
                        // without height are copied to the cell unchanged, so the inner cell
                        // receives every other declaration too.
                        if (miscellaneousValue.Trim().IndexOf("height", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            //Bug Fix: Id:39096.
                            //The inner cell gets the height without the !important flag.
                            backgroundWithHeightCssTemp = backgroundWithHeightCssTemp + miscellaneousValue.Replace("!important", string.Empty) + ";";
                        }
                        else
                        {
                            backgroundWithHeightCssTemp = backgroundWithHeightCssTemp + miscellaneousValue + ";";
                        }
                    }
                }

                // The row block ends with the filtered other declarations. The row's font goes
                // only to the inner cell below.
                this.css.AppendLine(miscellaneousCssTemp);
                this.css.AppendLine("}");

                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-grid-cell-inner, .cebpm-table-field .x-grid-cell-inner{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(backgroundWithHeightCssTemp);
                this.css.AppendLine("}");
            }

            if (!String.IsNullOrEmpty(theme.DefaultTableAlternateRowStyle))
            {

                CssStyles cssStyles;
                cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultTableAlternateRowStyle, false);

                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-grid-item-alt{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());

                //Bug Fix: ID:39004.
                string miscellaneousCssTemp = string.Empty;
                string[] miscellaneousCssSplit = cssStyles.MiscellaneousCss.ToString().Split(new char[] { ';' });
                foreach (string miscellaneousValue in miscellaneousCssSplit)
                {
                    // Same height filter as for normal rows, but nothing is collected for the
                    // cell.
                    if (miscellaneousValue.Trim().IndexOf("height", StringComparison.OrdinalIgnoreCase) != 0 && !string.IsNullOrWhiteSpace(miscellaneousValue.Trim()))
                    {
                        miscellaneousCssTemp = miscellaneousCssTemp + miscellaneousValue + ";";
                    }
                }

                this.css.AppendLine(miscellaneousCssTemp);
                //END - Bug Fix: ID:39004.

                this.css.AppendLine("}");

                // The cell rules below use the unfiltered other group, so a height in the
                // alternate class still applies to the cells.
                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-grid-item-alt .x-grid-cell{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                //Bug fix: ID:39182. Alternate rows match the height of the regular rows.
                this.css.AppendLine("padding-top: 0px !important;");
                this.css.AppendLine("}");

                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-grid-item-alt .x-grid-cell-inner{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }

            if (!String.IsNullOrEmpty(theme.DefaultTableSelectedRowStyle))
            {
                CssStyles cssStyles;
                cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultTableSelectedRowStyle, false);

                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-grid-item.x-grid-item-selected, .cebpm-table-field .x-grid-item.RowSelected{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());

                //Bug Fix: ID:39004.
                string miscellaneousCssTemp = string.Empty;
                string[] miscellaneousCssSplit = cssStyles.MiscellaneousCss.ToString().Split(new char[] { ';' });
                foreach (string miscellaneousValue in miscellaneousCssSplit)
                {
                    if (miscellaneousValue.Trim().IndexOf("height", StringComparison.OrdinalIgnoreCase) != 0 && !string.IsNullOrWhiteSpace(miscellaneousValue.Trim()))
                    {
                        miscellaneousCssTemp = miscellaneousCssTemp + miscellaneousValue + ";";
                    }
                }

                this.css.AppendLine(miscellaneousCssTemp);
                //END Bug Fix: ID:39004.
                this.css.AppendLine("}");

                // Selected cells take background and other declarations but not the border.
                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-grid-item-selected .x-grid-cell, .cebpm-table-field .RowSelected .x-grid-cell{");
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                //Bug fix: ID:39182. Selected rows match the height of the regular rows.
                this.css.AppendLine("padding-top: 0px !important;");
                this.css.AppendLine("}");

                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-grid-item.x-grid-item-selected .x-grid-cell-inner, .cebpm-table-field .x-grid-item.RowSelected .x-grid-cell-inner{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }

            if (!String.IsNullOrEmpty(theme.DefaultTableHeaderStyle))
            {
                CssStyles cssStyles;
                cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultTableHeaderStyle, false);

                // The header class is parsed with addImportant false, so its font declarations
                // carry no !important.
                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                // The header container, each column header and a hovered column header all get the
                // same border, background and other groups.
                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-grid-header-ct, .cebpm-table-field .x-grid-header-ct{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-grid-header-ct .x-column-header, .cebpm-table-field .x-grid-header-ct .x-column-header{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-column-header-over, .cebpm-table-field .x-column-header-over{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-grid-header-ct .x-column-header span, .cebpm-table-field .x-grid-header-ct .x-column-header span{");
                // Header text gets font and other declarations.
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }

            if (!String.IsNullOrEmpty(theme.DefaultTableFrameStyle))
            {
                CssStyles cssStyles;
                cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultTableFrameStyle, false);

                //Bug fix: id:39090.
                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-grid-view, .cebpm-table-field .x-grid-view{");
                // For the frame, the grid view gets background and other declarations. The border
                // group is spread over the grid body, the top and bottom docked toolbars, the
                // docked header container and the panel header below.
                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
                //End - Bug fix: id:39090.

                this.css.AppendLine(".x-panel-body.x-grid-with-row-lines.x-grid-body.x-panel-body-default{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-toolbar.x-docked.x-toolbar-default.x-docked-bottom.x-toolbar-docked-bottom, .cebpm-table-field .x-toolbar.x-docked.x-toolbar-default.x-docked-bottom.x-toolbar-docked-bottom{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-grid-header-ct.x-docked.x-grid-header-ct-default.x-docked-top.x-grid-header-ct-docked-top.x-grid-header-ct-default-docked-top.x-box-layout-ct, .cebpm-table-field .x-grid-header-ct.x-docked.x-grid-header-ct-default.x-docked-top.x-grid-header-ct-docked-top.x-grid-header-ct-default-docked-top.x-box-layout-ct{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-toolbar.x-docked.x-toolbar-default.x-docked-top.x-toolbar-docked-top, .cebpm-table-field .x-toolbar.x-docked.x-toolbar-default.x-docked-top.x-toolbar-docked-top{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-grid:not(.x-tree-panel) .x-panel-header.x-header, .cebpm-table-field .x-panel-header.x-header{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine("}");
            }
        }

        /// <summary>
        /// Handles three classes: default tabs, the active tab and the hovered tab. The default
        /// class also styles tab panel children and the strip under the tab bar. Default and
        /// selected use addImportant true. Hover uses false, so hover font declarations have no
        /// !important.
        /// </summary>
        private void DeployTabTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultTabDefaultStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultTabDefaultStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }
                //If there any background images it must be removed.

                this.css.AppendLine(".x-tab-default{");
                // Default tabs, tab panel children and the tab strip all get the same border,
                // background and other groups.
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-tabpanel-child{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-tab-default span{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");


                this.css.AppendLine(".x-tab-bar-strip{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                // The strip height is written after the class's own declarations. Both carry
                // !important, so the later fixed 3px overrides any height the class sets.
                this.css.AppendLine("height: 3px !important;");
                this.css.AppendLine("}");
            }

            if (!String.IsNullOrEmpty(theme.DefaultTabSelectedStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultTabSelectedStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                // The active tab gets its own border, background and other groups, and its span
                // gets the font group.
                this.css.AppendLine(".x-tab-active{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-tab-active span{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }

            if (!String.IsNullOrEmpty(theme.DefaultTabHoverStyle))
            {
                // Hover is the only tab class parsed with addImportant false.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultTabHoverStyle, false);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                this.css.AppendLine(".x-tab-over{");
                this.css.AppendLine(cssStyles.BorderCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");

                this.css.AppendLine(".x-tab-over span{");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }
        }

        /// <summary>
        /// Six independent classes, each skipped when empty: error panel text areas, confirmed and
        /// unconfirmed cells, status bar text, and the first-selected and further-selected tree
        /// nodes. Each gets a fixed subset of the groups. None uses the border group, and no
        /// background-image reset is added.
        /// </summary>
        private void DeployCaptureControlsTheme()
        {
            if (!String.IsNullOrEmpty(theme.DefaultPanelErrorStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultPanelErrorStyle, true);

                // Error text areas take background, font and other declarations.
                this.css.AppendLine(".error-text.x-form-textarea {"); this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }

            if (!String.IsNullOrEmpty(theme.DefaultCaptureConfirmedStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultCaptureConfirmedStyle, true);

                // Cells inside a selected row are excluded, so they keep the selected-row styling.
                this.css.AppendLine(".validCell:not(.cellRowSelected) {");
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }

            if (!String.IsNullOrEmpty(theme.DefaultCaptureNotConfirmedStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultCaptureNotConfirmedStyle, true);

                this.css.AppendLine(".invalidCell:not(.cellRowSelected) {");
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }

            if (!String.IsNullOrEmpty(theme.DefaultPanelStatusBarStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultPanelStatusBarStyle, true);

                // Status bar text takes font and other declarations.
                this.css.AppendLine(".x-toolbar-text {");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                this.css.AppendLine("}");
            }

            if (!String.IsNullOrEmpty(theme.DefaultTreeSelectedNodeStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultTreeSelectedNodeStyle, true);

                // Only the first selected row in the navigator panel matches. Further selected
                // rows are handled by the next rule, whose :not excludes that row.
                this.css.AppendLine(".base-navigator-panel .x-grid-item.dorvolin-grid-row-first-selected .x-grid-cell .x-grid-cell-inner {");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine("}");
            }

            if (!String.IsNullOrEmpty(theme.DefaultTreeMultipleSelectNodeStyle))
            {
                // The only class in this method parsed with addImportant false, so its font
                // declarations carry no !important.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultTreeMultipleSelectNodeStyle, false);

                this.css.AppendLine(".base-navigator-panel .x-grid-item-selected:not(.dorvolin-grid-row-first-selected) .x-grid-cell .x-grid-cell-inner {");
                this.css.AppendLine(cssStyles.FontCss.ToString());
                this.css.AppendLine(cssStyles.BackgroundCss.ToString());
                this.css.AppendLine("}");
            }
        }

        /// <summary>
        /// Writes rules for kccm class names from the general and group header classes, then styles
        /// .kccmktabutton from DefaultButtonStyle.
        /// </summary>
        private void DeployCCMControlStyles()
        {
            if (!String.IsNullOrEmpty(theme.DefaultCCMGeneral))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultCCMGeneral, true);
                // The general class is split into separate font, background colour and root border
                // rules.
                css.AppendLine(".kccmktafont {");
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");

                css.AppendLine(".kccmktabackgroundcolor  {");
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine("}");

                css.AppendLine(".kccmroot.kccmktaborder {");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine("}");
            }
            if (!String.IsNullOrEmpty(theme.DefaultCCMGroupHeader))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultCCMGroupHeader, true);

                // Group header rules are written only for non-empty groups. Font declarations
                // appear only inside the group colour rule, so a group header class with no
                // background declaration contributes no font styling.
                if (cssStyles.BorderCss.Length > 0)
                {
                    css.AppendLine(".kccmktaborder  {");
                    css.AppendLine(cssStyles.BorderCss.ToString());
                    css.AppendLine("}");
                }
                if (cssStyles.BackgroundCss.Length > 0)
                {
                    css.AppendLine(".kccmktagroupcolor {");
                    css.AppendLine(cssStyles.BackgroundCss.ToString());
                    css.AppendLine(cssStyles.FontCss.ToString());
                    css.AppendLine("}");
                }
            }
            if (!String.IsNullOrEmpty(theme.DefaultButtonStyle))
            {
                // DefaultButtonStyle is parsed again here. This gives a new CssStyles without the
                // background-image reset that DeployButtonTheme inserted into its own copy.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(theme.DefaultButtonStyle, true);

                css.AppendLine(".kccmktabutton {");
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");
            }
        }

        /// <summary>
        /// Turns the sheet into a flat array of rule texts once, then answers class lookups by
        /// scanning that array. The sheet is split only on braces, so a lookup compares whole
        /// selector texts and has no notion of grouped selectors or nested blocks.
        /// </summary>
        protected class StyleSheetParser
        {
            /// <summary>
            /// Each element is the text before one '}', that is "selector{declarations". The last
            /// element is whatever follows the final '}'.
            /// </summary>
            private string[] parts;

            public StyleSheetParser(string styleSheetContent)
            {
                ParseStyleSheet(styleSheetContent);
            }
            /// <summary>
            /// Each call builds a new CssStyles, so callers can change the returned builders
            /// without affecting later lookups.
            /// </summary>
            public CssStyles GetCssClassProperties(string className, bool addImportant)
            {
                return GetCssClassProperty(parts, className, addImportant);
            }

            private void ParseStyleSheet(string styleSheetContent)
            {
                String content = CleanUp(styleSheetContent);

                // Comments and line breaks are gone by now. For example,
                // ".a{color:red;}\r\n.b{x:1;}" yields ".a{color:red;", ".b{x:1;" and an empty last
                // part.
                parts = content.Split(new char[] { '}' });
            }

            /// <summary>
            /// Regex.Replace rejects null input with ArgumentNullException, so s must not be null.
            /// Deploy builds a parser only when the content is not null.
            /// </summary>
            private String CleanUp(string s)
            {
                string result = s;

                // Removes block comments and everything from a "//" not preceded by ':' (as in a
                // URL) to the end of its line. Line breaks are removed only after this step,
                // because the "//" pattern relies on them to know where to stop.
                const string CommentsPattern = @"(/\*(.|[\r\n])*?\*/)|((?<!:)//.*)";

                Regex regEx = new Regex(CommentsPattern);

                result = regEx.Replace(result, String.Empty);

                result = result.Replace("\r", String.Empty);
                result = result.Replace("\n", String.Empty);

                return result;
            }

            /// <summary>
            /// Get all the properties for classname from StyleSheet.
            /// </summary>
            /// <param name="classArray">Array of String delimited by "}" character.</param>
            /// <param name="className">Class Name to match in the StyleSheet.</param>
            /// <returns></returns>
            private CssStyles GetCssClassProperty(String[] classArray, string className, bool addImportant)
            {
                // Collects declarations from every block whose selector equals the class name, in
                // sheet order. A class defined twice contributes both sets.
                List<string> properties = new List<string>();

                // The last element is skipped because it follows the final '}' and is not a
                // complete rule.
                for (int i = 0; i < classArray.Length - 1; i++)
                {
                    string[] classProperties = classArray[i].Split(new char[] { '{' });

                    // The selector must be exactly "." plus the trimmed class name, ignoring case.
                    // "Btn" matches ".btn " but not "div.btn" or ".btn, .other".
                    if (String.Compare("." + className.Trim(), classProperties[0].ToString().Trim(), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        string[] property = classProperties[1].Split(new char[] { ';' });

                        // The piece after the last ';' is dropped, so a final declaration without
                        // a trailing ';' is not collected. For example, "color:red;width:5px"
                        // yields only "color:red".
                        for (int j = 0; j < property.Length - 1; j++)
                        {
                            properties.Add(property[j].ToString());
                        }
                    }
                }
                // With no match, the list is empty and every group is empty. The Deploy methods
                // still write their selectors, with empty blocks.
                return new CssStyles(properties, addImportant);
            }
        }

        /// <summary>
        /// Sorts raw declarations into four groups by keyword and makes each end in " !important;".
        /// The keyword tests run in a fixed order on the raw text, so a declaration joins the first
        /// group it matches. For example, background-color goes to background and border-color to
        /// border before the font test for color is reached.
        /// </summary>
        protected class CssStyles
        {
            public CssStyles(List<string> properties, bool addImportant)
            {
                // A null list is rejected. GetCssClassProperty always passes a list, possibly
                // empty.
                Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("properties", properties);

                this.FontCss = new StringBuilder();
                this.BorderCss = new StringBuilder();
                this.BackgroundCss = new StringBuilder();
                this.MiscellaneousCss = new StringBuilder();
                this.BackgroundButtonPressCss = new StringBuilder();


                foreach (string prop in properties)
                {
                    string property = prop;
                    // A declaration already marked !important in the sheet is not marked twice.
                    // For example, " color: red" becomes " color: red !important;".
                    if (property.IndexOf("!important", StringComparison.OrdinalIgnoreCase) == -1)
                    {
                        property += " !important";
                    }
                    property += ";";

                    // The keyword is searched for anywhere in the declaration, value included. The
                    // test uses prop, the text from before !important and ';' were added.
                    if (prop.IndexOf("background", StringComparison.OrdinalIgnoreCase) > -1 ||
                        prop.IndexOf("filter", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        this.BackgroundCss.AppendLine(property);
                    }
                    else if (prop.IndexOf("border", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                        this.BorderCss.AppendLine(property);
                    }
                    else if ((prop.IndexOf("font", StringComparison.OrdinalIgnoreCase) > -1) ||
                             (prop.IndexOf("color", StringComparison.OrdinalIgnoreCase) > -1) ||
                             (prop.IndexOf("text", StringComparison.OrdinalIgnoreCase) > -1))
                    {
                        // With addImportant false, every !important is removed from font
                        // declarations, including one written in the sheet; the other groups
                        // always keep it. For example, " color: red !important" becomes " color:
                        // red ;".
                        if (!addImportant)
                        {
                            this.FontCss.AppendLine(property.Replace("!important", String.Empty));
                        }
                        else
                        {
                            this.FontCss.AppendLine(property);
                        }
                    }
                    else
                    {
                        // Declarations matching none of the keywords, such as width, height,
                        // line-height, padding or margin, go to this group.
                        this.MiscellaneousCss.AppendLine(property);
                    }
                }
            }

            /// <summary>
            /// Each group holds one declaration per line. Callers change these builders in place,
            /// for example by inserting the background-image reset or a zero border width.
            /// </summary>
            public StringBuilder FontCss
            { get; set; }
            public StringBuilder BorderCss
            { get; set; }
            public StringBuilder BackgroundCss
            { get; set; }
            public StringBuilder MiscellaneousCss
            { get; set; }
            public StringBuilder BackgroundButtonPressCss
            { get; set; }
        }
    }
}
