using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using System.Globalization;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Deploying DocumentSelected event.
    /// </summary>
	public class DocumentSelectedEventDeployer : EventDeployer
	{
        /// <summary>
        /// The event passes userData directly, so there is no GetEventData override that builds it.
        /// </summary>
        private const string EventParameters = "userData";
        /// <summary>
        /// The event name is case-sensitive on the client, so 'DocumentSelected' must match what
        /// the control fires.
        /// </summary>
        private const string EventHandler = "{0}.on('DocumentSelected', onDocumentSelected_{1}, this);";
        private const string EventHandlerMethodName = "onDocumentSelected_{0}";

        ///<summary>
        /// Create an instance of an <see cref="DocumentSelectedEventDeployer"/>.
        ///</summary>
        ///<param name="controlName">The name of the <see cref="DocumentSelectedEventDeployer"/> to deploy.</param>
        ///<param name="controlId">The ID of the <see cref="DocumentSelectedEventDeployer"/> to deploy.</param>
        ///<param name="formEvent">The event to deploy.</param>
        public DocumentSelectedEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
		{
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
        /// Gets the code that represents the phrase used to listen for an event from a control.
        /// </summary>
        /// <param name="controlName">Name of control listening for event</param>
        /// <returns>String representing event listener code</returns>
        public override string GetEventHandler(string controlName)
        {
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
        }

        /// <summary>
        /// Gets the name of the method that will be called when the event is raised
        /// </summary>
        /// <param name="controlName">Name of control listening for event</param>
        /// <returns>String representation of method name</returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            // This must produce the same name as the one registered in GetEventHandler.
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        /// <summary>
        /// Gets the Code that will be called upon successful completion of a server action.
        /// </summary>
        /// <returns>The code that will be be called upon successful completion of a server action.</returns>
        public override string GetOnSuccessCallbackCode()
        {
            DeployerOutput result = new DeployerOutput();

            // Return values are always processed. No batch-specific variant is overridden here.
            result.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);", IndentLevel.None);

            return result.ClientSideCode.Code;
        }
	}
}
