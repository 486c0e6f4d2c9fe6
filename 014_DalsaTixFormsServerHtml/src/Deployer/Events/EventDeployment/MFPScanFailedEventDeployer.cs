namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Events;

    /// <summary>
    /// Deploys a given control's <see cref="FormEventType.MFPScanFailed"/> event.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
    public class MFPScanFailedEventDeployer : EventDeployer
    {
        /// <summary>
        /// The event parameters.
        /// </summary>
        private const string EventParameters = "fieldCmp, evtObj";

        /// <summary>
        /// The event handler method name.
        /// </summary>
        private const string EventHandlerMethodName = "ExecuteScanFailedEvent";

        /// <summary>
        /// The field is kept and the analyzer warning about it is suppressed.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "ok")]
        private bool touchEnabled;

        /// <summary>
        /// Initializes a new instance of the <see cref="MFPScanFailedEventDeployer"/> class.
        /// </summary>
        /// <param name="controlName">The control name.</param>
        /// <param name="controlId">The control id.</param>
        /// <param name="formEvent">The form event.</param>
        /// <param name="touchEnabled">if set to <c>true</c>  indicates that touch operation is enabled on the device used by this row.</param>
        public MFPScanFailedEventDeployer(string controlName, string controlId, FormEvent formEvent, bool touchEnabled)
            : base(controlName, controlId, formEvent)
        {
            this.touchEnabled = touchEnabled;
        }

        /// <summary>
        /// Gets a value indicating whether the event needs to be created as a JS event.
        /// </summary>
        /// <value>
        ///   <c>true</c> if JS event has to be created; otherwise, <c>false</c>.
        /// </value>
        public override bool CreateJSEvent
        {
            get
            {
                // Forces a standalone JS event function for this event, unlike the base default of
                // false.
                return true;
            }
        }

        /// <summary>
        /// Gets the event parameters.
        /// </summary>
        /// <returns>
        /// The event parameters.
        /// </returns>
        public override string GetEventParameters()
        {
            // The handler receives fieldCmp and evtObj, not userData, so GetEventData must declare
            // userData itself.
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
            // Returns an empty string after validation, so no binding statement is emitted for
            // this event.
            ArgumentValidator.ValidateForNotNull("controlName", controlName);
            return string.Empty;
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
            // Every control gets the same fixed name; controlName is validated but not used in the
            // result.
            ArgumentValidator.ValidateForNotNull("controlName", controlName);
            return EventHandlerMethodName;
        }

        /// <summary>
        /// User defined data to go along with event execution.
        /// </summary>
        /// <returns>
        /// User defined data to go along with event execution.
        /// </returns>
        public override string GetEventData()
        {
            DeployerOutput deployerOutput = new DeployerOutput();

            // Declares an empty userData because the parameters do not include it, yet the success
            // callback refers to it.
            deployerOutput.ClientSideCode.AddCodeStatement("var userData = {};", IndentLevel.IndentOneLevel);
            return deployerOutput.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets the on success callback code.
        /// </summary>
        /// <returns>
        /// On success callback code for a control/event.
        /// </returns>
        public override string GetOnSuccessCallbackCode()
        {
            // Only the success path forwards serviceResult to the event executor.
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
                // Needs the userData declared by GetEventData to be in scope.
                deployerOutput.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
            }

            return deployerOutput.ClientSideCode.Code;
        }
    }
}
