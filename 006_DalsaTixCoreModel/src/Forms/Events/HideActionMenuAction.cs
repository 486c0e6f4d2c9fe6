namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.ActionMenus;

    /// <summary>
    /// Represents a Hide Action Menu action. This form action hides the specified action menu.
    /// </summary>
    [DataContract]
    public class HideActionMenuAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HideActionMenuAction"/> class.
        /// </summary>
        public HideActionMenuAction()
            : base()
        {
            // The initializer sets the action type on the existing identity. It relies on the base
            // constructor having created Identity.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the action menu identifier.
        /// </summary>
        [DataMember]
        public ActionMenuIdentity ActionMenuIdentity { get; set; }

        /// <summary>
        /// Initialize the data contract.
        /// </summary>
        private void Initialize()
        {
            // Unlike the MFP actions, this assigns the type on the current identity instead of
            // creating one. If Identity is null before deserialization, this throws.
            this.Identity.ActionType = FormActionType.HideActionMenuAction;
        }

        /// <summary>
        /// On deseralization execute initializer.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are read, while Identity is whatever the uninitialized
            // object holds. The constructor has not run on this path.
            this.Initialize();
        }
    }
}
