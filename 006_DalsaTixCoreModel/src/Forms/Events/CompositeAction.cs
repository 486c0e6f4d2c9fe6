namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Defines form action classes.
    /// Represents a composite form action class. This class defines a list of child actions that are executed in sequence as one system event.
    /// </summary>
    [DataContract]
    public class CompositeAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeAction"/> class.
        /// </summary>
        public CompositeAction()
            : base()
        {
            // The child list starts empty, so a composite with no children runs nothing rather
            // than failing on null.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets a collection of form-actions to be executed in order.
        /// </summary>
        [DataMember]
        public FormActionSummaryCollection Actions { get; set; }

        /// <summary>
        /// Initialize the class.
        /// </summary>
        private void Initialize()
        {
            // This also runs before deserialization, so the collection is non-null when the
            // payload omits it. The order of entries is the order of execution.
            this.Actions = new FormActionSummaryCollection();
        }

        /// <summary>
        /// On deseralization execute custom initializer.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so without this hook a deserialized
            // composite whose payload has no Actions would have a null list.
            this.Initialize();
        }
    }
}
