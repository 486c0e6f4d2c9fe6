using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms.Events;
using System.Globalization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Common.CodeGenerators;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Event deployer for Contacts event (itemtouchstart).
    /// </summary>
    public class ItemTouchStartEventDeployer : EventDeployer
    {
        #region Constant

        /// <summary>
        /// Event handler parameters
        /// </summary>
        private const string EventParameters = "listControl, index, target, record, e, eOpts";

        /// <summary>
        /// Event Handler format
        /// </summary>
        private const string EventHandler = "{0}.on('itemtouchstart', onItemTouchStart_{1}, this);";

        /// <summary>
        /// Event Handler method name
        /// </summary>
        private const string EventHandlerMethodName = "onItemTouchStart_{0}";

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <param name="controlId">Control id</param>
        /// <param name="formEvent">Form event</param>
        /// <param name="controlType">Control Type</param>
        public ItemTouchStartEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType)
            : base(controlName, controlId, formEvent, controlType)
        {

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
            // The order of these names is the order Ext JS passes arguments to an itemtouchstart
            // listener, so reordering them would shift every value into the wrong variable in the
            // generated handler.
            return EventParameters;
        }

        /// <summary>
        /// Return the event handler needed to register the event
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <returns>event handler to register</returns>
        public override string GetEventHandler(string controlName)
        {
            // The second placeholder must match the name from GetEventHandlerMethodName; for a
            // control named Grid1 this yields onItemTouchStart_Grid1.
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
        }

        /// <summary>
        /// Return the name of event handler
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <returns>event handler</returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        /// <summary>
        /// Spool EventData
        /// </summary>
        public override string GetEventData()
        {
            DeployerOutput deployerOutput = new DeployerOutput();
            // These statements run inside the generated handler, so the names on the right must
            // match EventParameters; the options value is stored under oOpts.
            deployerOutput.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.FourIndent);
            deployerOutput.ClientSideCode.AddCodeStatement("userData.list = listControl;", IndentLevel.FourIndent);
            deployerOutput.ClientSideCode.AddCodeStatement("userData.index = index;", IndentLevel.FourIndent);
            deployerOutput.ClientSideCode.AddCodeStatement("userData.target = target;", IndentLevel.FourIndent);
            deployerOutput.ClientSideCode.AddCodeStatement("userData.record = record;", IndentLevel.FourIndent);
            deployerOutput.ClientSideCode.AddCodeStatement("userData.e = e;", IndentLevel.FourIndent);
            deployerOutput.ClientSideCode.AddCodeStatement("userData.oOpts = eOpts;", IndentLevel.FourIndent);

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
                // Relies on serviceResult, userData and thisForm being in scope where the callback
                // is emitted.
                deployerOutput.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);", IndentLevel.NoIndent);
            }
            return deployerOutput.ClientSideCode.Code;
        }

        #endregion
    }
}
