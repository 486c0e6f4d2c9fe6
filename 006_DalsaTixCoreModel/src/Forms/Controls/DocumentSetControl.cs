using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using System.Diagnostics.CodeAnalysis;


namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// A class that holds all the configuration for the Document Set control and its contents.
    /// </summary>
    [DataContract]
    public class DocumentSetControl : FormControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentSetControl" /> class.
        /// </summary>
        public DocumentSetControl()
        {
            // The parameterless constructor is the one serializers and default construction use,
            // so it seeds the defaults that a control built from scratch starts with.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentSetControl" /> class with a specified form identity.
        /// </summary>
        /// <param name="formIdentity">The form identity that identifies the form for this form object.</param>
        public DocumentSetControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.DocumentSet)
        {
        }

        /// <summary>
        /// Gets or sets if the control is visible on the form.
        /// </summary>
        [DataMember]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the MappedItem that defines the session variable that contains the Session ID for a Capture session that will provide the documents for the document set.
        /// </summary>
        /// <value>
        /// The mapped item defining the session variable that contains the Session ID
        /// </value>
        [DataMember]
        public MappedItem SessionId { get; set; }

        /// <summary>
        /// Gets or sets the MappedItem that defines the hidden variable that contains the Job ID for the job that will provide the documents and folders for the document set
        /// </summary>
        /// <value>
        /// The mapped item defining the hidden variable that contains the session ID for the capture session that will provide the documents and folders for the document set
        /// </value>
        [DataMember]
        public MappedItem JobId { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="MappedItem" /> that defines the session variable containing the case reference for the case that will provide the documents and folders for the document set.
        /// </summary>
        /// <value>
        /// The mapped item defining the session variable that contains the case reference for the case that will provide the documents and folders for the document set.
        /// </value>
        [DataMember]
        public MappedItem CaseReference { get; set; }

        /// <summary>
        /// Gets or sets the header label for the document set.
        /// </summary>
        /// <value>
        /// The header label for the document set control.
        /// </value>
        [DataMember]
        public string HeaderLabel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether users can upload documents using the control.
        /// </summary>
        /// <value>
        ///   <c>true</c> users can upload documents using the control; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool AllowFileUpload { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether users can add folders/links to documents from an external repository using the control.
        /// </summary>
        /// <value>
        ///   <c>true</c> users can add folders/links to documents from an external repository; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool AllowExternalRepository { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether users can complete their task without adding documents and folders
        /// </summary>
        /// <value>
        ///   <c>true</c> users can complete their task without adding documents and folders; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool AllowNoFileRequired { get; set; }

        /// <summary>
        /// Adds nothing beyond the base events; kept as an override so document-set-specific events
        /// have a place to go.
        /// </summary>
        public override void CreateEvents()
        {
            base.CreateEvents();
        }

        /// <summary>
        /// Returns a collection of session variables used in the form control
        /// </summary>
        /// <param name="sessionVariables">Session variables used in the form control</param>
        public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
            // The incoming collection must be non-null even though it is replaced on the next
            // line; a null argument throws instead of returning an empty result.
            ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);
            // Replaces the caller's collection rather than appending to it, so anything the caller
            // put in beforehand is discarded and the result holds only this control's variables.
            sessionVariables = new StringCollection();
            // Only session-sourced mappings count; a SessionId from any other source adds nothing.
            // Unlike the two checks below, a null Name is not filtered here and can be added.
            if (SessionId != null && SessionId.Source.Equals(ParameterSource.Session))
            {
                sessionVariables.Add(SessionId.Name);
            }

            // A JobId is added only when it is mapped, comes from the session and has a name, so
            // an unnamed mapping adds no null entry.
            if (JobId != null && JobId.Source.Equals(ParameterSource.Session) && JobId.Name != null)
            {
                sessionVariables.Add(JobId.Name);
            }

            if (CaseReference != null && CaseReference.Source.Equals(ParameterSource.Session) && CaseReference.Name != null)
            {
                sessionVariables.Add(CaseReference.Name);
            }
        }

        /// <summary>
        /// Sets up a default config for the document set control
        /// </summary>       
        private void Initialize()
        {
            // New document sets start enabled and visible; without this, both flags would default
            // to false and the control would start hidden and disabled.
            Enabled = true;
            Visible = true;
        }

        /// <summary>
        /// Data contract deserialization does not run constructors, so this sets Enabled and
        /// Visible to true before stored values are applied; members absent from older data keep
        /// these defaults instead of false.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
