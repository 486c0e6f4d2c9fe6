using System;
using System.Globalization;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// EventDeployer interpriter for the "Complete Capture Activity And Take Next" event.
    /// </summary>
    public class CaptureCompleteActivityAndTakeNextEventDeployer : CaptureCompleteActivityEventDeployer
    {
        /// <summary>
        /// Event hander template code for javascript
        /// 0 = Control android variable name
        /// 1 = Control name
        /// </summary>
        private const string EventHandler = "{0}.on('complete_and_take_next', onCompleteAndTakeNextCaptureActivity_{1}, this);";

        /// <summary>
        /// Event hander method name template for java script
        /// 0 = Control name
        /// </summary>
        private const string EventHandlerMethodName = "onCompleteAndTakeNextCaptureActivity_{0}";

        /// <summary>
        /// Creates new EventDeployer instance
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <param name="controlId">Control id</param>
        /// <param name="formEvent">FormEvent object</param>
        public CaptureCompleteActivityAndTakeNextEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
        {
        }

        /// <summary>
        /// Returns the event handler that assigned to the control
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <returns>Event handler as string</returns>
        public override string GetEventHandler(string controlName)
        {
            // Only the event name and handler name differ from the base; parameters, event data
            // and callbacks are inherited. With ControlVariableName "cap1" and controlName "Main"
            // this yields "cap1.on('complete_and_take_next',
            // onCompleteAndTakeNextCaptureActivity_Main, this);".
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);            
        }

        /// <summary>
        /// Returns the event handler method name
        /// </summary>
        /// <param name="controlName">Control name</param>
        /// <returns>Returns the event handler method name</returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            // Must match the function name inside this class's EventHandler template, not the
            // base's.
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }
    }
}
