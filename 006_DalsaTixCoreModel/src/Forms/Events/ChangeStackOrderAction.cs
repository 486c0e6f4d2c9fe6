namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Represents a change stack order action. This form action reorder document stacking according to new stacking order.
    /// </summary>
    [DataContract]
    public class ChangeStackOrderAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChangeStackOrderAction"/> class.
        /// </summary>
        public ChangeStackOrderAction()
            : base()
        {
            // The initializer is empty. StackOrder and ImageControl stay null unless they are set.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the new stacking order.
        /// </summary>
        [DataMember]
        public string StackOrder { get; set; }

        /// <summary>
        /// Gets or sets the new image control to refresh.
        /// </summary>
        [DataMember]
        public string ImageControl { get; set; }

        /// <summary>
        /// Gets or sets the name of the selected stacking order source.
        /// </summary>
        [DataMember]
        public ParameterSource StackOrderSource { get; set; }

        /// <summary>
        /// Clears the control mappings on the restore data.
        /// </summary>
        /// <param name="controlName">Name of the control to clear from the restore data.</param>
        /// <param name="controlId">Id of the control to remove from the restore data.</param>
        /// <param name="isDelete">If control delete then disallow to remove mapping from running apply action.</param>
        /// <returns>Whether or not the server or Client will clear control mapping.</returns>
        public override bool ClearControlMappingsInNormalFormAction(string controlName, string controlId, bool isDelete)
        {
            // This is true only when the stack order was blanked. ImageControl is never cleared
            // here.
            bool isApplied = false;

            // The inline stack order is the text checked for the control reference. Other sources
            // are left alone, and the id and isDelete are not used.
            if (this.StackOrderSource == ParameterSource.Inline && this.IsControlUsed(this.StackOrder, controlName))
            {
                // The stack order is blanked rather than set to null, so later string use does not
                // hit a null. The source setting stays Inline.
                this.StackOrder = string.Empty;
                isApplied = true;
            }

            return isApplied;
        }

        /// <summary>
        /// Initialize the class.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Called when deserialized execute custom initializer.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so the initializer runs here for
            // deserialized instances.
            this.Initialize();
        }
    }
}
