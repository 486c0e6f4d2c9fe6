using Galtarix.CEBPM.ThinClient.DocumentServices;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using DalsaTix.Core.Model.Capture.Formatting;

namespace DalsaTix.Core.Model.Capture.Validation
{
	#region Validator

	/// <summary>
	/// Each concrete validator must be listed for both DataContractSerializer and XmlSerializer, or
	/// it cannot be read or written through a Validator-typed member such as ValidatorCollection.
	/// </summary>
	[DataContract]
	[KnownType(typeof(StandardValidator))]
	[XmlInclude(typeof(StandardValidator))]
	[KnownType(typeof(RegularExpressionValidator))]
	[XmlInclude(typeof(RegularExpressionValidator))]
    [KnownType(typeof(BusinessRuleFieldValidator))]
    [XmlInclude(typeof(BusinessRuleFieldValidator))]
    [KnownType(typeof(BusinessRuleDocumentValidator))]
	[XmlInclude(typeof(BusinessRuleDocumentValidator))]
    [KnownType(typeof(BusinessRuleFieldValidator))]
    [XmlInclude(typeof(BusinessRuleFieldValidator))]
    [KnownType(typeof(DocumentStandardValidator))]
    [XmlInclude(typeof(DocumentStandardValidator))]
    [KnownType(typeof(DateValidator))]
	[XmlInclude(typeof(DateValidator))]
	[KnownType(typeof(DocumentValidator))]
	[XmlInclude(typeof(DocumentValidator))]
	[KnownType(typeof(FieldValidator))]
	[XmlInclude(typeof(FieldValidator))]
	[KnownType(typeof(FolderValidator))]
	[XmlInclude(typeof(FolderValidator))]
	public abstract class Validator
	{
		protected Validator()
		{
			// Identity is non-null after construction; subclasses replace it with a new instance.
			this.Identity = new ValidatorIdentity();
		}

		#region Data Members

		[DataMember]
		public ValidatorIdentity Identity { get; set; }

		[DataMember]
		public string ErrorMessage { get; set; }

		#endregion

		#region Validate

		/// <summary>
		/// Validates a page / fields within document by using all the fields is page / document as a parameter. 
		/// If fields are being used, they need to be present in the RuntimeFieldCollection
		/// </summary>
		/// <param name="allFields">Runtime fields are the set of all fields that are being used by the designer.</param>
		/// <returns>Validation Result (bool)</returns>
		public virtual bool Validate(RuntimeFieldCollection allFields)
		{
			return true;
		}

		/// <summary>
		/// By default any string value passes.
		/// </summary>
		public virtual bool Validate(string value)
		{
			return true;
		}

		/// <summary>
		/// By default any value passes whatever formatter is given.
		/// </summary>
		public virtual bool Validate(string value, FieldFormatter fieldFormatter)
		{
			return true;
		}

		/// <summary>
		/// Validate Document (DocumentValidationSummary)                        
		/// </summary>
		/// <param name="documentValidationSummary">Data object for Document Validation Summary</param>
		/// <returns>Document Validation Result (ReviewValidationResult)</returns>
		public virtual ReviewValidationResult Validate(DocumentValidationSummary documentValidationSummary)
		{
			// The base returns null, not a result; only subclasses that override this, such as
			// DocumentValidator, return a review result.
			return null;
		}

		/// <summary>
		/// Validate Folder (FolderValidator -> Validate(FolderValidationSummary folderValidationSummary, bool includeSubfolders)) 
		/// </summary>
		/// <param name="folderValidationSummary">Folder Validation data object</param>
		/// <param name="includeSubfolders">True if subfolder needs to be validated</param>
		/// <returns>Validation Successful (ReviewValidationResult)</returns>
		public virtual ReviewValidationResult Validate(FolderValidationSummary folderValidationSummary, bool includeSubfolders)
		{
			// Returns null unless overridden; FolderValidator overrides it to report a valid
			// review.
			return null;
		}

		/// <summary>
		/// Returns all the fields being used in a validator. eg. Regular expression validator returns list of all the fields being used.
		/// </summary>
		/// <returns>List of all the fields being used in a validator (RuntimeFieldCollection)</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "needed")]
		public virtual RuntimeFieldCollection GetFieldsBeingUsed()
		{
			// Returns a new empty collection on each call.
			return new RuntimeFieldCollection();
		}

		/// <summary>
		/// Runs before deserialized members load, so Identity is never left null; a payload
		/// Identity replaces this one.
		/// </summary>
		private void Initialize()
		{
			this.Identity = new ValidatorIdentity();
			this.Identity.Id = string.Empty;
			this.Identity.Name = string.Empty;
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
