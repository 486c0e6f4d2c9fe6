using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions.Classification
{
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using DalsaTix.Core.Model.CaptureSolutions.Classification;

	/// <summary>
	/// Represents a Document Type being analysed and the probability of the document being that Document Type.
	/// </summary>
	[DataContract(Name = "ClassificationResult", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ClassificationResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationResult>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ClassificationResult"/> class.
		/// </summary>
		public ClassificationResult()
		{
			// Confidence is an int in both models and is copied unchanged in both directions, with
			// no scaling or range applied.
			this.DocumentTypeId = string.Empty;
			this.Confidence = 0;
		}
		
		/// <summary>
		/// Gets or sets the document Id.
		/// </summary>
		[DataMember(Name = "DocumentTypeId", Order = 1, IsRequired = false)]
		public string DocumentTypeId { get; set; }

		/// <summary>
		/// Gets or sets confidence in classification result towards a specific document.
		/// </summary>
		[DataMember(Name = "Confidence", Order = 2, IsRequired = false)]
		public int Confidence { get; set; }

		/// <summary>
		/// <see cref="System.Runtime.Serialization.IExtensibleDataObject"/> member.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts the current object to a new instance of the corresponding core model type.
		/// </summary>
		/// <returns>A new instance of the corresponding core model type.</returns>
		public DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationResult ConvertToCoreModel()
		{
			// A flat copy with no collections, so the two conversions are exact inverses for the
			// two members.
			return new DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationResult
			{
				DocumentTypeId = this.DocumentTypeId,
				Confidence = this.Confidence,
			};
		}

		/// <summary>
		/// Converts the specified <paramref name="coreModelObject"/> to the SDK model representation.
		/// </summary>
		/// <param name="coreModelObject">The core model object to convert from.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationResult coreModelObject)
		{
			// Throws for a null argument before any member is touched, so a failed call leaves
			// this instance unchanged.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			this.DocumentTypeId = coreModelObject.DocumentTypeId;
			this.Confidence = coreModelObject.Confidence;
		}
	}
}
