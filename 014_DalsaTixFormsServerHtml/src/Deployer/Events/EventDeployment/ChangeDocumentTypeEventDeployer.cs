using System;
using System.Globalization;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	/// <summary>
	/// EventDeployer implementation for the "Change Document Type" event.
	/// </summary>
	public class ChangeDocumentTypeEventDeployer : BatchEditEventDeployer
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
        private const string EventHandler = "{0}.on('change_document_type', onChangeDocumentType_{1}, this);";

        /// <summary>
        /// Event hander method name template for javascript
        /// 0 = Control name
        /// </summary>
        private const string EventHandlerMethodName = "onChangeDocumentType_{0}";

		#region Constructors

		/// <summary>
		/// Creates new EventDeployer instance
		/// </summary>
		/// <param name="controlName">Control name</param>
		/// <param name="controlId">Control id</param>
		/// <param name="formEvent">FormEvent object</param>
        public ChangeDocumentTypeEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
		{
		}

		#endregion

		#region methods overwritten from EventDeployer

		/// <summary>
		/// Returns the method call parameters that used in event deployment
		/// </summary>
		/// <returns>Returns the event parameters as string</returns>
		public override string GetEventParameters()
		{
            // These names must match the parameters the generated handler body uses.
            return EventParameters;
		}

		/// <summary>
		/// Returns the event handler that assigned to the control
		/// </summary>
		/// <param name="controlName">Control name</param>
		/// <returns>Event handler as string</returns>
		public override string GetEventHandler(string controlName)
		{
            // With ControlVariableName "view1" and controlName "Batch" this yields
            // "view1.on('change_document_type', onChangeDocumentType_Batch, this);".
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
		}

		/// <summary>
		/// Returns the event handler method name
		/// </summary>
		/// <param name="controlName">Control name</param>
		/// <returns>Returns the event handler method name</returns>
		public override string GetEventHandlerMethodName(string controlName)
		{
            // Must match the function name inside the EventHandler template.
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
		}
		#endregion
	}
}
