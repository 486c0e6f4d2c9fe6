using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{

    /// <summary>
    /// Extraction Capture Activity Settings
    /// </summary>
    [DataContract]
    public class ExtractionCaptureActivitySettings : ActivitySettings
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ExtractionCaptureActivitySettings()
        {
            // Initialize is empty; it is kept so the constructor and deserialization go through
            // the same setup.
            this.Initialize();
        }
        #region Properties

        /// <summary>
        /// Reject Documents On Exceptions
        /// if True all document needs process will move document to document exception 
        /// if name begin with DocException 
        /// </summary>
        [DataMember]
        public RejectDocumentsOnExceptionsType RejectDocumentsOnExceptions { get; set; }

        #endregion Properties

        #region Other Methods

        /// <summary>
        /// Initializes the properties needed to allow Serialization/Deserialization
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Initializes the properties needed to allow Serialization/Deserialization
        /// </summary>
        /// <param name="context"><see cref="StreamingContext"/> for the deserialization</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read, since the serializer skips the constructor.
            this.Initialize();
        }

        #endregion Other Methods
    }
}
