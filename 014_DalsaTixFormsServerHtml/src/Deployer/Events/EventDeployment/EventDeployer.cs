namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Events;
    using System.Globalization;

    /// <summary>
    /// Deploys a given control's event.
    /// Implemented as a common class for all events that do not require special handling.
    /// Should be created for an event that does require special handling.
    /// </summary>
    public class EventDeployer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventDeployer" /> class.
        /// </summary>
        /// <param name="controlName">The control name.</param>
        /// <param name="controlId">The control id.</param>
        /// <param name="formEvent">The form event.</param>
        public EventDeployer(string controlName, string controlId, FormEvent formEvent)
        {
            // Leaves ControlType as None; use the four-argument constructor when a deployer needs
            // the control type.
            this.ControlName = controlName;
            this.ControlId = controlId;
            this.FormEvent = formEvent;
            this.ControlType = FormControlType.None;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EventDeployer" /> class.
        /// </summary>
        /// <param name="controlName">The control name.</param>
        /// <param name="controlId">The control id.</param>
        /// <param name="formEvent">The form event.</param>
        /// <param name="controlType">Type of the control.</param>
        public EventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType)
        {
            // Same as the three-argument constructor, but records the caller's control type
            // instead of None.
            this.ControlName = controlName;
            this.ControlId = controlId;
            this.FormEvent = formEvent;
            this.ControlType = controlType;
        }

        /// <summary>
        /// ResumeFormLayoutsCallJS
        /// </summary>
        private readonly string ResumeFormLayoutsCallJS = Environment.NewLine + "ResumeFormLayouts();" + Environment.NewLine;
        /// <summary>
        /// Gets or sets the name of the control.
        /// </summary>
        /// <value>
        /// The name of the control.
        /// </value>
        public string ControlName { get; set; }

        /// <summary>
        /// Gets or sets the control id.
        /// </summary>
        /// <value>
        /// The control id.
        /// </value>
        public string ControlId { get; set; }

        /// <summary>
        /// Gets or sets the form event.
        /// </summary>
        /// <value>
        /// The form event.
        /// </value>
        public FormEvent FormEvent { get; set; }

        /// <summary>
        /// Gets or sets the type of the control.
        /// </summary>
        /// <value>
        /// The type of the control.
        /// </value>
        public FormControlType ControlType { get; set; }

        /// <summary>
        /// Gets a value indicating whether the event needs to be created as a JS event.
        /// </summary>
        /// <value>
        ///   <c>true</c> if JS event has to be created; otherwise, <c>false</c>.
        /// </value>
        public virtual bool CreateJSEvent
        {
            get
            {
                // Off by default; a subclass that must emit a standalone JS function, as the
                // scan-failed deployer does, overrides this to true.
                return false;
            }
        }

        /// <summary>
        /// Gets the name of the JS event.
        /// </summary>
        /// <value>
        /// The name of the JS event.
        /// </value>
        public string JSEventName
        {
            get
            {
                // Throws if FormEvent is null, since the event type is read from it.
                return GetJSEventName(this.FormEvent.EventType);
            }
        }

        /// <summary>
        /// Gets the control variable's name.
        /// </summary>
        /// <value>
        /// The name of the control variable.
        /// </value>
        protected string ControlVariableName
        {
            get
            {
                // Trims the name and strips hyphens from the id so the result can serve as a JS
                // identifier. Example: name " grid1 " and id "a-b-c" give "grid1_abc". An empty id
                // gives "grid1_", and a null name gives an empty string whatever the id.
                return (this.ControlName != null) ? string.Format(CultureInfo.InvariantCulture, "{0}_{1}", this.ControlName.Trim(), string.IsNullOrEmpty(this.ControlId) ? string.Empty : this.ControlId.Replace("-", string.Empty)) : string.Empty;
            }
        }

        /// <summary>
        /// Gets the JavaScript event name.
        /// </summary>
        /// <param name="eventType">Type of the event.</param>
        /// <returns>
        /// The JavaScript event name.
        /// </returns>
        public static string GetJSEventName(FormEventType eventType)
        {
            // Prefixes the enum member name with "On", so UploadComplete becomes
            // "OnUploadComplete". Renaming an enum member changes the generated JS name.
            return "On@EventType@".Replace("@EventType@", eventType.ToString());
        }

        /// <summary>
        /// Gets the event parameters.
        /// </summary>
        /// <returns>
        /// The event parameters.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a propery.")]
        public virtual string GetEventParameters()
        {
            // Null here means the event takes no parameters; subclasses return a comma-separated
            // list of JS parameter names.
            return null;
        }

        /// <summary>
        /// Gets the event handler for a control.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>
        /// The control's event handler.
        /// </returns>
        [SuppressMessage(
            "Microsoft.Maintainability", 
            "CA1500:VariableNamesShouldNotMatchFieldNames", 
            MessageId = "controlName", 
            Justification = "Parameter required")]
        public virtual string GetEventHandler(string controlName)
        {
            // Null means no binding statement is emitted for the base class.
            return null;
        }

        /// <summary>
        /// Gets the name of the event handler method.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>
        /// The event handler method name.
        /// </returns>
        [SuppressMessage(
            "Microsoft.Maintainability", 
            "CA1500:VariableNamesShouldNotMatchFieldNames", 
            MessageId = "controlName", 
            Justification = "Parameter required")]
        public virtual string GetEventHandlerMethodName(string controlName)
        {
            // Null means the base class generates no named handler method.
            return null;
        }

        /// <summary>
        /// User defined data to go along with event execution.
        /// </summary>
        /// <returns>
        /// User defined data to go along with event execution.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a propery.")]
        public virtual string GetEventData()
        {
            // Null means no userData setup code is emitted before the service call.
            return null;
        }

        /// <summary>
        /// Determines whether [always must deploy on success callback].
        /// </summary>
        /// <returns>
        /// <c>true</c> if [always must deploy on success callback]; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool AlwaysDeployOnSuccessCallback()
        {
            // False by default, so success callback code is not forced out for every event.
            return false;
        }

        /// <summary>
        /// Gets the on success callback code.
        /// </summary>
        /// <returns>
        /// On success callback code for a control/event.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a propery.")]
        public virtual string GetOnSuccessCallbackCode()
        {
            // Returns an empty string rather than null, unlike the other callback getters; callers
            // may tell the two apart.
            return string.Empty;
        }

        /// <summary>
        /// Gets the client batch on success callback code.
        /// </summary>
        /// <returns>
        /// On success callback code for a control/event.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a propery.")]
        public virtual string GetClientBatchOnSuccessCallbackCode()
        {
            // Null means no client-batch success code is produced unless a subclass overrides
            // this.
            return null;
        }

        /// <summary>
        /// Gets the resume layouts code.
        /// </summary>
        /// <returns>
        /// Resume WebForm layout code.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a propery.")]
        public virtual string GetResumeLayoutsCode()
        {
            // The same call is shared with the redirect variant, so both paths emit
            // ResumeFormLayouts().
            return this.ResumeFormLayoutsCallJS;
        }

        /// <summary>
        /// Gets the resume layouts code for redirect.
        /// </summary>
        /// <returns>
        /// Resume WebForm layout code for redirect.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a propery.")]
        public virtual string GetResumeLayoutsCodeForRedirect()
        {
            // Returns the same code as GetResumeLayoutsCode unless overridden; a subclass can
            // resume differently before a redirect.
            return this.ResumeFormLayoutsCallJS;
        }

        /// <summary>
        /// Gets the suspend layouts code.
        /// </summary>
        /// <returns>
        /// Suspend WebForm layout Code.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "ok")]
        public virtual string GetSuspendLayoutsCode()
        {
            // Newlines on both sides keep the call on its own line when it is concatenated into
            // generated script.
            return Environment.NewLine + "SuspendFormLayouts();" + Environment.NewLine;
        }

        /// <summary>
        /// Gets the on failure callback code.
        /// </summary>
        /// <returns>
        /// On failure callback code for a control/event.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a propery.")]
        public virtual string GetOnFailureCallbackCode()
        {
            return null;
        }

        /// <summary>
        /// Gets the on cancel callback code.
        /// </summary>
        /// <returns>
        /// On cancel callback code for a control/event.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a propery.")]
        public virtual string GetOnCancelCallbackCode()
        {
            return null;
        }

        /// <summary>
        /// Event Initialication before invoke service
        /// </summary>
        /// <returns>code for Event Initialication</returns>
        public virtual string EventInitializationCode()
        {
            // Empty by default; overrides emit script placed before the service call.
            return string.Empty;
        }

        /// <summary>
        /// Event Completion after invoke service and before generating calback code
        /// </summary>
        /// <returns>code for Event Completion</returns>
        public virtual string EventCompletionCode()
        {
            // Empty by default; overrides emit script placed after the service call and before the
            // callback code.
            return string.Empty;
        }
    }
}
