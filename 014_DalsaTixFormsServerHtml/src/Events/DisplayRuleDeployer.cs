/*
 * Turns one display rule into the text of a JavaScript function by filling placeholders in a fixed
 * template. DisplayRuleBuilder, created for the given form, supplies the condition and the code
 * for the true and false branches. Deploy supplies the catch block itself. While the form is
 * loading, that block redirects through the form's load-failure handler. Otherwise it shows an
 * error message. In both cases it then calls ResumeFormLayouts.
 */
using System;
using System.Linq;
using System.Text;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using Agility.Common.Validation;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Constants;
using System.Globalization;
using DalsaTix.FormsServer.Html.Deployer.Events;

namespace DalsaTix.FormsServer.Html.Events
{
    public class DisplayRuleDeployer
    {

        /// <summary>
        /// StringBuilder.Replace substitutes every occurrence of a token, so the rule id fills the
        /// variable name and both log messages.
        /// </summary>
        private const string DisplayRuleName = "@DISPLAY_RULE_NAME@";
        private const string Condition = "@CONDITION@";
        private const string Settings = "@SETTINGS@";
        private const string Exceptions = "@EXCEPTION@";
        private const string SettingsFalse = "@SETTINGSFALSE@";
        private const string Template = @"
                var displayRule_@DISPLAY_RULE_NAME@ = function () {
                    Forms.Common.Common.LogMessage('@FormName@: Start of @DISPLAY_RULE_NAME@ : ');
                    try
                    {

                        if (@CONDITION@) {
                            @SETTINGS@
                        }
                        else {
                            @SETTINGSFALSE@
                        }
                    }
                    catch(err)
                    {
                        @EXCEPTION@
                    }
                    
                Forms.Common.Common.LogMessage('@FormName@: End of @DISPLAY_RULE_NAME@ : ');

                };";
        /// <summary>
        /// Initializes a new instance of the DalsaTix.FormsServer.Html.Events.DisplayRuleDeployer class.
        /// </summary>
        public DisplayRuleDeployer()
        {
        }

        /// <summary>
        /// Deploys the specified display rule.
        /// </summary>
        /// <param name="displayRule">The display rule.</param>
        public StringBuilder Deploy(DisplayRule displayRule, Form form)
        {
            // Only displayRule is checked here; form goes to the builder unchecked.
            ArgumentValidator.ValidateForNotNull("displayRule", displayRule);

            StringBuilder s = new StringBuilder();
            s.Append(Template);
            DisplayRuleBuilder builder = new DisplayRuleBuilder(form);

            string condition = builder.BuildCondition(displayRule);
            string settings = builder.BuildSettings(displayRule);
            string settingsFalse = builder.BuildSettingsForFalse(displayRule);

            // Builds a JavaScript expression: the localized string formatted with the rule id in
            // double quotes, followed by err.message.
            string loadFormError = string.Format(CultureInfo.InvariantCulture, @"Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), ""{0}"") + err.message", displayRule.Id);
            // The braces are passed as arguments because literal braces in a .NET format string
            // would need escaping. The result reads "if (...) {
            // thisForm.onFormLoadFailure.Redirect(thisForm, <expr>); } else {".
            string loadFormErrorMessage = string.Format(CultureInfo.InvariantCulture, "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) \r\n                   " +
                    "{0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); \r\n                   " +
                    "{2} else {3}",
                    "{", loadFormError, "}", "{");
            // Appends the error-message code to the open else branch, then closes that brace.
            // ResumeFormLayouts follows outside both branches, so it runs whichever branch is
            // taken.
            loadFormErrorMessage += Environment.NewLine + GeneralConstants.GetErrorMessage(loadFormError);
            loadFormErrorMessage += Environment.NewLine + "}";
            loadFormErrorMessage += Environment.NewLine + "ResumeFormLayouts();" + Environment.NewLine;

            // Text inserted by an earlier Replace is scanned by each later one, so placeholder
            // tokens inside the condition or settings would also be substituted.
            s.Replace(DisplayRuleName, displayRule.Id);
            s.Replace(Condition, condition);
            s.Replace(Settings, settings);
            s.Replace(SettingsFalse, settingsFalse);
            s.Replace(Exceptions, loadFormErrorMessage);

            // Returns the builder itself; the caller appends it to its own output.
            return s;
        }
    }

}
