namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    using System;
    using System.Globalization;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;

    /// <summary>
    /// Class that deploys form level events.
    /// </summary>
    public class FormLevelEventDeployer
    {
        #region Private Constants

        /// <summary>
        /// Every generated form-level handler is a function variable that takes a single userData
        /// argument. The hardware key script relies on userData being the key event.
        /// </summary>
        private const string OnFormEventSignature = "var {0} = function (userData)";

        private const string AddAndSubscribeFormEvent = 
            @"
            ////thisForm.addEvents('@JS_Event_Name@');
            thisForm.on('@JS_Event_Name@', @Handler@, thisForm);";

        /// <summary>
        /// Relies on userData being the key event. The key code falls back to 'which' when keyCode
        /// is falsy. When the device handler returns true, the event is stopped both in the legacy
        /// way (cancelBubble, returnValue) and through stopPropagation when it exists.
        /// </summary>
        private const string HandleHardwareMethodCall = @" 
                var keycode = userData.keyCode || userData.which;
                var startButtonHandler = function() {
                    ExecuteStartButtonPressed(thisForm);
                }
                var pauseButtonHandler = function() {
                    ExecutePauseButtonPressed(thisForm);
                }
                var clearButtonHandler = function() {
                    ExecuteClearButtonPressed(thisForm);
                }
                var tipsButtonHandler = function() {
                    ExecuteTipsButtonPressed(thisForm);
                }
                var stopPropagation = window.galtarix.mfp.handleHardwareKeypress(keycode, startButtonHandler, pauseButtonHandler, clearButtonHandler, tipsButtonHandler);
                if (stopPropagation) {
                    userData.cancelBubble = true;
                    userData.returnValue = false;
                    if (userData.stopPropagation) {
                        userData.stopPropagation();
                    }
                }
"; 

        /// <summary>
        /// Used both as the generated function name and as the JS event name it subscribes to.
        /// </summary>
        private const string HandleKeyPressEvents = "HandleKeyPressEvents";

        #endregion

        #region Private Fields

        private Form form;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="FormLevelEventDeployer"/> class.
        /// </summary>
        /// <param name="form">FormControl.</param>
        public FormLevelEventDeployer(Form form)
        {
            this.form = form;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Caller method to deploy the event.
        /// </summary>
        /// <param name = "formTargetDevice">form target device.</param>
        /// <returns>A deployer output.</returns>
        public DeployerOutput Deploy(FormTargetDevice formTargetDevice)
        {
            // Client code is generated before server code, so the client script is emitted first
            // in the shared output.
            var formLevelDeployerOutput = new DeployerOutput();
            this.DeployClientSideCode(formLevelDeployerOutput, formTargetDevice);
            this.DeployServerSideCode(formLevelDeployerOutput);
            return formLevelDeployerOutput;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Deploys the client side event calls for form level deployment.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name="eventsToCall">The events to call.</param>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="eventDeployer">The event deployer</param>
        private void DeployClientSideEventCalls(DeployerOutput formOutput, FormActionSummaryCollection eventsToCall, string eventName, FormTargetDevice formTargetDevice, EventDeployer eventDeployer)
        {
            // The opened method is closed by EndMethod at the end. The batch code that is
            // generated separately is appended only after the method closes.
            formOutput.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, OnFormEventSignature, eventName));


            // For these four device button events the whole batch is wrapped in a check that the
            // form is not busy, so pressing a button again while a call is in progress does
            // nothing.
            bool isStartButtonOrResetClickOrTipsClickOrPauseClickEvent = eventDeployer.FormEvent.EventType == FormEventType.EB_StartButtonClick ||
                                                         eventDeployer.FormEvent.EventType == FormEventType.EB_TipsAndTricksPress ||
                                                         eventDeployer.FormEvent.EventType == FormEventType.EB_PauseButtonClick ||
                                                         eventDeployer.FormEvent.EventType == FormEventType.EB_ResetButtonPress;
            if (isStartButtonOrResetClickOrTipsClickOrPauseClickEvent)
            {
                // checking if the form is busy and the event is StartButtonClick or Reset or TipsAndTricks or pause click.
                formOutput.ClientSideCode.AddCommentStatement("// Need to check form is in busy status and proceed with callback execution", IndentLevel.Indent4);
                formOutput.ClientSideCode.StartIf("!Forms.Common.Common.IsFormStatusBusy()", IndentLevel.Indent4);
            }

            // StartButtonClick adds a second, nested guard. The batch runs only when
            // ValidMobileForm passes.
            if (eventDeployer.FormEvent.EventType == FormEventType.EB_StartButtonClick)
            {
                formOutput.ClientSideCode.AddCommentStatement("// StartButton press should validate form and then progress", IndentLevel.Indent5);
                formOutput.ClientSideCode.StartIf("ValidMobileForm(null, thisForm)", IndentLevel.Indent5);
            }

            // The form-level batch has no source control, so null is passed. The cast selects the
            // FormControl overload.
            DeployerOutput eventCodeOutput =
                EventBatchDeployer.GenerateClientSideBatchCalls(
                    formOutput,
                    eventsToCall,
                    eventName,
                    (FormControl)null,
                    this.form,
                    this.form.Actions,
                    formTargetDevice,
                    eventDeployer);

            // The guards are closed in the reverse order from how they were opened: validation
            // first, then busy.
            if (eventDeployer.FormEvent.EventType == FormEventType.EB_StartButtonClick)
            {
                formOutput.ClientSideCode.EndIf("ValidMobileForm(null, thisForm)", IndentLevel.Indent5);
            }

            if (isStartButtonOrResetClickOrTipsClickOrPauseClickEvent)
            {
                // adding the end if for the callback execution.
                formOutput.ClientSideCode.EndIf("!Forms.Common.Common.IsFormStatusBusy()", IndentLevel.Indent4);
            }

            formOutput.ClientSideCode.EndMethod(eventName);
            // The batch code is emitted after the handler method, outside its body.
            formOutput.ClientSideCode.AppendToCode(eventCodeOutput.ClientSideCode.Code.ToString());
        }

        /// <summary>
        /// Deploys the clientside code.
        /// </summary>
        /// <param name="formOnLoadDeployerOutput">The form load deployer output.</param>
        /// <param name="formTargetDevice">The kind of device that the form is targeted for.</param>
        private void DeployClientSideCode(DeployerOutput formOnLoadDeployerOutput, FormTargetDevice formTargetDevice)
        {
            // Run through the form load events to deploy
            bool handleKeyPress = false;
            // On MFP forms, events with no actions are still deployed, except for load events.
            bool isMFPForm = this.form is MFPForm;
            foreach (FormEvent formControlEvent in this.form.FormEvents)
            {
                // && binds tighter than ||. A form with actions deploys, and so does an MFP form
                // whose event is not a load event. In the second case Actions may be null
                // below.
                if (null != formControlEvent.Actions && formControlEvent.Actions.Count > 0 || isMFPForm && !this.IsOnLoadEvent(formControlEvent))
                {
                    if (!this.IsOnLoadEvent(formControlEvent))
                    {
                        if (isMFPForm)
                        {
                            // Key handling is generated once for the form if any deployed event
                            // has at least one action that is not disabled.
                            var enabledAction = null != formControlEvent.Actions ? formControlEvent.Actions.Find(x => x.Disabled == false) : null;
                            if (enabledAction != null)
                            {
                                // found an enabled action.  Need to handle key presses in common code.
                                handleKeyPress = true;
                            }
                        }

                        EventDeployer eventDeployer = EventDeployerFactory.CreateEventDeployer(
                            formControlEvent.EventType,
                            formControlEvent,
                            this.form.FormIdentity.Name.Trim(),
                            this.form.FormIdentity.Id,
                            this.form.TouchEnabled);

                        // The factory may return null for an event type that has no deployer. Such
                        // events are skipped without any output.
                        if (null != eventDeployer)
                        {
                            string onEventHandlerMethodName =
                                eventDeployer.GetEventHandlerMethodName(this.form.FormIdentity.Name.Trim());
                            FormActionSummaryCollection compositeActions = 
                                new DeployerHelper().GetCompositeActions(formControlEvent.Actions ?? new FormActionSummaryCollection(), this.form);

                            // Generate the event-handler methods for Server-side CallBack executions
                            this.DeployClientSideEventCalls(
                                formOnLoadDeployerOutput, compositeActions, onEventHandlerMethodName, formTargetDevice, eventDeployer);

                            // Generate the javascript events only for those formControlEvents which require dynamic handling
                            if (eventDeployer.CreateJSEvent)
                            {
                                string formLoadedCode =
                                    AddAndSubscribeFormEvent.Replace(
                                        "@JS_Event_Name@", eventDeployer.JSEventName).Replace(
                                            "@Handler@", onEventHandlerMethodName);
                                formOnLoadDeployerOutput.ClientSideCode.AppendToCode(
                                    formLoadedCode);
                            }

                            // Add code that calls event handler
                            string eventHandlerCode = eventDeployer.GetEventHandler(this.form.FormIdentity.Name.Trim());
                            formOnLoadDeployerOutput.ClientSideCode.AddCodeStatement(eventHandlerCode, IndentLevel.Indent3);
                        }
                    }
                }
            }

            // Emitted once, after all events, so several MFP events share one key handler.
            if (handleKeyPress)
            {
                
                string methodName = HandleKeyPressEvents;
                formOnLoadDeployerOutput.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, OnFormEventSignature, methodName));
                formOnLoadDeployerOutput.ClientSideCode.Append(HandleHardwareMethodCall);
                formOnLoadDeployerOutput.ClientSideCode.EndMethod(methodName);
                string handleHardwareFormCode = AddAndSubscribeFormEvent.Replace("@JS_Event_Name@", HandleKeyPressEvents).Replace("@Handler@", methodName);
                formOnLoadDeployerOutput.ClientSideCode.AppendToCode(handleHardwareFormCode);
            }
        }

        /// <summary>
        /// Deploys the server side code for form level deployment.
        /// </summary>
        /// <param name="formLevelDeployerOutput">The form deployer output.</param>
        private void DeployServerSideCode(DeployerOutput formLevelDeployerOutput)
        {
            // Throws when the output is null, before any event is processed.
            ArgumentValidator.ValidateForNotNull("formLevelDeployerOutput", formLevelDeployerOutput);

            // Run through the form events to deploy
            foreach (FormEvent formControlEvent in this.form.FormEvents)
            {
                // Unlike the client pass, this skips events with no actions even on MFP forms, so
                // those get client handlers but no server batch.
                if (!this.IsOnLoadEvent(formControlEvent) && null != formControlEvent.Actions && formControlEvent.Actions.Count > 0)
                {
                    // The name is cleaned with ReplaceCharacters here but not in the client pass.
                    // The server handler name can therefore differ from the client one when the
                    // form name has characters that get replaced.
                    string sourceName = GeneralConstants.ReplaceCharacters(this.form.FormIdentity.Name.Trim());
                    // This factory overload passes no FormEvent and no touch flag. The result is
                    // used without a null check.
                    EventDeployer eventDeployer = EventDeployerFactory.CreateEventDeployer(formControlEvent.EventType, sourceName, this.form.FormIdentity.Id);
                    string onEventHandlerName = eventDeployer.GetEventHandlerMethodName(sourceName);
                    FormActionSummaryCollection compositeActions = new DeployerHelper().GetCompositeActions(formControlEvent.Actions, this.form);

                    // Generate the event-handler methods for Server-side CallBack executions
                    EventBatchDeployer.GenerateServerSideBatchCalls(formLevelDeployerOutput, compositeActions, this.form.Actions, onEventHandlerName, this.form);
                }
            }
        }

        /// <summary>
        /// Determines whether [is on load event] [the specified form control event].
        /// </summary>
        /// <param name="formControlEvent">The form control event.</param>
        /// <returns>
        ///   <c>true</c> if [is on load event] [the specified form control event]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsOnLoadEvent(FormEvent formControlEvent)
        {
            // Load and touch-completion events are handled elsewhere, so both the client pass and
            // the server pass skip them.
            if (formControlEvent.EventType == FormEventType.CB_CommonFormLoaded ||
                formControlEvent.EventType == FormEventType.Form_Load ||
                formControlEvent.EventType == FormEventType.RenderFormComplete ||

                // m-Power touch events
                formControlEvent.EventType == FormEventType.MP_IndexTouchComplete ||
                formControlEvent.EventType == FormEventType.MP_NewPageTouchCompleted ||
                formControlEvent.EventType == FormEventType.MP_New_Document_Touch_Completed)
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
