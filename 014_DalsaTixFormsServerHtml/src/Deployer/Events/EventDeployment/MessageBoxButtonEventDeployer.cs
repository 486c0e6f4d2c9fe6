namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Events;

    /// <summary>
    /// Deploys a given control's <see cref="FormEventType.MessageBoxButtonClick"/> event.
    /// </summary>
    public class MessageBoxButtonEventDeployer : EventDeployer
    {
        /// <summary>
        /// The event parameters.
        /// </summary>
        private const string EventParameters = "userData";

        /// <summary>
        /// The event handler code.
        /// </summary>
        private const string EventHandler = "{0}.on('click', messageBox_ButtonEvent_{1}, this);";

        /// <summary>
        /// The event handler method name.
        /// </summary>
        private const string EventHandlerMethodName = "messageBox_ButtonEvent_{0}";

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBoxButtonEventDeployer"/> class.
        /// </summary>
        /// <param name="controlName">The control name.</param>
        /// <param name="controlId">The control id.</param>
        /// <param name="formEvent">The form event.</param>
        /// <param name="controlType">Type of the control.</param>
        public MessageBoxButtonEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType)
            : base(controlName, controlId, formEvent, controlType)
        {
        }

        /// <summary>
        /// Gets or sets the message box click action.
        /// </summary>
        /// <value>
        /// The message box click action.
        /// </value>
        public string MessageBoxClickAction { get; set; }

        /// <summary>
        /// Gets the event parameters.
        /// </summary>
        /// <returns>
        /// The event parameters.
        /// </returns>
        public override string GetEventParameters()
        {
            // The generated handler takes a single userData argument, and the success callback
            // forwards it by that same name.
            return EventParameters;
        }

        /// <summary>
        /// Gets the event handler.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>
        /// The control's event handler.
        /// </returns>
        public override string GetEventHandler(string controlName)
        {
            // Binds the 'click' event on the control variable, for example "grid1_abc". The
            // controlName argument only forms the handler's suffix.
            return string.Format(CultureInfo.InvariantCulture, EventHandler, this.ControlVariableName, controlName);
        }

        /// <summary>
        /// Gets the event handler method name.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>
        /// The event handler method name.
        /// </returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            // The controlName is inserted unchanged, so it must already be a valid JS identifier
            // fragment.
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        /// <summary>
        /// Gets the on success callback code.
        /// </summary>
        /// <returns>
        /// On success callback code for a control/event.
        /// </returns>
        public override string GetOnSuccessCallbackCode()
        {
            // Full callback: the server result is passed on to the event executor.
            return this.GenerateCallbackCode(true);
        }

        /// <summary>
        /// Gets the on success callback code.
        /// </summary>
        /// <returns>
        /// On success callback code for a control/event.
        /// </returns>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            // The client-batch path adds no statements, so the result holds no dotNetCallBack
            // call.
            return this.GenerateCallbackCode(false);
        }

        /// <summary>
        /// Generate Callback code for sucess proccessback
        /// </summary>
        /// <param name="processReturnValues">Indicates processing response coming from server.</param>
        /// <returns>Generated JS code</returns>
        private string GenerateCallbackCode(bool processReturnValues)
        {
            // A fresh output per call, so the returned code holds only the statements added here.
            DeployerOutput deployerOutput = new DeployerOutput();
            if (processReturnValues)
            {
                // The emitted script refers to serviceResult, userData and thisForm, so those
                // names must be in scope where this code is placed.
                deployerOutput.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
            }

            return deployerOutput.ClientSideCode.Code;
        }
    }
}
