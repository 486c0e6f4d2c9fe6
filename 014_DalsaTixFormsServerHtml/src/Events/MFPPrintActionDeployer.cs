/*
 * Generates client-side JavaScript for a form action that starts an MFP print of a document and
 * resumes the current event batch once printing completes. Deploy fills a script template with the
 * action's document URL and name sources and hands the result to the form output's MFP print
 * events. DeployClientSideScript emits the calls that invoke that script, per language condition
 * and by default. Both replace @EVENT_NAME@ tokens with the ReplaceCharacters form of the action
 * name, so GetCallBackFunctionName must stay in step with the function names the template
 * produces.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Events
{
    internal class MFPPrintActionDeployer : FormEventDeployer
    {
        private const string CallBackFunctionNameFormat = "mfpPrint_@EVENT_NAME@_Callback";

        private const string StartMFPPrintFunction = "window.galtarix.mfp.startMfpPrint";

        private const string Template = @"
            var mfpPrint_@EVENT_NAME@ = function (userData) {    
                var docUrl = thisForm.dataHelper.retrieveData('@DocUrl@', Forms.Constants.TYPE.@DocUrlType@);
                if(docUrl != undefined && docUrl != null && docUrl.length > 0 && (docUrl.lastIndexOf('/') != docUrl.length - 1))
                {
                    docUrl = docUrl + '/';
                }
                var docName = thisForm.dataHelper.retrieveData('@DocName@', Forms.Constants.TYPE.@DocNameType@);
                var filePath = docUrl.concat(docName); 

                  var mfpPrintCompletedCallBack = function() {
                        @CallBack@(userData); // to resume the current eventbatch execution
                    }

               @StartMFPPrintFunction@(Forms.Common.Common.GetSessionID(), GetURLUptoBaseDirectory(), filePath, mfpPrintCompletedCallBack);
            }; 
            @MFPPrintEvents@";

        private static readonly string CallFunctionValue = "mfpPrint_@EVENT_NAME@(userData);" +
                                                           Environment.NewLine;

        public MFPPrintActionDeployer(FormAction formEvent, FormControl formControl)
            : base(formEvent, formControl)
        {
            // Attention:  Do not pass the events collection to the base class.
            // By design, form control events are accessible via the 
            // form control object.  Therefore, we don't want our
            // base class to resolve the event for us since the form
            // event we are passing does not come from the form itself but
            // rather the form control.
        }

        /// <summary>
        /// Public so other code can name the same callback that the generated print script calls
        /// when printing completes.
        /// </summary>
        public static string GetCallBackFunctionName(string actionName)
        {
            return CallBackFunctionNameFormat.Replace("@EVENT_NAME@", GeneralConstants.ReplaceCharacters(actionName));
        }

        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            // The base result is returned unchanged; the generated print function is added to
            // output instead.
            FormEventDeployerOutput results = base.Deploy(output);

            if (FormEvent != null)
            {
                // Only DocumentUrl and DocumentName are read from the action; each supplies a name
                // and a source indicator that selects the data type retrieveData uses.
                MFPPrintAction action = FormEvent as MFPPrintAction;

                StringBuilder code = new StringBuilder();
                code.Append(Template);
                // The callback name is resolved first, as the event batch names it; the
                // remaining @EVENT_NAME@ tokens get the ReplaceCharacters form.
                code.Replace("@CallBack@", GetCallBackFunctionName(FormEvent.Identity.Name));
                code.Replace("@DocUrl@", GeneralConstants.FormatText(action.DocumentUrl.Name));
                code.Replace("@DocUrlType@", GeneralConstants.GetParameterSourceIndicator(action.DocumentUrl.Source));
                code.Replace("@DocName@", GeneralConstants.FormatText(action.DocumentName.Name));
                code.Replace("@DocNameType@", GeneralConstants.GetParameterSourceIndicator(action.DocumentName.Source));
                code.Replace("@EVENT_NAME@", GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));
                code.Replace("@StartMFPPrintFunction@", StartMFPPrintFunction);
                // The script is wrapped in its own output so it is registered through
                // AddMFPPrintEvents rather than appended to the result's client code.
                FormDeployerOutput codeOutput = new FormDeployerOutput();
                codeOutput.ClientSideCode.Append(code.ToString());

                output.AddMFPPrintEvents(codeOutput);
            }

            return results;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // Execute the base class's deployment
            FormEventDeployerOutput results = base.Deploy(output);
            results.ClientSideCode.AddCodeStatement(DefaultVariable);

            // Deploy the logic which allows for evaluation of the conditional language codes
            foreach (EventLanguage eventLang in FormEvent.Languages)
            {
                // The comparison is ordinal and case-sensitive, so only the exact string Default
                // is skipped; that case is served by the unconditional call added at the end.
                if (!String.Equals(eventLang.Language, "Default"))
                {
                    results.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture,
                        FunctionCallConditionLevel1,
                        eventLang.Language.ToLowerInvariant(),
                        CallFunctionValue));
                    // Runs right after each statement is added, so the tokens still present belong
                    // to that statement; for action Print1 and language FR the call becomes
                    // mfpPrint_Print1_FR_(userData), assuming ReplaceCharacters leaves both names
                    // unchanged.
                    results.ClientSideCode.ReplaceCodePlaceholder("@EVENT_NAME@",
                        GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(eventLang.Language) + "_");
                }
            }

            // Deploy the second level condition version of the script
            foreach (EventLanguage eventLang in FormEvent.Languages)
            {
                if (!String.Equals(eventLang.Language, "Default"))
                {
                    // Repeats the per-language pass with the second-level condition template, so
                    // each non-default language gets two conditional calls.
                    results.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture,
                        FunctionCallConditionLevel2,
                        eventLang.Language.ToLowerInvariant(),
                        CallFunctionValue));
                    results.ClientSideCode.ReplaceCodePlaceholder("@EVENT_NAME@",
                        GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(eventLang.Language) + "_");
                }
            }

            // Deploy the default condition version of the script (i.e. could always be called)
            results.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture,
                    FunctionCallDefault,
                    String.Format(CultureInfo.InvariantCulture, CallFunctionValue, FormEvent.Identity.Name)));
            // The default call gets the sanitized name with no language suffix, e.g.
            // mfpPrint_Print1(userData), matching the function Deploy defines.
            results.ClientSideCode.ReplaceCodePlaceholder("@EVENT_NAME@", GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));

            return results;
        }
    }
}
