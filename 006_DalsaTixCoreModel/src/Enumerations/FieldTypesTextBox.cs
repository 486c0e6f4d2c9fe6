/*
 * Text box field types. NotSet is -1, the base types String through Url run from 0 to 9, and each
 * later member either aliases a base type or takes a new value between 13 and 32.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Contains the field types for the text box validation.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "This is ok for now.")]
    [DataContract]
    public enum FieldTypesTextBox
    {
        /// <summary>
        /// An unset field is String (0), not NotSet, and Enum.GetValues lists NotSet last because
        /// it sorts by unsigned magnitude.
        /// </summary>
        [EnumMember]
        NotSet = -1,
        [EnumMember]
        String = 0,
        [EnumMember]
        Numeric = 1,
        [EnumMember]
        Decimal = 2,
        [EnumMember]
        Currency = 3,
        [EnumMember]
        Date = 4,
        [EnumMember]
        Boolean = 5,
        [EnumMember]
        Password = 6,
        [EnumMember]
        Color = 7,
        [EnumMember]
        Email = 8,
        [EnumMember]
        Url = 9,
        /// <summary>
        /// Anything, TextBox, Alphanumeric, PlainText, Text and Unstructured all equal String.
        /// DateTime, Integer, Float and Amount equal Date, Numeric, Decimal and Currency.
        /// </summary>
        [EnumMember] Anything = String,
        [EnumMember] DateTime = Date,
        [EnumMember] Integer = Numeric,
        /// <summary>
        /// Number (13) is not Numeric (1). In the same way, EmailAddress 18, Uri 25, Money 21 and
        /// None 22 differ from Email, Url, Currency and NotSet.
        /// </summary>
        [EnumMember] Number = 13,
        [EnumMember] Percentage = 14,
        [EnumMember] TextBox = String,
        [EnumMember]
        Alphanumeric = String,
        [EnumMember]
        EmailAddress = 18,
        [EnumMember]
        Float = Decimal,
        [EnumMember]
        Latin1 = 20,
        [EnumMember]
        Money = 21,
        [EnumMember]
        None = 22,
        [EnumMember]
        PlainText = String,
        [EnumMember]
        Text = String,
        [EnumMember]
        Uri = 25,
        [EnumMember] Unstructured = String,
        [EnumMember] Amount = Currency,
        [EnumMember] ynDate = 29,
        [EnumMember] ynDecimal = 30,
        [EnumMember] ynNumeric = 31,
        [EnumMember] ynText = 32,

        /// <summary>
        /// Bool (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Bool = Boolean,
    }
}
