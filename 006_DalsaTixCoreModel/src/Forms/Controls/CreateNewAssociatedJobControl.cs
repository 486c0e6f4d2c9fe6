using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// This is the control that will create a new associated job with the identity provided
    /// </summary>
    public class CreateNewAssociatedJobControl : FormControl
    {
        /// <summary>
        /// Constructs a <see cref="CreateNewAssociatedJobControl"/>
        /// </summary>
        public CreateNewAssociatedJobControl()
            : base()
        {
            // Initialize does nothing, so both constructors leave every member at its default,
            // including a null Font.
            this.Initialize();
        }

        /// <summary>
        /// Constructs a <see cref="CreateNewAssociatedJobControl"/>
        /// </summary>
        /// <param name="formIdentity">The identity of the form that the control belongs to</param>
        public CreateNewAssociatedJobControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.CreateNewAssociatedJobControl)
        {
        }

        /// <summary>
        /// Defines the forecolor of the label component of this control
        /// </summary>
        [DataMember]
        public string ForeColor { get; set; }

        /// <summary>
        /// Defines the backcolor of the label component of this control
        /// </summary>
        [DataMember]
        public string BackColor { get; set; }

        /// <summary>
        /// Defines the bordercolor of the label component of this control
        /// </summary>
        [DataMember]
        public string BorderColor { get; set; }

        /// <summary>
        /// Defines the borderwidth of the label component of this control
        /// </summary>
        [DataMember]
        public Int16 BorderWidth { get; set; }

        /// <summary>
        /// Defines the fontinfo of the label component of this control
        /// </summary>
        [DataMember]
        public FontInfo Font { get; set; }

        [DataMember]
        public BorderStyle BorderStyle { get; set; }

        /// <summary>
        /// Defines if the control should be visible
        /// </summary>
        [DataMember]
        public Boolean Visible { get; set; }

        /// <summary>
        /// The reference of the new associated job.
        /// </summary>
        [DataMember]
        public MappedItem CaseReference { get; set; }

        /// <summary>
        /// The identity id of the case this new job is associated with
        /// </summary>
        [DataMember]
        public MappedItem CaseJobId { get; set; }

        /// <summary>
        /// The identity id of the session the new job is associated with
        /// </summary>
        [DataMember]
        public MappedItem SessionId { get; set; }

        /// <summary>
        /// When true, the user is allowed to create a new business process that will be associated with this case, otherwise
        /// the case category will be assigned to the new business process. In the case where more that one category is associated with
        /// the case, the user will be presented with a category selection popup.
        /// </summary>
        [DataMember]
        public Boolean AllowCreateBusinessProcess { get; set; }

        /// <summary>
        /// This is the category identity of the category that will be auto assigned to the new associated job to be created. This only applys
        /// when the AllowCreateBusinessProcess is set to true.
        /// </summary>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Custom control specific logic to determine the session variables this instance references
        /// </summary>
        /// <param name="sessionVariables">The session variables used on this form control</param>
        public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
            ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);
            // The caller's collection is replaced and its earlier contents are discarded. The
            // argument still has to be non-null to pass validation.
            sessionVariables = new StringCollection();

            // SessionId is skipped when it is not set, and its Name is added even when it is
            // null.
            if (this.SessionId != null && this.SessionId.Source == ParameterSource.Session)
            {
                sessionVariables.Add(this.SessionId.Name);
            }
            // CaseJobId and CaseReference are optional; each is reported only when it is mapped
            // from the session with a non-null name.
            if (this.CaseJobId != null && this.CaseJobId.Source == ParameterSource.Session && this.CaseJobId.Name != null)
            {
                sessionVariables.Add(this.CaseJobId.Name);
            }
            if (this.CaseReference != null && this.CaseReference.Source == ParameterSource.Session && this.CaseReference.Name != null)
            {
                sessionVariables.Add(this.CaseReference.Name);
            }
        }

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are filled during deserialization. Since Initialize is empty,
            // missing members stay at their default values.
            this.Initialize();
        }
    }
}
