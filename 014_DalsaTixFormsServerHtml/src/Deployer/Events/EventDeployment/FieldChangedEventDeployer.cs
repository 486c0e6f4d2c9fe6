using System;
using System.Globalization;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Deploys the FieldChanged event
    /// </summary>
    public class FieldChangedEventDeployer : EventDeployer
    {
        /// <summary>
        /// The event parameters
        /// </summary>
        private const string EventParameters = "fieldCmp, evtObj";

        /// <summary>
        /// The event handler
        /// </summary>
        private const string EventHandler = "{0}.on('field_changed', onFieldChanged_{1}, this);";

        /// <summary>
        /// The event handler method name
        /// </summary>
        private const string EventHandlerMethodName = "onFieldChanged_{0}";

        /// <summary>
        /// Initializes a new instance of the <see cref="EventDeployer" /> class.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="controlId">The control id.</param>
        /// <param name="formEvent">The form event.</param>
        public FieldChangedEventDeployer(string controlName, string controlId, Core.Model.Forms.Events.FormEvent formEvent)
            : base(controlName, controlId, formEvent)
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
            // ControlVariableName fills {0} and the given control name fills {1}; for a control
            // named Amount the output is "<variable>.on('field_changed', onFieldChanged_Amount,
            // this);", which must match the name from GetEventHandlerMethodName.
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
        }

        /// <summary>
        /// Gets the name of the event handler method.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>The name of the event handler method.</returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            // Must produce the same name as the one wired in GetEventHandler, or the emitted
            // listener refers to a function that does not exist.
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        /// <summary>
        /// Gets the event data.
        /// </summary>
        /// <returns>The Event Data.</returns>
        public override string GetEventData()
        {
            // The emitted lines use fieldCmp and evtObj, so they depend on the names declared in
            // EventParameters; renaming one without the other breaks the generated script.
            var result = new DeployerOutput();
            result.ClientSideCode.AddCodeStatement(@"var userData = Ext.create('Forms.Events.EventParams', {});", DalsaTix.Common.CodeGenerators.IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement(@"userData.setEvtObj(evtObj);", DalsaTix.Common.CodeGenerators.IndentLevel.Four);
            result.ClientSideCode.AddCodeStatement(@"userData.setFieldCmp(fieldCmp);", DalsaTix.Common.CodeGenerators.IndentLevel.Four);

            return result.ClientSideCode.Code;
        }
    }
}
