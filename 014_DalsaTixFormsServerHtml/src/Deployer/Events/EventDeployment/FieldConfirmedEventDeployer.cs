using System.Globalization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Deploys the FieldConfirmed event
    /// </summary>
    public class FieldConfirmedEventDeployer : EventDeployer
    {
        /// <summary>
        /// The event parameters
        /// </summary>
        private const string EventParameters = "fieldCmp, evtObj";

        /// <summary>
        /// The event handler
        /// </summary>
        private const string EventHandler = "{0}.on('field_confirmed', onFieldConfirmed_{1}, this);";

        /// <summary>
        /// The event handler method name
        /// </summary>
        private const string EventHandlerMethodName = "onFieldConfirmed_{0}";

        /// <summary>
        /// Initializes a new instance of the <see cref="EventDeployer" /> class.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="controlId">The control id.</param>
        /// <param name="formEvent">The form event.</param>
        /// <param name="controlType">Type of the control.</param>
        public FieldConfirmedEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType)
            : base(controlName, controlId, formEvent, controlType)
        {

        }

        /// <summary>
        /// Gets the event parameters.
        /// </summary>
        /// <returns>
        /// The servent parameters.
        /// </returns>
        public override string GetEventParameters()
        {
            return EventParameters;
        }

        /// <summary>
        /// Gets the event handler.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>
        /// The event handler.
        /// </returns>
        public override string GetEventHandler(string controlName)
        {
            // The handler name built here must match GetEventHandlerMethodName, or the listener
            // points at an undefined function.
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
        }

        /// <summary>
        /// Gets the name of the event handler method.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>The name of the event handler method.</returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        /// <summary>
        /// Gets the event data.
        /// </summary>
        /// <returns>The Event Data.</returns>
        public override string GetEventData()
        {
            // Uses the fieldCmp and evtObj names declared in EventParameters; both must change
            // together.
            var result = new DeployerOutput();
            result.ClientSideCode.AddCodeStatement(@"var userData = Ext.create('Forms.Events.EventParams', {});", DalsaTix.Common.CodeGenerators.IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement(@"userData.setEvtObj(evtObj);", DalsaTix.Common.CodeGenerators.IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement(@"userData.setFieldCmp(fieldCmp);", DalsaTix.Common.CodeGenerators.IndentLevel.Four);

            return result.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets the callback data.
        /// </summary>
        /// <returns>The callback data.</returns>
        public override string GetOnSuccessCallbackCode()
        {
            // The success path processes the service return values before the completion check.
            return GenerateCallbackCode(true);
        }

        /// <summary>
        /// Gets the client batch callback data.
        /// </summary>
        /// <returns>The client batch callback data.</returns>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            // The client batch path skips processing return values and only emits the completion
            // check.
            return GenerateCallbackCode(false);
        }

        /// <summary>
        /// Gets the on failure callback code.
        /// </summary>
        /// <returns>The on failure callback code.</returns>
        public override string GetOnFailureCallbackCode()
        {
            var result = new DeployerOutput();
            // Hands serviceResult to the event object's own error handler instead of cancelling
            // the action.
            result.ClientSideCode.AddCodeStatement(@"userData.getEvtObj().onError(serviceResult);", DalsaTix.Common.CodeGenerators.IndentLevel.Zero);

            return result.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets the on cancel callback code.
        /// </summary>
        /// <returns>The on cancel callback code.</returns>
        public override string GetOnCancelCallbackCode()
        {
            return @"CEBPM.util.ActionEvent.onCancel();";
        }

		/// <summary>
		/// Gets the Resume Layouts code.
		/// </summary>
		/// <returns>The Resume Layouts code.</returns>
		public override string GetResumeLayoutsCode()
		{
			// Table controls emit no resume-layouts code; this must stay paired with
			// GetSuspendLayoutsCode so that suspend and resume are both emitted or both omitted.
			if (ControlType == FormControlType.Table)
			{
				return string.Empty;
			}
			return base.GetResumeLayoutsCode();
		}

		/// <summary>
		/// Gets the Suspend Layouts code.
		/// </summary>
		/// <returns>The Suspend Layouts code.</returns>
		public override string GetSuspendLayoutsCode()
		{
			// Table controls emit no suspend-layouts code, mirroring GetResumeLayoutsCode so the
			// layout calls remain balanced.
			if (ControlType == FormControlType.Table)
			{
				return string.Empty;
			}
			return base.GetSuspendLayoutsCode();
		}

        /// <summary>
        /// Generates the callback code.
        /// </summary>
        /// <param name="processReturnValues">if set to <c>true</c> [process return values].</param>
        /// <returns>The callback code.</returns>
        private string GenerateCallbackCode(bool processReturnValues)
        {
            var result = new DeployerOutput();

            if (processReturnValues)
            {
	            // For tables the callback passes false as a fourth argument and uses a different
	            // indent from the non-table call.
	            if (ControlType == FormControlType.Table)
	            {
		            result.ClientSideCode.AddCodeStatement(
			            @"Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper, false);",
			            DalsaTix.Common.CodeGenerators.IndentLevel.Four);
	            }
	            else
	            {
		            result.ClientSideCode.AddCodeStatement(
			            @"Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);",
			            DalsaTix.Common.CodeGenerators.IndentLevel.Zero);
	            }
            }

            // The generated check first tests that userData exists and has getCallbackCompleted;
            // the cancel runs only if the callback has not yet completed.
            result.ClientSideCode.AddCodeStatement(@"if (userData && userData.getCallbackCompleted) {", DalsaTix.Common.CodeGenerators.IndentLevel.Three);
            result.ClientSideCode.AddCodeStatement(@"if (!userData.getCallbackCompleted()) {", DalsaTix.Common.CodeGenerators.IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement(@"CEBPM.util.ActionEvent.onCancel();", DalsaTix.Common.CodeGenerators.IndentLevel.Five);
            result.ClientSideCode.AddCodeStatement(@"}", DalsaTix.Common.CodeGenerators.IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement(@"}", DalsaTix.Common.CodeGenerators.IndentLevel.Three);

            return result.ClientSideCode.Code;
        }
    }
}
