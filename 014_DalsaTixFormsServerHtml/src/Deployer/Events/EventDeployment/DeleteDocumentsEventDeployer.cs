using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using System.Globalization;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Deploying DeleteDocuments event.
    /// </summary>
    public class DeleteDocumentsEventDeployer : BatchEditEventDeployer
    {
        /// <summary>
        /// These names must match those used by the inherited GetEventData, mainView and evtObj.
        /// </summary>
        private const string EventParameters = "mainView, evtObj";
        private const string EventHandler = "{0}.on('delete_documents', onDeleteDocuments_{1}, this);";
        private const string EventHandlerMethodName = "onDeleteDocuments_{0}";

        ///<summary>
        /// Create an instance of an <see cref="DeleteDocumentsEventDeployer"/>.
        ///</summary>
        ///<param name="controlName">The name of the <see cref="DeleteDocumentsEventDeployer"/> to deploy.</param>
        ///<param name="controlId">The ID of the <see cref="DeleteDocumentsEventDeployer"/> to deploy.</param>
        ///<param name="formEvent">The event to deploy.</param>
        public DeleteDocumentsEventDeployer(string controlName, string controlId, FormEvent formEvent)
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
            // For example, control variable "c1" and name "Docs" give "c1.on('delete_documents',
            // onDeleteDocuments_Docs, this);".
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
    }
}
