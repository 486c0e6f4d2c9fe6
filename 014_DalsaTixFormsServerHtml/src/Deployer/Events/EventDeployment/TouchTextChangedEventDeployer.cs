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
    /// Event deployer for Contacts event (tatextchanged).
    /// </summary>
    public class TouchTextChangedEventDeployer : TextChangedEventDeployer
    {
        #region Constant

        /// <summary>
        /// Event Handler format
        /// </summary>
        private const string EventHandler = "{0}.on('tatextchanged', onTextChanged_{1}, this);";

        /// <summary>
        /// Event Handler method name
        /// </summary>
        private const string EventHandlerMethodName = "onTextChanged_{0}";

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <param name="controlId">Control id</param>
        /// <param name="formEvent">Form event</param>
        /// <param name="controlType">Type of Control</param>
        public TouchTextChangedEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType)
            : base(controlName, controlId, formEvent, controlType)
        {

        }

        #endregion

        #endregion

        #region EventDeployer Members

        /// <summary>
        /// Return the event handler needed to register the event
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <returns>event handler to register</returns>
        public override string GetEventHandler(string controlName)
        {
            // Touch forms use tatextchanged for every control type, so the capture-control branch
            // in the base class does not apply here.
            return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
        }

        /// <summary>
        /// Return the name of event handler
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <returns>event handler</returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            // The handler name stays onTextChanged_, so the base class's event data and callbacks
            // work unchanged.
            return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        #endregion
    }
}
