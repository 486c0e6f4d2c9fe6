using System.Runtime.Serialization;

#pragma warning disable SA1649 // Disable the file name rule because the file has multiple classes

namespace DalsaTix.Core.Model.Capture
{
    #region type: ReportingTag

    /// <summary>
    /// Defines Reporting Tag properties.
    /// </summary>
    [DataContract]
    public class ReportingTag
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ReportingTag"/> class.
        /// </summary>
        public ReportingTag()
        {
            // Initialize sets nothing, so Id and Name start null, unlike the empty-string defaults
            // of CaptureControlLayoutIdentity.
            this.Initialize();
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the reporting tag id.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the reporting tag name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        #endregion

        #region fields
        /// <summary>
        /// Specifies a number of properties or variables and initializes their values when objects are created.
        /// </summary>
        private void Initialize()
        {
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Restores data when the instance is deserialized.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors. Any default added to Initialize would
            // also reach deserialized tags through this hook.
            this.Initialize();
        }
        #endregion
    }
    #endregion
}
