using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Base class for supporting the deployment of client side code handling events which interact with the Agility Functions.
    /// </summary>
    public class FieldEditEventDeployer : EventDeployer
    {
        /// <summary>
        /// Create a new instance of <see cref="FieldEditEventDeployer"/>.
        /// </summary>
        /// <param name="controlName">The name of the control.</param>
        /// <param name="controlId">The ID of the control.</param>
        /// <param name="formEvent">The <see cref="FormEvent"/> associated to the control to deploy client side code to handle it.</param>
        public FieldEditEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {
        }

        #region Public

        /// <summary>
        /// Gets the data that should be sent.
        /// </summary>
        /// <returns>Data that should be sent.</returns>
        public override string GetEventData()
        {
            // The generated statements refer to evtObj and mainView, so the handler's parameter
            // list must declare both names.
            DeployerOutput result = new DeployerOutput();

            result.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement("userData.setEvtObj(evtObj);", IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement("userData.setFieldCmp(mainView);", IndentLevel.Four);

            return result.ClientSideCode.Code;
        }

        /// <summary>
        /// Gets the Code that will be called upon successful completion of a server action.
        /// </summary>
        /// <returns>The code that will be be called upon successful completion of a server action.</returns>
        public override string GetOnSuccessCallbackCode()
        {
            // Always processes return values. The batch callback is not overridden here and comes
            // from the base class.
            return GenerateCallbackCode(true);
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
        /// Gets the Code that is called to resume the form layouts
        /// </summary>
        /// <returns>The Code that is called to resume the form layouts</returns>
        public override string GetResumeLayoutsCode()
        {
            // A field edit control has no layout resume step. An empty string means no code is
            // emitted.
            if (ControlType == FormControlType.FieldEdit)
            {
                return string.Empty;
            }

            return base.GetResumeLayoutsCode();
        }

        /// <summary>
        /// Gets the Code that is called to suspend the form layouts
        /// </summary>
        /// <returns>The Code that is called to suspend the form layouts</returns>
        public override string GetSuspendLayoutsCode()
        {
            // This must mirror GetResumeLayoutsCode, so that suspension and resumption stay
            // paired.
            if (ControlType == FormControlType.FieldEdit)
            {
                return string.Empty;
            }

            return base.GetSuspendLayoutsCode();
        }

        #endregion

        /// <summary>
        /// Generates the OnSuccessCallback code
        /// </summary>
        /// <param name="processReturnValues">Boolean whether return values needs to be processed</param>
        /// <returns>Code for OnSucccessCallback</returns>
        protected string GenerateCallbackCodeWithoutLayoutSuspension(bool processReturnValues)
        {
            // The extra false argument is the only difference from GenerateCallbackCode. It is
            // used by subclasses that skip layout suspension.
            DeployerOutput result = new DeployerOutput();

            // Return our callback code.
            if (processReturnValues)
            {
                // If processReturnValues is false, the result is an empty string.
                result.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper, false);", IndentLevel.Four);
            }

            return result.ClientSideCode.Code;
        }

        private string GenerateCallbackCode(bool processReturnValues)
        {
            DeployerOutput result = new DeployerOutput();

            // Return our callback code.
            if (processReturnValues)
            {
                result.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);", IndentLevel.None);
            }

            return result.ClientSideCode.Code;
        }
    }
}
