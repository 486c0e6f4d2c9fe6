using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions.Extraction
{
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using Agility.Sdk.Model.Server;
	using DalsaTix.Core.Model.CaptureSolutions.Extraction;

	/// <summary>
	/// Field Conflict results
	/// </summary>
	[DataContract(Name = "FieldConflict", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class FieldConflict : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldConflict>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FieldConflict"/> class.
		/// </summary>
		public FieldConflict()
		{
			// The collection starts empty so that ConvertFromCoreModel can append to it straight
			// away.
			this.FieldName = string.Empty;
			this.ConflictingDocuments = new StringCollection();
		}
		
		/// <summary>
		/// Gets or sets the FieldName.
		/// </summary>
		[DataMember(Name = "FieldName", Order = 1, IsRequired = false)]
		public string FieldName { get; set; }

		/// <summary>
		/// Gets or sets the list of ConflictingDocuments.
		/// </summary>
		[DataMember(Name = "ConflictingDocuments", Order = 2, IsRequired = false)]
		public StringCollection ConflictingDocuments { get; set; }

		/// <summary>
		/// <see cref="System.Runtime.Serialization.IExtensibleDataObject"/> member.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts the current object to a new instance of the corresponding core model type.
		/// </summary>
		/// <returns>A new instance of the corresponding core model type.</returns>
		public DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldConflict ConvertToCoreModel()
		{
			var result = new DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldConflict
			{
				FieldName = this.FieldName,
			};

			// A deserialized conflict may have left ConflictingDocuments out, so a null
			// collection is skipped.
			if (this.ConflictingDocuments != null)
			{
				result.ConflictingDocuments.AddRange(this.ConflictingDocuments);
			}

			return result;
		}

		/// <summary>
		/// Converts the specified <paramref name="coreModelObject"/> to the SDK model representation.
		/// </summary>
		/// <param name="coreModelObject">The core model object to convert from.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldConflict coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			this.FieldName = coreModelObject.FieldName;
			// Appends rather than replaces, so converting into a reused instance accumulates
			// document names from every call.
			this.ConflictingDocuments.AddRange(coreModelObject.ConflictingDocuments);
		}
	}
}
