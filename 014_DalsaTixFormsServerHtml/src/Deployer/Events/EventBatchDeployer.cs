using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
using DalsaTix.FormsServer.Html.Deployer.Events.OutputProcessors;
using DalsaTix.FormsServer.Html.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events
{
    /// <summary>
    /// Summary description for EventBatchDeployer.
    /// </summary>
    public static class EventBatchDeployer
    {
        /// <summary>
        /// The method name for a batch method call
        /// </summary>
        private const string BatchMethodName = "{0}_Batch{1}";

        /// <summary>
        /// The method signature for a batch method call
        /// </summary>
        private const string BatchMethodClientSignature = "var {0}_Batch{1} = function(userData)";

        /// <summary>
        /// The call the next batch method
        /// </summary>
        private const string CallBatchMethod = "{0}_Batch{1}(userData);";

        /// <summary>
        /// The call the next batch method
        /// </summary>
        private const string ProcessEventsSignature = "var {0}_ProcessEvents = function(userData)";

        /// <summary>
        /// The call the next batch method
        /// </summary>
        private const string CallProcessEventsMethod = "{0}_ProcessEvents(userData);";

        /// <summary>
        /// The method signature for the batch callback methods
        /// </summary>
        private const string BatchMethodServerCallBackSignature = "var {0}_Batch{1}_Callback = function(serviceResult, userData)";

        /// <summary>
        /// The signature of the method that will be called on service failure
        /// </summary>
        private const string BatchMethodFailedServerCallBackSignature = "var {0}_Batch{1}_Failed_Callback = function(serviceResult, userData)";

        /// <summary>
        /// The redirect callback method signature
        /// </summary>
        private const string BatchMethodRedirectCallBackSignature = "this.{1}_redirectEvent_{0}_Callback = function(userData)";

        /// <summary>
        /// The method signature for message box callback method.
        /// </summary>
        private const string BatchMethodMessageBoxCallBackSignature = "this.{1}_Batch{2}_{0}_Callback = function(userData)";

        /// <summary>
        /// The method signature for the batch callback methods
        /// </summary>
        private const string BatchMethodFuzzyCallBackSignature = "validationEvent_{0}_Callback = function(userData)";

        private const string BatchMethodMFPScanCallBackSignature = "{0} = function(userData)";

        private const string BatchMethodMFPPrintCallBackSignature = "{0} = function(userData)";
        
        /// <summary>
        /// The method signature for the AE batch callback methods
        /// </summary>
        private const string BatchMethodAlternativeCallBackSignature = "validationEvent_{0}_Callback = function(userData)";

        /// <summary>
        /// The method signature for the batch callback methods
        /// </summary>
        private const string BatchMethodCallBackName = "{0}_Batch{1}_Callback";

        /// <summary>
        /// The name for a method that acts as the callback method for when the service fails for the method
        /// </summary>
        private const string BatchMethodFailedCallBackName = "{0}_Batch{1}_Failed_Callback";

        /// <summary>
        /// A comment to indicate where the generic callback method will be called.
        /// </summary>
        private const string CallGenericCallBackComment = "// Apply the results of the Webservice call using the generic callback";

        /// <summary>
        /// The code to call the generic callback method.
        /// </summary>
        private const string CallGenericCallBack = "Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);";

        /// <summary>
        /// A comment to indicate where the next batch will be called.
        /// </summary>
        private const string CallNextBatchComment = "// Execute the next batch";

        /// <summary>
        /// Comment to indicate that inputs values are collected
        /// </summary>
        private const string GetInputsComment = "// Get the Inputs for the events.";

        /// <summary>
        /// Comment to indicate that the event is going to be executed
        /// </summary>
        private const string ExecuteEventsComment = "// Now make the Server method call to execute the event...";
        private const string GetBatchId = " var currentBatchId = null; " +
                                            "\n " +
                                            "\t if(thisForm.formVariables != null && thisForm.formVariables.getFormVariableByName('BatchId') != null) " +
                                            "\n " +
                                            "\t {" +
                                            "  " +
                                            "\n " +
                                            "\t currentBatchId = thisForm.dataHelper.retrieveData('BatchId', Forms.Constants.TYPE.FORM_VARIABLE); " +
                                            "\n " +
                                            "} \n";

        private const string ClearBatchId = "thisForm.dataHelper.setData('BatchId', Forms.Constants.TYPE.FORM_VARIABLE.value, '');";
        private const string GetBatchIdDocumentForm = " var currentBatchId = " +
                                             "CEBPM.controller.AppConfig.getMainView().sessionID; " +
                                             "\n";
        /// <summary>
        /// Method decleration for server side events
        /// </summary>
        private const string ServerEventDeclaration = "public EventOutputDataCollection {0}(EventInputDataCollection InputDataCollection, string locale, string locale2)";

        /// <summary>
        /// Initialise the server side event executor object
        /// </summary>
        private const string ServerEventExecutorDeclaration = "ServerEventExecutor serverEventExecutor = new ServerEventExecutor();";

        /// <summary>
        /// Create a object that will contain the results form a server event in a batch
        /// </summary>
        private const string EventOutputDataCollectionDeclare = "EventOutputDataCollection outputs = new EventOutputDataCollection();";

        /// <summary>
        /// Call a server method to execute
        /// </summary>
        private const string CallEventMethod = "output{0} = {1}(InputDataCollection[{0}]);";

        /// <summary>
        /// Set the event output object to null so that we can use it even if an event doesn't return a value.
        /// </summary>
        private const string InitialiseEventOutputData = "EventOutputData output{0} = null;";

        /// <summary>
        /// Apply all of the changed input data values to the inputs used.
        /// </summary>
        private const string EventOutputApplyDataToInputs = "serverEventExecutor.UpdateInputDataCollection(InputDataCollection, output{0}, {1});";

        /// <summary>
        /// Add event output to output collection
        /// </summary>
        private const string AddEventOutputToCollection = "outputs.Add(output{0});";

        /// <summary>
        /// Return the collection of server event ouputs
        /// </summary>
        private const string ReturnEventOutputColelction = "return outputs;";

        /// <summary>
        /// Tab stop used for indenting code
        /// </summary>
        private const string TabStop = "\t";

        /// <summary>
        /// Boolean indicating that whether the event was executed with default language
        /// </summary>
        private const string DefaultLanguageFlag = "bool defaultLanguage = true;";

        /// <summary>
        /// Condition for IF using non-default language
        /// </summary>
        private const string NonDefaultLanguageConditionLevel1 = "locale.ToUpperInvariant() == \"{0}\"";

        /// <summary>
        /// Condition for using non-default language when default is already used once
        /// </summary>
        private const string NonDefaultLanguageConditionLevel2 = "locale2.ToUpperInvariant() == \"{0}\" && defaultLanguage";

        /// <summary>
        /// Condition for IF using default language as per the capture language settings regex
        /// </summary>
        private const string DefaultLanguageCondition = "defaultLanguage";

        /// <summary>
        /// Set the default language flag to false
        /// </summary>
        private const string SetDefaultLanguageToFalse = "defaultLanguage = false;";

        /// <summary>
        /// String to denote UserData within deployed JavaScript.
        /// </summary>
        private const string UserData = "userData";

        /// <summary>
        /// Logs the current time in the developer console
        /// </summary>
        private const string LogTime = "Forms.Common.Common.LogMessage('{0}  : ');";

        /// <summary>
        /// Event completion code signifying true completion of events in a batch where ActionsCompleted event, if any, needs to be fired
        /// after the final event in the batch. Especially to handle message box button events.
        /// </summary>
        private const string ActionsCompletedEventCode = "thisForm.fireEvent('ActionsCompleted', userData);";

        /// <summary>
        /// Generates the client side calls to DalsaTix.FormsServer.Html.Components.Events for a specific action.
        /// </summary>
        /// <param name="formOutput">Output.</param>
        /// <param name="eventsToCall">Event To Call.</param>
        /// <param name="actionName">Action Name.</param>
        /// <param name="formControl">Form control.</param>
        /// <param name="form">Form</param>
        /// <param name="events">Events.</param>
        /// <param name="formTargetDevice">Target Device.</param>
        /// <param name="eventDeployer">Event Deployer.</param>
        /// <returns>Deployment output.</returns>
        // Added formControl parameter for each event in a batch.
        // FormControl is required to retrieve whether BarcodeScannerType is set to KeyboardEvent or GS1FontDecode.
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToCode(System.String)", Justification = "I need to use a constant here.")]
        public static DeployerOutput GenerateClientSideBatchCalls(DeployerOutput formOutput, FormActionSummaryCollection eventsToCall, string actionName, FormControl formControl, Form form, FormActionCollection events, FormTargetDevice formTargetDevice, EventDeployment.EventDeployer eventDeployer)
        {
            // Validation
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("eventsToCall", eventsToCall);

            string setupCode = string.Empty;
            return GenerateClientSideBatchCalls(formOutput, eventsToCall, actionName, formControl, form, events, formTargetDevice, setupCode, eventDeployer);
        }

        /// <summary>
        /// Generates the client side calls to DalsaTix.FormsServer.Html.Components.Events for a specific action.
        /// </summary>
        /// <param name="formOutput">
        /// Output.
        /// </param>
        /// <param name="eventsToCall">
        /// Event To Call.
        /// </param>
        /// <param name="actionName">
        /// Action Name.
        /// </param>
        /// <param name="formControl">
        /// Form control.
        /// </param>
        /// <param name="form">
        /// Form.
        /// </param>
        /// <param name="events">
        /// Events.
        /// </param>
        /// <param name="formTargetDevice">
        /// Target Device.
        /// </param>
        /// <param name="setupCode">
        /// Code to be injected to the actions.
        /// </param>
        /// <param name="eventDeployer">
        /// Event Deployer.
        /// </param>
        /// <returns>
        /// Deployment output.
        /// </returns>
        /// // Added formControl parameter for each event in a batch.
        /// FormControl is required to retrieve whether BarcodeScannerType is set to KeyboardEvent or GS1FontDecode.
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToCode(System.String)", Justification = "I need to use a constant here.")]
        public static DeployerOutput GenerateClientSideBatchCalls(DeployerOutput formOutput, FormActionSummaryCollection eventsToCall, string actionName, FormControl formControl, Form form, FormActionCollection events, FormTargetDevice formTargetDevice, string setupCode, EventDeployment.EventDeployer eventDeployer)
        {
            // Validation
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("eventsToCall", eventsToCall);
            // The batch functions are collected separately and returned to the caller. Only the
            // entry calls go into formOutput.
            DeployerOutput outputBatch = new DeployerOutput();

            if (eventsToCall.Count > 0)
            {
                // Clone the actions that we want to execute as a batch.
                var clonedEventsToCall = new FormActionSummaryCollection(eventsToCall);
                var allActionsSummaryToCall = new FormActionSummaryCollection();
                // Disabled actions are dropped once here. Later helpers still check Disabled, but
                // no disabled item reaches them through this list.
                allActionsSummaryToCall.AddRange(clonedEventsToCall.Where(item => !item.Disabled));
                EventBatch batch = RetrieveEventBatch(allActionsSummaryToCall, events, form);
                int batchCounter = 1;
                int beginConditionCounter = 0;
                // The placeholder written into ProcessEvents is later replaced with the call to
                // the first batch by CallThisBatch.
                if (batch.Events.Count > 0)
                {
                    // The setup code runs ahead of the ProcessEvents call in the caller's code.
                    if (!string.IsNullOrEmpty(setupCode))
                    {
                        formOutput.ClientSideCode.AddCodeStatement(setupCode);
                    }

                    if (eventDeployer != null)
                    {
                        formOutput.ClientSideCode.AddCodeStatement(eventDeployer.EventInitializationCode(), IndentLevel.FourTabs);
                    }

                    // The caller's code calls ProcessEvents. ProcessEvents suspends layouts, then
                    // runs batch 1 through the placeholder.
                    var initialMethodToCall = string.Format(CultureInfo.InvariantCulture, CallProcessEventsMethod, actionName);
                    formOutput.ClientSideCode.AddCodeStatement(initialMethodToCall, IndentLevel.FourTabs);

                    string methodSignature = string.Format(CultureInfo.InvariantCulture, ProcessEventsSignature, actionName);

                    outputBatch.ClientSideCode.StartMethod(methodSignature);
                    if (eventDeployer != null)
                    {
                        outputBatch.ClientSideCode.AppendToCode(eventDeployer.GetSuspendLayoutsCode());
                    }

                    // This placeholder is where the first CallThisBatch inserts the call to batch
                    // 1.
                    outputBatch.ClientSideCode.AppendToCode(GeneralConstants.NextBatchMethodCallPlaceholder + Environment.NewLine);
                    outputBatch.ClientSideCode.EndMethod(methodSignature);

                    while (batch.Events.Count > 0)
                    {
                        // Checked before building this batch, against the actions still left after
                        // the previous batch was removed from the list. True when nothing but End
                        // conditions remain, so this batch gets the completion and resume-layout
                        // code.
                        bool isLastBatch = IsLastBatch(allActionsSummaryToCall, events);
                        // True when the remaining list is an Else block that runs to its matching
                        // End with nothing server-side after it. That lets the batch closing an If
                        // branch still emit the completion code.
                        bool noRemainingActionsAfterElseBlock = NoRemainingActionsAfterElseBlock(allActionsSummaryToCall, events);

                        // The last-batch flag is true in either of the two cases above. Callbacks
                        // built with it resume layouts and fire completion, so a wrong value
                        // leaves the form suspended or completes it twice.
                        ProcessClientEventsBatch(actionName, formControl, form, outputBatch, batch, batchCounter, formTargetDevice, eventDeployer, isLastBatch || noRemainingActionsAfterElseBlock, ref beginConditionCounter);
                        if (isLastBatch)
                        {
                            break;
                        }

                        batch = RetrieveEventBatch(allActionsSummaryToCall, events, form);
                        batchCounter++;
                    }
                }

                // Remove the reference to the next batch placeholder from call back method       
                if (eventDeployer != null)
                {
                    // The tidy-up needs the deployer for callback and resume-layout code. Without
                    // a deployer, placeholders stay in the generated output.
                    RemoveNextBatchPlaceholderFromCallBack(outputBatch, beginConditionCounter, eventDeployer, formControl);
                }
            }
            return outputBatch;
        }

        /// <summary>
        /// Generates the server side code to execute the required actions in batches for processing with the 
        /// minimum amount of service calls.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="eventsToCall">The events to call.</param>
        /// <param name="events">The events.</param>
        /// <param name="actionName">Name of the action.</param>
        /// <param name="form">The form the action methods are being generated for.</param>
        public static void GenerateServerSideBatchCalls(DeployerOutput formOutput, FormActionSummaryCollection eventsToCall, FormActionCollection events, string actionName, Form form)
        {
            // Validation
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("eventsToCall", eventsToCall);
            ArgumentValidator.ValidateForNotNull("events", events);
            ArgumentValidator.ValidateForNotNull("form", form);

            if (eventsToCall.Count > 0)
            {
                // Clone the actions that we want to execute as a batch.
                var clonedEventsToCall = new FormActionSummaryCollection(eventsToCall);
                var allActionsSummaryToCall = new FormActionSummaryCollection();
                allActionsSummaryToCall.AddRange(clonedEventsToCall.Where(item => !item.Disabled));
                EventBatch batch = RetrieveEventBatch(allActionsSummaryToCall, events, form);

                int batchCounter = 1;

                while (batch.Events.Count > 0)
                {
                    // Only server batches produce server methods. Their numbers still follow the
                    // client numbering because the counter advances for every batch.
                    if (batch.ServerSideBatch)
                    {
                        ProcessServerEventsBatch(form.FormType, formOutput, actionName, batch, batchCounter);
                    }

                    // This walks the same batching as the client generator, so batch numbers match
                    // the client's executeExent method names.
                    batch = RetrieveEventBatch(allActionsSummaryToCall, events, form);
                    batchCounter++;
                }
            }
        }

        /// <summary>
        /// Check if the List has any remaining non-disabled actions
        /// indicating that the actionList has more than one batch of events
        /// is in an else block and it could come to next batch call.
        /// If there are no actions after the else block and end if block, then return true.
        /// </summary>
        /// <param name="actionSummaryList">
        /// List of actions after removing the events in the current batch.
        /// </param>
        /// <param name="actions">
        /// Prerequiste actions.
        /// </param>
        /// <returns>
        /// True, if there are not remaining actions in list, after current batch;
        /// false, otherwise.
        /// </returns>
        private static bool NoRemainingActionsAfterElseBlock(FormActionSummaryCollection actionSummaryList, FormActionCollection actions)
        {
            if (actionSummaryList.Count > 0)
            {
                // some actions left after the current batch     
                bool isElseBlock = false;
                bool foundElseAction = false;
                short nestingLevel = 0;
                short ithAction = 0;
                // The first enabled action decides the case. Only when it is an Else does the scan
                // look for the matching End at nesting level zero.
                foreach (var action in actionSummaryList)
                {
                    ithAction++;
                    if (!action.Disabled)
                    {
                        var remainingAction = FormEventLookup.GetFormEvent(action.Identity, actions);

                        if (!isElseBlock)
                        {
                            isElseBlock = true;
                            if (remainingAction is ElseConditionAction)
                            {
                                foundElseAction = true;
                            }
                        }
                        else if (isElseBlock)
                        {
                            if (foundElseAction)
                            {
                                if (remainingAction is EndConditionAction)
                                {
                                    if (nestingLevel == 0)
                                    {
                                        // Is the end if block the last action on the list, if yes return true
                                        if (actionSummaryList.Count > ithAction)
                                        {                                            
                                            var remainingActions = new FormActionSummaryCollection();
                                            // The actions after the matching End decide the
                                            // result: the Else block is final when only End
                                            // conditions and client actions follow.
                                            remainingActions.AddRange(actionSummaryList.GetRange(ithAction, actionSummaryList.Count - ithAction));

                                            return IsLastBatch(remainingActions, actions);
                                        }
                                        return true;
                                    }
                                    
                                    nestingLevel--;
                                    

                                }
                                else if (remainingAction is BeginConditionAction)
                                {
                                    nestingLevel++;
                                }                                
                            }
                        }
                    }
                }

                return false;
            }
            
            return false;
        }

        /// <summary>
        /// Check if the List has any remaining non-disabled actions
        /// indicating that the actionList has more than one batch of events
        /// is a client side batch
        /// </summary>
        /// <param name="actionSummaryList">
        /// List of actions after removing the events in the current batch.
        /// </param>
        /// <param name="actions">
        /// Prerequiste actions.
        /// </param>
        /// <returns>
        /// True, if there are server-side events in remainingActions; 
        /// false, otherwise.
        /// </returns>
        private static bool IsLastBatch(FormActionSummaryCollection actionSummaryList, FormActionCollection actions)
        {
            if (actionSummaryList.Count > 0)
            {
                // some actions left after the current batch     
                foreach (var action in actionSummaryList)
                {
                    if (!action.Disabled)
                    {
                        var remainingAction = FormEventLookup.GetFormEvent(action.Identity, actions);
                        if (remainingAction != null)
                        {
                            // Any server-side action still to come means a further batch call, so
                            // this batch is not last.
                            if (remainingAction.IsServerSideEvent())
                            {                                
                                return false;
                            }

                            // A client action other than End also means more batches, so only
                            // trailing End conditions count as "last".
                            if (!(remainingAction is EndConditionAction))
                            {                                
                                return false;
                            }
                        }
                    }
                }
            }
            
            return true;
        }

        /// <summary>
        /// Processes a batch of Client side events.
        /// </summary>
        /// <param name="actionName">Action Name.</param>
        /// <param name="formControl">The form control for the events.</param>
        /// <param name="form">The form the event batch is part of.</param>
        /// <param name="batchEventScript">Batch event script.</param>
        /// <param name="batchOfEvents">Batch of events.</param>
        /// <param name="batchCounter">Batch counter.</param>
        /// <param name="formTargetDevice">Form target device.</param>
        /// <param name="eventDeployer">Event deployer.</param>
        /// <param name="lastBatch">Is this the final batch.</param>
        /// <param name="beginConditionCounter">
        /// Pass by reference begin condtion counter
        /// </param>
        /// Added formControl parameter for each event in a batch.
        /// <remarks>FormControl is required to retrieve whether BarcodeScannerType is set to KeyboardEvent or GS1FontDecode.</remarks>
        private static void ProcessClientEventsBatch(string actionName, FormControl formControl, Form form, DeployerOutput batchEventScript, EventBatch batchOfEvents, int batchCounter, FormTargetDevice formTargetDevice, EventDeployment.EventDeployer eventDeployer, bool lastBatch, ref int beginConditionCounter)
        {
            // Pop-up redirect and message-box batches get their callback first, then the batch
            // method. The callback name uses the last event's name.
            if (batchOfEvents.RedirectPopupEventBatch || batchOfEvents.MessageBoxEventBatch)
            {
                ProcessClientEventClientBatchForActionsWithCallBacks(actionName, formControl, form, batchEventScript, batchOfEvents, batchCounter, eventDeployer, lastBatch, ref beginConditionCounter, formTargetDevice);
            }
            else if (batchOfEvents.ServerSideBatch)
            {
                ProcessClientEventServerBatch(actionName, formControl, form, batchEventScript, batchOfEvents, batchCounter, formTargetDevice, eventDeployer, lastBatch, ref beginConditionCounter);
            }
            else if (batchOfEvents.FuzzySearchEventBatch || batchOfEvents.AlternativeSearchEventBatch || batchOfEvents.MFPScanEventBatch || batchOfEvents.MFPScanSettingsEventBatch || batchOfEvents.MFPPrintEventBatch)
            {
                ProcessClientEventClientBatchForActionsWithCallBacks(actionName, formControl, form, batchEventScript, batchOfEvents, batchCounter, eventDeployer, lastBatch, ref beginConditionCounter, formTargetDevice);
            }
            else
            {
                ProcessClientEventClientBatch(actionName, formControl, form, batchEventScript, batchOfEvents, batchCounter, eventDeployer, lastBatch, ref beginConditionCounter, formTargetDevice);                
            }
        }

        /// <summary>
        /// Processes the client event client batch for actions with call backs.
        /// </summary>
        /// <param name="actionName">Action Name.</param>
        /// <param name="formControl">The form control for the events.</param>
        /// <param name="form">The form the event batch is part of.</param>
        /// <param name="batchEventScript">Batch event script.</param>
        /// <param name="batchOfEvents">Batch of events.</param>
        /// <param name="batchCounter">Batch counter.</param>
        /// <param name="eventDeployer">Event deployer.</param>
        /// <param name="lastBatch">Is this the final batch.</param>
        /// <param name="beginConditionCounter">
        /// Pass by reference begin condtion counter
        /// </param>
        /// <param name="formTargetDevice">The form target device.</param>
        private static void ProcessClientEventClientBatchForActionsWithCallBacks(string actionName, FormControl formControl, Form form, DeployerOutput batchEventScript, EventBatch batchOfEvents, int batchCounter, EventDeployment.EventDeployer eventDeployer, bool lastBatch, ref int beginConditionCounter, FormTargetDevice formTargetDevice)
        {
            var batchMethodSignature = string.Format(CultureInfo.InvariantCulture, BatchMethodClientSignature, actionName, batchCounter);
            // CallThisBatch must run before the method is written. It fills the previous
            // placeholders and removes a leading condition action from the event list.
            CallThisBatch(batchEventScript, actionName, batchCounter, batchOfEvents, formControl, form, ref beginConditionCounter, formTargetDevice);
            // The callback is named from the last event, which is always the callback-requiring
            // action because such actions end their batch.
            GenerateBatchCallBack(batchEventScript, batchOfEvents.Events[batchOfEvents.Events.Count - 1].Identity.Name, batchCounter, batchOfEvents, eventDeployer, lastBatch, formControl, form, formTargetDevice);
            
            batchEventScript.ClientSideCode.StartMethod(batchMethodSignature);

            bool clientBatchRedirectFound = false;            

            foreach (var formEvent in batchOfEvents.Events)
            {
                var formEventDeployer = FormEventDeployerFactory.CreateFormEventDeployer(formEvent.Identity.ActionType, formEvent, formControl, form, formTargetDevice, eventDeployer);
                var formEventOutput = formEventDeployer.DeployClientSideScript(null);

                if (formEvent.Identity.ActionType == FormActionType.MessageBox)
                {
                    // The message-box event code carries this token. Its callback name must match
                    // the batch-numbered callback generated above.
                    formEventOutput.ClientSideCode.ReplaceCodePlaceholder("@MESSAGE_BOX_BATCH_COUNTER@", batchCounter.ToString(CultureInfo.InvariantCulture));
                }

                batchEventScript.ClientSideCode.Append(formEventOutput.ClientSideCode.Code);

                if (formEvent.Identity.ActionType == FormActionType.ClientBatchRedirect)
                {
                    clientBatchRedirectFound = true;
                }
            }

            // A client redirect switches the form language to the query-string value. This handler
            // restores the language after load.
            if (clientBatchRedirectFound)
            {
                // If there is a redirect inside the client batch then
                // the form action will have been updated to use the
                // query string value for the language. When the batch
                // is called from some actions e.g. upload or select signatory
                // the form action is not redeployed so we deploy the main 
                // callback to revert the language back to the session variable
                // we want.
                batchEventScript.ClientSideCode.AppendToCode(SetLangFromJobTemplate);
            }

            batchEventScript.ClientSideCode.EndMethod(batchMethodSignature);
        }
        
        /// <summary>
        /// Generates the batch call for a `client-side' execute event batch
        /// that contains at least a single redirect event.
        /// </summary>
        /// <param name="actionName">Action Name.</param>
        /// <param name="formControl">Form control.</param>
        /// <param name="form">Form.</param>
        /// <param name="batchEventScript">Batch event script.</param>
        /// <param name="batchOfEvents">Batch of events.</param>
        /// <param name="batchCounter">Batch counter.</param>
        /// <param name="eventDeployer">Event deployer.</param>
        /// <param name="lastBatch">Lart batch.</param>
        /// <param name="beginConditionCounter">
        /// The pass by reference begin condtion counter
        /// </param>
        /// <param name="formTargetDevice">Form target device.</param>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        // Added formControl parameter for each event in a batch.
        // FormControl is required to retrieve whether BarcodeScannerType is set to KeyboardEvent or GS1FontDecode.
        private static void ProcessClientEventServerBatch(string actionName, FormControl formControl, Form form, DeployerOutput batchEventScript, EventBatch batchOfEvents, int batchCounter, FormTargetDevice formTargetDevice, EventDeployment.EventDeployer eventDeployer, bool lastBatch, ref int beginConditionCounter)
        {
            var batchMethodSignature = string.Format(CultureInfo.InvariantCulture, BatchMethodClientSignature, actionName, batchCounter);

            var batchMethodName = string.Format(CultureInfo.InvariantCulture, BatchMethodName, actionName, batchCounter);

            CallThisBatch(batchEventScript, actionName, batchCounter, batchOfEvents, formControl, form, ref beginConditionCounter, formTargetDevice);
            // The callback and failure names are generated before the batch body, because
            // executeExent below receives both names.
            var callBackName = GenerateBatchCallBack(batchEventScript, actionName, batchCounter, batchOfEvents, eventDeployer, lastBatch, formControl, form, formTargetDevice);
            var callBackFailure = GenerateBatchFailureCallBack(batchEventScript, actionName, batchCounter, batchOfEvents, eventDeployer);

            batchEventScript.ClientSideCode.StartMethod(batchMethodSignature);            
            
            // Timing messages are logged at the start and end of the batch method for performance
            // tracing in the console.
            batchEventScript.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, LogTime, batchMethodName), IndentLevel.FiveTabs);
            batchEventScript.ClientSideCode.AddCodeStatement(DeclareEventInputCollection, IndentLevel.FourTabs);

            bool setLangFromJobTemplateFound = false;
            foreach (var formEvent in batchOfEvents.Events)
            {                
                // The event name is sanitised so it can be used in a JavaScript variable name.
                var eventInputDataVariable = GeneralConstants.ReplaceCharacters(formEvent.Identity.Name);

                batchEventScript.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, DeclareEventInput, eventInputDataVariable), IndentLevel.FourTabs);
                var formEventDeployer = FormEventDeployerFactory.CreateFormEventDeployer(formEvent.Identity.ActionType, formEvent, formControl, form, formTargetDevice, eventDeployer);
                var formEventOutput = formEventDeployer.DeployClientSideScript(null);                
                batchEventScript.ClientSideCode.Append(formEventOutput.ClientSideCode.Code);

                batchEventScript.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, AddEventInputData, eventInputDataVariable), IndentLevel.FourTabs);

                if (formEvent.Identity.ActionType == FormActionType.ClientBatchRedirect)
                {
                    setLangFromJobTemplateFound = true;
                }
            }

            batchEventScript.ClientSideCode.AddCommentStatement(GetInputsComment, IndentLevel.FourTabs);
            batchEventScript.ClientSideCode.AddCodeStatement(GetValuesForEventInputData, IndentLevel.FourTabs);
            batchEventScript.ClientSideCode.AddCommentStatement(ExecuteEventsComment, IndentLevel.FourTabs);            
            //Applicable only to ForecastWorkPageForm(type: 21), MFPFrontOfficeForm(type: 12), MFPBackOfficeForm(type: 23) and WebFormsCaptureForm(type: 16)
            //while calling tesseract Fuzzy Search event, and ViewDocForm(type: 22)
            if (form.FormType == FormType.ForecastWorkPageForm || form.FormType == FormType.MFPFrontOfficeForm || form.FormType == FormType.MFPBackOfficeForm || form.FormType == FormType.WebFormsCapture ||
                form.FormType == FormType.ViewDocForm)
            {
                // Add the currentBatchId from the formvariables for sending to the WebServiceBrokerReader call.
                // The step needs to be done _before_ the Execute Event call to ensure the BatchID variable is of correct value if modified by the preceding events in the batch. 
                string callExecuteEventCapture = string.Format(CultureInfo.InvariantCulture, CallExecuteEventCapture, form.FormIdentity.Id, form.FormIdentity.Name, form.FormIdentity.Version.ToString(CultureInfo.InvariantCulture), (short)formTargetDevice, batchMethodName, callBackName, callBackFailure, UserData, "currentBatchId");
                // For these forms the current BatchId is read just before the call, so changes
                // made by earlier events in the same batch are sent.
                batchEventScript.ClientSideCode.AddCodeStatement(GetBatchId + callExecuteEventCapture, IndentLevel.FourTabs);
            }
            else if (form is DocumentForm || form is FolderForm)
            {
                string callExecuteEventCapture = string.Format(CultureInfo.InvariantCulture, CallExecuteEventCapture, form.FormIdentity.Id, form.FormIdentity.Name, form.FormIdentity.Version.ToString(CultureInfo.InvariantCulture), (short)formTargetDevice, batchMethodName, callBackName, callBackFailure, UserData, "currentBatchId");
                // Document and folder forms send the session id in the BatchId position of the
                // call.
                batchEventScript.ClientSideCode.AddCodeStatement(GetBatchIdDocumentForm + callExecuteEventCapture, IndentLevel.FourTabs);
            }
            else
            {
                string callExecuteEvent = string.Format(CultureInfo.InvariantCulture, CallExecuteEvent, form.FormIdentity.Id, form.FormIdentity.Name, form.FormIdentity.Version.ToString(CultureInfo.InvariantCulture), (short)formTargetDevice, batchMethodName, callBackName, callBackFailure, UserData);
                batchEventScript.ClientSideCode.AddCodeStatement(callExecuteEvent, IndentLevel.FourTabs);
            }

            if(setLangFromJobTemplateFound)
            {
                batchEventScript.ClientSideCode.AppendToCode(SetLangFromJobTemplate);
            }

            batchEventScript.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, LogTime, batchMethodName), IndentLevel.FiveTabs);
            batchEventScript.ClientSideCode.EndMethod(batchMethodSignature);          
        }

        /// <summary>
        /// Processes a batch of client side events.
        /// </summary>
        /// <param name="actionName">The Action Name.</param>
        /// <param name="formControl">The form control for the events.</param>
        /// <param name="form">The form the event batch is part of.</param>
        /// <param name="batchEventScript">The script so far.</param>
        /// <param name="batchOfEvents">The Batch Of Events to process.</param>
        /// <param name="batchCounter">The Batch Counter.</param>
        /// <param name="eventDeployer">The event deployer being used.</param>
        /// <param name="lastBatch">Is this the last batch.</param>
        /// <param name="beginConditionCounter">
        /// The pass by reference begin condtion counter
        /// </param>
        /// <param name="formTargetDevice">The target device of the form.</param>
        // Added formControl parameter for each event in a batch.
        // FormControl is required to retrieve whether BarcodeScannerType is set to KeyboardEvent or GS1FontDecode.
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToCode(System.String)", Justification = "I need to use a constant here.")]
        private static void ProcessClientEventClientBatch(string actionName, FormControl formControl, Form form, DeployerOutput batchEventScript, EventBatch batchOfEvents, int batchCounter, EventDeployment.EventDeployer eventDeployer, bool lastBatch, ref int beginConditionCounter, FormTargetDevice formTargetDevice)
        {
            CallThisBatch(batchEventScript, actionName, batchCounter, batchOfEvents, formControl, form, ref beginConditionCounter, formTargetDevice);

            var batchMethodSignature = string.Format(CultureInfo.InvariantCulture, BatchMethodClientSignature, actionName, batchCounter);
            var batchMethodName = string.Format(CultureInfo.InvariantCulture, BatchMethodName, actionName, batchCounter);
            batchEventScript.ClientSideCode.StartMethod(batchMethodSignature);
            batchEventScript.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, LogTime, batchMethodName), IndentLevel.FiveTabs);
            bool cleanUpCodeCalled = false;
            foreach (var formEvent in batchOfEvents.Events)
            {
                var formEventDeployer = FormEventDeployerFactory.CreateFormEventDeployer(formEvent.Identity.ActionType, formEvent, formControl, form, formTargetDevice, eventDeployer);

                // Redirect events receive the success code, so a redirect ending the flow can
                // still run it.
                formEventDeployer.OnRedirectCallbackCode = eventDeployer != null ? eventDeployer.GetClientBatchOnSuccessCallbackCode() : null;
                
                var formEventOutput = formEventDeployer.DeployClientSideScript(null);

                batchEventScript.ClientSideCode.Append(formEventOutput.ClientSideCode.Code);

                if (formEventDeployer.CleanUpCodeCalled == true)
                {
                    cleanUpCodeCalled = true;
                }
            }

            // If it is the last batch we add the resume layouts code.
            if (lastBatch && eventDeployer != null)
            {
                string onSuccessCode = eventDeployer.GetClientBatchOnSuccessCallbackCode();

                // If we have called clientBatchRedirect then its cleanup method has resumed the layouts earlier than anticipated by the batch. 
                if (!cleanUpCodeCalled)
                { 
                    if (onSuccessCode != null)
                    {
                        batchEventScript.ClientSideCode.AddNewLine();
                        batchEventScript.ClientSideCode.AddCodeStatement(onSuccessCode);
                    }

                    batchEventScript.ClientSideCode.AddCodeStatement(eventDeployer.GetResumeLayoutsCode(), IndentLevel.FiveTabs);                    
                }

                // The completion code is added even when clean-up already ran, so completion still
                // fires once for the last batch.
                batchEventScript.ClientSideCode.AddCodeStatement(eventDeployer.EventCompletionCode(), IndentLevel.FourTabs);
                if (formControl != null)
                {
                    // ActionsCompleted fires after completion for message-box controls and system
                    // buttons.
                    if (formControl.ControlType == FormControlType.MessageBox || eventDeployer.ControlType == FormControlType.SystemButton)
                    {
                        // If we are on the final event in a message box button, then see if we need to fire the ActionsCompleted event at the end
                        // of the callback after the final event call back and layout suspension.
                        batchEventScript.ClientSideCode.AddCodeStatement(ActionsCompletedEventCode, IndentLevel.FiveTabs);
                    }
                }
            }

            // Log the current time in the developer console to get an idea of the performance of the callback.
            batchEventScript.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, LogTime, batchMethodName), IndentLevel.FiveTabs);            
            // The next batch's call is appended here unless the last event finishes through its
            // own callback, as checked below.
            batchEventScript.ClientSideCode.AppendToCode(GeneralConstants.NextBatchMethodCallPlaceholder + Environment.NewLine);
            
            // The following batches which contain document/folder can have additional two calls (look into UploadBatchComplete fix) which needs to be considered
            if (batchOfEvents.Events.Count > 0 && batchOfEvents.Events.Last() is FileUploadAction)
            {
                // Uploads, searches, MFP and capture actions continue the chain from their own
                // callbacks, so the direct call is removed here.
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(GeneralConstants.NextBatchMethodCallPlaceholder, string.Empty);
            }

            if (batchOfEvents.Events.Count > 0 && (batchOfEvents.Events.Last() is FuzzySearchAction || batchOfEvents.Events.Last() is AlternativeExtractionSearchAction ||
                 batchOfEvents.Events.Last() is MFPScanAction || batchOfEvents.Events.Last() is MFPScanSettingsAction || batchOfEvents.Events.Last() is MFPPrintAction))
            {
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(GeneralConstants.NextBatchMethodCallPlaceholder, string.Empty);
            }

            if (batchOfEvents.Events.Count > 0 && (batchOfEvents.Events.Last() is WebCaptureAction))
            {
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(GeneralConstants.NextBatchMethodCallPlaceholder, string.Empty);
            }

            if (batchOfEvents.Events.Count > 0 && (batchOfEvents.Events.Last() is RefreshCaptureFormAction))
            {
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(GeneralConstants.NextBatchMethodCallPlaceholder, string.Empty);
            }

            batchEventScript.ClientSideCode.EndMethod(batchMethodSignature);
        }

        #region Server Execute Event Batch

        /// <summary>
        /// Processes a batch of server side events.
        /// </summary>
        /// <param name="formType">The form type of the form that's being processed</param>
        /// <param name="formOutput">The output.</param>
        /// <param name="actionName">Name of the action.</param>
        /// <param name="batchOfEvents">The event batch to be processed.</param>
        /// <param name="batchCounter">The batch counter.</param>
        private static void ProcessServerEventsBatch(FormType formType, DeployerOutput formOutput, string actionName, EventBatch batchOfEvents, int batchCounter)
        {
            var batchMethodName = string.Format(CultureInfo.InvariantCulture, BatchMethodName, actionName, batchCounter);
            formOutput.ServerSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, ServerEventDeclaration, batchMethodName));
            formOutput.ServerSideCode.AddCodeStatement(ServerEventExecutorDeclaration, IndentLevel.ThreeTabs);
            formOutput.ServerSideCode.AddCodeStatement(EventOutputDataCollectionDeclare, IndentLevel.ThreeTabs);
            formOutput.ServerSideCode.AddNewLine();

            int eventOutputCounter = 0;
            foreach (var formEvent in batchOfEvents.Events)
            {
                // Condition actions only shape client flow and have no server method.
                if (!(formEvent is BeginConditionAction) && !(formEvent is ElseConditionAction) && !(formEvent is EndConditionAction))
                {
                    var eventMethodName = GeneralConstants.ReplaceCharacters("Method_" + formEvent.Identity.Name);

                    // Multi-language events get a block with a defaultLanguage flag. The first
                    // variant whose code equals locale, or failing that locale2, runs. The default
                    // method runs only when neither matched.
                    if (formEvent.Languages.Count > 1)
                    {
                        formOutput.ServerSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, InitialiseEventOutputData, eventOutputCounter), IndentLevel.ThreeTabs);
                        formOutput.ServerSideCode.AddNewLine();

                        formOutput.ServerSideCode.AddCodeStatement("{", IndentLevel.ThreeTabs);
                        formOutput.ServerSideCode.AddCodeStatement(DefaultLanguageFlag, IndentLevel.FourTabs);

                        foreach (var eventLanguage in formEvent.Languages)
                        {
                            if (eventLanguage.Language != "Default")
                            {
                                var ifLevel1 = string.Format(CultureInfo.InvariantCulture, NonDefaultLanguageConditionLevel1, eventLanguage.Language.ToUpperInvariant());
                                formOutput.ServerSideCode.StartIf(ifLevel1, IndentLevel.FourTabs);
                                // Variant method names are the base name plus "_" plus the
                                // sanitised language plus "_". For example, an event "Save" with
                                // language "fr-FR" calls Method_Save_fr_FR_, assuming "-" is one
                                // of the characters ReplaceCharacters replaces.
                                var callMethodLevel1 = string.Format(CultureInfo.InvariantCulture, CallEventMethod, eventOutputCounter, eventMethodName + "_" + GeneralConstants.ReplaceCharacters(eventLanguage.Language) + "_");
                                formOutput.ServerSideCode.AddCodeStatement(callMethodLevel1, IndentLevel.FiveTabs);
                                formOutput.ServerSideCode.AddCodeStatement(SetDefaultLanguageToFalse, IndentLevel.FiveTabs);
                                formOutput.ServerSideCode.EndIf(ifLevel1, IndentLevel.FourTabs);
                            }

                            if (eventLanguage.Language != "Default")
                            {
                                // locale2 is tested only while defaultLanguage is still true, so a
                                // match on locale always wins over locale2.
                                var ifLevel2 = string.Format(CultureInfo.InvariantCulture, NonDefaultLanguageConditionLevel2, eventLanguage.Language.ToUpperInvariant());
                                formOutput.ServerSideCode.StartIf(ifLevel2, IndentLevel.FourTabs);
                                var callMethodLevel2 = string.Format(CultureInfo.InvariantCulture, CallEventMethod, eventOutputCounter, eventMethodName + "_" + GeneralConstants.ReplaceCharacters(eventLanguage.Language) + "_");
                                formOutput.ServerSideCode.AddCodeStatement(callMethodLevel2, IndentLevel.FiveTabs);
                                formOutput.ServerSideCode.AddCodeStatement(SetDefaultLanguageToFalse, IndentLevel.FiveTabs);
                                formOutput.ServerSideCode.EndIf(ifLevel2, IndentLevel.FourTabs);
                            }
                        }

                        formOutput.ServerSideCode.StartIf(DefaultLanguageCondition, IndentLevel.FourTabs);
                        var callMethodDefaultLanguage = string.Format(CultureInfo.InvariantCulture, CallEventMethod, eventOutputCounter, eventMethodName.Trim());
                        formOutput.ServerSideCode.AddCodeStatement(callMethodDefaultLanguage, IndentLevel.FiveTabs);
                        formOutput.ServerSideCode.EndIf(DefaultLanguageCondition, IndentLevel.FourTabs);

                        formOutput.ServerSideCode.AddCodeStatement("}", IndentLevel.ThreeTabs);
                    }
                    else
                    {
                        formOutput.ServerSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, InitialiseEventOutputData, eventOutputCounter), IndentLevel.ThreeTabs);
                        var callMethod = string.Format(CultureInfo.InvariantCulture, CallEventMethod, eventOutputCounter, eventMethodName.Trim());
                        formOutput.ServerSideCode.AddCodeStatement(callMethod, IndentLevel.ThreeTabs);
                    }

                    // Each event's outputs update the shared inputs before the next event runs, so
                    // later events in the batch see earlier results.
                    var applyChanges = string.Format(CultureInfo.InvariantCulture, EventOutputApplyDataToInputs, eventOutputCounter, (short)formType);
                    formOutput.ServerSideCode.AddCodeStatement(applyChanges, IndentLevel.ThreeTabs);

                    var addEventOutput = string.Format(CultureInfo.InvariantCulture, AddEventOutputToCollection, eventOutputCounter);
                    formOutput.ServerSideCode.AddCodeStatement(addEventOutput, IndentLevel.ThreeTabs);
                    formOutput.ServerSideCode.AddNewLine();
                    // The output index counts only real events. It stays aligned with
                    // InputDataCollection, which the client filled with one entry per event.
                    eventOutputCounter++;
                }
            }

            formOutput.ServerSideCode.AddNewLine();
            formOutput.ServerSideCode.AddCodeStatement(ReturnEventOutputColelction, IndentLevel.ThreeTabs);
            // The server method is closed with actionName rather than the batch method name used
            // when it was started.
            formOutput.ServerSideCode.EndMethod(actionName);
        }

        #endregion

        /// <summary>
        /// Retrieves the event batch.
        /// </summary>
        /// <param name="actionList">Action List.</param>
        /// <param name="events">Events.</param>
        /// <param name="form">The form the events are part of.</param>
        /// <returns>Event batch.</returns>
        private static EventBatch RetrieveEventBatch(FormActionSummaryCollection actionList, FormActionCollection events, Form form)
        {
            EventBatch eventBatch = new EventBatch();
            FormActionCollection batchOfEvents = new FormActionCollection();
            FormActionSummaryCollection batchOfEventsSummary = new FormActionSummaryCollection();
            // We are initializing the ServerSideBatch to true here as we want an empty method to be created
            // for the current batch if there aren't any events in it.
            bool batchServerSideEvents = true;
            bool redirectPopupBatch = false;
            bool messageBoxBatch = false;
            bool fuzzySearchBatch = false;
            bool alternativeSearchBatch = false;
            bool mfpScanBatch = false;
            bool mfpScanSettingsBatch = false;
            bool mfpPrintBatch = false;

            if (actionList.Count > 0)
            {
                // This is true only until the first event is added. ShouldIncludeEventInBatch
                // reads it as "first event in batch".
                bool batchingServerSideEvents = true;
                bool lastActionAddedIsBeginOrEnd = false;

                // The server or client kind of the batch is fixed by its first real action. When
                // the list starts with a condition action, the kind comes from the entry after it.
                batchServerSideEvents = IsBatchingServerSideEvents(actionList, events);                

                foreach (var action in actionList)
                {
                    if (!action.Disabled)
                    {
                        // Only batch event as form events 
                        if (action.Identity.ActionType == FormActionType.BufferFormAction)
                        {
                            // Buffer actions are skipped but not added to the summary. They stay
                            // in the list and are skipped again by every later batch.
                            continue;
                        }

                        var eventToAdd = FormEventLookup.GetFormEvent(action.Identity, events);
                        if (eventToAdd != null)
                        {
                            // The first action that does not fit closes the batch. Actions after
                            // it stay in the list for the next call.
                            if (!ShouldIncludeEventInBatch(eventToAdd, batchingServerSideEvents, batchServerSideEvents, lastActionAddedIsBeginOrEnd))
                            {
                                break;
                            }

                            // These flags are overwritten on every added event, so they describe
                            // the last event in the batch. IsLastInCurrentBatch ends the batch
                            // right after any of these kinds, so that event is the last one.
                            messageBoxBatch = IsBatchingMessageBoxEvents(eventToAdd);
                            redirectPopupBatch = IsBatchingRedirectPopupEvents(eventToAdd);
                            fuzzySearchBatch = IsBatchingFuzzySearchEvent(eventToAdd);
                            mfpScanBatch = IsBatchingMFPScanEvent(eventToAdd);
                            mfpScanSettingsBatch = IsBatchingMFPScanSettingsEvent(eventToAdd);
                            mfpPrintBatch = IsBatchingMFPPrintEvent(eventToAdd);
                            alternativeSearchBatch = IsBatchingAlternativeExtractionEvent(eventToAdd);
                            batchOfEvents.Add(eventToAdd);
                            batchOfEventsSummary.Add(action);
                            lastActionAddedIsBeginOrEnd = IsActionAddedBeginElseOrEndCondition(eventToAdd);

                            if (IsLastInCurrentBatch(eventToAdd, form))
                            {
                                break;
                            }

                            batchingServerSideEvents = false;
                        }
                    }
                }

                // Consumed actions are removed from the caller's list. Repeated calls therefore
                // walk the list batch by batch, and an empty result stops the loops.
                foreach (var action in batchOfEventsSummary)
                {
                    actionList.Remove(action);
                }
            }

            eventBatch.Events = batchOfEvents;
            eventBatch.ServerSideBatch = batchServerSideEvents;
            eventBatch.RedirectPopupEventBatch = redirectPopupBatch;
            eventBatch.MessageBoxEventBatch = messageBoxBatch;
            eventBatch.FuzzySearchEventBatch = fuzzySearchBatch;
            eventBatch.AlternativeSearchEventBatch = alternativeSearchBatch;
            eventBatch.MFPScanEventBatch = mfpScanBatch;
            eventBatch.MFPScanSettingsEventBatch = mfpScanSettingsBatch;
            eventBatch.MFPPrintEventBatch = mfpPrintBatch;

            return eventBatch;
        }

        /// <summary>
        /// Recorded so that a following single-action event can join the batch directly after its
        /// condition.
        /// </summary>
        private static bool IsActionAddedBeginElseOrEndCondition(FormAction eventToAdd)
        {
            if (eventToAdd is BeginConditionAction ||
                eventToAdd is ElseConditionAction ||
                eventToAdd is EndConditionAction)
            {
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// Determines if the 'eventToAdd' should be a part of the current batch.
        ///
        /// An event should be added to a batch:
        /// (a) it has the same `server side` flag as the result of IsBatchingServerSideEvents()
        /// OR:
        /// (b) it is a `Conditional` event (BeginConditionAction, ElseConditionAction, EndConditionAction)
        /// that is nested directly under the parent method call.
        /// </summary>
        /// <param name="eventToAdd">
        /// The FormAction we are assessing for inclusion in the given batch.
        /// </param>
        /// <param name="processingFirstEventInBatch">
        /// Indicates whether the event being considered for inclusion in the current batch
        /// is the first to be processed for the given batch. (Assumes actions are being
        /// processed in a predictable sequence - which they are.)        
        /// </param>
        /// <param name="batchingServerSideEvents">
        /// Contains the value of the `server-side` property on the eventToAdd that
        /// was assessed as the FIRST event (either server-side or client-side) to be matched
        /// against the criteria (via numerous IsFormAction() and IsBatching*() methods) for
        /// inclusion in a given batch.
        ///
        /// This provides an 'anchor' for all events processed for the same batch that
        /// will have the EXACT SAME (true or false) value for param batchingServerSideEvents
        /// for all batch calls regardless of whether or not their 
        /// </param>
        /// <param name="lastActionAddedIsBeginOrEnd">
        /// Indicates whether the last action added to the batch was a Begin/Else/End condition.
        /// </param>
        /// <returns>
        /// True, if the given event is a valid candidate for inclusion in the given batch;
        /// false, otherwise.
        /// </returns>
        private static bool ShouldIncludeEventInBatch(FormAction eventToAdd, bool processingFirstEventInBatch, bool batchingServerSideEvents, bool lastActionAddedIsBeginOrEnd)
        {
            // Condition actions are judged only by position: they are allowed as the first event
            // of a batch.
            if (eventToAdd is BeginConditionAction ||
                eventToAdd is ElseConditionAction ||
                eventToAdd is EndConditionAction)
            {
                // If processing the FIRST event in the prospective batch, and the event is one of BeginConditionAction,
                // ElseConditionAction or EndConditionAction, then we want it to be the first in the batch so
                // that we can tell the calling JS action that the proceeding actions in the batch are
                // nested in an IF ELSE END construct and should be executed conditionally.
                // OTHZERWISE, do now allow the 'Begin/Else/End' conditional action to 'interrupt' a batch of
                // events that will explicitly call any of its proceeding actions. I.e., a client batch is broken
                // after the CALL, thereby enabling the conditional event to reference the properties of the current form
                // form conditional logic resolution. (See BOXALLAUTO-4366 for details on the bug that was introduced to necessite this fix.)
                return processingFirstEventInBatch;
            }
            else if (eventToAdd.SingleActionBatch)
            {
                // Only 1x event should go into a batch which is embedded in
                // a `conditional bracket` of BCE actions, or if its the first event
                // process in the batch.

                // I.e., only allow actions that are supposed 
                // to be in a batch of their own (SingleActionBatch == true) 
                // such as ClientBatchRedirect, to get added to the same batch if:
                //     
                // 1. The previously process event was a Begin/Else/End condition. This
                //    should only ever happen where the event being assessed for
                //    inclusion is the FIRST in the current batch. e.g.:
                //    BEGIN ... IF THEN ... ELSE ... END. We want the ClientBatchRedirect
                //    to be executed in the same batch as if it were the only event
                //    in the batch.               
                if (processingFirstEventInBatch || lastActionAddedIsBeginOrEnd)
                {
                    return true;
                }
                return false;
            }

            // All ordinary events that are matching the server-side flag set on the
            // first event in the batch may be included in the batch.
            return eventToAdd.IsServerSideEvent() == batchingServerSideEvents;
        }

        /// <summary>
        /// Is the next set of actions going to be server side events or client side events.
        /// </summary>
        /// <param name="actionList">Action List.</param>
        /// <param name="events">Events in the form.</param>
        /// <returns>True if the next set of actions are to be treated as server side events.</returns>
        private static bool IsBatchingServerSideEvents(FormActionSummaryCollection actionList, FormActionCollection events)
        {
            FormAction eventToBeExecutedInCurrentBatch = null;

            foreach (var action in actionList)
            {
                if (!action.Disabled)
                {
                    eventToBeExecutedInCurrentBatch = FormEventLookup.GetFormEvent(action.Identity, events);
                    break;
                }
            }

            if (eventToBeExecutedInCurrentBatch != null)
            {
                if (eventToBeExecutedInCurrentBatch is BeginConditionAction ||
                    eventToBeExecutedInCurrentBatch is ElseConditionAction ||
                    eventToBeExecutedInCurrentBatch is EndConditionAction)
                {
                    if (actionList.Count > 1)
                    {
                        // This reads index 1 even when that entry is disabled or a buffer action.
                        // A lookup returning null here would throw.
                        eventToBeExecutedInCurrentBatch = FormEventLookup.GetFormEvent(actionList[1].Identity, events);
                        return eventToBeExecutedInCurrentBatch.IsServerSideEvent();
                    }
                }

                return eventToBeExecutedInCurrentBatch.IsServerSideEvent();
            }           
            
            // With no enabled action the answer is server-side, matching the default in
            // RetrieveEventBatch.
            return true;
        }

        /// <summary>
        /// This and the similar checks below are true only for a non-null action of the named type.
        /// </summary>
        private static bool IsBatchingFuzzySearchEvent(FormAction formEvent)
        {
            if (formEvent != null)
            {
                var action = formEvent as FuzzySearchAction;

                if (action != null)
                {
                    return true;
                }
            }

            return false;
        }
        private static bool IsBatchingAlternativeExtractionEvent(FormAction formEvent)
        {
            if (formEvent != null)
            {
                var action = formEvent as AlternativeExtractionSearchAction;

                if (action != null)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsBatchingMFPScanEvent(FormAction formEvent)
        {
            if (formEvent != null)
            {
                var action = formEvent as MFPScanAction;

                if (action != null)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsBatchingMFPScanSettingsEvent(FormAction formEvent)
        {
            if (formEvent != null)
            {
                var action = formEvent as MFPScanSettingsAction;

                if (action != null)
                {
                    return true;
                }
            }

            return false;
        }

        private static bool IsBatchingMFPPrintEvent(FormAction formEvent)
        {
            if (formEvent != null)
            {
                var action = formEvent as MFPPrintAction;

                if (action != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Is this event batching redirect/open actions that are not batching server side events.
        /// </summary>
        /// <param name="formEvent">Event to examine.</param>
        /// <returns>True if this event is a redirect and is batching client side.</returns>
        private static bool IsBatchingRedirectPopupEvents(FormAction formEvent)
        {
            if (formEvent != null)
            {
                if (formEvent is RedirectAction)
                {
                    // Only pop-up redirects to a new window, other than session-property
                    // redirects, count as callback batches.
                    Redirect redirect = ((RedirectAction)formEvent).Redirect;
                    if (redirect.RedirectFormType != RedirectEventType.SessionProperties &&
                        redirect.RedirectTarget == RedirectEventTarget.NewWindow)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Is this event a message box action.
        /// </summary>
        /// <param name="formEvent">Event to examine.</param>
        /// <returns>True if this event is a message box.</returns>
        private static bool IsBatchingMessageBoxEvents(FormAction formEvent)
        {
            if (formEvent != null)
            {
                var action = formEvent as MessageBoxAction;
                if (action != null)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Checks to see if the evnet is the last event in a batch.
        /// </summary>
        /// <param name="formEvent">Method to check.</param>
        /// <param name="form">The form the event is part of.</param>
        /// <returns>True if the event is the last event in a batch.</returns>
        private static bool IsLastInCurrentBatch(FormAction formEvent, Form form)
        {
            // Server events end the batch when an out parameter's processor says so, or when the
            // event is single-action. Client-side results must be applied before later actions
            // read them.
            if (formEvent.IsServerSideEvent())
            {
                // Get inout parameters.
                foreach (var param in formEvent.Method.Parameters)
                {
                    if (param.ParamDirection == ParameterDirection.Out)
                    {
                        // Each out parameter's processor decides whether its result must reach the
                        // client before anything else runs.
                        var outProcessor = OutputProcessorFactory.CreateOutputProcessor(param.DataType, param.ParamSource, false);
                        if (outProcessor.IsLastInEventBatch(param, form))
                        {
                            return true;
                        }
                    }
                }

                if (formEvent.SingleActionBatch)
                {
                    return true;
                }
            }

            // Enforce the first action of a sequence of redirect events to batch on its own to resolve
            // timing issue between FormVisibility and FormEnablement
            var redirectAction = formEvent as RedirectAction;
            if (redirectAction != null)
            {
                var redirect = redirectAction.Redirect;
                if (redirect.RedirectFormType != RedirectEventType.SessionProperties &&
                    redirect.RedirectTarget == RedirectEventTarget.NewWindow)
                {
                    return true;
                }
            }

            if (formEvent is FileUploadAction)
            {
                return true;
            }

            if (formEvent is FuzzySearchAction)
            {
                return true;
            }

            if (formEvent is AlternativeExtractionSearchAction)
            {
                return true;
            }

            if (formEvent is MFPScanAction)
            {
                return true;
            }

            if (formEvent is MFPScanSettingsAction)
            {
                return true;
            }

            if (formEvent is MFPPrintAction)
            {
                return true;
            }

            if (formEvent is WebCaptureAction)
            {
                return true;
            }

            if (formEvent is RefreshCaptureFormAction)
            {
                return true;
            }

            // To handle message box events in batch by checking the client script modifications to handle client callback after
            // ending all the events - return back to caller.
            if (formEvent is MessageBoxAction)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Calls the current batch.
        /// </summary>
        /// <param name="batchEventScript">The batch event script.</param>
        /// <param name="actionName">The action name.</param>
        /// <param name="batchCounter">The batch counter.</param>
        /// <param name="batchOfEvents">The batch of events to call.</param>
        /// <param name="formControl">The form control for the batch.</param>
        /// <param name="form">Form.</param>
        /// <param name="beginConditionCounter">
        /// The pass by reference begin condtion counter
        /// </param>
        /// <param name="formTargetDevice">Form target device.</param>
        /// Added formControl parameter for each event in a batch.
        /// <remarks>FormControl is required to retrieve whether BarcodeScannerType is set to KeyboardEvent or GS1FontDecode.</remarks>
        private static void CallThisBatch(DeployerOutput batchEventScript, string actionName, int batchCounter, EventBatch batchOfEvents, FormControl formControl, Form form, ref int beginConditionCounter, FormTargetDevice formTargetDevice)
        {
            string callLine = TabStop + TabStop + TabStop + TabStop + string.Format(CultureInfo.InvariantCulture, CallBatchMethod, actionName, batchCounter);
            string methodName = string.Format(CultureInfo.InvariantCulture, BatchMethodName, actionName, batchCounter);
            // The first event is the batch's first action. RetrieveEventBatch only yields empty
            // batches when the list is empty, and the caller loops stop before reaching here in
            // that case.
            var firstEvent = batchOfEvents.Events[0];
            if (firstEvent is BeginConditionAction)
            {
                beginConditionCounter++;
                string conditionalCode = GenerateConditionToBeEvaluated(batchEventScript, firstEvent, formControl, form, formTargetDevice);
                // Each If gets its own numbered placeholders, from the counter just incremented.
                // Else and End of the same block find them by that number. Nested blocks use
                // higher numbers, and the counter falls again at End.
                conditionalCode = conditionalCode.Replace(GeneralConstants.BeginConditionIdeaholder, string.Format(CultureInfo.InvariantCulture, GeneralConstants.BeginConditionIdeaholder, beginConditionCounter));
                conditionalCode = conditionalCode.Replace(GeneralConstants.ResumeLayouIdeaholder, string.Format(CultureInfo.InvariantCulture, GeneralConstants.ResumeLayouIdeaholder, beginConditionCounter));
                // The previous batch's next-call placeholder is replaced by the If test, which
                // wraps the call to this batch. The Begin action is then dropped, so it is never
                // deployed as an ordinary event.
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(GeneralConstants.NextBatchMethodCallPlaceholder, conditionalCode.Replace(GeneralConstants.BatchMethodNamePlaceholder, TabStop + callLine));
                batchOfEvents.Events.Remove(firstEvent);
            }
            else if (firstEvent is ElseConditionAction)
            {
                // The Else closes the If branch. The If branch's resume-layout slot is cleared and
                // its begin slot calls this batch, so the false branch of the test runs the Else
                // batch.
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(string.Format(CultureInfo.InvariantCulture, GeneralConstants.ResumeLayouIdeaholder, beginConditionCounter), string.Empty);
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(string.Format(CultureInfo.InvariantCulture, GeneralConstants.BeginConditionIdeaholder, beginConditionCounter), TabStop + callLine);
                // Only the last next-call placeholder is swapped for a numbered Else slot. The
                // final batch of the If branch can then jump past the Else block once its End is
                // reached.
                batchEventScript.ClientSideCode.ReplaceCodeLastPlaceholder(GeneralConstants.NextBatchMethodCallPlaceholder, string.Format(CultureInfo.InvariantCulture, GeneralConstants.ElseConditionIdeaHolder, beginConditionCounter));
                batchEventScript.ClientSideCode.ReplaceCodeLastPlaceholder(GeneralConstants.NextBatchMethodCallBackPlaceholder, string.Format(CultureInfo.InvariantCulture, GeneralConstants.ElseConditionIdeaHolderForCallBacks, beginConditionCounter));
                batchOfEvents.Events.Remove(firstEvent);
            }
            else if (firstEvent is EndConditionAction)
            {
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(string.Format(CultureInfo.InvariantCulture, GeneralConstants.ResumeLayouIdeaholder, beginConditionCounter), string.Empty);
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(string.Format(CultureInfo.InvariantCulture, GeneralConstants.BeginConditionIdeaholder, beginConditionCounter), TabStop + callLine);
                // At End, every open slot of this block now points at this batch. That covers the
                // last placeholder, the Else slots and the begin slot, so every branch rejoins
                // here. The counter is then decremented to close the block.
                batchEventScript.ClientSideCode.ReplaceCodeLastPlaceholder(GeneralConstants.NextBatchMethodCallPlaceholder, callLine);
                batchEventScript.ClientSideCode.ReplaceCodeLastPlaceholder(GeneralConstants.NextBatchMethodCallBackPlaceholder, methodName);
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(string.Format(CultureInfo.InvariantCulture, GeneralConstants.ElseConditionIdeaHolder, beginConditionCounter), callLine);
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(string.Format(CultureInfo.InvariantCulture, GeneralConstants.ElseConditionIdeaHolderForCallBacks, beginConditionCounter), methodName);
                
                batchOfEvents.Events.Remove(firstEvent);
                beginConditionCounter--;
            }
            else
            {
                // This is the plain sequential case. The previous batch's placeholder becomes a
                // direct call to this batch, and the callback placeholder becomes this batch's
                // method name.
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(GeneralConstants.NextBatchMethodCallPlaceholder, callLine);
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(GeneralConstants.NextBatchMethodCallBackPlaceholder, methodName);
            }
        }

        /// <summary>
        /// Generates the condition to be evaluated.
        /// </summary>
        /// <param name="batchEventScript">Batch event script.</param>
        /// <param name="formEvent">Event to examine.</param>
        /// <param name="formControl">Form control for the events.</param>
        /// <param name="form">Form the control is part of.</param>
        /// <param name="formTargetDevice">Form target device.</param>
        /// <returns>Condition to be evaluated.</returns>
        private static string GenerateConditionToBeEvaluated(DeployerOutput batchEventScript, FormAction formEvent, FormControl formControl, Form form, FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("batchEventScript", batchEventScript);
            // The condition is deployed without an event deployer. Its script carries the
            // placeholders that CallThisBatch fills.
            var formEventDeployer = FormEventDeployerFactory.CreateFormEventDeployer(formEvent.Identity.ActionType, formEvent, formControl, form, formTargetDevice, null);
            var output = formEventDeployer.DeployClientSideScript(null);
            return output.ClientSideCode.Code;
        }

        /// <summary>
        /// Code to be added to call backs.
        /// </summary>
        /// <param name="batchEventScript">Event script.</param>
        /// <param name="beginConditionCounter">Begin counter.</param>
        /// <param name="eventDeployer">Event deployer.</param>
        /// <param name="formControl">Form control for events.</param>
        private static void RemoveNextBatchPlaceholderFromCallBack(DeployerOutput batchEventScript, int beginConditionCounter, EventDeployment.EventDeployer eventDeployer, FormControl formControl)
        {
            // The message-box continuation is inserted at the first remaining next-batch
            // placeholder, before all placeholders are blanked. The deployer is a message-box
            // deployer here.
            AddMessageBoxActionCallback(eventDeployer, batchEventScript, GeneralConstants.NextBatchMethodCallPlaceholder);

            // Placeholders not consumed by a later batch are removed here, so the generated script
            // has no leftover tokens. The ", " prefix is removed with the callback token, so no
            // trailing argument comma is left behind.
            batchEventScript.ClientSideCode.ReplaceCodePlaceholder(GeneralConstants.NextBatchMethodCallPlaceholder, string.Empty);
            batchEventScript.ClientSideCode.ReplaceCodePlaceholder("," + ' ' + GeneralConstants.NextBatchMethodCallBackPlaceholder, string.Empty);

            // One pass for each If block number issued, from 1 upwards. Every resume-layout, Else
            // and begin slot still open is filled or blanked. The count assumes End returned the
            // counter to its starting level.
            for (int i = 1; i <= beginConditionCounter; i++)
            {
                var resumeLayouCode = GetRemainingCallbackCode(eventDeployer, formControl, batchEventScript, i);
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(string.Format(CultureInfo.InvariantCulture, GeneralConstants.ResumeLayouIdeaholder, i), resumeLayouCode.ClientSideCode.Code.ToString());
                batchEventScript.ClientSideCode.ReplaceCodePlaceholder("," + ' ' + string.Format(CultureInfo.InvariantCulture, GeneralConstants.ElseConditionIdeaHolderForCallBacks, i), string.Empty);
                // For OnLoad, an If branch with nothing after it must still fire OnLoadCompleted.
                // Otherwise listeners for that event would never run when the condition skips the
                // remaining actions.
                if (eventDeployer.FormEvent.EventType == FormEventType.OnLoad)
                {
                    // The OnLoad begin and Else slots fire OnLoadCompleted. Other events leave
                    // these slots empty after the optional message-box continuation.
                    batchEventScript.ClientSideCode.ReplaceCodePlaceholder(string.Format(CultureInfo.InvariantCulture, GeneralConstants.BeginConditionIdeaholder, i), "thisForm.fireEvent('OnLoadCompleted',thisForm);");
                    batchEventScript.ClientSideCode.ReplaceCodePlaceholder(string.Format(CultureInfo.InvariantCulture, GeneralConstants.ElseConditionIdeaHolder, i), "thisForm.fireEvent('OnLoadCompleted',thisForm);");
                }
                else
                {
                    AddMessageBoxActionCallback(eventDeployer, batchEventScript, string.Format(CultureInfo.InvariantCulture, GeneralConstants.BeginConditionIdeaholder, i));
                    AddMessageBoxActionCallback(eventDeployer, batchEventScript, string.Format(CultureInfo.InvariantCulture, GeneralConstants.ElseConditionIdeaHolder, i));
                    batchEventScript.ClientSideCode.ReplaceCodePlaceholder(string.Format(CultureInfo.InvariantCulture, GeneralConstants.BeginConditionIdeaholder, i), string.Empty);
                    batchEventScript.ClientSideCode.ReplaceCodePlaceholder(string.Format(CultureInfo.InvariantCulture, GeneralConstants.ElseConditionIdeaHolder, i), string.Empty);      
                }
            }
        }

        /// <summary>
        /// Builds the code that replaces a resume layout placeholder of a conditional block.
        /// </summary>
        /// <param name="eventDeployer">Event deployer.</param>
        /// <param name="formControl">Form control for the events.</param>
        /// <param name="batchEventScript">The batch event script so far.</param>
        /// <param name="counter">The begin condition counter of the placeholder.</param>
        /// <returns>Code with the on success and resume layout code.</returns>
        private static DeployerOutput GetRemainingCallbackCode(EventDeployment.EventDeployer eventDeployer, FormControl formControl, DeployerOutput batchEventScript, int counter)
        {
            DeployerOutput outputBatch = new DeployerOutput();

            // Modify the message box event deployer script to handle callbacks in conditionals further
            var isCallBackExpected = batchEventScript.ClientSideCode.Code.IndexOf(string.Format(CultureInfo.InvariantCulture, GeneralConstants.ResumeLayouIdeaholder + "\r\n" + GeneralConstants.BeginConditionIdeaholder, counter), StringComparison.Ordinal) == -1;

            // For OnLoad events the success code is only added when no conditional callback follows the resume layout placeholder.
            var considerOnSuccessCode = eventDeployer.FormEvent.EventType == FormEventType.OnLoad;

            // Outside OnLoad the success code is always added. For OnLoad it is added only when
            // the block's callback is expected, so OnLoadCompleted is not preceded by it twice.
            if (!considerOnSuccessCode || (considerOnSuccessCode && isCallBackExpected))
            {
                if (eventDeployer != null && !string.IsNullOrEmpty(eventDeployer.GetClientBatchOnSuccessCallbackCode()))
                {
                    outputBatch.ClientSideCode.AddNewLine();
                    outputBatch.ClientSideCode.AddCodeStatement(eventDeployer.GetClientBatchOnSuccessCallbackCode());
                    outputBatch.ClientSideCode.AddNewLine();
                }
            }

            // eventDeployer is dereferenced here regardless of the null test above. Callers reach
            // this only through the non-null branch in GenerateClientSideBatchCalls.
            outputBatch.ClientSideCode.Append(eventDeployer.GetResumeLayoutsCode());            
            if (formControl != null)
            {
                if (formControl.ControlType == FormControlType.MessageBox || eventDeployer.ControlType == FormControlType.SystemButton)
                {
                    // If we are on the final event in a message box button, then see if we need to fire the ActionsCompleted event at the end
                    // of the callback after the final event call back and layout suspension.
                    outputBatch.ClientSideCode.AddCodeStatement(ActionsCompletedEventCode, IndentLevel.FiveTabs);
                }
            }

            return outputBatch;
        }

        /// <summary>
        /// Generates the call back.
        /// </summary>
        /// <param name="batchEventScript">Batch Event Script.</param>
        /// <param name="actionName">The name of the action being migrated into a batch.</param>
        /// <param name="batchCounter">The batch counter.</param>
        /// <param name="batchOfEvents">The batch of events.</param>
        /// <param name="eventDeployer">The event deployer.</param>
        /// <param name="lastBatch">if the current event is the last event.</param>
        /// <param name="formControl">The form control for the events.</param>
        /// <param name="form">The form the event batch is part of.</param>
        /// <param name="formTargetDevice">The targeted device for this form.</param>
        /// <returns>The name of the call back created.</returns>
        /// Added formControl parameter for each event in a batch.
        /// <remarks>FormControl is required to retrieve whether BarcodeScannerType is set to KeyboardEvent or GS1FontDecode.</remarks>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "added extra conditions")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToCode(System.String)", Justification = "I need to use a constant here.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needed")]
        private static string GenerateBatchCallBack(DeployerOutput batchEventScript, string actionName, int batchCounter, EventBatch batchOfEvents, EventDeployment.EventDeployer eventDeployer, bool lastBatch, FormControl formControl, Form form, FormTargetDevice formTargetDevice)
        {
            var methodSignature = string.Empty;
            
            // The event lookup matches on actionName. For callback-style batches the caller passes
            // the last event's name, which selects the special callback below. Server batches pass
            // the action name, where the lookup usually finds nothing.
            var eventFromBatch = batchOfEvents.Events.FirstOrDefault(x => x.Identity.Name == actionName);
            var fuzzySearchAction = eventFromBatch as FuzzySearchAction;
            var alternativeSearchAction = eventFromBatch as AlternativeExtractionSearchAction;
            var mfpScanAction = eventFromBatch as MFPScanAction;
            var mfpScanSettingsAction = eventFromBatch as MFPScanSettingsAction;
            var mfpPrintAction = eventFromBatch as MFPPrintAction;
            var messageBoxAction = eventFromBatch as MessageBoxAction;

            if (batchOfEvents.ServerSideBatch)
            {
                methodSignature = string.Format(CultureInfo.InvariantCulture, BatchMethodServerCallBackSignature, actionName, batchCounter);
            }
            else if (fuzzySearchAction != null)
            {
                methodSignature = string.Format(CultureInfo.InvariantCulture, BatchMethodFuzzyCallBackSignature, GeneralConstants.ReplaceCharacters(actionName));
            }
            else if (alternativeSearchAction != null)
            {
                methodSignature = string.Format(CultureInfo.InvariantCulture, BatchMethodFuzzyCallBackSignature, GeneralConstants.ReplaceCharacters(actionName));
            }
            else if (mfpScanAction != null)
            {
                // The MFP scan and print callback names come from their deployers, so the names
                // emitted here match the names those deployers call.
                methodSignature = string.Format(CultureInfo.InvariantCulture, BatchMethodMFPScanCallBackSignature, MFPScanActionDeployer.GetCallBackFunctionName(actionName));
            }
            else if (mfpPrintAction != null)
            {
                methodSignature = string.Format(CultureInfo.InvariantCulture, BatchMethodMFPPrintCallBackSignature, MFPPrintActionDeployer.GetCallBackFunctionName(actionName));
            }
            else if (messageBoxAction != null)
            {
                // Special handling for message box event added from onLoad or from controls(other than Message Box).
                // For OnLoad event - must have added event OnLoadCompleted event as message box callback.

                // Modify the callback function name as - Batch_Message_Box_Call_back_(Control_name) + (underscore + Message_Box_Click_Action)
                // to deploy new batch call back method for message box events into batch.
                // This will be handled differently for Button and Message Box control elements.
                var controlEventName = string.Empty;

                var messageBoxClickActionEvent = eventDeployer as MessageBoxButtonEventDeployer;
                if (messageBoxClickActionEvent != null)
                {
                    if (!string.IsNullOrEmpty(messageBoxClickActionEvent.MessageBoxClickAction))
                    {
                        controlEventName = messageBoxClickActionEvent.ControlName + "_" + messageBoxClickActionEvent.MessageBoxClickAction;
                    }
                    else
                    {
                        controlEventName = messageBoxClickActionEvent.JSEventName;
                    }
                }
                else
                {
					// Masking out control id with special character to make this constant replaceable.
                    controlEventName = GeneralConstants.ReplaceCharacters(eventDeployer.ControlName) + "_" + eventDeployer.JSEventName;
                }

                // The message-box callback name includes the control, the click action and the
                // batch number. Each button and batch then gets a distinct callback with the
                // @MESSAGE_BOX_BATCH_COUNTER@ value substituted in the event code.
                methodSignature = string.Format(CultureInfo.InvariantCulture, BatchMethodMessageBoxCallBackSignature, GeneralConstants.ReplaceCharacters(actionName), controlEventName, batchCounter);
            }
            else
            {
                var controlEventName = string.Empty;
                if (eventDeployer != null)
                {
                    // Fix for function name deployment for callback for redirect actions.
                    if (eventDeployer.ControlType != FormControlType.None)
                    {
                        controlEventName = eventDeployer.ControlName;
                    }
                    else
                    {
                        controlEventName = eventDeployer.JSEventName;
                    }
                }

                methodSignature = string.Format(CultureInfo.InvariantCulture, BatchMethodRedirectCallBackSignature, GeneralConstants.ReplaceCharacters(actionName), controlEventName);
            }

            var batchMethodName = string.Format(CultureInfo.InvariantCulture, BatchMethodCallBackName, actionName, batchCounter);
            batchEventScript.ClientSideCode.StartMethod(methodSignature);

            // Form batching for Activity Maanger and Capture WF through EB produces Server events and client events in two batches.
            // by servers(i.e. BatchId form variable will be cleared) - to reset the batchId for new job context.
            // While serving next UnloadBatchAction for CNJ job through Server events, because of BatchId value, it doesn't identify a new Job and
            // adds the job statuses to the previous job(i.e. already served job with ClientBatch). To avoid this, at the end of server side batch call
            // we reset the BatchId form variable so that, UnloadBatch can served correctly when called for next EventInbox element click.
            if (Enums.IsCaptureCNJOrActivityForm((FormType)form.FormType) && batchOfEvents.ServerSideBatch)
            {
                // First check in the batch whether UnloadBatch form action exists - naming convention used for action name in the ControlGenerator by default. 
                if (IsUnloadBatchIncludedInServerEvents(formControl != null ? formControl.Name : string.Empty, batchOfEvents.Events))
                {
                    // Clear the Batch ID after server call and after success callback to next client calls.
                    batchEventScript.ClientSideCode.AddCommentStatement("// clear the BatchId form variable as the batch includes UnloadBatch form action", IndentLevel.FiveTabs);
                    batchEventScript.ClientSideCode.AddCodeStatement(ClearBatchId, IndentLevel.FiveTabs);
                    batchEventScript.ClientSideCode.AddNewLine();
                }
            }

            // Log the current time in the developer console to get an idea of the performance of the callback.
            batchEventScript.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, LogTime, batchMethodName), IndentLevel.FiveTabs);            

            if (fuzzySearchAction != null)
            {
                var formEventDeployer = FormEventDeployerFactory.CreateFormEventDeployer(fuzzySearchAction.Identity.ActionType, fuzzySearchAction, formControl, form, formTargetDevice, eventDeployer);
                ((FuzzySearchActionDeployer)formEventDeployer).InjectCallback(batchEventScript);
            }

            if (alternativeSearchAction != null)
            {
                var formEventDeployer = FormEventDeployerFactory.CreateFormEventDeployer(alternativeSearchAction.Identity.ActionType, alternativeSearchAction, formControl, form, formTargetDevice, eventDeployer);
                ((AlternativeExtractionSearchActionDeployer)formEventDeployer).InjectCallback(batchEventScript);
            }

            if (batchOfEvents.ServerSideBatch)
            {
                // A server callback runs final success code when it is the last batch; otherwise
                // it runs the generic result applier.
                GetSuccessCallback(batchEventScript, eventDeployer, lastBatch);
            }
            else
            {
                // A client callback that is not the last one suspends layouts again before the
                // next batch. The last one resumes layouts only for MFP actions; other actions
                // resume elsewhere.
                if (!lastBatch)
                {
                    batchEventScript.ClientSideCode.AddCodeStatement("SuspendFormLayouts();", IndentLevel.FiveTabs);
                }
                else if (lastBatch)
                {
                    if ((mfpScanAction != null || mfpScanSettingsAction != null || mfpPrintAction != null) && eventDeployer != null)
                    {
                        batchEventScript.ClientSideCode.AddCodeStatement(eventDeployer.GetResumeLayoutsCode(), IndentLevel.FiveTabs);
                    }
                }
            }

            if (lastBatch && eventDeployer != null)
            {
                // The completion code is added for the last batch when a deployer is given.
                batchEventScript.ClientSideCode.AddCodeStatement(eventDeployer.EventCompletionCode(), IndentLevel.FourTabs);
            }

            // Log the current time in the developer console to get an idea of the performance of the callback.
            batchEventScript.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, LogTime, batchMethodName), IndentLevel.FiveTabs);
            
            batchEventScript.ClientSideCode.AddCommentStatement(CallNextBatchComment, IndentLevel.FourTabs);
            // The placeholder is replaced by the next batch's call in CallThisBatch, or removed at
            // the end. This is how callbacks chain batches in order.
            batchEventScript.ClientSideCode.AppendToCode(GeneralConstants.NextBatchMethodCallPlaceholder + Environment.NewLine);            
            batchEventScript.ClientSideCode.EndMethod(methodSignature);
            
            return string.Format(CultureInfo.InvariantCulture, BatchMethodCallBackName, actionName, batchCounter);
        }

        /// <summary>
        /// Checks if the set of batched Form Actions include UnloadBatchAction.
        /// </summary>
        /// <param name="controlName">The control name associated with the batchActions.</param>
        /// <param name="batchEvents">The input set of batch Actions (Form events)/</param>
        /// <returns>Boolean value whether it includes Unload Batch Action.</returns>
        private static bool IsUnloadBatchIncludedInServerEvents(string controlName, FormActionCollection batchEvents)
        {
            // We check for UnloadBatchAction name after masking special chars in control name, this is same convention used in ControlGenerator code.
            if (batchEvents.FirstOrDefault(x => x.Identity.Name == controlName + "UnloadBatchCompleteAction" || x.Identity.Name == controlName + "UnloadBatchAction") != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the success callback.
        /// </summary>
        /// <param name="batchEventScript">The batch event script.</param>
        /// <param name="eventDeployer">The event deployer.</param>
        /// <param name="lastBatch">If its the last batch.</param>
        private static void GetSuccessCallback(DeployerOutput batchEventScript, EventDeployment.EventDeployer eventDeployer, bool lastBatch)
        {
            if (lastBatch && eventDeployer != null)
            {
                batchEventScript.ClientSideCode.AddCodeStatement(eventDeployer.GetOnSuccessCallbackCode(), IndentLevel.FourTabs);
                // For the last server batch, layouts resume here after the on-success code.
                batchEventScript.ClientSideCode.AddCodeStatement(eventDeployer.GetResumeLayoutsCode(), IndentLevel.FiveTabs);
                // Message-box and system-button flows fire ActionsCompleted after the layouts
                // resume.
                if (eventDeployer.ControlType == FormControlType.MessageBox || eventDeployer.ControlType == FormControlType.SystemButton)
                {
                    // If we are on the final event in a message box button, then see if we need to fire the ActionsCompleted event at the end
                    // of the callback after the final event call back and layout suspension.
                    batchEventScript.ClientSideCode.AddCodeStatement(ActionsCompletedEventCode, IndentLevel.FiveTabs);
                }
            }
            else
            {
                // Earlier server batches apply their results through the shared callback before
                // the next batch is called.
                batchEventScript.ClientSideCode.AddCommentStatement(CallGenericCallBackComment, IndentLevel.FourTabs);
                batchEventScript.ClientSideCode.AddCodeStatement(CallGenericCallBack, IndentLevel.FourTabs);
            }
        }

        /// <summary>
        /// Generates a method that will be called in the case of the
        /// </summary>
        /// <param name="batchEventScript">The client side script so far.</param>        
        /// <param name="actionName">The actionName.</param>
        /// <param name="batchCounter">The batchCounter.</param>
        /// <param name="batchOfEvents">The batchOfEvents.</param>
        /// <param name="eventDeployer">The eventDeployer if one was passed in.</param>
        /// <returns>The name of the method that is created to call in the case of the ajax call back failing.</returns>
        private static string GenerateBatchFailureCallBack(DeployerOutput batchEventScript, string actionName, int batchCounter, EventBatch batchOfEvents, EventDeployment.EventDeployer eventDeployer)
        {
            // The literal "null" goes into the generated executeExent call as the JavaScript
            // failure argument when no failure method is needed.
            var methodNameToCallOnFailure = "null";

            if (batchOfEvents.ServerSideBatch)
            {
                // A failure method is required for:
                // Call of Close form with validation, will be generated if the Common actions Save or Cancel are
                // used.
                // A failure that resumes layout or shows a message box to the user.
                var failCallbackCode = eventDeployer?.GetOnFailureCallbackCode();

                // A failure method is generated only for server batches whose deployer supplies
                // failure code. Otherwise the service call gets null.
                if (failCallbackCode != null)
                {
                    string methodSignature = string.Format(CultureInfo.InvariantCulture, BatchMethodFailedServerCallBackSignature, actionName, batchCounter);

                    batchEventScript.ClientSideCode.StartMethod(methodSignature);
                    batchEventScript.ClientSideCode.AddCodeStatement(failCallbackCode, IndentLevel.FourTabs);
                    batchEventScript.ClientSideCode.EndMethod(methodSignature);

                    methodNameToCallOnFailure = string.Format(CultureInfo.InvariantCulture, BatchMethodFailedCallBackName, actionName, batchCounter);
                }
            }

            return methodNameToCallOnFailure;
        }

        /// <summary>
        /// Injecting code to message box callback. Add the default success callback again since
        /// the batch contains the message box action.
        /// </summary>
        /// <param name="eventDeployer">Event deployer.</param>
        /// <param name="batchEventScript">Client side script builder.</param>
        /// <param name="placeHolder">Code injection point.</param>
        private static void AddMessageBoxActionCallback(EventDeployment.EventDeployer eventDeployer, DeployerOutput batchEventScript, string placeHolder)
        {
            var messageBoxEventDeployer = eventDeployer as MessageBoxButtonEventDeployer;
            if (messageBoxEventDeployer != null)
            {
                // Fix lookup functionality in callback to handle new events in message box call back methods
                string messageBoxActionCodeToAdd = @"var callback = userData.ShowMessageCallback;
					    if (callback) {
					        userData.ShowMessageCallback = null;
					        callback(userData);
					    }";

                batchEventScript.ClientSideCode.ReplaceCodePlaceholder(placeHolder, messageBoxActionCodeToAdd);
            }
        }

        /// <summary>
        /// The declare event input collection.
        /// </summary>
        private static readonly string DeclareEventInputCollection = "var eventInputDataCollection = Ext.create('Forms.Events.EventInputDataCollection', {}); " +
                                                                     Environment.NewLine;

        /// <summary>
        /// Creates an event input data object that will be used to contain the input data for each event.
        /// </summary>
        private static readonly string DeclareEventInput = "var event{0}InputData; " +
                                                           Environment.NewLine;

        /// <summary>
        /// Adds new event input data to the event input collection.
        /// </summary>
        private static readonly string AddEventInputData = "eventInputDataCollection.addEventInputData(event{0}InputData); " +
                                                           Environment.NewLine;

        /// <summary>
        /// Get the values for the event input Data.
        /// </summary>
        private static readonly string GetValuesForEventInputData = "Forms.Events.EventExecutor.getEventCollectionInputs(eventInputDataCollection, thisForm.dataHelper); " +
                                                                    Environment.NewLine;

        /// <summary>
        /// Execute the event collection.
        /// </summary>
        private static readonly string CallExecuteEvent = "Forms.Events.EventExecutor.executeExent(eventInputDataCollection, '{0}', '{1}', '{2}', {3}, '{4}', {5}, {6}, {7}); " +
                                                          Environment.NewLine;

        /// <summary>
        /// Execute the event collection when form is being invoked by EB for WorkPage and MFP EB forms.
        /// </summary>
        private static readonly string CallExecuteEventCapture = "Forms.Events.EventExecutor.executeExent(eventInputDataCollection, '{0}', '{1}', '{2}', {3}, '{4}', {5}, {6}, {7}, {8}); " +
                                                          Environment.NewLine;

        /// <summary>
        /// Reloads the form once after load when a selector language is set in the session, so that the selected language is applied.
        /// </summary>        
        [SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate", Justification = "This is fine here")]
        private static readonly string SetLangFromJobTemplate = @"
                        thisForm.on('OnLoadCompleted',function(){
                                if (Forms.SessionVariables.getSessionVariable('SELECTOR_LANGUAGE') != null &&  
                                    Forms.SessionVariables.getSessionVariable('SELECTOR_LANGUAGE') != '')
                                    {
                                        if (Forms.SessionVariables.getSessionVariable('%_SYSTEM_SELECTOR_LANGUAGE_UPDATED_%') == null)
				                        {
				                            Forms.SessionVariables.setSessionVariable('%_SYSTEM_SELECTOR_LANGUAGE_UPDATED_%', true);
				                            window.location.reload();
				                        }
				                        else
				                        {
				                            Forms.SessionVariables.setSessionVariable('%_SYSTEM_SELECTOR_LANGUAGE_UPDATED_%', null);
				                        }
				                    }
                            });";
    }
}
