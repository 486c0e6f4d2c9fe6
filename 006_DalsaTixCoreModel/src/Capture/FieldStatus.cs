using System.Runtime.Serialization;

#pragma warning disable SA1649 // Disable the file name rule because the file has multiple classes

namespace DalsaTix.Core.Model.Capture
{
    #region type: FieldStatus

    /// <summary>
    /// Defines a field status.
    /// </summary>
    [DataContract]
    public class FieldStatus
    {
        #region fields
        /// <summary>
        /// Specifies a number of properties or variables and initializes their values when objects are created.
        /// </summary>
        private void Initialize()
        {
        }

        #endregion
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldStatus"/> class.
        /// </summary>
        public FieldStatus()
        {
            // Initialize sets nothing, so every property starts null, with Status at the enum's
            // zero value.
            this.Initialize();
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the field identifier.
        /// </summary>
        [DataMember]
        public RuntimeFieldIdentity FieldIdentity { get; set; }

        /// <summary>
        /// Gets or sets the status update action.
        /// </summary>
        [DataMember]
        public FieldStatusUpdateAction Status { get; set; }

        /// <summary>
        /// Gets or sets the value indicating the field value.
        /// </summary>
        [DataMember]
        public object FieldValue { get; set; }

        /// <summary>
        /// Gets or sets the value indicating the error message to be displayed to the user.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }
        #endregion

        #region event handlers
        /// <summary>
        /// Restores data when the instance is deserialized.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Runs before members are read. FieldValue is typed as object, so
            // DataContractSerializer can only handle runtime types it knows, such as primitives or
            // declared known types.
            this.Initialize();
        }
        #endregion
    }
    #endregion
}
