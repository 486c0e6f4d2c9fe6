using System.Runtime.Serialization;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Model.Capture.Formatting
{
    /// <summary>
    /// Represents FormattingResult.
    /// </summary>
    [DataContract]
    public class FormattingResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FormattingResult"/> class.
        /// </summary>
        public FormattingResult()
        {
            // A new result starts valid with an empty error message, so callers only need to set
            // these on failure.
            ErrorMessage = string.Empty;
            IsValid = true;
        }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the formatted text.
        /// </summary>
        /// <value>The formatted text.</value>
        [DataMember]
        public string FormattedText { get; set; }

        /// <summary>
        /// Gets or sets the formatted value.
        /// </summary>
        /// <value>The formatted value.</value>
        [DataMember]
        public object FormattedValue { get; set; }

        /// <summary>
        /// Gets or sets the runtime field identity.
        /// </summary>
        [DataMember]
        public RuntimeFieldIdentity RuntimeFieldIdentity { get; set; }
    }
}
