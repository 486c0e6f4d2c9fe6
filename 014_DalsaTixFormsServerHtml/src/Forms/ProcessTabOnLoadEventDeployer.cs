namespace DalsaTix.FormsServer.Html.Forms
{
    using System.Globalization;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.FormsServer.Html.Deployer.Events;
    using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;

    /// <summary>
    /// For deploying form load events
    /// </summary>
    public class ProcessTabOnLoadEventDeployer
    {
        #region Fields

        /// <summary>
        /// Consist of the form name
        /// </summary>
        private const string OnProcessTabLoadSignature = "var {0} = function (userData)";

        /// <summary>
        /// Supplies the form name, id and actions used when building handler calls.
        /// </summary>
        private Form form;

        #endregion Fields

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessTabOnLoadEventDeployer" /> class.
        /// </summary>
        /// <param name="form">
        /// A specific form object
        /// </param>
        public ProcessTabOnLoadEventDeployer(Form form)
        {
            this.form = form;
        }

        #endregion Constructors and Destructors

        #region Public Methods and Operators

        /// <summary>
        /// Deploys a general form event
        /// </summary>
        /// <param name="formTargetDevice"></param>
        /// <param name="formEvent">
        /// The Form Event
        /// </param>
        /// <param name="controlName">
        /// the control name
        /// </param>
        /// <returns>
        /// Client Side Code
        /// </returns>
        public DeployerOutput Deploy(FormTargetDevice formTargetDevice, FormEvent formEvent, string controlName)
        {
            // Always returns output; with no actions only the default load completion code is
            // produced.
            var onLoadDeployerOutput = new DeployerOutput();
            this.DeployClientSideCode(onLoadDeployerOutput, formEvent, controlName, formTargetDevice);
            return onLoadDeployerOutput;
        }

        /// <summary>
        /// Deploys the event start code
        /// </summary>
        /// <returns>
        /// The client side code that will start a general onLoad event
        /// </returns>
        public string EventInitializationCode()
        {
            // Emitted before the handlers so load failures are flagged as load actions;
            // EventCompletionCode resets the flag.
            return "thisForm.onFormLoadFailure.setIsOnLoadAction(true);";
        }

        /// <summary>
        /// Deploys the list of handler calls in the event. Can be in parallel group or sequence of statements.
        /// </summary>
        /// <returns>
        /// Client side code statements that are calls to the handlers in the event
        /// </returns>
        public string EventCompletionCode()
        {
            return "thisForm.onFormLoadFailure.setIsOnLoadAction(false);";
        }

        #endregion Public Methods and Operators

        #region Methods

        /// <summary>
        /// Deploys the list of handler calls in the event. Can be in parallel group or sequence of statements.
        /// </summary>
        /// <param name="formOutput">Client Side Code generated from the deploy</param>
        /// <param name="eventsToCall">The Statements/Calls</param>
        /// <param name="eventName">Name of the Event</param>
        /// <param name="formTargetDevice">Form Target Device</param>
        private void DeployClientSideEventCalls(DeployerOutput formOutput, FormActionSummaryCollection eventsToCall, string eventName, FormTargetDevice formTargetDevice, EventDeployer eventDeployer)
        {
            // The signature is formatted with the handler name, e.g. "var X = function
            // (userData)".
            formOutput.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, OnProcessTabLoadSignature, eventName));

            DeployerOutput eventActions = EventBatchDeployer.GenerateClientSideBatchCalls(formOutput, eventsToCall, eventName, (FormControl)null, this.form, this.form.Actions, formTargetDevice, eventDeployer);

            // Batch code produced for the actions is appended after the method closes, outside its
            // body.
            formOutput.ClientSideCode.EndMethod(eventName);
            formOutput.ClientSideCode.AppendToCode(eventActions.ClientSideCode.Code.ToString());
        }

        /// <summary>
        /// Deploys the client side code
        /// </summary>
        /// <param name="onLoadDeployerOutput">The Client Side code to be injected</param>
        /// <param name="formEvent">The Call to be made</param>
        /// <param name="controlName">Name of the Control</param>
        /// <param name="formTargetDevice">Form Target Device</param>
        private void DeployClientSideCode(DeployerOutput onLoadDeployerOutput, FormEvent formEvent, string controlName, FormTargetDevice formTargetDevice)
        {
            // A null event, null actions or an empty action list all take the default path.
            if (formEvent != null && formEvent.Actions != null && formEvent.Actions.Count > 0)
            {
                var eventDeployer = EventDeployerFactory.CreateEventDeployer(formEvent.EventType, formEvent, this.form.FormIdentity.Name.Trim(), this.form.FormIdentity.Id);
                // controlName must not be null; it is trimmed and cleaned before building the
                // handler name.
                var eventName = eventDeployer.GetEventHandlerMethodName(Constants.GeneralConstants.ReplaceCharacters(controlName.Trim()));

                this.DeployClientSideEventCalls(onLoadDeployerOutput, formEvent.Actions, eventName, formTargetDevice, eventDeployer);
                // In preview the handler is not called and OnLoadCompleted is not wired.
                onLoadDeployerOutput.ClientSideCode.StartIf("!isPreviewForm", IndentLevel.Three);
                onLoadDeployerOutput.ClientSideCode.AddCodeStatement(eventDeployer.GetEventHandler(Constants.GeneralConstants.ReplaceCharacters(controlName.Trim())), IndentLevel.Four);

                // OnLoadCompleted fires on each form_updated event, not once, since the listener
                // is never removed.
                onLoadDeployerOutput.ClientSideCode.AddCodeStatement("thisForm.on('form_updated', function(){", IndentLevel.Four);

                onLoadDeployerOutput.ClientSideCode.AddCodeStatement("thisForm.fireEvent('OnLoadCompleted', thisForm);", IndentLevel.Five);

                onLoadDeployerOutput.ClientSideCode.AddCodeStatement("}, thisForm);", IndentLevel.Four);
                onLoadDeployerOutput.ClientSideCode.EndIf("!isPreviewForm", IndentLevel.Three);
            }
            else
            {
                this.DeployDefaultOnLoad(onLoadDeployerOutput);
            }
        }

        /// <summary>
        /// Same completion wiring as the event path, without calling any handler.
        /// </summary>
        private void DeployDefaultOnLoad(DeployerOutput onLoadDeployerOutput)
        {
            onLoadDeployerOutput.ClientSideCode.StartIf("!isPreviewForm", IndentLevel.Three);
            onLoadDeployerOutput.ClientSideCode.AddCodeStatement("thisForm.on('form_updated', function(){", IndentLevel.Four);
            onLoadDeployerOutput.ClientSideCode.AddCodeStatement("thisForm.fireEvent('OnLoadCompleted', thisForm);", IndentLevel.Five);
            onLoadDeployerOutput.ClientSideCode.AddCodeStatement("}, thisForm);", IndentLevel.Four);
            onLoadDeployerOutput.ClientSideCode.EndIf("!isPreviewForm", IndentLevel.Three);
        }

        #endregion Methods
    }
}
