using System.Runtime.Serialization;
using System.Xml.XPath;

namespace DalsaTix.Core.Model.Capture.Formatting
{
    /// <summary>
    /// Represents a FormatterField.
    /// </summary>
    [DataContract]
    public class FormatterField
    {
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public decimal Value { get; set; }

        /// <summary>
        /// Gets the decimal places.
        /// </summary>
        /// <value>The decimal places.</value>
        [DataMember]
        public long DecimalPlaces { get; set; }

        /// <summary>
        /// Gets the digit count.
        /// </summary>
        /// <value>The digit count.</value>
        [DataMember]
        public long DigitCount { get; set; }

        /// <summary>
        /// Gets a value indicating whether exists.
        /// </summary>
        /// <value><c>true</c> if exists; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool Exists { get; set; }

        /// <summary>
        /// Gets a value indicating whether numeric.
        /// </summary>
        /// <value><c>true</c> if numeric; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsNumeric { get; set; }

        /// <summary>
        /// Gets a value indicating whether numeric exact.
        /// </summary>
        /// <value><c>true</c> if numeric exact; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ExactNumeric { get; set; }

        /// <summary>
        /// Gets a value indicating whether comma detected.
        /// </summary>
        /// <value><c>true</c> if comma detected; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool CommaDetected { get; set; }

        /// <summary>
        /// Gets a value indicating whether minus sign detected.
        /// </summary>
        /// <value><c>true</c> if minus sign detected; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool MinusSignDetected { get; set; }

        /// <summary>
        /// Gets a value indicating whether punctuation is valid.
        /// </summary>
        /// <value><c>true</c> if punctuation is valid; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ValidPunctuation { get; set; }
    }
}
