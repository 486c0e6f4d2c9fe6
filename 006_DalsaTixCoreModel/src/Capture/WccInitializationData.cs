using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Scanning;

#pragma warning disable SA1649 // Disable the file name rule because the file has multiple classes

namespace DalsaTix.Core.Model.Capture
{
    #region type: WccInitializationData

    /// <summary>
    /// Defines Web Capture Control Initialization Data.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1704", Justification = "WCC stands for WebCapture Control here")]
    public class WccInitializationData
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="WccInitializationData"/> class.
        /// </summary>
        public WccInitializationData()
        {
            // Every flag starts false and both reference members start null.
            this.Initialize();
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets a Web Capture Service Download Url.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1056", Justification = "String is OK here")]
        public string WebCaptureServiceDownloadUrl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Web Capture Service Compatibility Mode is enabled.
        /// </summary>
        [DataMember]
        public bool WebCaptureServiceCompatibilityMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a Web Capture Service Compatibility Mode Alert is skipped.
        /// </summary>
        [DataMember]
        public bool WebCaptureServiceSkipCompatibilityModeAlert { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="ScanVrsProfile"/> value.
        /// </summary>
        [DataMember]
        public ScanVrsProfile ScanVrsProfile { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether AllowMaskAndRedactImages is enabled or not.
        /// </summary>
        [DataMember]
        public bool AllowMaskAndRedactImages { get; set; }
        #endregion

        #region fields
        /// <summary>
        /// Specifies a number of properties or variables and initializes their values when objects are created.
        /// </summary>
        private void Initialize()
        {
            // A null profile is the default, so consumers must handle a message that carries no
            // scan profile.
            this.ScanVrsProfile = null;
            this.AllowMaskAndRedactImages = false;
            // Compatibility mode and skipping its alert are independent flags, and both default to
            // false.
            this.WebCaptureServiceCompatibilityMode = false;
            this.WebCaptureServiceSkipCompatibilityModeAlert = false;
            // Null, not empty, is the default here, unlike the empty-string defaults elsewhere in
            // this namespace. A check for a missing URL must test for null.
            this.WebCaptureServiceDownloadUrl = null;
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
            // DataContractSerializer skips constructors. Resetting here gives false and null for
            // members absent from the message.
            this.Initialize();
        }
        #endregion
    }
    #endregion
}
