using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;


namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Deploying OnScanCompleted event.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
    public class MFPScanCompletedEventDeployer : EventDeployer
    {
        /// <summary>
        /// These parameter names are fixed because the plug-in calls the handler directly.
        /// </summary>
        private const string EventParameters = "fieldCmp, evtObj";
        /// <summary>
        /// This is one fixed name for every control, so a form can only have one such handler per
        /// event type.
        /// </summary>
        private const string EventHandlerMethodName = "ExecuteScanCompletedEvent";

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "ok")]
        private bool touchEnabled;

        /// <summary>
        /// Create an instance of an <see cref="MFPScanCompletedEventDeployer"/>.
        /// </summary>
        /// <param name="controlName">The name of the <see cref="MFPScanCompletedEventDeployer"/> to deploy.</param>
        /// <param name="controlId">The ID of the <see cref="MFPScanCompletedEventDeployer"/> to deploy.</param>
        /// <param name="formEvent">The event to deploy.</param>
        /// <param name="touchEnabled">TouchEnabled or not.</param>
        public MFPScanCompletedEventDeployer(string controlName, string controlId, FormEvent formEvent, bool touchEnabled)
            : base(controlName, controlId, formEvent)
        {
            // Stored but not read by any member shown here.
            this.touchEnabled = touchEnabled;
        }

        /// <summary>
        /// Gets a value indicating whether the event is one that is raised in a Touch.JS
        /// environment and therefore needs a JS event created for it.
        /// </summary>
        public override bool CreateJSEvent
        {
            // Always true for this event, whether or not touch is enabled.
            get { return true; }
        }

        /// <summary>
        /// Gets the string that represents the parameters passed to the event (i.e. isGridPanel, currentControl, param)
        /// </summary>
        /// <returns>String representing parameters passed to the event.</returns>
        public override string GetEventParameters()
        {
            return EventParameters;
        }

        /// <summary>
        /// Gets any code necessary to add a listener for a specific JS event.
        /// For MFP Plug-in Events there is no event AddListener call as they are 
        /// called directly from the MFP Plug-in itself.
        /// </summary>
        /// <param name="controlName">Name of webpage control.</param>
        /// <returns>String representing empty string.</returns>
        public override string GetEventHandler(string controlName)
        {
            // The name is validated even though it is not used, so a null name still fails here.
            ArgumentValidator.ValidateForNotNull("controlName", controlName);

            // No listener is registered. The plug-in invokes the handler by name.
            return string.Empty;
        }

        /// <summary>
        /// Gets the name of the method that will be called when the event is raised
        /// </summary>
        /// <param name="controlName">Name of control listening for event</param>
        /// <returns>String representation of method name</returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            ArgumentValidator.ValidateForNotNull("controlName", controlName);

            // The control name is ignored. The fixed name has to match what the plug-in calls.
            return EventHandlerMethodName;
        }

        /// <summary>
        /// Gets the data that should be sent.
        /// </summary>
        /// <returns>Data that should be sent.</returns>
        public override string GetEventData()
        {
            DeployerOutput result = new DeployerOutput();

            // An empty object is used. No event parameters are forwarded to the server.
            result.ClientSideCode.AddCodeStatement("var userData = {};", IndentLevel.Four);

            return result.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets the Code that will be called upon successful completion of a server action.
        /// </summary>
        /// <returns>The code that will be be called upon successful completion of a server action.</returns>
        public override string GetOnSuccessCallbackCode()
        {
            return GenerateCallbackCode(true);
        }

        /// <summary>
        /// Gets the Code that will be called upon successful completion of a server action.
        /// </summary>
        /// <returns>The code that will be be called upon successful completion of a server action.</returns>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            // In a client batch no statement is emitted, so return values are not processed.
            return GenerateCallbackCode(false);
        }

        private string GenerateCallbackCode(bool processReturnValues)
        {
            DeployerOutput result = new DeployerOutput();

            // Return our callback code.
            if (processReturnValues)
            {
                // With processReturnValues set to false, this method returns an empty string.
                result.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);", IndentLevel.None);
            }

            return result.ClientSideCode.Code;
        }
    }
}
