namespace DalsaTix.Core.Model.Capture.Formatting
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// Checks dates through DateFormatterHelper, which reports problems in ErrorMessage.
    /// </summary>
    [DataContract]
    public class DateFormatter : Formatter
    {
        public DateFormatter()
            : base()
        {
        }

        // <summary>
        // Gets or sets the minimum year to be used.
        // </summary>
        [DataMember]
        public short MinYear { get; set; }

        // <summary>
        // Gets or sets the maximum year to be used.
        // </summary>
        [DataMember]
        public short MaxYear { get; set; }

        // <summary>
        // Gets or sets the ambiguous date format setting.
        // </summary>
        [DataMember]
        public short AmbiguousDateFormatSetting { get; set; }

        // <summary>
        // Gets or sets the collection of ambiguous date formats.
        // </summary>
        [DataMember]
        public StringCollection AmbiguousDateFormats { get; set; }

        // <summary>
        // Gets or sets the value for the two digit date.
        // </summary>
        [DataMember]
        public short TwoDigitDateGreaterThanValue { get; set; }

        // <summary>
        // Gets or sets the output date format.
        // </summary>
        [DataMember]
        public string OutputDateFormat { get; set; }

        // <summary>
        // Gets or sets the output date delimiter.
        // </summary>
        [DataMember]
        public string OutputDateDelimiter { get; set; }

        // <summary>
        // Gets or sets the month names that should be used.
        // </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Ok")]
        [DataMember]
        public MonthNameCollection MonthNames { get; set; }

        // <summary>
        // Validates the value.
        // </summary>
        // <param name="value">Given value.</param>
        // <returns>True, if the value is valid.</returns>
        public override bool Validate(string value)
        {
            this.ClearFormattingResult();
            ArgumentValidator.ValidateForNotNull("value", value);
            this.ErrorMessage = string.Empty;

            if (string.IsNullOrWhiteSpace(value))
            {
                if (this.AllowEmptyField == true)
                {
                    return true;
                }
                else
                {
                    // The empty-field message used here is the amount one.
                    this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidAmountFieldMessage);
                    return false;
                }
            }

            // With no AmbiguousDateFormats set, no check runs, and any non-empty value is
            // accepted.
            if (this.AmbiguousDateFormats != null)
            {
                var dateFormatOutput = new DateFormatterHelper();
                dateFormatOutput.GetFormattedOutputDate(this, value);
            }

            // The result comes only from whether the helper left an error message.
            return string.IsNullOrWhiteSpace(this.ErrorMessage);
        }
    }
}
