namespace DalsaTix.Core.Model.Capture.Formatting
{
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    // <summary>
    // This class represents the validation type.
    // </summary>
    [XmlInclude(typeof(AmountFormatter))]
    [KnownType(typeof(AmountFormatter))]
    [XmlInclude(typeof(BusinessRuleFormatter))]
    [KnownType(typeof(BusinessRuleFormatter))]
    [XmlInclude(typeof(DateFormatter))]
    [KnownType(typeof(DateFormatter))]
    [XmlInclude(typeof(PercentageFormatter))]
    [KnownType(typeof(PercentageFormatter))]
    [DataContract]
    public abstract class Formatter
    {
        // <summary>
        // Initializes a new instance of the <see cref="Formatter"/> class.
        // </summary>
        protected Formatter()
        {
        }

        // <summary>
        // Gets or sets a value indicating whether to allow an empty field.
        // </summary>
        [DataMember]
        public bool AllowEmptyField { get; set; }

        // <summary>
        // Gets or sets the error message.
        // </summary>
        [DataMember]
        public string ErrorMessage { get; set; }

        // <summary>
        // Gets or sets the formatted text.
        // </summary>
        [DataMember]
        public string FormattedText { get; set; }

        // <summary>
        // Gets or sets the formatted value.
        // </summary>
        [DataMember]
        public object FormattedValue { get; set; }

        // <summary>
        // Validates the value.
        // </summary>
        // <param name="value">Given value.</param>
        // <returns>True, if the value is valid.</returns>
        public virtual bool Validate(string value)
        {
            // The base accepts everything and sets no results.
            return true;
        }

        /// <summary>
        /// Null here means "not validated yet". Subclasses set ErrorMessage to empty afterwards to
        /// mean "no error".
        /// </summary>
        protected void ClearFormattingResult()
        {
            this.ErrorMessage = null;
            this.FormattedText = null;
            this.FormattedValue = null;
        }
    }
}
