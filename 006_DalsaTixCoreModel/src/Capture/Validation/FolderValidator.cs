/*
 * Base folder-level validator carrying the folder validator type. Its Validate overloads always
 * return a passing ReviewValidationResult with an empty error description.
 * BusinessRuleFolderValidator and FolderStandardValidator are registered as known subtypes, so
 * both serializers can round-trip them through this base type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture.Validation
{
	#region FolderValidator

	[DataContract]
	[KnownType(typeof(BusinessRuleFolderValidator))]
	[XmlInclude(typeof(BusinessRuleFolderValidator))]
	[KnownType(typeof(FolderStandardValidator))]
	[XmlInclude(typeof(FolderStandardValidator))]
	public class FolderValidator : Validator
	{
		#region Constructor

		public FolderValidator()
		{
			this.Identity = new ValidatorIdentity();
		}

		#endregion

		#region Data Members

		[DataMember]
		public FolderValidatorType FolderValidatorType { get; set; }

		#endregion


		#region Validate

		/// <summary>
		/// This method hides the base bool Validate(RuntimeFieldCollection) instead of overriding
		/// it. Callers holding a Validator reference reach the base method, not this one.
		/// </summary>
		public virtual ReviewValidationResult Validate(RuntimeFieldCollection allFields)
		{
			return new ReviewValidationResult { ErrorDescription = string.Empty, ReviewValid = true };
		}

		/// <summary>
		/// ScanValidationResult (FolderValidator -> Validate(FolderValidationSummary folderValidationSummary, bool includeSubfolders) and FolderValidationSummary Data object)
		/// </summary>
		/// <param name="folderValidationSummary">Folder Validation data object</param>
		/// <param name="includeSubfolders">True if subfolder needs to be validated</param>
		/// <returns>Validation Successful (ReviewValidationResult)</returns>
		public override ReviewValidationResult Validate(FolderValidationSummary folderValidationSummary, bool includeSubfolders)
		{
			// The folder summary and includeSubfolders are ignored here; any real folder checks
			// come from subtypes.
			return new ReviewValidationResult { ErrorDescription = string.Empty, ReviewValid = true };
		}

		#endregion

	}

	#endregion
}
