using System;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// This class is used for generating code for event SelectionChangedEvent.
    /// </summary>
    public class SelectionChangedEventDeployer:EventDeployer
    {
        /// <summary>
        /// These names must match the arguments the Ext JS 'select' event passes, because the
        /// generated body and GetEventData refer to fieldCmp and evtObj directly.
        /// </summary>
        private const string EventParameters = "fieldCmp, evtObj";
        /// <summary>
        /// {0} is the client variable holding the control and {1} the control name, so a control
        /// named "grid1" yields onSelectionChanged_grid1 wired to 'select'.
        /// </summary>
        private const string EventHandler = "{0}.on('select', onSelectionChanged_{1}, this);";
        /// <summary>
        /// The handler name must match the one built in GetEventHandler; the control name suffix
        /// keeps handlers of different controls from colliding.
        /// </summary>
        private const string EventHandlerMethodName = "onSelectionChanged_{0}";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="controlName">the control's name</param>
        /// <param name="controlId">the control's id</param>
        /// <param name="formEvent">the event object in the form object model</param>
        public SelectionChangedEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent) { }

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
            // InvariantCulture keeps the generated script the same whatever the server's culture
            // is.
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

        /// <summary>
        /// Returns the code for passing params needed tu run the data action.
        /// </summary>
        public override string GetEventData()
        {
            DeployerOutput deployerOutput = new DeployerOutput();
            // userData is declared here and read by the callback code later, so this statement
            // must come before any callback statement that uses it.
            deployerOutput.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.IndentFour);
            deployerOutput.ClientSideCode.AddCodeStatement("userData.setEvtObj(evtObj);", IndentLevel.IndentFour);
            deployerOutput.ClientSideCode.AddCodeStatement("userData.setFieldCmp(fieldCmp);", IndentLevel.IndentFour);
            
            return deployerOutput.ClientSideCode.Code;
        }

        /// <summary>
        /// Returns the code for client side OnSuccess callback
        /// </summary>
        public override string GetOnSuccessCallbackCode()
        {
            return GenerateCallbackCode(true);
        }

        /// <summary>
        /// GetClientBatchOnSuccessCallbackCode.
        /// </summary>
        /// <returns></returns>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            return this.GenerateCallbackCode(false);
        }

        /// <summary>
        /// When processReturnValues is false the result is an empty code block, so the client batch
        /// success path adds nothing for this event.
        /// </summary>
        private string GenerateCallbackCode(bool processReturnValues)
        {
            DeployerOutput deployerOutput = new DeployerOutput();
            
            if (processReturnValues)
            {
                // This statement relies on serviceResult, userData and thisForm being in scope in
                // the generated callback.
                deployerOutput.ClientSideCode.AddCodeStatement(@"Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
            }

            return deployerOutput.ClientSideCode.Code;
        }
    }
}
