#region Using Directives
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
#endregion

namespace DalsaTix.FormsServer.Html.Forms.Deployer
{    
    /// <summary>
    /// Deployer Class to generate the client side on load event.
    /// </summary>
    public class OnTabLoadedEventDeployer : EventDeployer
    {
        private const string EventParameters = "userData";
        /// <summary>
        /// Hooks the generated handler to the control's afterrender event. The first argument is
        /// the control variable and the second is the name suffix. For example, the control "tab1"
        /// gives handler OnTabLoaded_tab1.
        /// </summary>
        private const string EventHandler = "{0}.on('afterrender', OnTabLoaded_{1}, this);";
        private 
        
        const string EventHandlerMethodName = "OnTabLoaded_{0}";

        /// <summary>
        /// Initializes a new instance of the <see cref="OnTabLoadedEventDeployer" /> class.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="controlId">The control id.</param>
        /// <param name="formEvent">The form event.</param>
        public OnTabLoadedEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {
        }
        /// <summary>
        /// Gets Event Parameters.
        /// </summary>
        /// <returns>System.String.</returns>
        public override string GetEventParameters()
        {
            return EventParameters;
        }

        /// <summary>
        /// Gets Event Handler.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>System.String.</returns>
        public override string GetEventHandler(string controlName)
        {
            // The handler name built here must match GetEventHandlerMethodName for the same
            // control name, or the listener points at a function that does not exist.
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
        }

        /// <summary>
        /// Gets Event Handler method name.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>System.String.</returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        /// <summary>
        /// Gets OnSuccess Callback Code.
        /// </summary>
        /// <returns>System.String.</returns>
        public override string GetOnSuccessCallbackCode()
        {
            return GenerateCallbackCode(true);
        }

        /// <summary>
        /// Gets the client batch on success callback code.
        /// </summary>
        /// <returns>System.String.</returns>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            // Client batch calls pass false, so they get an empty callback and their return values
            // are not handed back to the form.
            return GenerateCallbackCode(false);
        }

        /// <summary>
        /// Generates the callback code.
        /// </summary>
        /// <param name="processReturnValues">if set to <c>true</c> [process return values].</param>
        /// <returns>The OnComplete Call back code.</returns>
        private string GenerateCallbackCode(bool processReturnValues)
        {
            DeployerOutput deployerOutput = new DeployerOutput();

            if (processReturnValues)
            {
                // Only the single-call path passes the service result to the form's data helper.
                // It relies on serviceResult, userData and thisForm being in scope in the
                // generated script.
                deployerOutput.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);", IndentLevel.Zero);
            }

            return deployerOutput.ClientSideCode.Code;
        }
    }
}
