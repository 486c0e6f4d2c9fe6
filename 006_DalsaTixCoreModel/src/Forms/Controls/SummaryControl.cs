#region Imports
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.WorkQueueDefinitions;
#endregion

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Settings for a summary panel form control, serialized as a data contract.
    /// </summary>
    [DataContract]
    public class SummaryControl : FormControl
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SummaryControl" /> class.
        /// </summary>
        public SummaryControl()
        {
            // Initialize is empty, so new and deserialized instances start with default CLR
            // values: null strings and identities, zero BorderWidth and RefreshInterval, and
            // Visible false.
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SummaryControl" /> class.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public SummaryControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.Summary)
        {
        }
        #endregion Constructors

        #region Properties

        #region Display

        /// <summary>
        /// Gets or sets the fore color.
        /// </summary>
        /// <value>The color of the fore.</value>
        [DataMember]
        public string ForeColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the back.
        /// </summary>
        /// <value>The color of the back.</value>
        [DataMember]
        public string BackColor { get; set; }

        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        /// <value>The color of the border.</value>
        [DataMember]
        public string BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the width of the border.
        /// </summary>
        /// <value>The width of the border.</value>
        [DataMember]
        public short BorderWidth { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>The font.</value>
        [DataMember]
        public FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the border style.
        /// </summary>
        /// <value>The border style.</value>
        [DataMember]
        public BorderStyle BorderStyle { get; set; }
        #endregion
        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        /// <value>The session id.</value>
        [DataMember]
        public MappedItem SessionId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="SummaryControl" /> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the refresh interval. Number of seconds between refresh/auto-update
        /// of the control. -1 indicates the control does not refresh itself.
        /// </summary>
        /// <value>The refresh interval.</value>
        [DataMember]
        public int RefreshInterval { get; set; }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember]
        public WorkQueueDefinitionIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the title text.
        /// </summary>
        /// <value>The title text.</value>
        [DataMember]
        public string TitleText { get; set; }

        /// <summary>
        /// Gets or sets the resource id.
        /// </summary>
        /// <value>The resource id.</value>
        [DataMember]
        public MappedItem ResourceId { get; set; }
            
        #endregion

        #region Public methods

        /// <summary>
        /// Gets the session variables used in form control.
        /// </summary>
        /// <param name="sessionVariables">SessionVariablesCollection object.</param>
        public override void GetSessionVariablesUsedInFormControl(ref StringCollection sessionVariables)
        {
            // The argument must be non-null even though the caller's reference is replaced below.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sessionVariables", sessionVariables);

            // The caller's collection is swapped for a fresh one, so the caller receives only this
            // control's names and none of the entries it passed in.
            sessionVariables = new StringCollection();

            // SessionId is listed only when it is set and comes from the session.
            if (this.SessionId != null && this.SessionId.Source == ParameterSource.Session)
            {
                sessionVariables.Add(this.SessionId.Name);
            }

            // ResourceId is optional. It is listed only when it is set, comes from the session,
            // and has a name, so a null entry is never added.
            if (this.ResourceId != null
                && this.ResourceId.Source == ParameterSource.Session
                && this.ResourceId.Name != null)
            {
                sessionVariables.Add(this.ResourceId.Name);
            }
        }

        #endregion Public methods

        #region Private Methods
        private void Initialize()
        {
        }

        #endregion Private Methods

        #region Event Handlers
        /// <summary>
        /// Called when [deserializing].
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read, because the serializer skips constructors. It keeps
            // deserialization on the same default path as the parameterless constructor.
            Initialize();
        }
        #endregion Event Handlers

    }
}
