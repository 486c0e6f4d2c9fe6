/*
 * Parses percentage text into a decimal and formats it with a set number of decimal places and a
 * set decimal symbol. Validate clears the previous result, handles blank input, and calls
 * FormatTextToAmount. That scan is simpler than the amount parser: it skips spaces, stops at '%',
 * maps look-alike letters to digits and takes the last separator as the decimal point. Any numeric
 * result is formatted, but only an exact one, with no unrecognised character, makes Validate
 * return true.
 */
namespace DalsaTix.Core.Model.Capture.Formatting
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;

    [DataContract]
    public class PercentageFormatter : Formatter
    {
        /// <summary>
        /// 0 uses the current culture's separator and 1 a comma; any other value keeps the
        /// invariant period.
        /// </summary>
        [DataMember]
        public short DecimalSymbol { get; set; }

        // <summary>
        // Gets or sets the number of decimal places.
        // </summary>
        [DataMember]
        public short DecimalPlace { get; set; }

        /// <summary>
        /// Validates the value.
        /// </summary>
        /// <param name="value">Given value.</param>
        /// <returns>True, if the value is valid.</returns>
        public override bool Validate(string value)
        {
            this.ClearFormattingResult();
            ArgumentValidator.ValidateForNotNull("value", value);
            this.ErrorMessage = string.Empty;

            // Blank input is valid with AllowEmptyField and leaves FormattedText null; otherwise
            // it gets the amount field message code.
            if (string.IsNullOrWhiteSpace(value))
            {
                if (this.AllowEmptyField == true)
                {
                    return true;
                }
                else
                {
                    this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidAmountFieldMessage);
                    return false;
                }
            }

            FormatterField formatterfield;

            try
            {
                // Overflow occurs only once the digits built up pass decimal's range.
                formatterfield = this.FormatTextToAmount(value);
            }
            catch (OverflowException)
            {
                // Overflow gets the overflow message.
                this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidPercentageOverflowMessage);
                return false;
            }

            if (formatterfield.IsNumeric)
            {
                this.FormatPercentage(formatterfield.Value);
                // FormattedValue is the value as parsed, while FormattedText is rounded to
                // DecimalPlace: "12.345%" with two places gives text "12.35" but value 12.345.
                this.FormattedValue = formatterfield.Value;
            }

            if (formatterfield.ExactNumeric)
            {
                return true;
            }

            if (formatterfield.IsNumeric)
            {
                // Numeric but inexact input gets the format text.
                this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidPercentageFormatMessage);
            }
            else
            {
                // Text with no digits or look-alike letters gets the same format message.
                this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidPercentageFormatMessage);
            }

            return false;
        }

        /// <summary>
        /// Rounds half away from zero to 0 to 4 places; any other DecimalPlace matches no case and
        /// does not set FormattedText here.
        /// </summary>
        private void FormatPercentage(decimal percentage)
        {
            switch (this.DecimalPlace)
            {
                case 0:
                    percentage = Math.Round(percentage, 0, MidpointRounding.AwayFromZero);
                    this.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0}", percentage);
                    break;
                case 1:
                    percentage = Math.Round(percentage, 1, MidpointRounding.AwayFromZero);
                    this.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:0.0}", percentage);
                    break;
                case 2:
                    percentage = Math.Round(percentage, 2, MidpointRounding.AwayFromZero);
                    this.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", percentage);
                    break;
                case 3:
                    percentage = Math.Round(percentage, 3, MidpointRounding.AwayFromZero);
                    this.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:0.000}", percentage);
                    break;
                case 4:
                    percentage = Math.Round(percentage, 4, MidpointRounding.AwayFromZero);
                    this.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:0.0000}", percentage);
                    break;
            }

            // 1 is for Comma
            if (this.DecimalSymbol == 1)
            {
                // The invariant '.' written above is swapped for a comma.
                this.FormattedText = this.FormattedText.Replace('.', ',');
            }

            // 0 is for defaulting
            if (this.DecimalSymbol == 0)
            {
                var numberFormat = CultureInfo.CurrentCulture.NumberFormat;
                // Uses the current culture's separator, so the output depends on regional
                // settings.
                this.FormattedText = this.FormattedText.Replace(".", numberFormat.NumberDecimalSeparator);
            }
        }

        /// <summary>
        /// Builds every digit into one integer; divider grows by ten for each digit after the
        /// latest separator, and the value is the integer divided by divider. A later separator
        /// restarts divider, so in "1.234,5" the comma wins and the result is 1234.5, with no check
        /// on grouping.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        private FormatterField FormatTextToAmount(string value)
        {
            var amount = new FormatterField();
            decimal amountnumeric = new decimal(0);
            decimal divider = decimal.One;

            decimal DecimalPoint = decimal.One;
            decimal ten = new decimal(10);

            long noofplaces = 0;
            long countdigits = 0;
            bool decimalcommadetected;
            bool valid_punctuation = true;
            bool breakloop = false;
            decimalcommadetected = false;

            string parsefield = value;

            foreach (char c in parsefield)
            {
                switch (c)
                {
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        countdigits++;
                        amountnumeric = (amountnumeric * ten) + ((int)c - (int)'0');
                        if (decimalcommadetected == true)
                        {
                            divider *= ten;
                            noofplaces++;
                        }

                        break;
                    case ',':
                    case '.':
                        // A separator counts only if the same character also occurs past index
                        // zero, so a lone leading separator is ignored and ".5" reads as 5.
                        if (parsefield.LastIndexOf(c) > 0)
                        {
                            decimalcommadetected = true;
                            divider = DecimalPoint;
                            noofplaces = 0;
                            break;
                        }

                        break;
                    case '%':
                        // '%' ends the scan and anything after it is ignored, so "12%abc" gives an
                        // exact 12.
                        breakloop = true;
                        break;
                    case ' ':
                        // Spaces are skipped entirely, so "1 000" reads as 1000.
                        break;

                    // Check for Letter to Number (LN) ambiguity
                    default:
                        {
                            long ln_number = 0;

                            switch (c)
                            {
                                case 'O': ln_number = 0; break;   // big Oh and Zero
                                case 'Z': ln_number = 2; break;
                                case 'S': ln_number = 5; break;
                                case 'I':
                                case 'l':
                                case '|': ln_number = 1; break;
                                // Any other character, '-' and '+' included, is skipped but clears
                                // valid_punctuation, so "-5" gives 5 marked inexact.
                                default: ln_number = -1; valid_punctuation = false; break;
                            }

                            if (ln_number > -1)
                            {
                                amountnumeric = (amountnumeric * ten) + ln_number;
                                countdigits++;
                                if (decimalcommadetected == true)
                                {
                                    divider *= ten;
                                    noofplaces++;
                                }
                            }
                        }

                        break;
                }

                if (breakloop == true)
                {
                    break;
                }
            }

            // With no digits or mapped letters, the result's flags stay as constructed.
            if (countdigits >= 1)
            {
                amount.Value = amountnumeric / divider;
                amount.IsNumeric = true;
                if (valid_punctuation == true)
                {
                    amount.ExactNumeric = true;
                }
                else
                {
                    amount.ExactNumeric = false;
                }

                // CommaDetected is set for every numeric result, whether or not a separator was
                // seen.
                amount.CommaDetected = true;
            }

            return amount;
        }
    }
}
