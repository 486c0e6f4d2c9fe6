using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

#pragma warning disable SA1649 // Disable the file name rule because the file has multiple classes

namespace DalsaTix.Core.Model.Capture
{
    #region type: CaptureControlLayoutIdentity

    /// <summary>
    /// Defines a <see cref="CaptureControlLayout"/> identity.
    /// </summary>
    [DataContract]
    public class CaptureControlLayoutIdentity
    {

        #region fields
        /// <summary>
        /// Specifies a number of properties or variables and initializes their values when objects are created.
        /// </summary>
        private void Initialize()
        {
            // Ids default to empty strings rather than null, so callers can compare or concatenate
            // them without a null check.
            this.Id = string.Empty;
            this.Name = string.Empty;
        }
        #endregion
        #region constructors
        /// <summary>
        /// Initializes the instance of the <see cref="CaptureControlLayoutIdentity"/> class.
        /// </summary>
        public CaptureControlLayoutIdentity()
        {
            // The default constructor and the deserialization hook share Initialize, so new and
            // received instances start from the same defaults.
            this.Initialize();
        }
        #endregion
        #region properties
        /// <summary>
        /// Gets or sets the capture control layout identifier.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the capture control layout name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        #endregion

        #region event handlers
        /// <summary>
        /// Restores data when the instance is deserialized.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run constructors. This hook sets the defaults first,
            // so members missing from the message stay empty instead of null.
            this.Initialize();
        }
        #endregion
    }

    #endregion
}
