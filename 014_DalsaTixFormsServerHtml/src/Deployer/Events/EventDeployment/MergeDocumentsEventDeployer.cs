using System.Globalization;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// Event deployer for merge document event
    /// </summary>
    public class MergeDocumentsEventDeployer : BatchEditEventDeployer
    {
        #region Constant

        /// <summary>
        /// Event handler parameters
        /// </summary>
        private const string EventParameters = "mainView, evtObj";

        /// <summary>
        /// Event Handler format
        /// </summary>
        private const string EventHandler = "{0}.on('merge_documents', onMergeDocuments_{1}, this);";

        /// <summary>
        /// Event Handler method name
        /// </summary>
        private const string EventHandlerMethodName = "onMergeDocuments_{0}";

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <param name="controlId">Control id</param>
        /// <param name="formEvent">Form event</param>
        public MergeDocumentsEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {
        }

        #endregion

        #region EventDeployer Members

        /// <summary>
        /// Return the event handler params needed by listener
        /// </summary>
        /// <returns>event handler params</returns>
        public override string GetEventParameters()
        {
            // The generated handler receives the main view and the event object in this order from
            // the merge_documents event.
            return EventParameters;
        }

        /// <summary>
        /// Return the event handler needed to register the event
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <returns>event handler to register</returns>
        public override string GetEventHandler(string controlName)
        {
            // The second placeholder must match GetEventHandlerMethodName, so both must receive
            // the same control name; for Batch1 this yields onMergeDocuments_Batch1.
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

        #endregion
    }
}
