namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a JavaScript form action. This form action executes a JavaScript action on the designer-configured object reference.
    /// </summary>
    [DataContract]
    public class JavaScriptAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JavaScriptAction"/> class.
        /// </summary>
        public JavaScriptAction()
            : base()
        {
            // The script defaults to empty rather than null.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the transformation script.
        /// </summary>
        [DataMember]
        public string Script { get; set; }

        /// <summary>
        /// Initialize the class.
        /// </summary>
        private void Initialize()
        {
            // This also runs before deserialization, so an omitted Script stays empty. An explicit
            // null in the payload would still override it.
            this.Script = string.Empty;
        }

        /// <summary>
        /// On deseralization execute custom initializer.
        /// </summary>
        /// <param name="context">Streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors, so the empty-script default comes from
            // this hook for deserialized instances.
            this.Initialize();
        }
    }
}
