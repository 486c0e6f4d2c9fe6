using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// EventDeployer implementation for the "Barcode Captured" event.
    /// </summary>
    public class BarcodeCapturedEventDeployer : EventDeployer
    {
        /// <summary>
        /// Event parameters variable name
        /// </summary>
        private const string EventParameters = "userData";

        /// <summary>
        /// Event hander template code for javascript
        /// 0 = Control android variable name
        /// 1 = Control name
        /// </summary>
        private const string EventHandler = "{0}.on('barcodecaptured', onBarCodeCaptured_{1}, this);";

        /// <summary>
        /// Event hander method name template for javascript
        /// 0 = Control name
        /// </summary>
        private const string EventHandlerMethodName = "onBarCodeCaptured_{0}";

        /// <summary>
        /// Creates new EventDeployer instance
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <param name="controlId">Control id</param>
        /// <param name="formEvent">FormEvent object</param>
        public BarcodeCapturedEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {
        }

        /// <summary>
        /// Returns the method call parameters that used in event deployment
        /// </summary>
        /// <returns>Returns the event parameters as string</returns>
        public override string GetEventParameters()
        {
            // The handler receives one argument named userData, which the success callback reads
            // by that name.
            return EventParameters;
        }

        /// <summary>
        /// Returns the event handler that assigned to the control
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <returns>Event handler as string</returns>
        public override string GetEventHandler(string controlName)
        {
            // With ControlVariableName "scan1" and controlName "Item" this yields
            // "scan1.on('barcodecaptured', onBarCodeCaptured_Item, this);".
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
        }

        /// <summary>
        /// Returns the event handler method name
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <returns>Returns the event handler method name</returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            // Must match the function name inside the EventHandler template, including the capital
            // C in BarCode.
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        /// <summary>
        /// Gets the on success callback code to be added to the callback event
        /// </summary>
        /// <returns>Returns the on success callback code to be added to the call back event</returns>
        public override string GetOnSuccessCallbackCode()
        {
            // The non-batched callback forwards serviceResult to dotNetCallBack to apply return
            // values.
            return GenerateCallbackCode(true);
        }

        /// <summary>
        /// Gets the client side batching on success callback code to be added to the callback event
        /// </summary>
        /// <returns>Returns the client side batching on success callback code to be added to the callback event</returns>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            // The batched callback adds no statements.
            return GenerateCallbackCode(false);
        }

        /// <summary>
        /// Gets the call back code added to the on failure event
        /// </summary>
        /// <returns>Returns the call back code added to the on failure event</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Method matches interface")]
        public override string GetOnFailureCallbackCode()
        {
            // Overridden to emit no statements on failure, so whatever the base would add is
            // replaced by empty output.
            var result = new DeployerOutput();            
            
            return result.ClientSideCode.Code;
        }

        /// <summary>
        /// Generates callback code from form events
        /// </summary>
        /// <param name="processReturnValues">Process return flag</param>
        /// <returns>Returns callback code</returns>
        private string GenerateCallbackCode(bool processReturnValues)
        {
            var result = new DeployerOutput();

            // Only this branch references serviceResult.
            if (processReturnValues)
            {
                // Handle return values.
                result.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
            }

            return result.ClientSideCode.Code;
        }
    }
}
