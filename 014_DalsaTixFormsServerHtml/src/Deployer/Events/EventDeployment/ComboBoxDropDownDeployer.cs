/*
 * Generates the client-side script for the 'combobox_expanded' event. It produces a listener on
 * the control variable, a handler named from the control name that takes fieldCmp and evtObj, and
 * event data that wraps both values into a userData object.
 */
using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
	public class ComboBoxDropDownDeployer : EventDeployer
	{
		private const string EventParameters = "fieldCmp, evtObj";
		private const string EventHandler = "{0}.on('combobox_expanded', onComboBoxDropDown_{1}, this);";
		private const string EventHandlerMethodName = "onComboBoxDropDown_{0}";

		public ComboBoxDropDownDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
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

		/// <summary>
		/// The statements use the handler's parameter names fieldCmp and evtObj, so they only fit a
		/// function declared with EventParameters; renaming one side without the other breaks the
		/// generated code.
		/// </summary>
		public override string GetEventData()
		{
			var deployerOutput = new DeployerOutput();
			deployerOutput.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.Two);
			deployerOutput.ClientSideCode.AddCodeStatement("userData.setEvtObj(evtObj);", IndentLevel.Two);
			deployerOutput.ClientSideCode.AddCodeStatement("userData.setFieldCmp(fieldCmp);", IndentLevel.Two);

			return deployerOutput.ClientSideCode.Code;
		}
	}
}
