using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
	#region FieldValidator

	/// <summary>
	/// Each subtype is listed for both serializers so it round-trips through a FieldValidator-typed
	/// member.
	/// </summary>
	[DataContract]
	[KnownType(typeof(RegularExpressionValidator))]
	[XmlInclude(typeof(RegularExpressionValidator))]
	[KnownType(typeof(BusinessRuleFieldValidator))]
	[XmlInclude(typeof(BusinessRuleFieldValidator))]
	public class FieldValidator : Validator
	{
		#region Constructor

		public FieldValidator()
		{
			this.Identity = new ValidatorIdentity();
		}

		#endregion

		#region Data Members

		/// <summary>
		/// Derived validators read this flag and let blank input pass when it is set.
		/// </summary>
		[DataMember]
		public bool AllowEmptyField { get; set; }

		[DataMember]
		public FieldValidatorType FieldValidatorType { get; set; }
		
		[DataMember]
		public bool CanValidationRuleMakeUncertainExtractionResultsValid { get; set; }

		#endregion

		#region Validate

		/// <summary>
		/// Overridden Virtual function.
		/// Can be used to validate entire set of fields in a page / document
		/// Returns true by default
		/// </summary>
		/// <param name="allFields">set of all fields present in runtime page</param>
		/// <returns>
		/// Validation result (bool)
		/// </returns>
		public override bool Validate(RuntimeFieldCollection allFields)
		{
			// By default every field set passes; subclasses that don't override this accept
			// everything.
			return true;
		}

		/// <summary>
		/// Overridden Virtual function.
		/// Can be used to validate a single field value
		/// Returns true by default
		/// </summary>
		/// <param name="value">field value as string</param>
		/// <returns>
		/// Validation result (bool)
		/// </returns>
		public override bool Validate(string value)
		{
			// DateValidator overrides the formatter overload instead, so for it this string-only
			// call still passes.
			return true;
		}

		#endregion
	}

	#endregion
}
