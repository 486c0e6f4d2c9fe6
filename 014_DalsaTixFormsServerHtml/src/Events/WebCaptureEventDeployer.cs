/*
 * Generates JavaScript for a web capture action, which runs one named command on a web capture
 * control found by name. Deploy picks one of two function templates by the action's mode and fills
 * in the command, callback, control and event names plus an error handler. It then adds the
 * function text to the output's web capture collection. Callback-style functions take userData and
 * callNextBatch and hand the control a callback that resumes the batch, while plain functions only
 * invoke the command. DeployClientSideScript emits the per-language and default call statements,
 * each passing userData and an @NEXT_BATCH_REF@ token left unfilled here.
 */
namespace DalsaTix.FormsServer.Html.Events
{
    #region Namespaces

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Forms;

    #endregion

    public class WebCaptureEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// Placeholders are filled in two stages: the command and callback names inside
        /// ReplaceWCCConstantsWithActionName, then the control and event names in Deploy.
        /// </summary>
        private const string WebCaptureEventName = "@WEB_CAPTURE_EVENT_NAME@";
        private const string WebCaptureControlName = "@NAME@";
        private const string WebCaptureControlActionName = "@ACTIONNAME@";
        private const string WebCaptureControlCallbackMethodName = "@CALLBACKMETHODNAME@";

        /// <summary>
        /// The command call receives a callback that runs callNextBatch(userData) only when
        /// callNextBatch is defined, so a chained batch continues only once the control invokes
        /// that callback. The var declarations sit inside try, but JavaScript var is
        /// function-scoped, so webCaptureControl and the callback stay visible to the call placed
        /// after catch.
        /// </summary>
        private const string ActionTemplateWithCallbackFunction =
            @"
                var webCaptureEvent_@WEB_CAPTURE_EVENT_NAME@ = function (userData, callNextBatch) {  
                    Forms.Common.Common.LogMessage('@FormName@: Start of @WEB_CAPTURE_EVENT_NAME@ : ');
                    try
                    {
                    var webCaptureControl = thisForm.controlManager.getControlByName('@NAME@');
                    var @CALLBACKMETHODNAME@Callback = function () {
                        if (callNextBatch != undefined) {
                            callNextBatch(userData);
                        }
                    };
                    }
                    catch(err)
                    {
                       @EXCEPTION@
                    }

                    webCaptureControl.@ACTIONNAME@(@CALLBACKMETHODNAME@Callback);

                    Forms.Common.Common.LogMessage('@FormName@: End of @WEB_CAPTURE_EVENT_NAME@ : ');
                  };
                @WebCaptureEvents@";

        /// <summary>
        /// The command is called with no arguments. The function takes no parameters, never calls
        /// callNextBatch and has no try/catch.
        /// </summary>
        private const string ActionTemplate =
            @"
                var webCaptureEvent_@WEB_CAPTURE_EVENT_NAME@ = function () {  
                    Forms.Common.Common.LogMessage('@FormName@: Start of @WEB_CAPTURE_EVENT_NAME@ : ');

                       var webCaptureControl = thisForm.controlManager.getControlByName('@NAME@');
                       webCaptureControl.@ACTIONNAME@();
                   Forms.Common.Common.LogMessage('@FormName@: End of @WEB_CAPTURE_EVENT_NAME@ : ');
                  };
                @WebCaptureEvents@";

        private static readonly string CallFunctionValue =
    "webCaptureEvent_{0}(userData, @NEXT_BATCH_REF@);" + Environment.NewLine;

        public WebCaptureEventDeployer(FormAction formEvent, FormControl formControl) : base(formEvent, formControl) { }

        public override FormEventDeployerOutput Deploy(Forms.FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            FormEventDeployerOutput formEventDeployerOutput = base.Deploy(output);

            // Only WebCaptureAction events produce a function; for null or any other event type,
            // only the base result is returned.
            if (this.FormEvent != null && this.FormEvent is WebCaptureAction)
            {
                WebCaptureAction action = this.FormEvent as WebCaptureAction;
                StringBuilder webCaptureEvent = new StringBuilder();
                // Each mode pairs a PascalCase command either with ActionTemplate and an empty
                // callback name, or with the callback template and a camelCase callback prefix.
                // For example, ZoomIn yields "var zoomInCallback = function ..." and
                // "webCaptureControl.ZoomIn(zoomInCallback);". A mode with no case leaves the
                // builder empty, so the replacements below change nothing and an empty string is
                // added to output.
                switch (action.ActionMode)
                {
                    case WebCaptureActionMode.AddPagesFromFile:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplate, "AddPagesFromFile", string.Empty);
                        break;
                    case WebCaptureActionMode.AddPagesFromScanner:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplate, "AddPagesFromScanner", string.Empty);
                        break;
                    case WebCaptureActionMode.ZoomBestFit:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplateWithCallbackFunction, "ZoomBestFit", "zoomBestFit");
                        break;
                    case WebCaptureActionMode.DeleteSelectedPage:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplateWithCallbackFunction, "DeleteSelectedPage", "deleteSelectedPage");
                        break;
                    case WebCaptureActionMode.DrawFreehandAnnotation:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplate, "DrawFreehandAnnotation", string.Empty);
                        break;
                    case WebCaptureActionMode.DrawHighlightAnnotation:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplate, "DrawHighlightAnnotation", string.Empty);
                        break;
                    case WebCaptureActionMode.DrawLineAnnotation:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplate, "DrawLineAnnotation", string.Empty);
                        break;
                    case WebCaptureActionMode.DrawRedactionAnnotation:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplate, "DrawRedactionAnnotation", string.Empty);
                        break;
                    case WebCaptureActionMode.DrawTextAnnotation:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplate, "DrawTextAnnotation", string.Empty);
                        break;
                    case WebCaptureActionMode.ZoomFitWidth:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplateWithCallbackFunction, "ZoomFitWidth", "zoomFitWidth");
                        break;
                    case WebCaptureActionMode.ZoomActualSize:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplateWithCallbackFunction, "ZoomActualSize", "zoomActualSize");
                        break;
                    case WebCaptureActionMode.ImportFiles:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplate, "ImportFiles", string.Empty);
                        break;
                    case WebCaptureActionMode.MoveSelectedPageDown:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplateWithCallbackFunction, "MoveSelectedPageDown", "moveSelectedPageDown");
                        break;
                    case WebCaptureActionMode.MoveSelectedPageUp:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplateWithCallbackFunction, "MoveSelectedPageUp", "moveSelectedPageUp");
                        break;
                    case WebCaptureActionMode.ShowNextPage:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplateWithCallbackFunction, "ShowNextPage", "showNextPage");
                        break;
                    case WebCaptureActionMode.ShowPreviousPage:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplateWithCallbackFunction, "ShowPreviousPage", "showPreviousPage");
                        break;
                    case WebCaptureActionMode.SaveAndCleanup:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplateWithCallbackFunction, "SaveAndCleanup", "saveAndCleanup");
                        break;
                    case WebCaptureActionMode.Scan:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplate, "Scan", string.Empty);
                        break;
                    case WebCaptureActionMode.SelectScanner:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplate, "SelectScanner", string.Empty);
                        break;
                    case WebCaptureActionMode.ZoomIn:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplateWithCallbackFunction, "ZoomIn", "zoomIn");
                        break;
                    case WebCaptureActionMode.ZoomOut:
                        ReplaceWCCConstantsWithActionName(webCaptureEvent, ActionTemplateWithCallbackFunction, "ZoomOut", "zoomOut");
                        break;
                }
                // Both templates contain these two placeholders, so they are replaced after the
                // template is chosen, each value passed through ReplaceCharacters.
                webCaptureEvent.Replace(WebCaptureControlName, GeneralConstants.ReplaceCharacters(action.WebCaptureControl.ControlName));
                webCaptureEvent.Replace(WebCaptureEventName, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name));

                // Formats a localized string with the raw identity name (not passed through
                // ReplaceCharacters) inside a JavaScript double-quoted literal, then appends
                // err.message.
                var exception = string.Format(CultureInfo.InvariantCulture, "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message", FormEvent.Identity.Name);
                // The braces are passed as format arguments so string.Format does not read them as
                // format items. The result is "if (loading) { Redirect(thisForm, message); } else
                // {", where the redirect goes through onFormLoadFailure while the form is loading.
                var exceptionHandler = string.Format(CultureInfo.InvariantCulture, "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) \r\n                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); \r\n                   {2} else {3}", "{", exception, "}", "{");
                // The else block reports the message through GeneralConstants.GetErrorMessage, and
                // the closing brace added next completes it.
                exceptionHandler += Environment.NewLine + GeneralConstants.GetErrorMessage(exception);
                exceptionHandler += Environment.NewLine + "}";

                // ExceptionsPlaceholder is inherited from the base class; text without it is left
                // as is.
                webCaptureEvent.Replace(ExceptionsPlaceholder, exceptionHandler);

                // The function text goes to output in its own FormDeployerOutput; the returned
                // result is not changed here.
                FormDeployerOutput scriptFormDeployerOutput = new FormDeployerOutput();
                scriptFormDeployerOutput.ClientSideCode.Append(webCaptureEvent.ToString());
                output.AddWebCaptureEvents(scriptFormDeployerOutput);
            }

            return formEventDeployerOutput;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            FormEventDeployerOutput formEventDeployerOutput = base.Deploy(output);

            // The statement order is DefaultVariable, then level-1 conditions, then level-2
            // conditions, then the default call.
            formEventDeployerOutput.ClientSideCode.AddCodeStatement(this.DefaultVariable, IndentLevel.Zero);

            // Each language other than "Default" gets a condition keyed on its lower-cased name,
            // while the function suffix keeps the original casing. For example, "Scan1" with "EN"
            // gives key "en" and the call "webCaptureEvent_Scan1_EN_(userData,
            // @NEXT_BATCH_REF@);", if ReplaceCharacters leaves them unchanged.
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

            // The second pass uses the same languages in the same order with the level-2 condition
            // template.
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
            // The default branch calls the unsuffixed function, for example
            // "webCaptureEvent_Scan1(userData, @NEXT_BATCH_REF@);".
            formEventDeployerOutput.ClientSideCode.AddCodeStatement(string.Format(System.Globalization.CultureInfo.InvariantCulture, FunctionCallDefault,
               string.Format(System.Globalization.CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name))), IndentLevel.Zero);

            return formEventDeployerOutput;
        }

        /// <summary>
        /// Appends the template, then replaces the command and callback placeholders across the
        /// whole builder. Deploy calls this once on an empty builder, so only that template
        /// changes. ActionTemplate has no callback placeholder, so the empty callback name passed
        /// for plain modes has no effect.
        /// </summary>
        private void ReplaceWCCConstantsWithActionName(StringBuilder webCaptureEvent, string template, string controlActionName, string controlCallbackMethodName)
        {
            webCaptureEvent.Append(template);
            webCaptureEvent.Replace(WebCaptureControlActionName, controlActionName);
            webCaptureEvent.Replace(WebCaptureControlCallbackMethodName, controlCallbackMethodName);
        }
    }
}
