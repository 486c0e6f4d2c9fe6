/*
 * Validates a date entered in a field. It first applies the empty-field rule, then parses the text
 * through the field's DateFormatter, then checks the date against optional day windows before or
 * after a reference date. The reference date is either the current time or a configured fixed
 * date. Each failure sets ErrorMessage and returns false.
 */
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using DateTime = System.DateTime;

namespace DalsaTix.Core.Model.Capture.Validation
{
	#region DateValidator

	[DataContract]
	public class DateValidator : FieldValidator
	{
		#region Constructor

		public DateValidator()
		{
			this.Identity = new ValidatorIdentity();
		}

		#endregion

		#region Data Members

		[DataMember]
		public FormatterIdentity FormatterIdentity { get; set; }
		
		[DataMember]
		public bool CheckBeforeReferenceDate { get; set; }

		[DataMember]
		public bool CheckAfterReferenceDate { get; set; }

		[DataMember]
		public int NoOfDaysBeforeReferenceDate { get; set; }

		[DataMember]
		public int NoOfDaysAfterReferenceDate { get; set; }

		[DataMember]
		public ReferenceDateType ReferenceDateType { get; set; }

		[DataMember]
		public DateTime ReferenceFixedDate { get; set; }
		#endregion

		#region IValidate Members

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
		public override bool Validate(string value, FieldFormatter fieldFormatter)
		{
			ArgumentValidator.ValidateForNotNull("value", value);
			ArgumentValidator.ValidateForNotNull("fieldFormatter", fieldFormatter);

			DateTime extractedValue;
			// The current local time is the default; it is replaced only when ReferenceDateType is
			// FixedDate.
			DateTime referenceDate = DateTime.Now;

			// Clearing the message first keeps a failure from an earlier call from surviving a
			// later success.
			this.ErrorMessage = string.Empty;

			// Check for Empty Value
			if (string.IsNullOrWhiteSpace(value))
			{
				if (this.AllowEmptyField)
					return true;

				this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.Capture_TheFieldCannotBeEmpty);
				return false;
			}

			// Any exception from formatter validation or date conversion is reported as an invalid
			// date instead of propagating to the caller.
			try
			{
				DateFormatter dateFormatter = fieldFormatter.Formatter as DateFormatter;

				// Only a DateFormatter can accept the value; any other formatter type, or a
				// rejected value, is treated as an invalid date.
				if (dateFormatter != null && dateFormatter.Validate(value))
				{
					extractedValue = System.Convert.ToDateTime(dateFormatter.FormattedValue, System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.Capture_InvalidDateValue);
					return false;
				}
			}
			catch
			{
				this.ErrorMessage= ErrorStrings.GetErrorString(ErrorCode.Capture_InvalidDateValue);
				return false;
			}

			if (this.ReferenceDateType == ReferenceDateType.FixedDate)
			{
				referenceDate = ReferenceFixedDate;
			}

			if (this.CheckBeforeReferenceDate)
			{
				// Dates are compared without their time parts. For example, a reference of the
				// 10th and a value of the 3rd gives 7 days, which fails a limit of 5. A value
				// after the reference gives a negative count, so a non-negative limit lets it pass
				// this check.
				System.TimeSpan daysSinceDate = referenceDate.Date - (extractedValue.Date);

				if (daysSinceDate.Days > this.NoOfDaysBeforeReferenceDate)
				{
					this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.Capture_DateIsNotSpecifiedBeforeReferenceDate, value, this.NoOfDaysBeforeReferenceDate);
					return false;
				}
			}

			if (this.CheckAfterReferenceDate)
			{
				// This mirrors the earlier check. A value of the 15th against a reference of the
				// 10th gives 5 days, which fails a limit of 3.
				if ((extractedValue.Date - referenceDate.Date).Days > this.NoOfDaysAfterReferenceDate)
				{
					this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.Capture_DateIsNotSpecifiedAfterReferenceDate, value, this.NoOfDaysAfterReferenceDate);
					return false;
				}
			}

			return true;
		}

		#endregion
	}

	#endregion
}
