namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Forms.Controls;

    /// <summary>
    /// Form variant action dto. This class defines the properties of formvariant action.
    /// </summary>
    [DataContract]
    public class FormVariantAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormVariantAction"/> class.
        /// </summary>
        public FormVariantAction()
            : base()
        {
            // The initializer is empty. It runs on construction and before deserialization.
            // FormVariant stays null unless set or deserialized.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets to enter form variant.
        /// </summary>
        [DataMember]
        public MappedItem FormVariant { get; set; }

        /// <summary>
        /// Initialize the class.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// On deseralization execute custom initializer.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so this is where deserialized instances
            // get initialized.
            this.Initialize();
        }
    }
}
