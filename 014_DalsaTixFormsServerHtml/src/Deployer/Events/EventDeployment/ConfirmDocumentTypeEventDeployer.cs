/*
 * Supplies the 'confirm_document_type' event's client-side pieces for a batch-edit deployer: the
 * handler parameter list, the listener registration and the handler name. All other behaviour is
 * inherited from BatchEditEventDeployer.
 */
using System.Globalization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class ConfirmDocumentTypeEventDeployer : BatchEditEventDeployer
	{
		private const string EventParameters = "mainView, evtObj";
		/// <summary>
		/// For control name "Doc", GetEventHandler yields
		/// '&lt;ControlVariableName&gt;.on('confirm_document_type', onConfirmDocumentType_Doc,
		/// this);', which matches GetEventHandlerMethodName("Doc").
		/// </summary>
		private const string EventHandler = "{0}.on('confirm_document_type', onConfirmDocumentType_{1}, this);";
		private const string EventHandlerMethodName = "onConfirmDocumentType_{0}";

		public ConfirmDocumentTypeEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
		{}

		public override string GetEventParameters()
		{
			return EventParameters;
		}

		public override string GetEventHandler(string controlName)
		{
			return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
		}

		public override string GetEventHandlerMethodName(string controlName)
		{
			return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
		}
	}
}
