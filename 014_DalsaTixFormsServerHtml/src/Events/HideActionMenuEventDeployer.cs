/*
 * Turns a hide-action-menu form action into client-side JavaScript in two steps. Deploy fills a
 * template that defines a function named after the action, which logs, calls hide() on the menu's
 * variable and logs again, and hands that snippet to the form output through
 * AddHideActionMenuEvents. DeployClientSideScript emits the calls: two condition levels for each
 * non-Default language, then a default call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;
using Form = DalsaTix.Core.Model.Forms.Form;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// This is the deployer for the Hide Action Menu event.
    /// </summary>
    public class HideActionMenuEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// Marker in the template that is replaced by the sanitized action name, so the function
        /// and its log lines carry the same name the calls are built from.
        /// </summary>
        private const string ActionName = "@HIDEACTIONMENU_ACTION_NAME@";
        private const string Template = "\r\n                var HideActionMenuEvent_@HIDEACTIONMENU_ACTION_NAME@ = function (userData) {\r\n                  \r\n                    Forms.Common.Common.LogMessage('@FormName@: Start of @HIDEACTIONMENU_ACTION_NAME@ : ');\r\n                  @MENUNAME_MENUID@.hide();\r\n                  Forms.Common.Common.LogMessage('@FormName@: End of @HIDEACTIONMENU_ACTION_NAME@ : ');\r\n                };\r\n                @HideActionMenuEvents@";
        /// <summary>
        /// The {0} slot takes the function-name suffix; for an action named Hide1, if
        /// ReplaceCharacters leaves it unchanged, this yields HideActionMenuEvent_Hide1(userData);
        /// followed by a newline.
        /// </summary>
        private static readonly string CallFunctionValue = "HideActionMenuEvent_{0}(userData);" + Environment.NewLine;
        /// <summary>
        /// Replaced by the sanitized menu name and id joined with an underscore, so a menu named
        /// Menu with id 7 gives Menu_7.hide().
        /// </summary>
        private const string ActionMenuNameAndId = "@MENUNAME_MENUID@";

        /// <summary>
        /// The form argument is accepted but not used, since the base constructor takes only the
        /// event and the control.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="form", Justification="OK")]
        public HideActionMenuEventDeployer(FormAction formEvent, FormControl formControl, Form form)
            : base(formEvent, formControl)
        {
        }

        /// <summary>
        /// Deploys the event.
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            // A null output throws here, before the base deployment runs.
            ArgumentValidator.ValidateForNotNull("output", output);

            FormEventDeployerOutput deployment = base.Deploy(output);

            // Without an event, only the base deployment is returned and no function is emitted.
            if (FormEvent != null)
            {
          
                StringBuilder clientSideCode = new StringBuilder();
                clientSideCode.Append(Template);
                clientSideCode.Replace(ActionName, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));

                // Replace the action menu name in code
                HideActionMenuAction hideActionMenu = (HideActionMenuAction)FormEvent;
                // The cast throws if FormEvent is not a HideActionMenuAction.
                clientSideCode.Replace(ActionMenuNameAndId, GeneralConstants.ReplaceCharacters(hideActionMenu.ActionMenuIdentity.Name) + "_" + GeneralConstants.ReplaceCharacters(hideActionMenu.ActionMenuIdentity.Id));
                // The snippet goes into a separate output object that is passed to
                // AddHideActionMenuEvents, rather than into the returned deployment.
                FormDeployerOutput actionMenuOutput = new FormDeployerOutput();
                actionMenuOutput.ClientSideCode.Append(clientSideCode.ToString());
                output.AddHideActionMenuEvents(actionMenuOutput);

            }
           
            return deployment;
        }
       
        /// <summary>
        /// This is to deploy an Hide ActionMenu event script.
        /// </summary>
        /// <param name="output"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            FormEventDeployerOutput deployment = base.Deploy(output);

            // The default variable statement is written before any conditional call.
            deployment.ClientSideCode.AddCodeStatement(DefaultVariable);

            // For language fr and action Hide1, the level-1 condition receives fr in lowercase and
            // the call HideActionMenuEvent_Hide1_fr_(userData);.
            foreach (EventLanguage language in FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    deployment.ClientSideCode.AddCodeStatement(
                        String.Format(
                            CultureInfo.InvariantCulture,
                            FunctionCallConditionLevel1,
                            language.Language.ToLowerInvariant(),
                            String.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_")));
                }
            }

            // A second pass over the same languages writes the level-2 conditions in the same
            // order.
            foreach (EventLanguage language in FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    deployment.ClientSideCode.AddCodeStatement(
                        String.Format(
                            CultureInfo.InvariantCulture,
                            FunctionCallConditionLevel2,
                            language.Language.ToLowerInvariant(),
                            String.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_")));
                }
            }

            // The final default call uses the name with no language suffix, which matches the
            // function that Deploy defines.
            deployment.ClientSideCode.AddCodeStatement(
                String.Format(
                    CultureInfo.InvariantCulture,
                    FunctionCallDefault,
                    String.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name))));
            return deployment;
        }
    }
}
