namespace DalsaTix.Core.Model.Forms
{
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Events;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    /// <summary>
    /// Provides a form object that is supported by MFP.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
    [DataContract(Namespace = DataContractNamespace.MFPModels.Value)]
    [KnownType(typeof(MFPScanCNJForm))]
    [XmlInclude(typeof(MFPScanCNJForm))]
    public class MFPForm : Form
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MFPForm"/> class.
        /// </summary>
        public MFPForm()
        {
            // Derived constructors call this implicitly, so any default added to Initialize
            // applies to every MFP form.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MFPForm"/> class.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        public MFPForm(FormType formType) : this()
        {
            // Assigned after Initialize, so the caller's form type overrides any default.
            this.FormType = formType;
        }

        /// <summary>
        /// Creates an event object.
        /// </summary>
        public override void CreateEvents()
        {
            // Replaces any existing collection. Each event starts with an empty action list, and
            // there is exactly one entry per event type. Derived forms that override this method
            // lose these MFP button and scan events unless they add them again.
            this.FormEvents = new FormEventCollection()
            {
                //Loaded = when is triggered when the app inits (clicking on login) from Run.aspx
                new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.Loaded },
                //BeforeRender = when is triggered before start drawing the form controls;
                // happens after the data from form variables is updated to the controls;
                // exceptions here will be displayed with a popup window containing the exception and
                // can be avoided by changing the behavior of the form using properties in the policy
                new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.BeforeRender },
                //AfterRender = when all form variables content are updated on their specific controls;
                // exceptions here are common - some of the controls might be non existing 
                // on form or the control names might have changed resulting in failures trying
                // to access them and usually exceptions that happen in this event
                // are easy to avoid if they handle the Try schema in their actions -
                // they need to know that when casting from DependencyObjects, FindByName can sometimes 
                // return null without throwing an exception and events might end prematurely
                new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.AfterRender },
                //MFPStartButtonPressed - called when Start button in clicked on the pad; that usually means the form is complete
                new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.MFPStartButtonPressed },
                //MFPPauseButtonPressed - same behavior as StartButtonPressed - to separate them - first the events will fire the actions once
                // and for the Pause button will discard current work and start over. this was generated for whenever we need to continue processing after the form is done with the current actions.
                new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.MFPPauseButtonPressed },
                //MFPClearButtonPressed - works the same as Start and Pause with the small difference that clears the form after it's firing all actions
                new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.MFPClearButtonPressed },
                //MFPTipsButtonPressed
                new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.MFPTipsButtonPressed },
                //MFPScanComplete - fires after the job is transferred to device
                new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.MFPScanComplete },
                //MFPScanFailed - fires when the job is not transferred to device
                new FormEvent() { Actions = new FormActionSummaryCollection(), EventType = FormEventType.MFPScanFailed }
            };
        }

        /// <summary>
        /// the common mfp form initialization routine
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Handles the OnDeserializing event.
        /// </summary>
        /// <param name="context">The StreamingContext object.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer does not call the constructor, so this stands in for it on the
            // deserialization path.
            this.Initialize();
        }
    }
}
