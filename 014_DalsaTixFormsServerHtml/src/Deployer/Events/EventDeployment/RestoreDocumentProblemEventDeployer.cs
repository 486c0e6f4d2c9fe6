using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// This class is used for generating code for event RestoreDocumentProblemEvent.
    /// </summary>
    public class RestoreDocumentProblemEventDeployer : BatchEditEventDeployer
    {
        /// <summary>
        /// The handler receives the main view and the event object, and these names must match what
        /// the client fires with 'restore_document_problem'.
        /// </summary>
        private const string EventParameters = "mainView, evtObj";
        /// <summary>
        /// {0} is the client variable holding the control and {1} the control name; the method name
        /// here must match GetEventHandlerMethodName.
        /// </summary>
        private const string EventHandler = "{0}.on('restore_document_problem', onRestoreDocumentProblem_{1}, this);";
        private const string EventHandlerMethodName = "onRestoreDocumentProblem_{0}";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="controlName">the control's name</param>
        /// <param name="controlId">the control's id</param>
        /// <param name="formEvent">the event object in the form object model</param>
        public RestoreDocumentProblemEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent) { }


        /// <summary>
        /// Gets the parameters for dynamically generated method which handles the event.
        /// </summary>
        /// <returns></returns>
        public override string GetEventParameters()
        {
            return EventParameters;
        }

        /// <summary>
        /// Returns the code for dynamically generated method which handles the event.
        /// </summary>
        public override string GetEventHandler(string controlName)
        {
            // InvariantCulture keeps the generated script independent of the server culture.
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
        }

        /// <summary>
        /// Returns the dynamically generated method which handles the event.
        /// </summary>
        /// <param name="controlName">the control's name</param>
        /// <returns></returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }
    }
}
