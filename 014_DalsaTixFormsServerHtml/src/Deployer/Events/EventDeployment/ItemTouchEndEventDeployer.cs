using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using System.Globalization;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Deploying OnItemTouchEnd event.
    /// </summary>
	public class ItemTouchEndEventDeployer : EventDeployer
	{
        /// <summary>
        /// These names must match the variables read in GetEventData. They are copied onto userData
        /// one by one.
        /// </summary>
        private const string EventParameters = "listControl, index, target, record, e, eOpts";
        private const string EventHandler = "{0}.on('itemtouchend', onItemTouchEnd_{1}, this);";
        private const string EventHandlerMethodName = "onItemTouchEnd_{0}";

        ///<summary>
        /// Create an instance of an <see cref="ItemTouchEndEventDeployer"/>.
        ///</summary>
        ///<param name="controlName">The name of the <see cref="ItemTouchEndEventDeployer"/> to deploy.</param>
        ///<param name="controlId">The ID of the <see cref="ItemTouchEndEventDeployer"/> to deploy.</param>
        ///<param name="formEvent">The event to deploy.</param>
        ///<param name="controlType">The type of control <see cref="ItemTouchEndEventDeployer"/> to deploy.</param>
        public ItemTouchEndEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType)
            : base(controlName, controlId, formEvent, controlType)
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
            // For example, control variable "c1" and name "List" give "c1.on('itemtouchend',
            // onItemTouchEnd_List, this);".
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
        /// Gets the data that should be sent.
        /// </summary>
        /// <returns>Data that should be sent.</returns>
        public override string GetEventData()
        {
            DeployerOutput result = new DeployerOutput();

            // Every list event argument is copied onto userData, so the server callback can reach
            // the touched record and index.
            result.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement("userData.list = listControl;", IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement("userData.index = index;", IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement("userData.target = target;", IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement("userData.record = record;", IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement("userData.e = e;", IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement("userData.oOpts = eOpts;", IndentLevel.Four);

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
