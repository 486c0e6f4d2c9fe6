/*
 * Parses OCR-style amount text into a decimal and renders it in a configured output format.
 * Validate clears the previous result, handles blank input, then calls FormatTextToAmount. That
 * method strips configured currency codes, rewrites credit notations as a leading minus, and scans
 * the text one character at a time. The scan builds all digits into one integer while a divider
 * tracks the digits after the last separator. Any numeric result goes to UpdateFormat, which
 * rounds, sets FormattedText and FormattedValue, swaps the decimal symbol and can insert thousands
 * separators; only an exact result makes Validate return true.
 */
namespace DalsaTix.Core.Model.Capture.Formatting
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text.RegularExpressions;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;

    /// <summary>
    /// The settings are data members, so they travel with the serialized field definition. Validate
    /// writes its outcome into the inherited ErrorMessage, FormattedText and FormattedValue, so an
    /// instance holds only the result of its latest call.
    /// </summary>
    [DataContract]
    public class AmountFormatter : Formatter
    {
        public AmountFormatter()
            : base()
        {
            // DataContractSerializer does not run constructors, so a deserialized instance that
            // lacks this optional member gets the enum's zero value, not this assignment.
            this.ThousandsSeparator = ThousandsSeparator.None;
        }

        // <summary>
        // Gets or sets a value indicating whether or not to allow negative amounts.
        // </summary>
        [DataMember]
        public bool AllowNegativeAmounts { get; set; }

        // <summary>
        // Gets or sets a value indicating whether or not to require decimal points.
        // </summary>
        [DataMember]
        public bool RequireDecimalPoints { get; set; }

        // <summary>
        // Gets or sets a value indicating whether or not to allow three decimal places.
        // </summary>
        [DataMember]
        public bool AllowThreeDecimalPlaces { get; set; }

        // <summary>
        // Gets or sets the decimal symbol used.
        // </summary>
        [DataMember]
        public short DecimalSymbol { get; set; }

        // <summary>
        // Gets or sets the number of decimal places.
        // </summary>
        [DataMember]
        public short NoOfDecimalPlaces { get; set; }

        // <summary>
        // Gets or sets a list of accepted currencies.
        // </summary>
        [DataMember]
        public StringCollection Currencies { get; set; }

        // <summary>
        // Gets or sets the thousands seperator type used.
        // </summary>
        [DataMember(IsRequired = false)]
        public ThousandsSeparator ThousandsSeparator { get; set; }

        // <summary>
        // Validates the value.
        // </summary>
        // <param name="value">Given value.</param>
        // <returns>True, if the value is valid.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public override bool Validate(string value)
        {
            // Clearing first means an early return leaves no stale text or value from an earlier
            // call; ErrorMessage is then set to empty so success reads as no message.
            this.ClearFormattingResult();
            ArgumentValidator.ValidateForNotNull("value", value);
            this.ErrorMessage = string.Empty;

            // Blank or whitespace-only input never reaches the parser; with AllowEmptyField it is
            // valid, but FormattedText and FormattedValue stay null.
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

            // Building the digits into a decimal throws OverflowException once the value passes
            // decimal's range of about 29 digits; that is reported here and not let out.
            try
            {
                formatterfield = this.FormatTextToAmount(value);
            }
            catch (OverflowException)
            {
                this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidAmountOverflowMessage);
                return false;
            }

            // Formatting runs for any numeric result, so FormattedText and FormattedValue are
            // filled even when the method goes on to return false.
            if (formatterfield.IsNumeric)
            {
                this.UpdateFormat(formatterfield.Value);
            }

            if (formatterfield.ExactNumeric)
            {
                return true;
            }

            // Numeric but inexact input with no decimal separator, when decimals are required,
            // gets the overflow message code; other inexact numeric input gets the format code;
            // non-numeric input also gets the overflow code.
            if (formatterfield.IsNumeric)
            {
                if (!formatterfield.CommaDetected && this.RequireDecimalPoints)
                {
                    this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidAmountOverflowMessage);
                }
                else
                {
                    this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidAmountFormatMessage);
                }
            }
            else
            {
                this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidAmountOverflowMessage);
            }

            return false;
        }

        /// <summary>
        /// Rounds half away from zero to NoOfDecimalPlaces and writes invariant text with exactly
        /// that many fraction digits; for example, 1234.565 with two places gives 1234.57 and text
        /// "1234.57". Values outside 0 to 6 match no case, so the amount stays unrounded and
        /// FormattedText is not set here.
        /// </summary>
        private void UpdateFormat(decimal amount)
        {
            switch (this.NoOfDecimalPlaces)
            {
                case 0:
                    amount = Math.Round(amount, 0, MidpointRounding.AwayFromZero);
                    this.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0}", amount);
                    break;
                case 1:
                    amount = Math.Round(amount, 1, MidpointRounding.AwayFromZero);
                    this.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:0.0}", amount);
                    break;
                case 2:
                    amount = Math.Round(amount, 2, MidpointRounding.AwayFromZero);
                    this.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:0.00}", amount);
                    break;
                case 3:
                    amount = Math.Round(amount, 3, MidpointRounding.AwayFromZero);
                    this.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:0.000}", amount);
                    break;
                case 4:
                    amount = Math.Round(amount, 4, MidpointRounding.AwayFromZero);
                    this.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:0.0000}", amount);
                    break;
                case 5:
                    amount = Math.Round(amount, 5, MidpointRounding.AwayFromZero);
                    this.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:0.00000}", amount);
                    break;
                case 6:
                    amount = Math.Round(amount, 6, MidpointRounding.AwayFromZero);
                    this.FormattedText = string.Format(CultureInfo.InvariantCulture, "{0:0.000000}", amount);
                    break;
            }

            // FormattedValue holds the rounded decimal, not the amount as parsed.
            this.FormattedValue = amount;

            // 1 is for Comma
            if (this.DecimalSymbol == 1)
            {
                // The text was written with the invariant '.', so a plain replace turns it into a
                // comma; with DecimalSymbol 2 the period stays.
                this.FormattedText = this.FormattedText.Replace('.', ',');
            }

            // 0 is for defaulting
            if (this.DecimalSymbol == 0)
            {
                var numberFormat = CultureInfo.CurrentCulture.NumberFormat;
                // Uses the current culture's separator, so the same value can give different text
                // under different regional settings.
                this.FormattedText = this.FormattedText.Replace(".", numberFormat.NumberDecimalSeparator);
            }

            // Runs after the symbol swap because ApplyThousandsSeperator splits on
            // GetDecimalSymbol, which matches the text only once it has been swapped.
            if (this.ThousandsSeparator != ThousandsSeparator.None)
            {
                this.ApplyThousandsSeperator();
            }
        }

        /// <summary>
        /// Builds every digit and letter-mapped digit into amountnumeric, while divider grows by
        /// ten for each digit after the latest separator; the value is amountnumeric / divider.
        /// Example "1,234.56": after ',' the divider restarts at 1 and reaches 1000 over "234".
        /// Then '.' restarts it and "56" brings it to 100, giving 123456 / 100 = 1234.56.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
        private FormatterField FormatTextToAmount(string value)
        {
            // The result's flags stay as constructed unless one of the branches after the scan
            // sets them.
            var amount = new FormatterField();
            decimal amountnumeric = new decimal(0);
            // divider_to_select counts digits after the latest space or asterisk. It is kept apart
            // from divider so that such a gap becomes a decimal point only when exactly two digits
            // follow it.
            decimal divider = decimal.One;
            decimal divider_to_select = decimal.One;

            decimal DecimalPoint = decimal.One;
            // Used only as the value zero in the ambiguous-amount comparisons below.
            decimal AmbiguousDecimalPoint_amount = new decimal(0);
            decimal ten = new decimal(10);
            decimal hundred = new decimal(100);
            decimal onethousand = new decimal(1000);

            long noofplaces = 0;
            long countdigits = 0;
            bool commadetected = false;
            bool decimalcommadetected = false;
            bool valid_punctuation = true;
            bool negativevalue = false;
            bool ambiguousvalue = false;
            bool ambiguouspunctuation = false;

            string parsefield = value;

            // Currency removal comes first and returns upper-case text, so every later test sees
            // upper-case letters and the case-sensitive "CREDIT" search matches any casing of the
            // input.
            parsefield = this.RemoveCurrency(parsefield);
            if (parsefield.Length > 0)
            {
                // A leading separator gets a zero in front, so ".50" is read as "0.50".
                if (parsefield.StartsWith(".", StringComparison.OrdinalIgnoreCase)
                    || parsefield.StartsWith(",", StringComparison.OrdinalIgnoreCase))
                {
                    parsefield = parsefield.Insert(0, "0");
                }
            }

            // Only the 'S' is dropped; the remaining '$' has no digits before it, so the scan
            // passes over it.
            if (parsefield.StartsWith("S$", StringComparison.OrdinalIgnoreCase))
            {
                parsefield = parsefield.Substring(1, parsefield.Length - 1);
            }

            // Credit notations are rewritten as one leading minus, tested in this order: trailing
            // "CR", surrounding parentheses, a trailing minus, then "CREDIT" anywhere. Without
            // AllowNegativeAmounts none of them are rewritten.
            if (this.AllowNegativeAmounts)
            {
                // A length above two keeps a bare "CR" from being stripped to nothing; "12.50CR"
                // becomes "-12.50".
                if (parsefield.Length > 2 && parsefield.EndsWith("cr", StringComparison.OrdinalIgnoreCase))
                {
                    parsefield = parsefield.Substring(0, parsefield.Length - 2);
                    if (!parsefield.StartsWith("-", StringComparison.OrdinalIgnoreCase))
                    {
                        parsefield = "-" + parsefield;
                    }
                }
                else if (parsefield.Length > 2 && parsefield.StartsWith("(", StringComparison.OrdinalIgnoreCase) && parsefield.EndsWith(")", StringComparison.OrdinalIgnoreCase))
                {
                    // Drops the closing and then the opening parenthesis, so "(12.50)" becomes
                    // "-12.50".
                    parsefield = parsefield.Substring(0, parsefield.Length - 1);
                    parsefield = parsefield.Substring(1, parsefield.Length - 1);
                    if (!parsefield.StartsWith("-", StringComparison.OrdinalIgnoreCase))
                    {
                        parsefield = "-" + parsefield;
                    }
                }
                else if (parsefield.Length > 2 && parsefield[parsefield.Length - 2] != '-' && parsefield[parsefield.Length - 2] != '.' && parsefield[parsefield.Length - 2] != ',' && parsefield[parsefield.Length - 1] == '-')
                {
                    // Reached only when the last character is '-' and the one before is not '-',
                    // '.' or ','. "12.50-" becomes "-12.50", while "45.-" is left for the scan,
                    // which reads ".-" as zero cents.
                    parsefield = parsefield.Substring(0, parsefield.Length - 1);
                    if (!parsefield.StartsWith("-", StringComparison.OrdinalIgnoreCase))
                    {
                        parsefield = "-" + parsefield;
                    }
                }
                else
                {
                    // Every "CREDIT" is removed; a shorter result means one was found, and the
                    // amount is made negative.
                    var length = parsefield.Length;
                    parsefield = parsefield.Replace("CREDIT", string.Empty);
                    if (length > parsefield.Length)
                    {
                        parsefield = "-" + parsefield;
                    }
                }
            }

            commadetected = decimalcommadetected = false;
            bool breakForeach = false;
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
                        // Digits build one integer whatever the separators; where the decimal
                        // point falls is recovered later through divider.
                        amountnumeric = (amountnumeric * ten) + ((int)c - (int)'0');
                        if (decimalcommadetected == true)
                        {
                            divider *= ten;
                            noofplaces++;
                        }

                        // After a space or asterisk gap, each digit also grows divider_to_select;
                        // "12 34" ends with it at 100.
                        if (commadetected == true)
                        {
                            divider_to_select *= ten;
                        }

                        break;
                    case ',':
                    case '.':
                    case '\'':
                        // A second separator passes as a grouping mark only when exactly three
                        // digits followed the previous one (divider 1000); otherwise
                        // valid_punctuation is cleared, as in "1,23.45".
                        if (decimalcommadetected == true)
                        {
                            if (divider != onethousand)
                            {
                                valid_punctuation = false;
                            }
                        }

                        // HasDigit looks at the whole text, not just what comes before this
                        // character. So when any real digit is present, every separator restarts
                        // divider and the last separator becomes the decimal point.
                        if (this.HasDigit(parsefield))
                        {
                            decimalcommadetected = true;
                            divider = DecimalPoint;
                            noofplaces = 0;
                        }
                        else
                        {
                            // With no real digit in the text, as when only look-alike letters
                            // appear, the separator is not taken as a decimal point. If that
                            // character occurs past index zero, the text is marked as having
                            // ambiguous punctuation.
                            if (parsefield.LastIndexOf(c) > 0)
                            {
                                ambiguouspunctuation = true;
                            }
                        }

                        break;
                    case ' ':
                        // A space counts as a gap only after a digit and when the text's last
                        // character sorts above a space, which holds for any digit or letter; the
                        // gap restarts divider_to_select.
                        if (countdigits > 0 && c < parsefield[parsefield.Length - 1])
                        {
                            commadetected = true;
                            divider_to_select = DecimalPoint;
                        }

                        break;
                    case '*':
                        // An asterisk is handled like a space; it also sorts below every digit, so
                        // a text ending in a digit passes the comparison.
                        if (countdigits > 0 && c < parsefield[parsefield.Length - 1])
                        {
                            commadetected = true;
                            divider_to_select = DecimalPoint;
                        }

                        break;
                    case '$':
                    case '£':
                    case '€':
                        // A currency symbol ends the scan when more than two digits were read and
                        // exactly two followed the last separator, so "12.34$99" gives 12.34.
                        if (countdigits > 2 && divider == hundred)
                        {
                            breakForeach = true;
                        }

                        break;
                    case '-':
                        // A minus right after a separator with no digits after it, as in "45.-",
                        // is read as zero cents. The integer is scaled by 100, divider is set to
                        // 100 and the scan stops, giving 45.
                        if (decimalcommadetected == true && divider == DecimalPoint && countdigits > 0)
                        {
                            amountnumeric *= hundred;
                            countdigits += 2;
                            divider = hundred;
                            breakForeach = true;
                        }
                        else
                        {
                            // Any other minus marks the amount negative only when the text starts
                            // or ends with '-'; the sign itself is applied at the end.
                            if (parsefield.StartsWith("-", StringComparison.OrdinalIgnoreCase) || parsefield.EndsWith("-", StringComparison.OrdinalIgnoreCase))
                            {
                                negativevalue = true;
                            }
                        }

                        break;
                    case '+':
                        break;
                    case '(':
                    case ')':
                    case '!':
                    case '"':
                    case '#':
                    case '/':
                    case '%':
                    case '&':
                    default:
                        // Check for Letter to Number (LN) ambiguity
                        {
                            long ln_number = 0;

                            // 'O', 'Z', 'S', 'I', 'l' and '|' are read as the digits they
                            // resemble. Every other character, including the punctuation cases
                            // above, is skipped but marks the value ambiguous, which keeps the
                            // result from being exact.
                            switch (c)
                            {
                                case 'O': ln_number = 0; break;   // big Oh and Zero
                                case 'Z': ln_number = 2; break;
                                case 'S': ln_number = 5; break;
                                case 'I':
                                case 'l':
                                case '|': ln_number = 1; break;
                                default: ln_number = -1; ambiguousvalue = true; break;
                            }

                            if (ln_number > -1)
                            {
                                // A mapped letter updates the integer and both dividers just as a
                                // digit does.
                                amountnumeric = (amountnumeric * ten) + ln_number;
                                countdigits++;
                                if (decimalcommadetected == true)
                                {
                                    divider *= ten;
                                    noofplaces++;
                                }

                                if (commadetected == true)
                                {
                                    divider_to_select *= ten;
                                }
                            }
                        }

                        break;
                }

                if (breakForeach)
                {
                    break;
                }
            }

            // The second clause flags text that has digits and a separator that was only marked
            // ambiguous, never taken as a decimal point; such text goes to the fallback branch.
            bool ambiguousAmount =
                countdigits == 2 && countdigits == hundred && amountnumeric == AmbiguousDecimalPoint_amount || countdigits >= 1 && ambiguouspunctuation != false && decimalcommadetected == false;
            // Text with more than 26 digits that did not overflow also goes to the fallback
            // branch.
            if (countdigits >= 1 && countdigits <= 26 && !ambiguousAmount)
            {
                // A space or asterisk gap followed by exactly two digits overrides any earlier
                // separator as two decimal places: "12 34" gives 1234 / 100 = 12.34.
                if (divider_to_select == hundred)
                {
                    divider = divider_to_select;
                    noofplaces = 2;
                    decimalcommadetected = true;
                }

                // Without AllowThreeDecimalPlaces, three digits after the last separator mean it
                // was a thousands mark, so "1.234" gives 1234, not 1.234.
                if (noofplaces == 3 && !this.AllowThreeDecimalPlaces)
                {
                    noofplaces = 0;
                    divider = DecimalPoint;
                    decimalcommadetected = false;
                }

                // "12.50" gives 1250 / 100, a value of 12.5.
                amount.Value = amountnumeric / divider;
                amount.IsNumeric = true;

                // The result is exact only when a decimal separator was detected or decimals are
                // not required, and no unmapped character was met.
                if (decimalcommadetected || !this.RequireDecimalPoints)
                {
                    if (ambiguousvalue == false)
                    {
                        amount.ExactNumeric = true;
                    }
                    else
                    {
                        amount.ExactNumeric = false;
                    }
                }
                else
                {
                    amount.ExactNumeric = false;
                }

                // Any place count other than two clears valid_punctuation, including whole
                // numbers.
                if (noofplaces != 2)
                {
                    valid_punctuation = false;
                }

                amount.MinusSignDetected = negativevalue;
                amount.CommaDetected = decimalcommadetected;
                amount.DecimalPlaces = noofplaces;
                amount.DigitCount = countdigits;
                amount.ValidPunctuation = valid_punctuation;
            }
            else
            {
                // Fallback for exactly two digits with divider 100 and an integer of zero,
                // reported as an exact zero with two places.
                if (countdigits == 2 && divider == hundred && amountnumeric == AmbiguousDecimalPoint_amount)
                {
                    amount.Value = AmbiguousDecimalPoint_amount;
                    amount.IsNumeric = true;
                    amount.ExactNumeric = true;
                    amount.MinusSignDetected = negativevalue;
                    amount.CommaDetected = decimalcommadetected;
                    amount.DecimalPlaces = 2;
                }
                else
                {
                    if (countdigits >= 1)
                    {
                        //// Recognises as integer value
                        //// This rules support only for situation when you have 2 digits plus OCR recognises
                        //// a character on the right hand side of decimal point as thousand.
                        //// Example: $45.P would be recognised of $45000
                        //// This rule would recognise this value as $45
                        if (ambiguouspunctuation && decimalcommadetected == false)
                        {
                            // The integer is used as is, ignoring the separator, and marked
                            // numeric but not exact, so Validate formats it yet returns false.
                            amount.Value = amountnumeric;
                            amount.IsNumeric = true;
                            amount.ExactNumeric = false;
                            amount.MinusSignDetected = negativevalue;
                            amount.CommaDetected = decimalcommadetected = true;
                            amount.DecimalPlaces = 0;
                        }
                    }

                    // Outside the exact-zero case, the fallback always clears valid_punctuation.
                    valid_punctuation = false;
                }

                amount.DigitCount = countdigits;
                amount.ValidPunctuation = valid_punctuation;
            }

            // The sign is applied only when negative amounts are allowed; without that setting
            // "-12.50" comes back as 12.50.
            if (this.AllowNegativeAmounts == true && amount.MinusSignDetected)
            {
                amount.Value *= decimal.MinusOne;
            }

            return amount;
        }

        /// <summary>
        /// Uses char.IsDigit, so any Unicode decimal digit counts. Callers pass the whole text, so
        /// the answer is the same for every separator in one parse.
        /// </summary>
        private bool HasDigit(string fieldText)
        {
            string checkfield = fieldText;

            for (int i = 0; i < checkfield.Length; i++)
            {
                if (char.IsDigit(checkfield[i]))
                {
                    return true;
                }
            }

            return false;
        }

        private string RemoveCurrency(string fieldText)
        {
            // The longest currency codes are tried first, so a longer code wins over a shorter one
            // it contains. Only the first match is removed, once. Each code is used as a regex
            // pattern, so symbols such as '$' need escaping in the configuration. A formatter
            // whose currencies were never set removes none.
            var listItems = (this.Currencies ?? new StringCollection()).OrderByDescending(item => item.Length);
            // The text is upper-cased even when no code matches, so the caller always gets
            // upper-case text back.
            fieldText = fieldText.ToUpper(CultureInfo.InvariantCulture);

            foreach (var item in listItems)
            {
                // Each code is compiled as a regex on every call and, once upper-cased, matched
                // against the upper-cased text; at most one occurrence is replaced.
                Regex removeAssumpiton = new Regex(item.ToUpper(CultureInfo.InvariantCulture));
                string dupe = removeAssumpiton.Replace(fieldText, string.Empty, 1);
                if (dupe != fieldText)
                {
                    return dupe;
                }
            }

            return fieldText;
        }

        // Change the formatting in such a way that thousand separators are visible.
        // Note: This code breaks the contract that any Formatting Assumptions
        // can be re-validated if FormattedText is presented to the validation
        // routine, but wont break any existing formatting assumptions used
        // within the Rules Form Data on this field.
        private void ApplyThousandsSeperator()
        {
            // Splits on the configured decimal symbol, which UpdateFormat has already put in the
            // text; a text with no fraction gives one part.
            string[] valueArray = this.FormattedText.Split(new string[] { this.GetDecimalSymbol() }, StringSplitOptions.None);
            string decimalstring = valueArray[0];
            bool negative = false;
            // The sign is taken off before the numeric conversion and put back at the end, so the
            // result always carries a plain leading '-'.
            if (decimalstring[0] == '-')
            {
                negative = true;
                decimalstring = decimalstring.Substring(1);
            }

            // Only text with exactly one decimal symbol keeps a fraction part.
            string fractionstring = (valueArray.Length == 2) ? valueArray[1] : string.Empty;

            // A new NumberFormatInfo has invariant settings with groups of three, so only the
            // group separator changes. For example, "-1234567,89" with a comma decimal symbol and
            // the Period separator becomes "-1.234.567,89".
            NumberFormatInfo fmt = new NumberFormatInfo();
            // Zero decimal digits stop "N" from adding a fraction of its own.
            fmt.NumberDecimalDigits = 0;
            fmt.NumberGroupSeparator = this.GetThousandsSeparatorSymbol();
            this.FormattedText = Convert.ToDouble(decimalstring, CultureInfo.InvariantCulture).ToString("N", fmt);

            if (!string.IsNullOrEmpty(fractionstring))
            {
                this.FormattedText += this.GetDecimalSymbol() + fractionstring;
            }

            if (negative)
            {
                this.FormattedText = "-" + this.FormattedText;
            }
        }

        /// <summary>
        /// SystemDefault follows the current culture; None and any unlisted value give an empty
        /// separator.
        /// </summary>
        private string GetThousandsSeparatorSymbol()
        {
            switch (this.ThousandsSeparator)
            {
                case ThousandsSeparator.SystemDefault:
                    return CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
                case ThousandsSeparator.Comma:
                    return ",";
                case ThousandsSeparator.Period:
                    return ".";
                case ThousandsSeparator.None:
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Matches the swaps in UpdateFormat: 0 is the current culture's separator, 1 a comma, 2 a
        /// period; other values give an empty string.
        /// </summary>
        private string GetDecimalSymbol()
        {
            switch (this.DecimalSymbol)
            {
                case 0:
                    return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                case 1:
                    return ",";
                case 2:
                    return ".";
                default:
                    return string.Empty;
            }
        }
    }
}
