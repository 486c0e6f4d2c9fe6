using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// A short summary on a CaptureControlLayout.
    /// </summary>
    [DataContract]
    public class CaptureControlLayoutSummary
    {
        #region Properties
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>
        /// The identity for the layout.
        /// </value>
        [DataMember]
        public CaptureControlLayoutIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the type of the installed capture control.
        /// </summary>
        /// <value>
        /// The type of the installed capture control.
        /// </value>
        [DataMember]
        public FormControlType CaptureControlType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is default.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is default; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsDefault { get; set; }
        #endregion Properties
    }
}
