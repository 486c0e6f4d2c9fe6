namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents a custom service action form action.
    /// This class defines a custom service that executes as part of a form action, executed inline between when a user action is requested, and when the change is committed to the database.
    /// </summary>
    [DataContract]
    public class CustomServiceAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomServiceAction"/> class.
        /// </summary>
        public CustomServiceAction()
            : base()
        {
            // The initializer is empty. It runs on construction and again before deserialization,
            // so any default added to it applies to both paths.
            this.Initialize();
        }

        /// <summary>
        /// This function determines whether the custom service is called from the server or the client.
        /// </summary>
        /// <returns>Whether or not the Server or Client will call the custom service.</returns>
        public override bool IsServerSideEvent()
        {
            // This action always reports itself as a server-side event; no property changes that.
            return true;
        }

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
            // DataContractSerializer skips constructors, so any initialization for deserialized
            // instances must happen here.
            this.Initialize();
        }
    }
}
