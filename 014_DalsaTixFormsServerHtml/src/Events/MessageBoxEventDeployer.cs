/*
 * Generates the client-side JavaScript for a form's message box action and hands it to the form
 * deployer output. Deploy chooses an alert, prompt or confirm script template by the action's
 * message type and fills its title, text and option slots with data-helper lookups. For each
 * button that has actions it also builds a named handler function and adds server-side batch calls
 * to the returned output. The filled script is wrapped in a MessageBoxEvent_ function with
 * try/catch error handling and passed to AddMessageBoxEvents. DeployClientSideScript emits the
 * statements that call that function per language, using the form, device and event deployer
 * stored by the constructor.
 */
namespace DalsaTix.FormsServer.Html.Events
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
    using DalsaTix.FormsServer.Html.Forms;

    /// <summary>
    /// This class deploys the message box event.
    /// </summary>
    public class MessageBoxEventDeployer : FormEventDeployer
    {
        #region Private Static Instance Variables

        // Placeholder values
        private const string MessageBoxActionName = "@MESSAGEBOX_ACTION_NAME@";

        /// <summary>
        /// Replaced in Template by all button handler functions gathered in eventsBatchCode during
        /// Deploy.
        /// </summary>
        private const string MessageBoxButtonActionsCode = "@MESSAGEBOX_BUTTON_ACTIONS@";
        private const string MessageBoxCode = "@MESSAGEBOX_CODE@";
        private const string MessageTitleCode = "@TITLE@";

        /// <summary>
        /// The OK slot is filled with a handler call only when the OK button has actions; otherwise
        /// it is replaced with an empty string and the callback body is empty.
        /// </summary>
        private readonly string AlertScript =
                @"Forms.MessageHelper.DisplayAlert(@TITLE@, @MESSAGE_TEXT@, function(value){
                //SuspendFormLayouts();
                @MESSAGE_ALERT_OK_EVENTS@

                });";

        private const string MessageTextCode = "@MESSAGE_TEXT@";
        private const string MultilineCode = "@MULTILINE@";
        private const string DefaultValueCode = "@DEFAULT_VALUE@";

        /// <summary>
        /// Each button slot ends up holding either an empty string or a call such as
        /// messageBox_Ok_ButtonEvent_Save(userData); for an identity name that ReplaceCharacters
        /// leaves as Save.
        /// </summary>
        private const string MessageAlertOkEventsPlaceholder = "@MESSAGE_ALERT_OK_EVENTS@";
        private const string MessageConfirmationYesEventsPlaceholder = "@MESSAGE_CONFIRMATION_YES_EVENTS@";
        private const string MessageConfirmationNoEventsPlaceholder = "@MESSAGE_CONFIRMATION_NO_EVENTS@";
        private const string MessagePromptOkEventsPlaceholder = "@MESSAGE_PROMPT_OK_EVENTS@";
        private const string MessagePromptCancelEventsPlaceholder = "@MESSAGE_PROMPT_CANCEL_EVENTS@";
        /// <summary>
        /// Filled with a setData call that stores the typed prompt text. It sits before the OK
        /// events in PromptScript, so the OK handlers run after the value is stored.
        /// </summary>
        private const string ReturnVariablePlaceholder = "@RETURN_VARIABLE@";

        // Code
        private const string ConfirmScript = @"Forms.MessageHelper.DisplayConfirmation(@TITLE@, @MESSAGE_TEXT@, function(value){
                //SuspendFormLayouts(); 
                if(value === 'yes'){
                 @MESSAGE_CONFIRMATION_YES_EVENTS@
                }
                else
                {
                 @MESSAGE_CONFIRMATION_NO_EVENTS@
                }
   
            });";

        /// <summary>
        /// In the callback, response tells which button was pressed and sInput holds the typed
        /// text. Only the 'ok' branch stores the input and runs the OK handlers. MULTILINE and
        /// DEFAULT_VALUE become the last two arguments of DisplayPrompt.
        /// </summary>
        private const string PromptScript =
                @"var me = this;
                Forms.MessageHelper.DisplayPrompt(@TITLE@, @MESSAGE_TEXT@, function(response, sInput){
                //SuspendFormLayouts();
                if(response === 'ok'){
                 @RETURN_VARIABLE@
                 @MESSAGE_PROMPT_OK_EVENTS@
                }
                else
                {
                 @MESSAGE_PROMPT_CANCEL_EVENTS@
                }
  
            }, @MULTILINE@, @DEFAULT_VALUE@);";

        private const string Template = @"
                var MessageBoxEvent_@MESSAGEBOX_ACTION_NAME@ = function (userData, callbackFunction) {
                   userData.ShowMessageCallback = callbackFunction; 
                   ResumeFormLayouts();
                   Forms.Common.Common.LogMessage('@FormName@: Start of @MESSAGEBOX_ACTION_NAME@ : ');
                   try
                   {
                     @MESSAGEBOX_CODE@
                   }
                   catch(err)
                   {
                     @EXCEPTION@
                   }
                
                    Forms.Common.Common.LogMessage('@FormName@: Start of @MESSAGEBOX_ACTION_NAME@ : ');
                };
                @MESSAGEBOX_BUTTON_ACTIONS@
                @MessageBoxEvents@";

        /// <summary>
        /// Formatted with the handler name and opened through StartMethod, for example var
        /// messageBox_Ok_ButtonEvent_Save = function (userData).
        /// </summary>
        private const string MessageBoxButtonEventSignature =
                @"var {0} = function (userData)";

        /// <summary>
        /// {0} is the button (Ok, Cancel, Yes or No) and {1} the cleaned identity name, so Cancel
        /// and Save give messageBox_Cancel_ButtonEvent_Save.
        /// </summary>
        private const string EventHandlerMethodName = @"messageBox_{0}_ButtonEvent_{1}";

        /// <summary>
        /// {0} is the function-name suffix and is used twice; {1} is MessageBoxEventName. With Save
        /// and btn_Click the result is MessageBoxEvent_Save(userData,
        /// thisForm.btn_Click_Batch@MESSAGE_BOX_BATCH_COUNTER@_Save_Callback); plus a newline, and
        /// the counter placeholder is kept as text.
        /// </summary>
        private static readonly string CallFunctionValue = string.Concat("MessageBoxEvent_{0}(userData, thisForm.{1}_Batch@MESSAGE_BOX_BATCH_COUNTER@_{0}_Callback);", Environment.NewLine);

        /// <summary>
        /// Turns a handler name into the call placed in a button slot of the message script.
        /// </summary>
        private const string MethodCall = "{0}(userData);";

        // To retrieve control value
        private const string GetControlValueJS = @"thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        // To retreive form control value then assign it to a UI control
        private const string SetControlValue = @"thisForm.dataHelper.setData('{0}', {1}, sInput);";

        #endregion Private Static Instance Variables

        #region Private Instance Memeber Variables

        /// <summary>
        /// Used to expand composite actions and passed on to batch generation.
        /// </summary>
        private Form currentForm;
        private FormTargetDevice targetDevice;
        /// <summary>
        /// Read by MessageBoxEventName to build the callback name used in DeployClientSideScript.
        /// </summary>
        private Deployer.Events.EventDeployment.EventDeployer eventDeployer;

        #endregion Private Instance Member Variables

        #region Constructor

        /// <summary>
        /// initialises an instance of this class.
        /// </summary>
        /// <param name="formEvent">specifies the FormEvent to deploy.</param>
        /// <param name="formControl">specifies the form control that contains the event.</param>
        /// <param name="form">specifies the form.</param>
        /// <param name="formTargetDevice">specifies the form device.</param>
        /// <param name="eventDeployer">specifies the event deployer type.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "form", Justification = "OK")]
        public MessageBoxEventDeployer(FormAction formEvent, FormControl formControl, Form form, FormTargetDevice formTargetDevice, Deployer.Events.EventDeployment.EventDeployer eventDeployer)
            : base(formEvent, formControl)
        {
            // The constructor only stores these values; Deploy and the private helpers read them
            // later.
            this.currentForm = form;
            this.targetDevice = formTargetDevice;
            this.eventDeployer = eventDeployer;
        }

        #endregion Constructor

        /// <summary>
        /// Supplies the {1} part of CallFunctionValue. For a MessageBoxButtonEventDeployer the
        /// result is ControlName_MessageBoxClickAction when a click action is set, otherwise its
        /// JSEventName as it is. For any other deployer it is
        /// ReplaceCharacters(ControlName)_JSEventName. For example, ControlName grid with click
        /// action OkClick gives grid_OkClick. In the button case ControlName is used without
        /// ReplaceCharacters.
        /// </summary>
        private string MessageBoxEventName
        {
            get
            {
                var eventDeployer1 = eventDeployer as MessageBoxButtonEventDeployer;

                if (eventDeployer1 != null)
                {
                    if (!string.IsNullOrEmpty(eventDeployer1.MessageBoxClickAction))
                    {
                        return eventDeployer1.ControlName + "_" + eventDeployer1.MessageBoxClickAction;
                    }

                    return eventDeployer1.JSEventName;
                }
                else
                {
                    return GeneralConstants.ReplaceCharacters(eventDeployer.ControlName) + "_" + eventDeployer.JSEventName;
                }
            }
        }

        #region FormEventDeployer Methods

        /// <summary>
        /// Deploys the server side action.
        /// </summary>
        /// <param name="output">output to add the code to</param>
        /// <returns>The output to add the deployed code to.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "ok")]
        [SuppressMessage("Microsoft.Usage", "CA2241:Provide correct arguments to formatting methods", Justification = "ok")]
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            // The base output created next is what Deploy returns. Server-side button calls are
            // added to it, while the client script goes to output through AddMessageBoxEvents.
            ArgumentValidator.ValidateForNotNull("output", output);
            FormEventDeployerOutput eventScriptCodeOutput = base.Deploy(output);
            // Without a FormEvent no script is built and only the base output is returned.
            if (FormEvent != null)
            {
                StringBuilder messageBoxActionCode = new StringBuilder();
                // The template is copied first, and its placeholders are then replaced inside the
                // builder.
                messageBoxActionCode.Append(Template);

                MessageBoxAction eventMessageBoxAction = FormEvent as MessageBoxAction;
                string messageScript = string.Empty;

                #region Deploy message box button events

                // Need to build separate events for the OK, Yes, No, Ok, and Cancel actions of the 
                // message box.
                DeployerOutput eventsBatchCode = new DeployerOutput();

                // One button deployer serves every button of this action. Its
                // MessageBoxClickAction is set just before each button's client calls are
                // generated, so each batch sees its own button's click name. It is created with an
                // OutOfBrowser event type and the MessageBox control type.
                var _eventDeployer = new MessageBoxButtonEventDeployer(eventMessageBoxAction.Identity.Name, eventMessageBoxAction.Identity.Id, new Core.Model.Forms.Events.FormEvent() { EventType = FormEventType.OutOfBrowser }, FormControlType.MessageBox);
                // A message type outside these three cases leaves messageScript empty, so the
                // MESSAGEBOX_CODE slot is replaced with nothing.
                switch (eventMessageBoxAction.MessageType)
                {
                    case MessageBoxType.Alert:
                        // Title and text are inserted as runtime lookups such as
                        // thisForm.dataHelper.retrieveData('Title', Forms.Constants.TYPE.X), not
                        // as literal strings.
                        messageScript = this.AlertScript.Replace(MessageTitleCode, GetControlValue(eventMessageBoxAction.Title));
                        messageScript = messageScript.Replace(MessageTextCode, GetControlValue(eventMessageBoxAction.MessageText));

                        string okScript = string.Empty;

                        if (eventMessageBoxAction.OkButtonActions != null && eventMessageBoxAction.OkButtonActions.Count > 0)
                        {
                            _eventDeployer.MessageBoxClickAction = "OkClick";
                            // The expanded list replaces the collection on the action itself, so
                            // Deploy changes the model object it was given.
                            eventMessageBoxAction.OkButtonActions = new DeployerHelper().GetCompositeActions(eventMessageBoxAction.OkButtonActions, this.currentForm);
                            okScript = string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, "Ok", GeneralConstants.ReplaceCharacters(eventMessageBoxAction.Identity.Name));
                            // Client and server calls are generated with the bare handler name. It
                            // is turned into a call expression only afterwards, for the message
                            // script.
                            this.DeployClientSideEventCalls(eventsBatchCode, eventMessageBoxAction.OkButtonActions, okScript, _eventDeployer);
                            this.DeployServerSideEventCalls(eventScriptCodeOutput, eventMessageBoxAction.OkButtonActions, okScript);
                            okScript = string.Format(CultureInfo.InvariantCulture, MethodCall, okScript);
                        }

                        messageScript = messageScript.Replace(MessageAlertOkEventsPlaceholder, okScript);
                        break;
                    case MessageBoxType.Prompt:
                        messageScript = PromptScript.Replace(MessageTitleCode, GetControlValue(eventMessageBoxAction.Title));
                        messageScript = messageScript.Replace(MessageTextCode, GetControlValue(eventMessageBoxAction.MessageText));
                        // bool.ToString gives True or False, and lowercasing turns it into the
                        // JavaScript literal true or false.
                        messageScript = messageScript.Replace(MultilineCode, eventMessageBoxAction.IsMultilineMessage.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());
                        messageScript = messageScript.Replace(DefaultValueCode, GetControlValue(eventMessageBoxAction.PromptDefaultValue));

                        string okClick = string.Empty;

                        if (eventMessageBoxAction.OkButtonActions != null && eventMessageBoxAction.OkButtonActions.Count > 0)
                        {
                            _eventDeployer.MessageBoxClickAction = "OkClick";
                            eventMessageBoxAction.OkButtonActions = new DeployerHelper().GetCompositeActions(eventMessageBoxAction.OkButtonActions, this.currentForm);
                            okClick = string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, "Ok", GeneralConstants.ReplaceCharacters(eventMessageBoxAction.Identity.Name));
                            this.DeployClientSideEventCalls(eventsBatchCode, eventMessageBoxAction.OkButtonActions, okClick, _eventDeployer);
                            this.DeployServerSideEventCalls(eventScriptCodeOutput, eventMessageBoxAction.OkButtonActions, okClick);
                            okClick = string.Format(CultureInfo.InvariantCulture, MethodCall, okClick);
                        }

                        string setValue = string.Empty;

                        // The input is stored only when the prompt is mapped to a named item. The
                        // numeric value of Source becomes the second setData argument, so name
                        // City with Source 2 gives thisForm.dataHelper.setData('City', 2,
                        // sInput);.
                        if (eventMessageBoxAction.PromptInput != null && !string.IsNullOrEmpty(eventMessageBoxAction.PromptInput.Name))
                        {
                            setValue = string.Format(CultureInfo.InvariantCulture, SetControlValue, eventMessageBoxAction.PromptInput.Name, (int)eventMessageBoxAction.PromptInput.Source);
                        }

                        messageScript = messageScript.Replace(ReturnVariablePlaceholder, setValue);
                        messageScript = messageScript.Replace(MessagePromptOkEventsPlaceholder, okClick);

                        string cancelClick = string.Empty;

                        if (eventMessageBoxAction.CancelButtonActions != null && eventMessageBoxAction.CancelButtonActions.Count > 0)
                        {
                            // Reassigned so that the cancel batch uses CancelClick instead of the
                            // OkClick set for the OK button.
                            _eventDeployer.MessageBoxClickAction = "CancelClick";
                            eventMessageBoxAction.CancelButtonActions = new DeployerHelper().GetCompositeActions(eventMessageBoxAction.CancelButtonActions, this.currentForm);
                            cancelClick = string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, "Cancel", GeneralConstants.ReplaceCharacters(eventMessageBoxAction.Identity.Name));
                            this.DeployClientSideEventCalls(eventsBatchCode, eventMessageBoxAction.CancelButtonActions, cancelClick, _eventDeployer);
                            this.DeployServerSideEventCalls(eventScriptCodeOutput, eventMessageBoxAction.CancelButtonActions, cancelClick);
                            cancelClick = string.Format(CultureInfo.InvariantCulture, MethodCall, cancelClick);
                        }

                        messageScript = messageScript.Replace(MessagePromptCancelEventsPlaceholder, cancelClick);
                        break;
                    case MessageBoxType.Confirm:
                        messageScript = ConfirmScript.Replace(MessageTitleCode, GetControlValue(eventMessageBoxAction.Title));
                        messageScript = messageScript.Replace(MessageTextCode, GetControlValue(eventMessageBoxAction.MessageText));

                        string yesClick = string.Empty;

                        if (eventMessageBoxAction.YesButtonActions != null && eventMessageBoxAction.YesButtonActions.Count > 0)
                        {
                            // Yes and No are handled in sequence, each setting its own click name
                            // before its calls are generated.
                            _eventDeployer.MessageBoxClickAction = "YesClick";
                            eventMessageBoxAction.YesButtonActions = new DeployerHelper().GetCompositeActions(eventMessageBoxAction.YesButtonActions, this.currentForm);
                            yesClick = string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, "Yes", GeneralConstants.ReplaceCharacters(eventMessageBoxAction.Identity.Name));
                            this.DeployClientSideEventCalls(eventsBatchCode, eventMessageBoxAction.YesButtonActions, yesClick, _eventDeployer);
                            this.DeployServerSideEventCalls(eventScriptCodeOutput, eventMessageBoxAction.YesButtonActions, yesClick);
                            yesClick = string.Format(CultureInfo.InvariantCulture, MethodCall, yesClick);
                        }

                        messageScript = messageScript.Replace(MessageConfirmationYesEventsPlaceholder, yesClick);

                        string noClick = string.Empty;

                        if (eventMessageBoxAction.NoButtonActions != null && eventMessageBoxAction.NoButtonActions.Count > 0)
                        {
                            _eventDeployer.MessageBoxClickAction = "NoClick";
                            eventMessageBoxAction.NoButtonActions = new DeployerHelper().GetCompositeActions(eventMessageBoxAction.NoButtonActions, this.currentForm);
                            noClick = string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, "No", GeneralConstants.ReplaceCharacters(eventMessageBoxAction.Identity.Name));
                            this.DeployClientSideEventCalls(eventsBatchCode, eventMessageBoxAction.NoButtonActions, noClick, _eventDeployer);
                            this.DeployServerSideEventCalls(eventScriptCodeOutput, eventMessageBoxAction.NoButtonActions, noClick);
                            noClick = string.Format(CultureInfo.InvariantCulture, MethodCall, noClick);
                        }

                        messageScript = messageScript.Replace(MessageConfirmationNoEventsPlaceholder, noClick);

                        break;
                }

                // Every handler function built above for this action's buttons is inserted after
                // the wrapper function.
                messageBoxActionCode.Replace(MessageBoxButtonActionsCode, eventsBatchCode.ClientSideCode.Code);

                #endregion Deploy message box button actions

                // The filled alert, prompt or confirm script becomes the body of the try block.
                messageBoxActionCode.Replace(MessageBoxCode, messageScript);

                #region deploy the message box exception handling

                // JavaScript expression that formats a localized message with the event name and
                // appends err.message. The locale key is passed as it stands.
                string messagetemp = string.Format(CultureInfo.InvariantCulture, "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message", FormEvent.Identity.Name);
                // Braces are passed as format arguments so that the format string does not need
                // escaped braces. The text ends with an open else block, which the next two lines
                // complete.
                string exceptionHandling = string.Format(CultureInfo.InvariantCulture, "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) \r\n                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); \r\n                   {2} else {3}", "{", messagetemp, "}", "{");
                exceptionHandling += Environment.NewLine + GeneralConstants.GetErrorMessage(messagetemp);
                // Closes the else block opened in the format string above.
                exceptionHandling += Environment.NewLine + "}";

                // ExceptionsPlaceholder is inherited, and the whole if/else text replaces it in
                // the catch block.
                messageBoxActionCode.Replace(ExceptionsPlaceholder, exceptionHandling);

                #endregion

                // Replaced last, so every occurrence in the template gets the cleaned name, for
                // example MessageBoxEvent_Save for an action named Save.
                messageBoxActionCode.Replace(MessageBoxActionName, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));

                // The finished script is put in its own output object and registered with the form
                // output, not merged into the returned event output.
                FormDeployerOutput messageBoxExecutionEvents = new FormDeployerOutput();
                messageBoxExecutionEvents.ClientSideCode.Append(messageBoxActionCode.ToString());
                output.AddMessageBoxEvents(messageBoxExecutionEvents);
            }

            return eventScriptCodeOutput;
        }

        /// <summary>
        /// Deploys the Message box event.
        /// </summary>
        /// <param name="output">output to add the code to</param>
        /// <returns>The output to add the deployed code to.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // The starting output comes from base.Deploy, and the call statements are added to it.
            FormEventDeployerOutput messagebox = base.Deploy(output);

            // DefaultVariable is inherited and is written before any language-specific call.
            messagebox.ClientSideCode.AddCodeStatement(DefaultVariable, IndentLevel.None);

            // The first pass uses FunctionCallConditionLevel1 and the second pass
            // FunctionCallConditionLevel2, so each language other than Default gets one statement
            // in each pass. The language is lowercased for the condition, and the function suffix
            // is Name_Language_, so Save and fr give MessageBoxEvent_Save_fr_(userData, ...). The
            // comparison with Default is case-sensitive.
            foreach (var language in FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    messagebox.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, language.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_", MessageBoxEventName)), IndentLevel.None);
                }
            }

            foreach (var language in FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    messagebox.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, language.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_", MessageBoxEventName)), IndentLevel.None);
                }
            }

            // The fallback call has no language suffix, for example MessageBoxEvent_Save(...),
            // which matches the wrapper name Deploy gives through the identity name.
            messagebox.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallDefault, string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name), MessageBoxEventName)), IndentLevel.None);

            return messagebox;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// DetermineControlType converts the mapped item's Source into the member name used after
        /// Forms.Constants.TYPE in the generated lookup.
        /// </summary>
        private static string GetControlValue(MappedItem mappedField)
        {
            var type = GeneralConstants.DetermineControlType(mappedField.Source);

            return string.Format(CultureInfo.InvariantCulture, GetControlValueJS, mappedField.Name, type);
        }

        /// <summary>
        /// Opens a function named after the handler, lets the batch deployer generate calls for the
        /// button's actions, closes the function, and then appends the batch deployer's own client
        /// code after it.
        /// </summary>
        private void DeployClientSideEventCalls(DeployerOutput formOutput, FormActionSummaryCollection eventsToCall, string eventName, Deployer.Events.EventDeployment.EventDeployer eventDeployer1)
        {
            formOutput.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, MessageBoxButtonEventSignature, eventName));
            DeployerOutput batchDeployer = Deployer.Events.EventBatchDeployer.GenerateClientSideBatchCalls(formOutput, eventsToCall, eventName, null, this.currentForm, this.currentForm.Actions, this.targetDevice, eventDeployer1);
            formOutput.ClientSideCode.EndMethod(eventName);
            formOutput.ClientSideCode.AppendToCode(batchDeployer.ClientSideCode.Code.ToString());
        }

        /// <summary>
        /// Adds server-side batch calls for one button's actions to the given output under the
        /// handler's method name.
        /// </summary>
        private void DeployServerSideEventCalls(DeployerOutput messageBoxOutput, FormActionSummaryCollection messageBoxButtonActions, string methodName)
        {
            Deployer.Events.EventBatchDeployer.GenerateServerSideBatchCalls(messageBoxOutput, messageBoxButtonActions, this.currentForm.Actions, methodName, this.currentForm);
        }

        #endregion Private Methods
    }
}
