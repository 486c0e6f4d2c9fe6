using System.Globalization;

using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Base class for supporting the deployment of client side code handling events which interact with the Agility Functions.
    /// </summary>
    public class BatchEditEventDeployer : EventDeployer
    {
        /// <summary>
        /// Create a new instance of <see cref="BatchEditEventDeployer"/>.
        /// </summary>
        /// <param name="controlName">The name of the control.</param>
        /// <param name="controlId">The ID of the control.</param>
        /// <param name="formEvent">The <see cref="FormEvent"/> associated to the control to deploy client side code to handle it.</param>
        public BatchEditEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {
        }

        #region public methods

        /// <summary>
        /// Gets the data that should be sent.
        /// </summary>
        /// <returns>Data that should be sent.</returns>
        public override string GetEventData()
        {
            DeployerOutput result = new DeployerOutput();

            result.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement("userData.setEvtObj(evtObj);", IndentLevel.Four);
            // The statements refer to evtObj and mainView, so a subclass's parameter list must
            // declare both names.
            result.ClientSideCode.AddCodeStatement("userData.setMainView(mainView);", IndentLevel.Four);

            return result.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets the code that is called in case of failure of the server action.
        /// </summary>
        /// <returns>The Code that will be called upon failure of a server action.</returns>
        public override string GetOnFailureCallbackCode()
        {
            DeployerOutput result = new DeployerOutput();

            // Sets the output to the result, so that server errors can be displayed on the form.
            result.ClientSideCode.AddCodeStatement("userData.getEvtObj().onError(serviceResult);", IndentLevel.None);
            
            return result.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets the Code that will be called upon successful completion of a server action.
        /// </summary>
        /// <returns>The code that will be be called upon successful completion of a server action.</returns>
        public override string GetOnSuccessCallbackCode()
        {
            return GenerateCallbackCode(true);
        }

        /// <summary>
        /// Gets the Code that will be called upon successful completion of a server action.
        /// </summary>
        /// <returns>The code that will be be called upon successful completion of a server action.</returns>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            // In a client batch, return values are skipped, but the post-update handling below
            // still runs.
            return GenerateCallbackCode(false);
        }

        #endregion

        private string GenerateCallbackCode(bool processReturnValues)
        {
            DeployerOutput result = new DeployerOutput();

            // Return our callback code.
            if (processReturnValues)
            {
                result.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);", IndentLevel.None);
            }

            // The post-update handling is emitted only when the event has a
            // GetPostBatchEditUpdatesAction. It runs after dotNetCallBack, so it reads the batch
            // result that the callback has just stored.
            if (FormEvent.GetFormAction("GetPostBatchEditUpdatesAction", FormActionType.GetPostBatchEditUpdatesAction) != null)
            {
                // The control is looked up by name at run time. ControlName must match the name
                // registered with the control manager.
                result.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, "var formControl = thisForm.controlManager.getControlByName('{0}');", ControlName), IndentLevel.Four);
                // Validation results are processed before onSuccess is signalled, so the success
                // handler sees the validated state.
                result.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, "CEBPM.controller.FieldEditActions.processValidationResults(userData.getEvtObj(), formControl.{0});", "taData.batchEditOperationResult"), IndentLevel.Four);
                result.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, "userData.getEvtObj().onSuccess(null, formControl.{0});", "taData.batchEditOperationResult"), IndentLevel.Four);
            }

            return result.ClientSideCode.Code;
        }
    }
}
