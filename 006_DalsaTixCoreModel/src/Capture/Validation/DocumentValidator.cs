/*
 * Base document-level validator whose two Validate overloads accept every input. Both return a
 * passing ReviewValidationResult with an empty error description. Subtypes registered as known
 * types can supply real checks.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture.Validation
{
	#region DocumentValidator

	/// <summary>
	/// These registrations let the DataContract and XML serializers handle
	/// BusinessRuleDocumentValidator instances through this base type.
	/// </summary>
	[DataContract]
	[KnownType(typeof(BusinessRuleDocumentValidator))]
	[XmlInclude(typeof(BusinessRuleDocumentValidator))]
	public class DocumentValidator : Validator
	{
		/// <summary>
		/// The return type differs from the base bool overload with the same parameter, so this
		/// method hides that overload. A call made through a Validator reference still runs the
		/// base version.
		/// </summary>
		public virtual ReviewValidationResult Validate(RuntimeFieldCollection allFields)
		{
			return new ReviewValidationResult { ErrorDescription = string.Empty, ReviewValid = true };
		}

		#region Validate

		/// <summary>
		/// Validate Document (DocumentValidator -> Validate(DocumentServices.DocumentValidationSummary documentValidationSummary)
		/// </summary>
		/// <param name="documentValidationSummary">Data object for Document Validation Summary</param>
		/// <returns>ReviewValidationResult</returns>
		public override ReviewValidationResult Validate(DocumentValidationSummary documentValidationSummary)
		{
			return new ReviewValidationResult { ErrorDescription = string.Empty, ReviewValid = true };
		}
		#endregion
	}

	#endregion
}
