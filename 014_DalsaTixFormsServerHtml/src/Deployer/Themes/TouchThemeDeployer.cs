/*
 * Turns a form theme into one CSS string for touch-enabled forms. The default font and colours
 * become a shared declaration block that is applied to many widget selectors. When the theme names
 * an associated style sheet, each named style class is looked up in the supplied style sheet text,
 * and its border, background, miscellaneous and font declarations are written under selectors for
 * each widget. All output collects in one StringBuilder field: Deploy runs the steps in a fixed
 * order, creates the parser before any step that reads it, and appends the raw style sheet text
 * last. Several steps edit the parsed declarations before writing them, for example forcing
 * background-image off or dropping cursor, font-family or !important entries.
 */
using System;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms;
using DalsaTix.FormsServer.Html.Constants;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.FormsServer.Html.Deployer.Themes
{
    /// <summary>
    /// Touch Theme Deployer
    /// </summary>
    public class TouchThemeDeployer: ThemeDeployer
    {
        #region Private Variables
        /// <summary>
        /// The theme whose Default* properties choose which style classes are emitted and supply
        /// the panel font and colours; it is checked for null in the constructor.
        /// </summary>
        private Theme theme;
        /// <summary>
        /// Collects every rule this deployer writes; Deploy returns its contents. It is created
        /// once in the constructor and never cleared, so a second Deploy call on the same instance
        /// appends the whole output again.
        /// </summary>
        private StringBuilder css;
        /// <summary>
        /// Raw style sheet text. It is the input to the parser and is also copied unchanged to the
        /// end of the output; it may be null, which Deploy checks before appending.
        /// </summary>
        private string styleSheetContent;
        /// <summary>
        /// Created inside Deploy only when the theme has an associated style sheet location. Every
        /// Deploy*Theme method except DeployPanelTheme reads it, so those methods must run after it
        /// is assigned.
        /// </summary>
        private StyleSheetParser styleSheetParser;
        #endregion
          
        /// <summary>
        /// Initializes a new instance of the <see cref="TouchThemeDeployer"/> class.
        /// </summary>
        /// <param name="theme">The theme.</param>
        /// <param name="styleSheetContent">Content of the style sheet.</param>
        public TouchThemeDeployer(Theme theme, string styleSheetContent): base(theme, styleSheetContent)
        {
            // Only the theme is validated; styleSheetContent may be null or empty, which Deploy
            // handles by skipping the final append.
            ArgumentValidator.ValidateForNotNull("theme", theme);
            this.theme = theme;
            this.styleSheetContent = styleSheetContent;

            // Starts empty so that the panel rules written first by Deploy open the output.
            css = new StringBuilder();
        }

        /// <summary>
        /// Deploys this instance.
        /// </summary>
        /// <returns>The deployed theme</returns>
        public override string Deploy()
        {
            // Runs unconditionally and needs no parser, because it reads only the theme's default
            // font and colour properties.
            DeployPanelTheme();

            // All style-class lookups depend on an associated style sheet; without a location only
            // the panel rules and any raw content are produced.
            if (!string.IsNullOrEmpty(this.theme.DefaultAssociatedStyleSheetLocation))
            {
                // Must precede the calls below, each of which passes a theme style class name to
                // this parser and writes the returned declaration groups.
                styleSheetParser = new StyleSheetParser(styleSheetContent);
                // The call order sets the order of rules in the output; when two rules have equal
                // specificity, the later one wins in CSS, so reordering these calls can change how
                // pages render.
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
                DeployHeaderToolBarTheme();
                DeployFooterToolBarTheme();
                // DeployDropDownTheme, which runs before this, also writes a .x-listitem rule;
                // this method's rules use the longer .x-simplelistitem.x-listitem selectors.
                DeployTouchListTheme();
                DeployCellTheme();
            }

            // The raw style sheet follows all generated rules, so its own rules come later in the
            // cascade than the theme rules of equal specificity.
            if (styleSheetContent != null)
            {
                css.Append(styleSheetContent);
            }

            return css.ToString();
        }

        /// <summary>
        /// Deploys the panel theme.
        /// </summary>
        private void DeployPanelTheme()
        {
            // Declarations are built once here and then copied into each selector block below, so
            // every listed widget receives the same default font settings.
            StringBuilder css1=new StringBuilder();

             // The colour passes through GeneralConstants.ConvertColor before being written; the
             // space before the semicolon is kept in the output.
             css1.AppendLine("color:" + GeneralConstants.ConvertColor(this.theme.DefaultForeColour) + " ;");
             css1.AppendLine("font-family:"+this.theme.DefaultFont+";");
             // DefaultFontSize is written in points, for example a size of 10 produces
             // "font-size:10pt;".
             css1.AppendLine("font-size:"+this.theme.DefaultFontSize+"pt;");

             if (theme.DefaultFontBold)
             {
                 css1.AppendLine("font-weight:bold;");
             }

             if (theme.DefaultFontItalics)
             {
                 css1.AppendLine("font-style:italic;");
             }

             // text-decoration takes several values in one declaration, so when both flags are set
             // they are combined; two separate declarations would leave only the last one in
             // effect.
             if (theme.DefaultFontULine && theme.DefaultFontStrike)
             {
                 css1.AppendLine("text-decoration:line-through underline;");
             }
             else
             {
                 // Only one of these two flags can be true here, so at most one text-decoration
                 // line is written in the else branch.
                 if (theme.DefaultFontStrike)
                 {
                     css1.AppendLine("text-decoration:line-through;");
                 }

                 if (theme.DefaultFontULine)
                 {
                     css1.AppendLine("text-decoration: underline;");
                 }
             }
            
            // Each block below receives an identical copy of the shared font declarations; to
            // style one widget differently, add a separate block rather than changing css1.
            css.AppendLine(".x-body, .x-picker-bar {");
            css.Append(css1);
            css.AppendLine("}");

            css.AppendLine(".x-button {");
            css.Append(css1);
            css.AppendLine("}");

            css.AppendLine("a {");
            css.Append(css1);
            css.AppendLine("}");
            
            css.AppendLine("input, textarea, select {");
            css.Append(css1);
            css.AppendLine("}");
            
            // Page heading labels are left out, so their own styles are not overridden by the
            // default font.
            css.AppendLine(".x-label-el:not(.page-heading):not(.page-heading-last){");
            css.Append(css1);
            css.AppendLine("}");
            
            css.AppendLine(".x-tab {");
            css.Append(css1);
            css.AppendLine("}");
            
            css.AppendLine(".x-gridcolumn {");
            css.Append(css1);
            css.AppendLine("}");
            
            css.AppendLine(".x-gridrow .x-gridcell {");
            css.Append(css1);
            css.AppendLine("}");
            
            css.AppendLine(".x-listitem {");
            css.Append(css1);
            css.AppendLine("}");
            
            css.AppendLine(".x-btn-default-toolbar-small .x-btn-inner {");
            css.Append(css1);
            css.AppendLine("}");
           
            // Only the form panel card item gets the theme's default background colour; it
            // receives none of the font declarations.
            css.AppendLine(".x-container.x-formpanel.x-layout-card-item {");

            css.AppendLine("background-color:" + GeneralConstants.ConvertColor(this.theme.DefaultBackColour) + " ;");
            css.AppendLine("}");
        }       

        /// <summary>
        /// Deploys the label theme.
        /// </summary>
        private void DeployLabelTheme()
        {
            // An empty or null style name means no label rules are written; the same empty-name
            // check guards every style-driven method below.
            if (!string.IsNullOrEmpty(this.theme.DefaultLabelStyle))
            {
                // The returned object exposes separate builders for border, background,
                // miscellaneous and font declarations, and each is written as its own line inside
                // the rule.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultLabelStyle, false);
                // Append, not AppendLine, is used for the selector, so the first declarations
                // follow the opening brace on the same line.
                css.Append(".x-label-el{");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());               
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");

                // The same declarations are written a second time under a selector that excludes
                // tooltip and page heading labels. The added :not() parts raise its specificity,
                // so for ordinary labels this copy wins over other rules of lower specificity.
                css.Append(".x-label-el:not(.ToolTipLabel):not(.page-heading):not(.page-heading-last){");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");
            }
        }      

        /// <summary>
        /// Deploys the text box theme.
        /// </summary>
        private void DeployTextBoxTheme()
        {
            if (!string.IsNullOrEmpty(this.theme.DefaultTextBoxStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultTextBoxStyle, true);
                
                // The insert changes the parsed BackgroundCss builder in place, so every later
                // ToString of it in this method includes the background-image:none line.
                if (cssStyles.BackgroundCss.Length > 0)
                {
                    // Only when the style supplies background declarations is background-image
                    // switched off with !important, so an image from another rule does not cover
                    // the chosen background.
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                css.AppendLine(".x-textinput{");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");

                // The inner input element gets only miscellaneous and font declarations; border
                // and background stay on the outer .x-textinput block.
                css.AppendLine(".x-textfield .x-input-el {");
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");
            }
        }

        /// <summary>
        /// Deploys the drop down theme.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is Required")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Text.StringBuilder.AppendFormat(System.String,System.Object[])", Justification = "This is Required")]
        private void DeployDropDownTheme()
        {
            if (!string.IsNullOrEmpty(this.theme.DefaultDropDownStyle))
            {
                // Uses the same parsed style for both the combobox field and the list items below,
                // so the dropdown list matches the field.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultDropDownStyle, true);
                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                css.AppendLine(".x-form-field-combobox {");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine(cssStyles.FontCss.ToString());
                // The first "color" found in the font declarations is copied with a
                // -webkit-text-fill- prefix. For example, from "font-size:10pt;color:#000;" the
                // substring from "color" through the next semicolon is "color:#000;", which is
                // written as "-webkit-text-fill-color:#000;".
                int start = cssStyles.FontCss.ToString().IndexOf("color");
                if (start > -1)
                {
                    int end = cssStyles.FontCss.ToString().IndexOf(';', start);
                    // The substring length end + 1 - start includes the terminating semicolon
                    // found by the IndexOf above.
                    css.AppendFormat("-webkit-text-fill-" + cssStyles.FontCss.ToString().Substring(start, end + 1 - start));
                }

                css.AppendLine("}");

                // Overrides the .x-listitem block written by DeployPanelTheme, because it comes
                // later in the output with the same selector.
                css.AppendLine(".x-listitem {");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");
            }
        }

        /// <summary>
        /// Deploys the calendar theme.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.IndexOf(System.String)", Justification = "This is Required")]
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Text.StringBuilder.AppendFormat(System.String,System.Object[])", Justification = "This is Required")]
        private void DeployCalendarTheme()
        {
            if (!string.IsNullOrEmpty(this.theme.DefaultCalendarStyle))
            {
                // The calendar follows the dropdown pattern but writes no list item rule.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultCalendarStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                css.AppendLine(".x-form-field-calendar {");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine(cssStyles.FontCss.ToString());
                // Copies the colour into -webkit-text-fill-color the same way as the dropdown
                // block, for example "color:red;" becomes "-webkit-text-fill-color:red;".
                int start = cssStyles.FontCss.ToString().IndexOf("color");
                if (start > -1)
                {
                    int end = cssStyles.FontCss.ToString().IndexOf(';', start);
                    css.AppendFormat("-webkit-text-fill-" + cssStyles.FontCss.ToString().Substring(start, end + 1 - start));
                }

                css.AppendLine("}");
            }
        }

		/// <summary>
		/// Deploys the check box theme.
		/// </summary>
		private void DeployCheckboxTheme()
        {
            if (!string.IsNullOrEmpty(this.theme.DefaultCheckBoxStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultCheckBoxStyle, false);
                // Styles the mask's ::after pseudo-element that follows a checked input, so these
                // declarations apply only in the checked state.
                css.AppendLine(".x-input-el:checked+.x-field-mask::after {");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());

                var temp = string.Empty;
                // Font declarations are rebuilt without font-family. For example,
                // "font-family:Arial;color:red;" splits into "font-family:Arial", "color:red" and
                // an empty piece; only "color:red" passes the filter, giving "color:red;".
                string[] tempCSS1 = cssStyles.FontCss.ToString().Split(';');

                foreach (string temp1 in tempCSS1)
                {
                    // Blank pieces, such as the one after a trailing semicolon, are dropped so
                    // that no lone semicolons are written.
                    if ((!temp1.Contains("font-family")) && (!string.IsNullOrWhiteSpace(temp1.Trim())))
                    {
                        temp = temp + temp1 + ";";
                    }
                }

                css.AppendLine(temp);
                css.AppendLine("}");
            }
        }

        /// <summary>
        /// Deploys the radio button theme.
        /// </summary>
        private void DeployRadioButtonTheme()
        {
            if (!string.IsNullOrEmpty(this.theme.DefaultRadioButtonStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultRadioButtonStyle, false);
                // The radio group panel gets border, background and miscellaneous declarations;
                // font declarations go only to the label text below.
                css.AppendLine(".galtarix-radiofield-panel {");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");

                css.AppendLine(".x-radiofield .x-label-el span{");
              
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");
            }
        }

        /// <summary>
        /// Deploys the hyper link theme.
        /// </summary>
        private void DeployHyperLinkTheme()
        {
            if (!string.IsNullOrEmpty(this.theme.DefaultHyperlinkStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultHyperlinkStyle, false);

                // Menu item links are excluded, so this style does not reach the links inside
                // menus.
                css.AppendLine("a:not(.x-menu-item-link) {");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");
            }
        }

        /// <summary>
        /// Deploys the H rule style theme.
        /// </summary>
        private void DeployHRuleStyleTheme()
        {
            if (!string.IsNullOrEmpty(this.theme.DefaultHRuleStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultHRuleStyle, false);
                // Applies to every hr element on the page, not to a class.
                css.AppendLine("hr {");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");
            }
        }

        /// <summary>
        /// Deploys the header tool bar theme.
        /// </summary>
        private void DeployHeaderToolBarTheme()
        {
            if (!string.IsNullOrEmpty(this.theme.DefaultHeaderStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultHeaderStyle, false);

                css.AppendLine(".x-toolbar.ta-header {");
                css.AppendLine(cssStyles.BorderCss.ToString());

                var temp = string.Empty;
                // Background declarations are split on semicolons, and any piece naming
                // "background" (ignoring case) has "!important" removed. For example,
                // "background-color:red !important;" gives the pieces "background-color:red
                // !important" and ""; the first becomes "background-color:red ;", and the empty
                // piece takes the else branch and adds a lone ";".
                string[] tempCSS1 = cssStyles.BackgroundCss.ToString().Split(';');

                foreach (string temp1 in tempCSS1)
                {
                    // IndexOf with OrdinalIgnoreCase matches "Background" or "BACKGROUND" as well;
                    // pieces without the word are written back unchanged with their semicolon.
                    if (temp1.Trim().IndexOf("background", StringComparison.OrdinalIgnoreCase) >= 0 && !string.IsNullOrWhiteSpace(temp1.Trim()))
                    {
                        temp = temp + temp1.Replace("!important",string.Empty) + ";";
                    }
                    else
                    {
                        temp = temp + temp1 + ";";
                    }
                }

                css.AppendLine(temp);
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");

                // The title inside the header repeats the miscellaneous and font declarations so
                // that the title text follows the header style.
                css.AppendLine(".x-toolbar.ta-header .x-title {");
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");
            }
        }

        /// <summary>
        /// Deploys the footer tool bar theme.
        /// </summary>
        private void DeployFooterToolBarTheme()
        {
            if (!string.IsNullOrEmpty(this.theme.DefaultFooterStyle))
            {
                // Built like the header toolbar, except that the footer block itself receives no
                // font declarations; only its title rule below does.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultFooterStyle, false);

                css.AppendLine(".x-toolbar.ta-footer {");
                css.AppendLine(cssStyles.BorderCss.ToString());

                var temp = string.Empty;
            // Same !important-stripping pass as in the header: background pieces lose
            // "!important", and every piece, including the empty one after a trailing semicolon,
            // gets ";" appended again.
            string[] tempCSS1=cssStyles.BackgroundCss.ToString().Split(';');

            foreach (string temp1 in tempCSS1)
            {
                if (temp1.Trim().IndexOf("background",StringComparison.OrdinalIgnoreCase) >= 0 && !string.IsNullOrWhiteSpace(temp1.Trim()))
                {
                    temp = temp + temp1.Replace("!important",string.Empty) + ";";
                }
                else
                {
                    temp = temp + temp1 + ";";
                }
            }

                css.AppendLine(temp);
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");

                // Font declarations for the footer are applied here only, to the title element.
                css.AppendLine(".x-toolbar.ta-footer .x-title {");
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");
            }
        }

        /// <summary>
        /// Deploys the menu theme.
        /// </summary>
        private void DeployMenuTheme()
        {
            if (!string.IsNullOrEmpty(this.theme.DefaultMenuDefaultStyle))
            {
                // Menu buttons are the one case where this method changes the border group itself
                // before writing it.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultMenuDefaultStyle, true);

                // Appended after the parsed border declarations and marked !important, so menu
                // buttons show no border width whatever the style sheet sets.
                cssStyles.BorderCss.AppendLine("border-width:0 !important;");
                
                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                // Font declarations come first in this block, unlike most others; within one rule
                // the later of two conflicting declarations wins, so this order matters if groups
                // overlap.
                css.AppendLine(".x-menu-inner .x-button {");
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");

            }
        }

        /// <summary>
        /// Deploys the button theme.
        /// </summary>
        private void DeployButtonTheme()
        {
            #region ButtonTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultButtonStyle))
            {
                // The plain button, image button, table button, picker button and file upload
                // button sections below each look up their own theme style and write independent
                // rules.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultButtonStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                css.AppendLine(".galtarix-touch-button{");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                // Splits the miscellaneous declarations to find cursor entries; the loop bound
                // Length - 1 skips the last piece, which is what follows the final semicolon.
                var miscString = cssStyles.MiscellaneousCss.ToString().Split(';');
                var result = cssStyles.MiscellaneousCss.ToString();
                for (int i = 0; i < miscString.Length - 1; i++)
                {
                    // For each piece containing "cursor", its last occurrence in result is removed
                    // together with one following character, the semicolon. For example,
                    // "cursor:pointer;padding:2px;" gives index 0 and removes 15 characters,
                    // leaving "padding:2px;".
                    if (miscString[i].LastIndexOf("cursor",StringComparison.CurrentCultureIgnoreCase) > -1)
                    {
                        // The search text has "\r\n" removed, while the removal length uses the
                        // piece's original length.
                        int index = result.LastIndexOf(miscString[i].Replace("\r\n", string.Empty),StringComparison.CurrentCultureIgnoreCase);
                        result = result.Remove(index, miscString[i].Length + 1);
                    }
                }

                css.AppendLine(result);
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");

                // The pressed-state rule is filled from the separate BackgroundButtonPressCss
                // group of the same parsed style.
                css.AppendLine(".x-button-pressing{");
                // BackgroundCss already has the background-image:none line when it was non-empty,
                // so this test is true exactly when the style had background declarations. A fixed
                // pressed background colour is then forced with !important ahead of the parsed
                // pressed-state declarations.
                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundButtonPressCss.Insert(0, "background-image: none!important;\n  background-color:#e4f3ff !important;\n");
                }

                css.AppendLine(cssStyles.BackgroundButtonPressCss.ToString());
                css.AppendLine("}");
            }
            #endregion

            #region ImageButtonTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultImageButtonStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultImageButtonStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                // Buttons with the icon on the left get their own rule from the image button
                // style; since the selector adds a class, it is more specific than the plain
                // .galtarix-touch-button rule above.
                css.AppendLine(".galtarix-touch-button.x-iconalign-left{");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                // Same cursor removal as for plain buttons: every piece before the last that
                // contains "cursor" is cut out of result together with its semicolon.
                var miscString = cssStyles.MiscellaneousCss.ToString().Split(';');
                var result = cssStyles.MiscellaneousCss.ToString();
                for (int i = 0; i < miscString.Length - 1; i++)
                {
                    if (miscString[i].LastIndexOf("cursor",StringComparison.CurrentCultureIgnoreCase) > -1)
                    {
                        int index = result.LastIndexOf(miscString[i].Replace("\r\n", string.Empty),StringComparison.CurrentCultureIgnoreCase);
                        result = result.Remove(index, miscString[i].Length + 1);
                    }
                }

                css.AppendLine(result);
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");
            }
            #endregion

            #region TableButtonTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultTableButtonStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultTableButtonStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                // Confirm and decline buttons in grid toolbars are excluded, so only the other
                // grid toolbar buttons take the table button style.
                css.AppendLine(".x-grid .x-toolbar .x-button:not(.x-button-confirm):not(.x-button-decline){");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");

                // Text spans inside those buttons get the font declarations; the miscellaneous
                // group is written on both the button and its span.
                css.AppendLine(".x-grid .x-toolbar .x-button:not(.x-button-confirm):not(.x-button-decline) span{");
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");
            }
            #endregion

            #region PickerButtonTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultPickerButtonStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultPickerButtonStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                // Targets buttons in the top navigation bar of a floating picker; their spans get
                // the font below.
                css.AppendLine(".x-picker.x-floated .x-navigation-bar.x-dock-item.x-docked-top .x-button{");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");

                css.AppendLine(".x-picker.x-floated .x-navigation-bar.x-dock-item.x-docked-top .x-button span{");
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");
            }
            #endregion

            #region FileUploadButtonTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultFileUploadButtonStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultFileUploadButtonStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                // Native buttons and the file input's upload button, matched with case-insensitive
                // attribute selectors, receive the file upload style.
                css.AppendLine("input[type=\"button\" i], input[type=\"submit\" i], input[type=\"reset\" i], input[type=\"file\" i]::-webkit-file-upload-button, button {");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                // Cursor entries are dropped from the miscellaneous group here too, using the same
                // split-and-remove steps as for plain buttons.
                var miscString = cssStyles.MiscellaneousCss.ToString().Split(';');
                var result = cssStyles.MiscellaneousCss.ToString();
                for (int i = 0; i < miscString.Length - 1; i++)
                {
                    if (miscString[i].LastIndexOf("cursor", StringComparison.CurrentCultureIgnoreCase) > -1)
                    {
                        int index = result.LastIndexOf(miscString[i].Replace("\r\n", string.Empty), StringComparison.CurrentCultureIgnoreCase);
                        result = result.Remove(index, miscString[i].Length + 1);
                    }
                }

                css.AppendLine(result);
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");
            }
            #endregion
        }

        /// <summary>
        /// Deploys the table theme.
        /// </summary>
        private void DeployTableTheme()
        {
            #region TableTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultTableTableRowStyle))
            {
                // Row, alternate row and selected row styles each split their output: box
                // declarations go on the row and font declarations on its cells.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultTableTableRowStyle, false);
                // Excludes odd rows, so the normal row style and the alternate row style below do
                // not compete for the same rows.
                css.AppendLine(".x-gridrow:not(.x-odd){");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");

                css.AppendLine(".x-gridrow .x-gridcell{");
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");
            }
            #endregion

            #region TableAlternateRowTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultTableAlternateRowStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultTableAlternateRowStyle, false);
                // Matches any element with the x-odd class, not only grid rows;
                // .x-simplelistitem.x-listitem.x-odd in DeployTouchListTheme is more specific for
                // list items.
                css.AppendLine(".x-odd{");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");

                css.AppendLine(".x-odd .x-gridcell{");
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");
            }
            #endregion

            #region TableSelectedRowTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultTableSelectedRowStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultTableSelectedRowStyle, false);
                // The two classes raise specificity above .x-gridrow:not(.x-odd)?only if the :not
                // part is counted; either way this rule comes later, so a selected row takes this
                // background when specificities tie.
                css.AppendLine(".x-gridrow.x-selected{");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");

                css.AppendLine(".x-gridrow.x-selected .x-gridcell{");
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");
            }
            #endregion

            #region TableHeaderTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultTableHeaderStyle))
            {
                // For the header, the edited background group is written twice, on the container
                // and on each column, both times with the background-image:none line.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultTableHeaderStyle, false);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                css.AppendLine(".x-headercontainer{");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine("}");

                // Columns repeat the font, border and background so the header style also covers
                // the .x-gridcolumn block written by DeployPanelTheme.
                css.AppendLine(".x-headercontainer .x-gridcolumn{");
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine("}");
            }
            #endregion

            #region TableFrameTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultTableFrameStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultTableFrameStyle, false);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                // The frame style covers the grid as a whole and has no font declarations.
                css.AppendLine(".x-grid {");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");
            }
            #endregion
        }

        /// <summary>
        /// Deploys the tab theme.
        /// </summary>
        private void DeployTabTheme()
        {
            #region TabDefaultTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultTabDefaultStyle))
            {
                // Each tab state writes the box declarations on the tab element and the font on
                // its inner span; the miscellaneous group goes on both.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultTabDefaultStyle, false);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                css.AppendLine(".x-tab{");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");

                css.AppendLine(".x-tab span{");
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");
            }
            #endregion

            #region TabSelectedTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultTabSelectedStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultTabSelectedStyle, false);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                // The active tab rule comes after the default .x-tab rule, so it takes precedence
                // for the active tab where specificities tie.
                css.AppendLine(".x-tab-active{");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");

                css.AppendLine(".x-tab-active span{");
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");
            }
            #endregion

            #region TabHoverTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultTabHoverStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultTabHoverStyle, false);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                // The hover style is applied to a pressed button inside a tab, using the
                // x-button-pressing class.
                css.AppendLine(".x-tab .x-button-pressing{");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");

                css.AppendLine(".x-tab .x-button-pressing span{");
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");
            }
            #endregion

            #region TabContentTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultContentStyle))
            {
                // Tab content and the tab bar below look up their styles with the second argument
                // true, unlike the tab state styles above, which pass false.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultContentStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                // Only border, background and miscellaneous declarations are written for the tab
                // content card; no font.
                css.AppendLine(".kta-tabItem.x-layout-card-item{");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");
            }
            #endregion

            #region HeaderTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultHeaderOrFooterStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultHeaderOrFooterStyle, true);

                if (cssStyles.BackgroundCss.Length > 0)
                {
                    cssStyles.BackgroundCss.Insert(0, "background-image:none !important;\n");
                }

                // The header-or-footer style is applied to the tab bar.
                css.AppendLine(".x-tabbar{");
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");
            }
            #endregion
        }

        /// <summary>
        /// Deploys the touch list theme.
        /// </summary>
        private void DeployTouchListTheme()
        {
            #region RowTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultListRowStyle))
            {
                // List styles write font declarations first, then border, background and
                // miscellaneous, all in one block per row state.
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultListRowStyle, true);
                css.AppendLine(".x-simplelistitem.x-listitem{");
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");
            }
            #endregion

            #region AlternateRowTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultListAlternateRowStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultListAlternateRowStyle, true);
                // Adding x-odd to the selector makes this rule more specific than the plain row
                // rule, so odd rows take these values.
                css.AppendLine(".x-simplelistitem.x-listitem.x-odd{");
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");
            }
            #endregion

            #region SelectedRowTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultListSelectedRowStyle))
            {
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultListSelectedRowStyle, true);
                // Selected rows use the same pattern with the x-selected class; this block comes
                // after the odd-row block, so a selected odd row takes its values where the two
                // rules tie.
                css.AppendLine(".x-simplelistitem.x-listitem.x-selected{");
                css.AppendLine(cssStyles.FontCss.ToString());
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");

            }
            #endregion
        }

        /// <summary>
        /// Deploys the cell theme.
        /// </summary>
        private void DeployCellTheme()
        {
            #region CellTheme
            if (!string.IsNullOrEmpty(this.theme.DefaultCellStyle))
            {
                // The cell style is emitted under the fixed class name theme-cell-style, and the
                // class is written in three appends that produce ".theme-cell-style {".
                CssStyles cssStyles = styleSheetParser.GetCssClassProperties(this.theme.DefaultCellStyle, true);
                css.Append(".");
                css.Append("theme-cell-style");
                css.AppendLine(" {");
                // Only border, background and miscellaneous declarations are written for cells;
                // font declarations from this style are not used.
                css.AppendLine(cssStyles.BorderCss.ToString());
                css.AppendLine(cssStyles.BackgroundCss.ToString());
                css.AppendLine(cssStyles.MiscellaneousCss.ToString());
                css.AppendLine("}");
            }
            #endregion

        }
    }
}
