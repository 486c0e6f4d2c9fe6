using DalsaTix.Common.ErrorHandling;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace DalsaTix.Core.Model.Capture.Validation
{
	#region RegularExpressionValidator

	/// <summary>
	/// Passes when any one of the configured expressions matches; otherwise the failed expressions'
	/// messages are joined with newlines.
	/// </summary>
	[DataContract]
	public class RegularExpressionValidator : FieldValidator
	{
		#region Constructor

		public RegularExpressionValidator()
		{
			this.Identity = new ValidatorIdentity();
		}

		#endregion

		#region Data Members

		[DataMember]
		public FieldRegularExpressionCollection Expressions { get; set; }

		#endregion


		#region Validate

		/// <summary>
		/// Validate value against regular expression list
		/// </summary>
		/// <param name="value">Value to be validated</param>
		/// <returns>Validation successful (bool)</returns>
		public override bool Validate(string value)
		{
			string exceptionLog = string.Empty;

			// Check for Empty Value
			if (string.IsNullOrWhiteSpace(value))
			{
				if (this.AllowEmptyField)
					return true;

				this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.Capture_TheFieldCannotBeEmpty);
				return false;
			}

			if (this.Expressions != null && this.Expressions.Count > 0)
			{
				// Loop through each regular expression until one passes
				foreach (FieldRegularExpression expression in this.Expressions)
				{
					// Set the options based on expression properties
					RegexOptions options = RegexOptions.None;

					// Case Insensitive
					if (expression.IgnoreCase)
						options = options | RegexOptions.IgnoreCase;

					// High Performance
					if (expression.HighPerformance)
						options = options | RegexOptions.Compiled;

					// Stripping works on a per-expression copy, so each expression starts from the
					// original value.
					string valueToValidate = value;

					// Remove Ignore Characters if Any
					if (expression.IgnoreCharacters != null && expression.IgnoreCharacters.Length > 0)
					{
						string emptyString = string.Empty;

						// Loop through each ignore character and replace with empty string
						for (int index = 0; index < expression.IgnoreCharacters.Length; index++)
						{
							string ignoreChar = expression.IgnoreCharacters[index].ToString(CultureInfo.InvariantCulture);
							// Example: IgnoreCharacters "-/" turns "12-34/5" into "12345".
							valueToValidate = valueToValidate.Replace(ignoreChar, emptyString);
						}
					}

					// Remove Blanks if required
					if (expression.IgnoreBlanks == true)
					{
						string emptyString = string.Empty, whiteSpaceString = " ";
						// Only the space character is removed; tabs and line breaks stay.
						valueToValidate = valueToValidate.Replace(whiteSpaceString, emptyString);
					}

					// Validate
					try
					{
						// A match that runs longer than 300 seconds throws
						// RegexMatchTimeoutException and is handled below as a failed match.
						TimeSpan timeout = TimeSpan.FromSeconds(300);

						// Match succeeds when the pattern occurs anywhere in the value; the
						// expression itself needs ^ and $ to require a full match.
						if (Regex.Match(valueToValidate, expression.Format.Expression, options, timeout).Success)
						{
							this.ErrorMessage = string.Empty;
							return true;
						}
						else
						{
							if (string.IsNullOrEmpty(exceptionLog))
								exceptionLog = expression.ErrorMessage;
							else
								exceptionLog = exceptionLog + "\n" + expression.ErrorMessage;
						}
					}
					catch (System.Exception)
					{
						if (string.IsNullOrEmpty(exceptionLog))
							exceptionLog = expression.ErrorMessage;
						else
							exceptionLog = exceptionLog + "\n" + expression.ErrorMessage;
					}
				}
			}

			this.ErrorMessage = exceptionLog;

			// One or more regular expression validations failed
			return false;
		}

		#endregion
	}

	#endregion
}
