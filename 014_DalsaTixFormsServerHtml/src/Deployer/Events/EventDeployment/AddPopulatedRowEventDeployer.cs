/*
 * Generates the client-side script pieces for the 'add_populated_table_row' event: a listener
 * registration on the control variable, a handler named after the control, and a success callback
 * built by the base helper without layout suspension. The layout suspend and resume code are both
 * empty strings.
 */
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class AddPopulatedRowEventDeployer : FieldEditEventDeployer
	{
		private const string EventParameters = "mainView, evtObj";
		/// <summary>
		/// GetEventHandler fills {0} with ControlVariableName and {1} with the control name, so the
		/// bound handler must match what GetEventHandlerMethodName yields; control "Grid1" gives
		/// onAddPopulatedRow_Grid1 in both.
		/// </summary>
		private const string EventHandler = "{0}.on('add_populated_table_row', onAddPopulatedRow_{1}, this);";
		private const string EventHandlerMethodName = "onAddPopulatedRow_{0}";

		public AddPopulatedRowEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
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

		public override string GetResumeLayoutsCode()
		{
			return string.Empty;
		}

		public override string GetSuspendLayoutsCode()
		{
			return string.Empty;
		}

		public override string GetOnSuccessCallbackCode()
		{
			return GenerateCallbackCodeWithoutLayoutSuspension(true);
		}
	}
}
