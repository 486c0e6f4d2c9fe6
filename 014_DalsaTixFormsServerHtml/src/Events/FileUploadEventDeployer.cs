/*
 * Generates client-side script for a file-upload action. Deploy fills a JavaScript function
 * template named after the cleaned action name; its body calls UploadFiles with a JSON array of
 * the action's control names. Its catch block redirects through the form's load-failure handler
 * while a form is loading, otherwise runs GeneralConstants' error-message code, and then resumes
 * layouts. The filled function goes into a separate FormDeployerOutput registered as file-upload
 * events, while the returned output carries only the base result. DeployClientSideScript emits
 * language-conditioned and default calls to that function, passing the control variable and a
 * next-batch placeholder.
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
using System.Security;
using System.Web.Script.Serialization;
using System.Text;
using System.Linq;

#endregion Using Directives

namespace DalsaTix.FormsServer.Html.Events
{
    public class FileUploadEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// Replaced in Template by the cleaned action name, forming the function name and the log
        /// texts.
        /// </summary>
        private const string FileUploadEventName = "@FILE_UPLOAD_EVENT_NAME@";
        /// <summary>
        /// Replaced in Template by the UploadFiles call that forms the try body.
        /// </summary>
        private const string Settings = "@SETTINGS@";

        /// <summary>
        /// {0} receives the JSON array of control names, e.g. ["txtA","txtB"]; control and
        /// callBatch are the parameters of the generated function.
        /// </summary>
        private static readonly string FileUploadTemplateJs = "\tUploadFiles(control, '{0}', thisForm, callBatch);" + Environment.NewLine;
        private static readonly string CallFunctionValue = "fileUploadEvent_{0}({1}, @NEXT_BATCH_REF@);" + Environment.NewLine;

        private const string Template = @"
                var fileUploadEvent_@FILE_UPLOAD_EVENT_NAME@ = function (control, callBatch) {    
                     Forms.Common.Common.LogMessage('@FormName@: Start of @FILE_UPLOAD_EVENT_NAME@ : ');
                  try
                    {
                        @SETTINGS@    
                        ResumeFormLayouts();
                    }
                    catch(err)
                    {
                        @EXCEPTION@
                    }
                    Forms.Common.Common.LogMessage('@FormName@: End of @FILE_UPLOAD_EVENT_NAME@ : ');
                };
                @FileUploadEvents@";

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "This is fine here")]
        private Form form;

        public FileUploadEventDeployer(DalsaTix.Core.Model.Forms.Events.FormAction formEvent, DalsaTix.Core.Model.Forms.Controls.FormControl formControl, DalsaTix.Core.Model.Forms.Form form)
            :
            base(formEvent, formControl)
        {
            this.form = form;
            FormControl = formControl;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            FormEventDeployerOutput deployerOutput = base.Deploy(output);

            // With no action nothing is registered as a file-upload event and only the base output
            // is returned.
            if (FormEvent != null)
            {
                StringBuilder template = new StringBuilder();
                StringBuilder fileUploadTemplate = new StringBuilder();
                template.Append(FileUploadEventDeployer.Template);

                // StringBuilder.Replace changes every occurrence, so the function name and both
                // log messages all receive the cleaned name.
                template.Replace(FileUploadEventName, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));

                // Control names keep the action's order; an action with no controls serializes to
                // an empty JSON array.
                string[] additionalControlNames = new string[FormEvent.Controls.Count];
                for (var index = 0; index < FormEvent.Controls.Count; index++)
                {
                    ControlIdentity identity = FormEvent.Controls[index];
                    additionalControlNames[index] = identity.ControlName;
                }
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                String serializedString = serializer.Serialize(additionalControlNames);

                // The client looks the message up by a fixed key and formats it with the raw,
                // uncleaned action name, then appends the caught error's message.
                string localizedString = string.Format(
                    CultureInfo.InvariantCulture,
                    "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message",
                    FormEvent.Identity.Name);

                // Braces are passed in as format arguments so literal { and } can appear without
                // escaping. The result opens the redirect branch, closes it and opens an else
                // block.
                string formLoadFailureCode = string.Format(CultureInfo.InvariantCulture,
                    @"if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) 
                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); 
                   {2} else {3}", "{", localizedString, "}", "{");

                // The else block holds the error-message code and is closed on the next line.
                formLoadFailureCode = formLoadFailureCode + Environment.NewLine + GeneralConstants.GetErrorMessage(localizedString);
                formLoadFailureCode = formLoadFailureCode + Environment.NewLine + @"}";

                // Layouts are resumed after the if/else, so both the redirect and the error branch
                // end by resuming them.
                formLoadFailureCode = formLoadFailureCode + Environment.NewLine + "ResumeFormLayouts();" + Environment.NewLine;

                // The already formatted UploadFiles call becomes the whole try body through the
                // settings placeholder.
                fileUploadTemplate.AppendFormat(CultureInfo.InvariantCulture, String.Format(CultureInfo.InvariantCulture, FileUploadEventDeployer.FileUploadTemplateJs, serializedString));

                template.Replace(Settings, fileUploadTemplate.ToString());

                template.Replace(ExceptionsPlaceholder, formLoadFailureCode);

                // Kept apart from deployerOutput so the function is registered only through
                // AddFileUploadEvents.
                FormDeployerOutput fileUploadOutput = new FormDeployerOutput();

                fileUploadOutput.ClientSideCode.Append(template.ToString());
                output.AddFileUploadEvents(fileUploadOutput);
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
            // language, while the suffix uses the language cleaned by ReplaceCharacters, with the
            // control variable passed as the first argument.
            foreach (var language in FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    deployerOutput.ClientSideCode.AddCodeStatement(
                             String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, language.Language.ToLowerInvariant(),
                                  String.Format(CultureInfo.InvariantCulture, FileUploadEventDeployer.CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_", ControlVariableName)), IndentLevel.Zero);
                }
            }

            // Second pass repeats the same calls in the same order with the level-two condition
            // format.
            foreach (var language in FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    deployerOutput.ClientSideCode.AddCodeStatement(
                             String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, language.Language.ToLowerInvariant(),
                                 String.Format(CultureInfo.InvariantCulture, FileUploadEventDeployer.CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_", ControlVariableName)), IndentLevel.Zero);
                }
            }
            // The default call uses the cleaned event name and IndentLevel.Five, while the language
            // branches use IndentLevel.Zero.
            deployerOutput.ClientSideCode.AddCodeStatement(
                 String.Format(CultureInfo.InvariantCulture, FunctionCallDefault,
                              String.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name), ControlVariableName)), 
                              IndentLevel.Five);

            return deployerOutput;
        }
    }
}
