using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Common.CodeGenerators;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Event deployer for Contacts event (afterrender).
    /// </summary>
    public class AfterRenderEventDeployer : EventDeployer
    {
        #region Constant

        /// <summary>
        /// Event handler parameters
        /// </summary>
        private const string EventParameters = "fieldCmp, evtObj";

        /// <summary>
        /// Event Handler format
        /// </summary>
        private const string EventHandler = "thisForm.on('afterrender', onAfterRender_{0}, this);";
        /// <summary>
        /// Touch forms use painted with single set to true, so the handler runs on the first paint
        /// only; without single it would run again each time the form is shown. The doubled braces
        /// produce literal braces in the formatted output.
        /// </summary>
        private const string TouchEventHandler = "thisForm.on('painted', onAfterRender_{0}, this, {{ single: true }});";
        /// <summary>
        /// Event Handler method name
        /// </summary>
        private const string EventHandlerMethodName = "onAfterRender_{0}";
        /// <summary>
        /// Value will indicate if the script is for touch projects
        /// </summary>
        private bool touchEnabled;

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <param name="controlId">Control id</param>
        /// <param name="formEvent">Form event</param>
        /// <param name="touchEnabled">Value will indicate if the script is for touch projects</param>
        public AfterRenderEventDeployer(string controlName, string controlId, FormEvent formEvent, bool touchEnabled)
            : base(controlName, controlId, formEvent)
        {
            // Fixed at construction, so one instance always emits either the touch or the desktop
            // registration.
            this.touchEnabled = touchEnabled;
        }

        #endregion

        #endregion

        #region EventDeployer Members

        /// <summary>
        /// Return the event handler params needed by listener
        /// </summary>
        /// <returns>event handler params</returns>
        public override string GetEventParameters()
        {
            return EventParameters;
        }

        /// <summary>
        /// Return the event handler needed to register the event
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <returns>event handler to register</returns>
        public override string GetEventHandler(string controlName)
        {
            // Validate
            ArgumentValidator.ValidateForNotNull("controlName", controlName);
            // Registers on thisForm rather than the control variable, so the control name serves
            // only as the handler name suffix. The name is trimmed and passed through
            // ReplaceCharacters so it matches GetEventHandlerMethodName. A null name fails
            // validation before Trim is called.
            if(touchEnabled)
                return string.Format(CultureInfo.InvariantCulture, TouchEventHandler, GeneralConstants.ReplaceCharacters(controlName.Trim()));
            return string.Format(CultureInfo.InvariantCulture, EventHandler, GeneralConstants.ReplaceCharacters(controlName.Trim()));
        }

        /// <summary>
        /// Return the name of event handler
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <returns>event handler</returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            // Validation
            ArgumentValidator.ValidateForNotNull("controlName", controlName);
            // Must apply the same trimming and replacement as GetEventHandler, or the registered
            // name would not match the generated function.
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, GeneralConstants.ReplaceCharacters(controlName.Trim()));
        }

        /// <summary>
        /// Spool EventData
        /// </summary>
        public override string GetEventData()
        {
            DeployerOutput deployerOutput = new DeployerOutput();

            // Unlike other events, userData here is a plain empty object rather than an
            // EventParams instance.
            deployerOutput.ClientSideCode.AddCodeStatement("var userData = {};", IndentLevel.FourIndent);

            return deployerOutput.ClientSideCode.Code;
        }

        /// <summary>
        /// Return the call back (Event ID response code)
        /// </summary>
        public override string GetOnSuccessCallbackCode()
        {
            return this.GenerateCallbackCode(true);
        }
        /// <summary>
        /// Return the client batch call back (0 is passed to the response code)
        /// </summary>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            return this.GenerateCallbackCode(false);
        }

        /// <summary>
        /// Spool code to be inserted at the beginning of event
        /// </summary>
        /// <returns>Code to be inserted at beginning of event handler</returns>
        public override string EventInitializationCode()
        {
            // Marks the form as inside an after-render event for the load-failure handling;
            // EventCompletionCode clears this flag again at the end of the handler.
            return "thisForm.onFormLoadFailure.setIsAfterRenderEvent(true);";
        }

        /// <summary>
        /// Spool code to be inserted at the end of event handling
        /// </summary>
        /// <returns>Code to be inserted at the end of event handler</returns>
        public override string EventCompletionCode()
        {
            // Paired with EventInitializationCode; if it is left out, the flag stays set after the
            // handler completes.
            return "thisForm.onFormLoadFailure.setIsAfterRenderEvent(false);";
        }

        /// <summary>
        /// With processReturnValues false the result is empty, so client batch calls apply no
        /// server return values.
        /// </summary>
        private string GenerateCallbackCode(bool processReturnValues)
        {
            DeployerOutput deployerOutput = new DeployerOutput();
            if (processReturnValues)
            {
                deployerOutput.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);", IndentLevel.NoIndent);
            }
            return deployerOutput.ClientSideCode.Code;
        }

        #endregion
    }
}
