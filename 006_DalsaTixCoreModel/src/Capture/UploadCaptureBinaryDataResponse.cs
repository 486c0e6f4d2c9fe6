using System.Runtime.Serialization;
using System.ServiceModel;

#pragma warning disable SA1649 // Disable the file name rule because the file has multiple classes

namespace DalsaTix.Core.Model.Capture
{
    #region type: UploadCaptureBinaryDataResponse

    /// <summary>
    /// Defines the upload binary data for capture response.
    /// </summary>
    [MessageContract]
    public class UploadCaptureBinaryDataResponse
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="UploadCaptureBinaryDataResponse"/> class.
        /// </summary>
        public UploadCaptureBinaryDataResponse()
        {
            // BinaryDataId is sent as a message header, not in the body. It starts empty instead
            // of null.
            this.Initialize();
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the binary data identifier.
        /// </summary>
        [MessageHeader]
        public string BinaryDataId { get; set; }
        #endregion

        #region fields
        /// <summary>
        /// Specifies a number of properties or variables and initializes their values when objects are created.
        /// </summary>
        private void Initialize()
        {
            // An empty string, not null, marks that no binary data id has been assigned.
            this.BinaryDataId = string.Empty;
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Restores data when the instance is deserialized.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Repeats the constructor default for any deserialization that runs this callback.
            this.Initialize();
        }
        #endregion
    }

    #endregion
}
