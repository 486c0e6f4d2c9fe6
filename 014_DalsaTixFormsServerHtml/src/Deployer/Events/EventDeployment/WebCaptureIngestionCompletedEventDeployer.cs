namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Events;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    /// <summary>
    /// Deploys a given control's <see cref="FormEventType.WebCaptureIngestionCompleted"/> event.
    /// </summary>
    public class WebCaptureIngestionCompletedEventDeployer : EventDeployer
    {
        /// <summary>
        /// The event parameters.
        /// </summary>
        private const string EventParameters = "userData";

        /// <summary>
        /// The event handler code.
        /// </summary>
        private const string EventHandler = "{0}.on('wcc_ingesting_completed', onIngestingCompleted_{1}, this);";

        /// <summary>
        /// The event handler method name.
        /// </summary>
        private const string EventHandlerMethodName = "onIngestingCompleted_{0}";

        /// <summary>
        /// Initializes a new instance of the <see cref="WebCaptureIngestionCompletedEventDeployer"/> class.
        /// </summary>
        /// <param name="controlName">The control name.</param>
        /// <param name="controlId">The control id.</param>
        /// <param name="formEvent">The form event.</param>
        public WebCaptureIngestionCompletedEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {
        }

        /// <summary>
        /// Gets the event parameters.
        /// </summary>
        /// <returns>
        /// The event parameters.
        /// </returns>
        public override string GetEventParameters()
        {
            // The handler gets a single userData argument, forwarded by name in the callback.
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
            // Binds the 'wcc_ingesting_completed' event on the control variable to the
            // onIngestingCompleted_ handler.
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
            // Must match the name used in the binding statement in GetEventHandler.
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
            // Only the success path forwards the server result.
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
            // The client-batch variant adds no statements.
            return this.GenerateCallbackCode(false);
        }

        /// <summary>
        /// Generate Callback code for sucess proccessback
        /// </summary>
        /// <param name="processReturnValues">Indicates processing response coming from server.</param>
        /// <returns>Generated JS code</returns>
        private string GenerateCallbackCode(bool processReturnValues)
        {
            DeployerOutput deployerOutput = new DeployerOutput();
            if (processReturnValues)
            {
                // serviceResult, userData and thisForm must be in scope in the generated script.
                deployerOutput.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
            }

            return deployerOutput.ClientSideCode.Code;
        }
    }
}
