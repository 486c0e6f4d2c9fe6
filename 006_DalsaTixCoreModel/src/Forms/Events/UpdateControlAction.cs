namespace DalsaTix.Core.Model.Forms.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Class containing data for update control actions.
    /// </summary>
    [DataContract]
    public class UpdateControlAction : FormAction
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateControlAction"/> class.
        /// </summary>
        public UpdateControlAction()
            : base()
        {
            // The initializer is empty. It runs on construction and before deserialization, so
            // defaults added there apply to both paths.
            this.Initialize();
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
            // DataContractSerializer skips constructors, so deserialized instances are initialized
            // only through this hook.
            this.Initialize();
        }
    }
}
