using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// This is the document container control which displays and creates documents
    /// </summary>
    [DataContract]
    public class DocumentContainerControl : FormControl
    {
        /// <summary>
        /// Constructs the <see cref="DocumentContainerControl"/>
        /// </summary>
        public DocumentContainerControl()
        {
            // Only the parameterless constructor applies the enabled, visible, Caseworker
            // defaults; the FormIdentity constructor leaves Visible false and the mode at its enum
            // default.
            this.Initialize();
        }

        /// <summary>
        /// Constructs the <see cref="DocumentContainerControl"/>
        /// </summary>
        /// <param name="formIdentity">The identity of the form that the control belongs to</param>
        public DocumentContainerControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.DocumentContainer)
        {
        }

        /// <summary>
        /// Defines if the control should be displayed on the client
        /// </summary>
        [DataMember]
        public Boolean Visible { get; set; }

        /// <summary>
        /// The reference to the session id that this control will be associated with, this is usually the session which was created to execute the job properties form.
        /// </summary>
        [DataMember]
        public MappedItem SessionId { get; set; }

        /// <summary>
        /// The reference to the job id that this control is associated
        /// </summary>
        [DataMember]
        public MappedItem JobId { get; set; }

        /// <summary>
        /// The type of the selected document
        /// </summary>
        [DataMember]
        public String SelectedDocumentType { get; set; }

        /// <summary>
        /// The id of the selected document
        /// </summary>
        [DataMember]
        public String SelectedDocumentId { get; set; }

        /// <summary>
        /// The case reference to use when working with document containers
        /// </summary>
        [DataMember]
        public MappedItem CaseReference { get; set; }

        /// <summary>
        /// The operation mode of the document container control
        /// </summary>
        [DataMember]
        public DocumentContainerOperationMode OperationMode { get; set; }

        /// <summary>
        /// The document identity to use when uploading a document
        /// </summary>
        [DataMember]
        public String UploadDocumentForm { get; set; }

        /// <summary>
        /// Creates the default events of the control
        /// </summary>
        public override void CreateEvents()
        {
            // DocumentSelected is appended after the base events.
            base.CreateEvents();

            FormEvent documentSelected = new FormEvent
            {
                Actions = new FormActionSummaryCollection(),

                EventType = FormEventType.DocumentSelected
            };
            FormControlEvents.Add(documentSelected);
        }

        /// <summary>
        /// Custom control specific logic to determine the session variables this instance references
        /// </summary>
        /// <param name="sessionVariables">The session variables used on this form control</param>
        public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);
            // Any entries the caller passed in are dropped; only the variables found below are
            // returned.
            sessionVariables = new StringCollection();

            // SessionId is skipped when it is not set, and its Name is added even when it is
            // null.
            if (this.SessionId != null && this.SessionId.Source == ParameterSource.Session)
            {
                sessionVariables.Add(this.SessionId.Name);
            }
            // JobId and CaseReference are included only when they are non-null, mapped from the
            // session, and named.
            if (this.JobId != null && this.JobId.Source == ParameterSource.Session && this.JobId.Name != null)
            {
                sessionVariables.Add(this.JobId.Name);
            }
            if (this.CaseReference != null && this.CaseReference.Source == ParameterSource.Session && this.CaseReference.Name != null)
            {
                sessionVariables.Add(this.CaseReference.Name);
            }
        }

        /// <summary>
        /// These defaults apply both to new instances and, through OnDeserializing, to messages
        /// that omit Enabled, Visible or OperationMode.
        /// </summary>
        private void Initialize()
        {
            this.Enabled = true;
            this.Visible = true;
            this.OperationMode = DocumentContainerOperationMode.Caseworker;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so the defaults are applied here, before
            // any serialized members overwrite them.
            this.Initialize();
        }
    }
}
