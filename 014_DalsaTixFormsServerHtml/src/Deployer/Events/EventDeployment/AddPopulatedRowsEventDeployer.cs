using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using System.Globalization;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Deploying OnAddPopulatedRows event.
    /// </summary>
    public class AddPopulatedRowsEventDeployer : FieldEditEventDeployer
    {
        /// <summary>
        /// These names must match the variables used by the inherited GetEventData, mainView and
        /// evtObj.
        /// </summary>
        private const string EventParameters = "mainView, evtObj";
        /// <summary>
        /// {0} is the control variable and {1} the control name. The handler name must equal the
        /// one from GetEventHandlerMethodName.
        /// </summary>
        private const string EventHandler = "{0}.on('add_populated_table_rows', onAddPopulatedRows_{1}, this);";
        private const string EventHandlerMethodName = "onAddPopulatedRows_{0}";

        ///<summary>
        /// Create an instance of an <see cref="AddPopulatedRowsEventDeployer"/>.
        ///</summary>
        ///<param name="controlName">The name of the <see cref="AddPopulatedRowsEventDeployer"/> to deploy.</param>
        ///<param name="controlId">The ID of the <see cref="AddPopulatedRowsEventDeployer"/> to deploy.</param>
        ///<param name="formEvent">The event to deploy.</param>
        public AddPopulatedRowsEventDeployer(string controlName, string controlId, FormEvent formEvent)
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
            // For example, control variable "c1" and name "Grid" give
            // "c1.on('add_populated_table_rows', onAddPopulatedRows_Grid, this);".
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
        }

        /// <summary>
        /// Gets the name of the method that will be called when the event is raised
        /// </summary>
        /// <param name="controlName">Name of control listening for event</param>
        /// <returns>String representation of method name</returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        /// <summary>
        /// Gets the Code that will be called upon successful completion of a server action.
        /// </summary>
        /// <returns>The code that will be be called upon successful completion of a server action.</returns>
        public override string GetOnSuccessCallbackCode()
        {
            // This uses the callback variant without layout suspension, consistent with the empty
            // suspend and resume overrides below.
            return GenerateCallbackCodeWithoutLayoutSuspension(true);
        }

        /// <summary>
        /// Gets the Code that is called to resume the form layouts
        /// </summary>
        /// <returns>The Code that is called to resume the form layouts</returns>
        public override string GetResumeLayoutsCode()
        {
            // Layouts are never resumed for this event, whatever the control type.
            return string.Empty;
        }
        
        /// <summary>
        /// Gets the Code that is called to suspend the form layouts
        /// </summary>
        /// <returns>The Code that is called to suspend the form layouts</returns>
        public override string GetSuspendLayoutsCode()
        {
            // Layouts are never suspended either, so there is no unmatched resume.
            return string.Empty;
        }
    }
}
