/*
 * Generates the client-side JavaScript for a hyperlink control on an HTML form. Deploy runs the
 * base deployment first. DeployClientSideCode then fills the LinkJS creation template, sets the
 * localized link text and, for an enabled control with a named redirect, emits locale checks that
 * choose which redirect function the click handler calls. The string templates must be emitted in
 * a fixed order: DefaultVariable opens a script block and declares defaultLanguage, the Level1 and
 * Level2 conditions may clear it, and FunctionCallDefault closes the block. Font styling is
 * written last, and then the control variable is passed to AppendToItem.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;

using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Constants;

namespace DalsaTix.FormsServer.Html.Controls
{
    public class HyperlinkControlDeployer : FormControlDeployer
    {
        private readonly string LinkJS = @"			 var @ControlVarName@ = this.controlManager.createHyperlinkControl('@Name@', '@Id@'); " + Environment.NewLine;
        /// <summary>
        /// Format for the click call; {0} receives the action name after
        /// GeneralConstants.ReplaceCharacters, giving a statement of the form
        /// "redirectEvent_&lt;name&gt;();".
        /// </summary>
        private readonly string OnHyperlinkClickCall = "redirectEvent_{0}();";
        /// <summary>
        /// Wraps a call in a click handler; the tripled braces leave one literal brace on each side
        /// of {1}, so "link1" and "f();" give "link1.onClickEventHandler = function () {f();};".
        /// </summary>
        private readonly string HyperlinkHandler = "{0}.onClickEventHandler = function () {{{1}}}; " + Environment.NewLine;
        /// <summary>
        /// Never passed to String.Format, so its single "{" is literal; it opens the script block
        /// that the last escaped brace of FunctionCallDefault closes, and starts defaultLanguage at
        /// true.
        /// </summary>
        private readonly string DefaultVariable = @"				 { " + Environment.NewLine +
                                                  @"					 var defaultLanguage = true; ";

        /// <summary>
        /// Primary locale test, where {0} is the lowercased language and {1} is the handler
        /// assignment; a match clears defaultLanguage, so the Level2 and default branches that
        /// follow are skipped.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "This is fine here")]
        private readonly string FunctionCallConditionLevel1 = @"					 if (Forms.Common.Lang.locale == '{0}') " + Environment.NewLine +
                                                               @"					 {{ " + Environment.NewLine +
                                                               @"						 {1} " + Environment.NewLine +
                                                               @"						 defaultLanguage = false; " + Environment.NewLine +
                                                               @"					 }} ";

        /// <summary>
        /// Secondary locale test on locale2, taken only if no earlier branch matched, because it
        /// also requires defaultLanguage to still be true.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "This is fine here")]
        private readonly string FunctionCallConditionLevel2 = @"					 if (Forms.Common.Lang.locale2 == '{0}' && defaultLanguage) " + Environment.NewLine +
                                                              @"					 {{ " + Environment.NewLine +
                                                              @"						 {1} " + Environment.NewLine +
                                                              @"						 defaultLanguage = false; " + Environment.NewLine +
                                                              @"					 }} ";

        /// <summary>
        /// Fallback used when no locale branch matched; {0} is the handler assignment, and the
        /// second escaped closing brace ends the block opened by DefaultVariable.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "This is fine here")]
        private readonly string FunctionCallDefault = @"					 if (defaultLanguage) " + Environment.NewLine +
                                                      @"					 {{ " + Environment.NewLine +
                                                      @"						 {0} " + Environment.NewLine +
                                                      @"					 }} " + Environment.NewLine +
                                                      @"				 }} ";

        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkControlDeployer" /> class.
        /// </summary>
        /// <param name="cellOrientation"> </param>
        /// <param name="formControl">The form control.</param>
        /// <param name="form"> </param>
        /// <param name="theme"> </param>
        /// <param name="formTargetDevice"> </param>
        public HyperlinkControlDeployer(short cellOrientation, FormControl formControl, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, form, theme, formTargetDevice)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkControlDeployer" /> class.
        /// </summary>
        /// <param name="cellOrientation"> </param>
        /// <param name="formControl">The form control.</param>
        /// <param name="events">The events.</param>
        /// <param name="form"> </param>
        /// <param name="theme"> </param>
        /// <param name="formTargetDevice"> </param>
        public HyperlinkControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
        {
        }

        #region FormControlDeployer Overrides

        /// <summary>
        /// Deploys this instance.
        /// </summary>
        /// <returns>
        /// A form control deployer output
        /// </returns>
        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
        {
            var control = FormControl as HyperlinkControl;
            // The base deployment runs first and its output is extended, so the hyperlink script
            // follows whatever base.Deploy has already written.
            var formOutput = base.Deploy(formTargetDevice, isDefaultSite);

            DeployClientSideCode(formOutput, control);

            return formOutput;
        }

        /// <summary>
        /// Deploys the margin client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            // Keeps the base margin output unchanged; the mobile subclass overrides this again to
            // write its own margin statement.
            base.DeployMarginClientSideCode(formOutput, control);
        }

        /// <summary>
        /// Deploys the visible state with hidden flag.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId="Flag", Justification = "ok")]
        protected override void DeployVisibleStateWithHiddenFlag(DalsaTix.FormsServer.Html.Deployer.DeployerOutput formOutput, FormControl control)
        {
            // Routes the visible-state step to DeployVisibleAndHiddenStateWithHiddenFlag instead
            // of the base implementation.
            DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
        }

        #endregion FormControlDeployer Overrides

        #region Private Methods

        /// <summary>
        /// Deploys the client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="control">The control.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, HyperlinkControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            //add in the JavaScript creation statement
            formOutput.ClientSideCode.LoadFromTemplate(LinkJS);
            // These replacements act on the template just loaded, so LoadFromTemplate must run
            // before all three calls.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", '_' + control.Id);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);

            // The text itself is not embedded; instead a JavaScript call to
            // Forms.Common.Lang.GetLocaleString is built with this control's mapping key for
            // "text", so the string is looked up at run time for the active locale.
            var locText = String.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", Constants.GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "text"));

            formOutput.ClientSideCode.AddInitializationCommentStatement("// Set Hyperlink text", IndentLevel.Three);
            formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, SetDataJS, ControlVariableName, locText), IndentLevel.Three);

            // A disabled control, a null Redirect or a Redirect with an empty Name gets no click
            // handler at all.
            if (control.Enabled)
            {
                if (control.Redirect != null && !string.IsNullOrEmpty(control.Redirect.Name))
                {
                    RedirectAction action = null;
                    // Each form action whose Identity.Id equals the redirect's Id produces a
                    // complete block; that action must be a RedirectAction, or the cast throws
                    // InvalidCastException.
                    foreach (FormAction _action in Form.Actions)
                    {
                        if (control.Redirect.Id == _action.Identity.Id)
                        {
                            action = (RedirectAction)_action;
                            formOutput.ClientSideCode.AddCodeStatement(DefaultVariable);
                            // First pass: for each language other than "Default", a form action
                            // named "<redirect name>(<language>)" is looked up. For example,
                            // redirect "Go" with language "fr" needs an action named "Go(fr)", and
                            // then a test against 'fr' assigns the handler that calls that
                            // action's function.
                            foreach (var evLang in action.Languages)
                                if (evLang.Language != "Default")
                                    foreach (var _action2 in Form.Actions)
                                        if (control.Redirect.Name + "(" + evLang.Language + ")" == _action2.Identity.Name)
                                        {
                                            var funcCall = String.Format(CultureInfo.InvariantCulture, OnHyperlinkClickCall, GeneralConstants.ReplaceCharacters(_action2.Identity.Name));
                                            formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, evLang.Language.ToLowerInvariant(), String.Format(CultureInfo.InvariantCulture, HyperlinkHandler, ControlVariableName, funcCall)));
                                        }

                            // Second pass repeats the same lookup with the locale2 test; writing
                            // all Level1 branches before any Level2 branch lets a primary locale
                            // match win over a secondary one.
                            foreach (var evLang in action.Languages)
                                if (evLang.Language != "Default")
                                    foreach (var _action2 in Form.Actions)
                                        if (control.Redirect.Name + "(" + evLang.Language + ")" == _action2.Identity.Name)
                                        {
                                            var funcCall = String.Format(CultureInfo.InvariantCulture, OnHyperlinkClickCall, GeneralConstants.ReplaceCharacters(_action2.Identity.Name));
                                            formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, evLang.Language.ToLowerInvariant(), String.Format(CultureInfo.InvariantCulture, HyperlinkHandler, ControlVariableName, funcCall)));
                                        }

                            // The default handler uses the redirect name with
                            // ReplaceCharacters applied, as the language variants do.
                            var ret = String.Format(CultureInfo.InvariantCulture, OnHyperlinkClickCall, GeneralConstants.ReplaceCharacters(control.Redirect.Name));
                            // Written after both passes, so in the browser it assigns the plain
                            // redirect only while defaultLanguage is still true, and it then
                            // closes the block.
                            formOutput.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallDefault, String.Format(CultureInfo.InvariantCulture, HyperlinkHandler, ControlVariableName, ret)));
                        }
                    }
                }
            }

            // Converts the stored numeric alignment to TextAlignment, whose lowercased name is
            // what the script receives; a value with no defined member would come out as its
            // number.
            var textAlignment = (TextAlignment)Enum.ToObject(typeof(TextAlignment), control.TextAlignment);

            // Font styling applies only to the "Default" style. An Agility source writes explicit
            // font properties, a Resource source writes a CSS class, and any other combination
            // writes nothing.
            if (control.Style == "Default" && control.StyleSource == StyleSource.Agility)
            {
                if (control.Font != null)
                {
                    formOutput.ClientSideCode.AddCommentStatement("// Set hyperlink font", IndentLevel.Three);
                    // bool.ToString gives "True" or "False", so lowercasing turns each flag into a
                    // JavaScript literal; the color goes through ConvertColor first.
                    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
                                                                             SetFieldStyleJS, ControlVariableName,
                                                                             control.Font.Name, control.Font.Size,
                                                                             Constants.GeneralConstants.ConvertColor(control.Font.Color),
                                                                             control.Font.Bold.ToString().ToLowerInvariant(),
                                                                             control.Font.Italic.ToString().ToLowerInvariant(),
                                                                             control.Font.Underline.ToString().ToLowerInvariant(),
                                                                             control.Font.Strikeout.ToString().ToLowerInvariant(),
                                                                             control.Font.Overline.ToString().ToLowerInvariant(),
                                                                             textAlignment.ToString().ToLowerInvariant()), IndentLevel.Three);
                }
            }
            else if (control.Style == "Default" && control.StyleSource == StyleSource.Resource && control.Font != null && !String.IsNullOrEmpty(control.Font.CssClass))
            {
                formOutput.ClientSideCode.AddCommentStatement("// Set hyperlink font", IndentLevel.Three);
                // Only the CssClass name is passed; a Resource font with an empty CssClass matches
                // neither branch and gets no styling statement.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldClsJS, ControlVariableName, control.Font.CssClass), IndentLevel.Three);
            }

            // Called last, after every statement for this control has been added.
            formOutput.ClientSideCode.AppendToItem(ControlVariableName);
        }
        #endregion
    }
}
