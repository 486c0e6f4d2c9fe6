/*
 * Produces the client-side script for the 'add_table_row' event by filling constant templates with
 * the control variable and the control name. It emits no layout suspend or resume code, and it
 * builds its success callback through the base helper without layout suspension.
 */
using System;
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class AddRowEventDeployer : FieldEditEventDeployer
	{
		private const string EventParameters = "mainView, evtObj";
		/// <summary>
		/// {1} must equal the control name passed to GetEventHandlerMethodName so the listener
		/// points at the generated function; for "Lines" both yield onAddRow_Lines.
		/// </summary>
		private const string EventHandler = "{0}.on('add_table_row', onAddRow_{1}, this);";
		private const string EventHandlerMethodName = "onAddRow_{0}";

		public AddRowEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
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

		public override string GetOnSuccessCallbackCode()
		{
			return GenerateCallbackCodeWithoutLayoutSuspension(true);
		}

		public override string GetResumeLayoutsCode()
		{
			return string.Empty;
		}

		public override string GetSuspendLayoutsCode()
		{
			return string.Empty;
		}
	}
}
