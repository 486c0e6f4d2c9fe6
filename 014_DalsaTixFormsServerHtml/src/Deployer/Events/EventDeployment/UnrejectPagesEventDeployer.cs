using System;
using System.Globalization;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	/// <summary>
	///  Class represents the Unreject Pages event deployer
	/// </summary>
	public class UnrejectPagesEventDeployer : BatchEditEventDeployer
	{
        /// <summary>
        /// Event parameters variable name
        /// </summary>
        private const string EventParameters = "mainView, evtObj";

        /// <summary>
        /// Event hander template code for javascript
        /// 0 = Control android variable name
        /// 1 = Control name
        /// </summary>
        private const string EventHandler = "{0}.on('unreject_pages', onUnrejectPages_{1}, this);";

        /// <summary>
        /// Event hander method name template for javascript
        /// 0 = Control name
        /// </summary>
        private const string EventHandlerMethodName = "onUnrejectPages_{0}";

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="controlName">Control name</param>
		/// <param name="controlId">Control Id</param>
		/// <param name="formEvent">Form Event</param>
        public UnrejectPagesEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
		{ }

		/// <summary>
		/// Gets the event parameters
		/// </summary>
		/// <returns>Returns the event parameters</returns>
		public override string GetEventParameters()
		{
            // These names must match the parameters the generated handler body uses.
            return EventParameters;
		}

		/// <summary>
		/// Returns the event handler that assigned to the control
		/// </summary>
		/// <returns>Returns the event handler that assigned to the control</returns>
		public override string GetEventHandler(string controlName)
		{
            // With ControlVariableName "view1" and controlName "Batch" this yields
            // "view1.on('unreject_pages', onUnrejectPages_Batch, this);".
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
		}

		/// <summary>
		/// Returns the event handler
		/// </summary>
		/// <returns>Returns the event handler</returns>
		public override string GetEventHandlerMethodName(string controlName)
		{
            // Must match the function name inside the EventHandler template.
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
		}
	}
}
