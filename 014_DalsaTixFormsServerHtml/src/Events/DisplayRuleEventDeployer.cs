/*
 * Generates client-side script for a display-rule action. Deploy sets the rule's Id from the
 * cleaned action name, renders the rule against the form with DisplayRuleDeployer, and appends the
 * "@DisplayRules@" marker. It then registers the result as display-rule output on the shared
 * FormDeployerOutput. DeployClientSideScript emits the calling code: a default variable, then two
 * passes of language-conditioned calls to displayRule_<name>_<language>_(), then a final default
 * call to displayRule_<name>().
 */
#region Using Directives

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;

#endregion Using Directives

namespace DalsaTix.FormsServer.Html.Events
{
    public class DisplayRuleEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// {0} takes the cleaned action name, optionally followed by "_", the cleaned language and
        /// "_".
        /// </summary>
        private const string CallFunctionValue = "displayRule_{0}();";
        /// <summary>
        /// Kept for Deploy, which renders the rule against this form.
        /// </summary>
        private DalsaTix.Core.Model.Forms.Form form;

        public DisplayRuleEventDeployer(DalsaTix.Core.Model.Forms.Events.FormAction formEvent, DalsaTix.Core.Model.Forms.Controls.FormControl formControl, DalsaTix.Core.Model.Forms.Form form)
            :
            base(formEvent, formControl)
        {
            this.form = form;
        }

        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            FormEventDeployerOutput deployerOutput = base.Deploy(output);

            // With no action only the base output is returned and nothing is registered as
            // display-rule output.
            if (FormEvent != null)
            {
                // The action must be a DisplayRuleAction or the casts throw. The rule's Id is
                // overwritten on the model object before rendering, so the rendered code uses the
                // cleaned action name as Id.
                DisplayRuleDeployer deployer = new DisplayRuleDeployer();
                ((DisplayRuleAction)FormEvent).Rule.Id = Constants.GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name);

                StringBuilder builder = deployer.Deploy(((DisplayRuleAction)FormEvent).Rule, form);
                // The literal marker is placed after the rendered rule code, inside the same
                // client code that is registered below.
                builder = builder.Append("@DisplayRules@");
                deployerOutput.ClientSideCode.Append(builder.ToString());

                // Registration takes the whole deployerOutput, including whatever base.Deploy put
                // into it.
                output.AddDisplayRulesOutput(deployerOutput);
            }

            return deployerOutput;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // Starts from base.Deploy output rather than calling a base client-script method.
            FormEventDeployerOutput deployerOutput = base.Deploy(output);

            // create calling functions
            deployerOutput.ClientSideCode.AddCodeStatement(DefaultVariable, IndentLevel.Zero);

            // Languages named "Default" get no suffixed call. The condition uses the lower-cased
            // language, while the function suffix uses the language as given, cleaned by
            // ReplaceCharacters.
            foreach (var language in FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    deployerOutput.ClientSideCode.AddCodeStatement(
                             String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, language.Language.ToLowerInvariant(),
                                  String.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_")), IndentLevel.Zero);
                }
            }

            // Second pass emits the same calls in the same language order, using the level-two
            // condition format instead of level one.
            foreach (var language in FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    deployerOutput.ClientSideCode.AddCodeStatement(
                             String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, language.Language.ToLowerInvariant(),
                                 String.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_")), IndentLevel.Zero);
                }
            }

            // The default call uses the event name with characters replaced and no language suffix.
            deployerOutput.ClientSideCode.AddCodeStatement(
                String.Format(CultureInfo.InvariantCulture, FunctionCallDefault,
                             String.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name))), IndentLevel.Zero);

            return deployerOutput;
        }
    }
}
