/*
 * Generates client-side JavaScript for a refresh-page-rendition form action. Deploy fills a
 * function template named after the action. The function's body gets the main view as
 * CaptureControl and calls its refreshRenditions. Deploy then hands that definition to the
 * output's refresh-page-rendition collection. DeployClientSideScript emits the call statements:
 * level-1 and then level-2 conditions for each language other than "Default", and finally an
 * unconditional default call.
 */
namespace DalsaTix.FormsServer.Html.Events
{
    #region Namespaces

    using System;
    using Agility.Common.Validation;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Forms;
    using System.Text;
    using System.Diagnostics.CodeAnalysis;

    #endregion

    public class RefreshPageRenditionActionDeployer : FormEventDeployer
    {
        /// <summary>
        /// Template placeholder that Deploy replaces with the action's identity name after
        /// ReplaceCharacters; it appears in the function name and in both log messages.
        /// </summary>
        private const string RefreshPageRenditionEventName = "@REFRESH_PAGE_RENDITION_EVENT_NAME@";
        /// <summary>
        /// Placeholder for the function body; Deploy puts the CaptureControl declaration and then
        /// the refreshRenditions call here.
        /// </summary>
        private const string RefreshPageRenditionEvents = "@RefreshPageRenditionEvents@";
        private const string Template = @"
                var refreshPageRenditionEvent_@REFRESH_PAGE_RENDITION_EVENT_NAME@ = function () {  
                    Forms.Common.Common.LogMessage('@FormName@: Start of @REFRESH_PAGE_RENDITION_EVENT_NAME@ : ');
                @RefreshPageRenditionEvents@
                  Forms.Common.Common.LogMessage('@FormName@: End of @REFRESH_PAGE_RENDITION_EVENT_NAME@ : ');
                };@RefreshPageRenditionEventName@";
        private static readonly string RefreshPageRenditionFunctionCallTemplateJs = "\t CaptureControl.refreshRenditions();" + Environment.NewLine;
        private static readonly string ControlValueTemplateJs = "\t var CaptureControl = CEBPM.controller.AppConfig.getMainView();" + Environment.NewLine;
        /// <summary>
        /// {0} is the function-name suffix; for example, {0} = "Refresh" gives
        /// "refreshPageRenditionEvent_Refresh();" followed by a newline.
        /// </summary>
        private static readonly string CallFunctionValue = "refreshPageRenditionEvent_{0}();" + Environment.NewLine;

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "form",
      Justification = "Required")]
        public RefreshPageRenditionActionDeployer(FormAction formEvent, FormControl formControl, DalsaTix.Core.Model.Forms.Form form) : base(formEvent, formControl) { }

        public override FormEventDeployerOutput Deploy(Forms.FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            FormEventDeployerOutput formEventDeployerOutput = base.Deploy(output);

            // With no action, nothing is generated and only the base result is returned.
            if (FormEvent != null)
            {
                StringBuilder actionCode = new StringBuilder();
                StringBuilder actionFunctionCallCode = new StringBuilder();
                actionCode.Append(Template);
                actionCode.Replace(RefreshPageRenditionEventName,
                    GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name));

                string refreshPageRenditionTemplateJs = RefreshPageRenditionFunctionCallTemplateJs;
                // The declaration goes first so that CaptureControl exists when refreshRenditions
                // runs. ControlValueTemplateJs has no format items, so both formatting calls leave
                // it unchanged.
                actionFunctionCallCode.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, string.Format(System.Globalization.CultureInfo.InvariantCulture, ControlValueTemplateJs));
                actionFunctionCallCode.Append(refreshPageRenditionTemplateJs);
                actionCode = actionCode.Replace(RefreshPageRenditionEvents, actionFunctionCallCode.ToString());

                // The definition travels in its own FormDeployerOutput added to output, not in the
                // returned result, which this method does not change.
                FormDeployerOutput scriptFormDeployerOutput = new FormDeployerOutput();
                scriptFormDeployerOutput.ClientSideCode.Append(actionCode.ToString());
                output.AddRefreshPageRenditionEvents(scriptFormDeployerOutput);
            }

            return formEventDeployerOutput;
        }



        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            FormEventDeployerOutput formEventDeployerOutput = base.Deploy(output);

            // DefaultVariable is emitted before any condition statement.
            formEventDeployerOutput.ClientSideCode.AddCodeStatement(this.DefaultVariable, IndentLevel.Zero);

            // This first pass adds a level-1 condition for each language other than "Default" (an
            // ordinal, case-sensitive comparison). The key is the lower-cased language and the
            // call is to the suffixed function. For example, name "Refresh" with language "FR"
            // gives key "fr" and "refreshPageRenditionEvent_Refresh_FR_();", if ReplaceCharacters
            // leaves both unchanged.
            foreach (EventLanguage currentLanguage in this.FormEvent.Languages)
            {
                if (currentLanguage.Language != "Default")
                {
                    formEventDeployerOutput.ClientSideCode.AddCodeStatement(
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, FunctionCallConditionLevel1,
                            currentLanguage.Language.ToLowerInvariant(),
                            string.Format(System.Globalization.CultureInfo.InvariantCulture, CallFunctionValue
                            , GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(currentLanguage.Language) + "_")), IndentLevel.Zero);
                }
            }

            // The second pass visits the same languages in the same order, using the level-2
            // condition template.
            foreach (EventLanguage currentLanguage in this.FormEvent.Languages)
            {
                if (currentLanguage.Language != "Default")
                {
                    formEventDeployerOutput.ClientSideCode.AddCodeStatement(
                        string.Format(System.Globalization.CultureInfo.InvariantCulture, FunctionCallConditionLevel2,
                            currentLanguage.Language.ToLowerInvariant(),
                            string.Format(System.Globalization.CultureInfo.InvariantCulture, CallFunctionValue
                            , GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(currentLanguage.Language) + "_")), IndentLevel.Zero);
                }
            }
            // The unsuffixed call comes last, in the FunctionCallDefault branch.
            formEventDeployerOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, FunctionCallDefault,
               string.Format(System.Globalization.CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name))), IndentLevel.Zero);

            return formEventDeployerOutput;
        }
    }
}
