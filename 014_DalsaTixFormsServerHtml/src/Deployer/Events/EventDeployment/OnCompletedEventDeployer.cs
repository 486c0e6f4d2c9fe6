using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Common.CodeGenerators;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Event deployer for Contacts event (oncompleted).
    /// </summary>
    public class OnCompletedEventDeployer : EventDeployer
    {
        #region Constant

        /// <summary>
        /// Event handler parameters
        /// </summary>
        private const string EventParameters = "userData";

        /// <summary>
        /// Event Handler format
        /// </summary>
        private const string EventHandler = "{0}.on('oncompleted', onCompleted_{1}, this);";

        /// <summary>
        /// Event Handler method name
        /// </summary>
        private const string EventHandlerMethodName = "onCompleted_{0}";

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <param name="controlId">Control id</param>
        /// <param name="formEvent">Form event</param>
        public OnCompletedEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {

        }

        #endregion

        #endregion

        #region EventDeployer Members

        /// <summary>
        /// Return the event handler params needed by listener
        /// </summary>
        /// <returns>event handler params</returns>
        public override string GetEventParameters()
        {
            // The handler takes userData directly as its parameter, and the success callback
            // refers to that same name.
            return EventParameters;
        }

        /// <summary>
        /// Return the event handler needed to register the event
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <returns>event handler to register</returns>
        public override string GetEventHandler(string controlName)
        {
            // Registers on the custom oncompleted event. The second placeholder must match
            // GetEventHandlerMethodName.
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
        }

        /// <summary>
        /// Return the name of event handler
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <returns>event handler</returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        /// <summary>
        /// Return the call back (Event ID response code)
        /// </summary>
        public override string GetOnSuccessCallbackCode()
        {
            return this.GenerateCallbackCode(true);
        }
        /// <summary>
        /// Return the client batch call back (0 is passed to the response code)
        /// </summary>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            return this.GenerateCallbackCode(false);
        }

        /// <summary>
        /// With processReturnValues false the result is empty, so client batch calls apply no
        /// server return values.
        /// </summary>
        private string GenerateCallbackCode(bool processReturnValues)
        {
            DeployerOutput deployerOutput = new DeployerOutput();
            if (processReturnValues)
            {
                // userData here is the handler's own parameter, not a variable built by
                // GetEventData.
                deployerOutput.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);", IndentLevel.NoIndent);
            }
            return deployerOutput.ClientSideCode.Code;
        }

        #endregion
    }
}
