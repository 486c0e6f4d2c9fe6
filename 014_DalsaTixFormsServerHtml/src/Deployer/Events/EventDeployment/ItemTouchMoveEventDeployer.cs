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
    /// Event deployer for Contacts event (itemtouchmove).
    /// </summary>
    public class ItemTouchMoveEventDeployer : EventDeployer
    {
        #region Constant

        /// <summary>
        /// Event handler parameters
        /// </summary>
        private const string EventParameters = "listControl, index, target, record, e, eOpts";

        /// <summary>
        /// Event Handler format
        /// </summary>
        private const string EventHandler = "{0}.on('itemtouchmove', onItemTouchMove_{1}, this);";

        /// <summary>
        /// Event Handler method name
        /// </summary>
        private const string EventHandlerMethodName = "onItemTouchMove_{0}";

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <param name="controlId">Control id</param>
        /// <param name="formEvent">Form event</param>
        /// <param name="controlType">Control Type</param>
        public ItemTouchMoveEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType)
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
            // The order of these names is the order Ext JS passes arguments to an itemtouchmove
            // listener, so the generated handler binds list, index, target, record, event and
            // options positionally; reordering them would shift every value into the wrong
            // variable.
            return EventParameters;
        }

        /// <summary>
        /// Return the event handler needed to register the event
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <returns>event handler to register</returns>
        public override string GetEventHandler(string controlName)
        {
            // The first placeholder is the control's script variable and the second the control
            // name, which must match the name built by GetEventHandlerMethodName so the
            // registration points at the generated function. For a control named Grid1 this yields
            // onItemTouchMove_Grid1.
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
            // match EventParameters exactly; the options value is stored under oOpts, and client
            // code reading it must use that key.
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
        /// With processReturnValues false the result is an empty string, so a client batch gets no
        /// callback body and server return values are not applied to the page.
        /// </summary>
        private string GenerateCallbackCode(bool processReturnValues)
        {
            DeployerOutput deployerOutput = new DeployerOutput();
            if (processReturnValues)
            {
                // Relies on serviceResult, userData and thisForm being in scope where the callback
                // is emitted; userData comes from GetEventData.
                deployerOutput.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);", IndentLevel.NoIndent);
            }
            return deployerOutput.ClientSideCode.Code;
        }

        #endregion
    }
}
