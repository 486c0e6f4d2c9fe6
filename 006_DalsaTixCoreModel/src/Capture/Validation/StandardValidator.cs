/*
 * Validates a field's text against configurable rules, checked in this order: empty value, minimum
 * length, maximum length, allowed characters, then forbidden characters. The first failing rule
 * sets ErrorMessage and returns false. Defaults come from one Initialize method, which both
 * construction and deserialization call.
 */
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Int32 = System.Int32;

namespace DalsaTix.Core.Model.Capture.Validation
{
	#region StandardValidator

	[DataContract]
	public class StandardValidator : FieldValidator
	{
		#region Constructor

		public StandardValidator()
		{
			// Construction and OnDeserializing share Initialize, so members missing from
			// serialized data keep the same defaults as a new instance.
			this.Initialize();
		}

		#endregion

		#region Data Members

		/// <summary>
		/// Space is not a DataMember. It is written only by XML serialization as the xml:space
		/// attribute, and its default of "preserve" keeps whitespace in values such as the
		/// character sets.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "ok")]
		[SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1401:FieldsMustBePrivate", Justification = "Special")]
		[XmlAttribute("space", Namespace = "http://www.w3.org/XML/1998/namespace")]
		public string Space { get; set; }

		[DataMember]
		public Boolean CheckForMaximumLength { get; set; }

		[DataMember]
		public Int32 MaximumLength { get; set; }

		[DataMember]
		public Boolean CheckForMinimumLength { get; set; }

		[DataMember]
		public Int32 MinimumLength { get; set; }

		[DataMember]
		public Boolean RestrictAllowedCharacterSet { get; set; }

		[DataMember]
		public string AllowedCharacterSet { get; set; }

		[DataMember]
		public Boolean DefineRestrictedCharacterSet { get; set; }

		[DataMember]
		public string RestrictedCharacterSet { get; set; }

		#endregion

		#region Validate

		/// <summary>
		/// Validate Standard Validator (StandardValidator -> Validate (string value)) 
		/// </summary>
		/// <param name="value">Field value to be validated</param>
		/// <returns>True, if valid otherwise false (bool)</returns>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Exception-Free-Code")]
		public override bool Validate(string value)
		{
			// A null value is rejected here, before any rule runs.
			ArgumentValidator.ValidateForNotNull("value", value);

			this.ErrorMessage = string.Empty;

			// Check for Empty Value
			if (this.RestrictAllowedCharacterSet || this.DefineRestrictedCharacterSet)
			{
				// The empty check runs only when a character-set rule is enabled. Whitespace-only
				// text passes if empties are allowed. Zero-length text fails if they are not.
				// Whitespace-only text that is not allowed falls through to the later checks.
				if (string.IsNullOrWhiteSpace(value) && this.AllowEmptyField)
					return true;
				else if (value.Length == 0)
				{
					this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.Capture_TheFieldCannotBeEmpty);
					return false;
				}
			}

			// Check Minimum Length
			if (this.CheckForMinimumLength == true && value.Length < this.MinimumLength)
			{
				// With the default minimum of 1, an empty value reaches this branch and still
				// passes when AllowEmptyField is set.
				if (string.IsNullOrWhiteSpace(value) && this.AllowEmptyField)
					return true;

				this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.Capture_ValueInFieldIsTooShort, this.MinimumLength);
				return false;
			}

			// Check Maximum Length
			if (this.CheckForMaximumLength == true && value.Length > this.MaximumLength)
			{
				// A whitespace-only value longer than MaximumLength, such as three spaces against
				// a limit of 2, still passes when empties are allowed.
				if (string.IsNullOrWhiteSpace(value) && this.AllowEmptyField)
					return true;

				this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.Capture_ValueInFieldIsTooLong, this.MaximumLength);
				return false;
			}

			// Check if Value Contains only characters in Restricted List 
			if (this.RestrictAllowedCharacterSet == true)
			{
				foreach (char character in value)
				{
					// A null AllowedCharacterSet imposes no restriction. The default empty string
					// rejects every character. For example, "A1" against "0123456789" fails at
					// 'A'.
					if (this.AllowedCharacterSet != null && this.AllowedCharacterSet.IndexOf(character) == -1)
					{
						// Only the first offending character is reported.
						this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.Capture_DisallowedCharactersInValueException, character);
						return false;
					}
				}
			}

			// Check if Value Contains Restricted Characters
			if (this.DefineRestrictedCharacterSet == true)
			{
				foreach (char character in value)
				{
					// A null or empty RestrictedCharacterSet forbids nothing.
					if (this.RestrictedCharacterSet != null && this.RestrictedCharacterSet.IndexOf(character) > -1)
					{
						this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.Capture_DisallowedCharactersInValueException, character);
						return false;
					}
				}
			}

			return true;
		}

		#endregion

		#region Intialize

		private void Initialize()
		{
			this.Identity				= new ValidatorIdentity();
			this.CheckForMaximumLength	= false;
			// By default both length checks are off, with bounds of 1 to 10 ready for when they
			// are turned on.
			this.MaximumLength			= 10;
			this.CheckForMinimumLength	= false;
			this.MinimumLength			= 1;
			this.RestrictAllowedCharacterSet = false;
			this.AllowedCharacterSet	= string.Empty;
			this.DefineRestrictedCharacterSet = false;
			this.RestrictedCharacterSet = string.Empty;
			this.Space					= "preserve";
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}

		#endregion
	}

	#endregion
}
