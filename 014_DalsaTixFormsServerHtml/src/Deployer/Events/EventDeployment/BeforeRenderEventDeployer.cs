using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Common.CodeGenerators;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Event deployer for Form's beforeRender event. Handling the specific Case of Document Container Control
    /// To avoid the hour glass and the controlflow issues that occured with DocumentContainer control.
    /// </summary>
    public class BeforeRenderEventDeployer : EventDeployer
    {
        #region Constant

        /// <summary>
        /// Event handler parameters
        /// </summary>
        private const string EventParameters = "fieldCmp, evtObj";

        /// <summary>
        /// Event Handler format
        /// </summary>
        private const string EventHandler = "thisForm.on('beforerender', onBeforeRender_{0}, this);";
        /// <summary>
        /// Touch forms register on initialize in place of beforerender. Unlike the after-render
        /// touch registration, this one is not marked single.
        /// </summary>
        private const string TouchEventHandler = "thisForm.on('initialize', onBeforeRender_{0}, this);";

        /// <summary>
        /// Event Handler method name
        /// </summary>
        private const string EventHandlerMethodName = "onBeforeRender_{0}";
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
        public BeforeRenderEventDeployer(string controlName, string controlId, FormEvent formEvent, bool touchEnabled)
            : base(controlName, controlId, formEvent)
        {
            // Fixed at construction, so one instance always emits either the touch or the desktop
            // registration.
            this.touchEnabled = touchEnabled;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Spool code to be inserted at the beginning of event
        /// </summary>
        /// <returns>Code to be inserted at beginning of event handler</returns>
        public override string EventInitializationCode()
        {
            // Sets the before-render flag for load-failure handling; EventCompletionCode resets
            // it, so the two must stay paired.
            return "thisForm.onFormLoadFailure.setIsBeforeRenderEvent(true);";
        }

        /// <summary>
        /// Spool code to be inserted at the end of event handling
        /// </summary>
        /// <returns>Code to be inserted at the end of event handler</returns>
        public override string EventCompletionCode()
        {
            return "thisForm.onFormLoadFailure.setIsBeforeRenderEvent(false);";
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
            // Registers on thisForm, and the control name only names the handler. It is trimmed
            // and passed through ReplaceCharacters to match GetEventHandlerMethodName, and a null
            // name fails validation before Trim.
            if (touchEnabled)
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
            // Must apply the same trimming and replacement as GetEventHandler so the registered
            // name resolves.
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, GeneralConstants.ReplaceCharacters(controlName.Trim()));
        }

        /// <summary>
        /// Spool EventData
        /// </summary>
        public override string GetEventData()
        {
            DeployerOutput deployerOutput = new DeployerOutput();

            // userData is a plain empty object here, not an EventParams instance.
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
