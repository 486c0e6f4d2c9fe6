using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions.Classification
{
	using DalsaTix.Core.Model.CaptureSolutions.Classification;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;

	/// <summary>
	/// Represents the result of applying classification to a test document.
	/// </summary>
	[DataContract(Name = "ClassificationTestResult", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ClassificationTestResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTestResult>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ClassificationTestResult"/> class.
		/// </summary>
		public ClassificationTestResult()
		{
			// Starts with an empty ClassificationResults so that a new, unfilled test result
			// serializes an empty list rather than nothing.
			this.TestDocumentId = string.Empty;

			this.ClassificationResults = new ClassificationResultCollection();
		}
		
		/// <summary>
		/// Gets or sets the ID of the Test Document used in a request to test classification.
		/// </summary>
		[DataMember(Name = "TestDocumentId", Order = 1, IsRequired = false)]
		public string TestDocumentId { get; set; }

		/// <summary>
		/// Gets or sets the probabilities that a document is of a particular type.
		/// </summary>
		[DataMember(Name = "ClassificationResults", Order = 2, IsRequired = false)]
		public ClassificationResultCollection ClassificationResults { get; set; }

		/// <summary>
		/// <see cref="System.Runtime.Serialization.IExtensibleDataObject"/> member.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts the current object to a new instance of the corresponding core model type.
		/// </summary>
		/// <returns>A new instance of the corresponding core model type.</returns>
		public DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTestResult ConvertToCoreModel()
		{
			// A null ClassificationResults is skipped here without being recreated on this
			// instance, unlike the extraction result, which assigns a fresh collection first.
			var ctr = new DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTestResult();
			ctr.TestDocumentId = this.TestDocumentId;
			if (null != this.ClassificationResults)
			{
				var classificationResults = this.ClassificationResults.ConvertToCoreModel();
				ctr.ClassificationResults.AddRange(classificationResults);
			}
			return ctr;
		}

		/// <summary>
		/// Converts the specified <paramref name="coreModelObject"/> to the SDK model representation.
		/// </summary>
		/// <param name="coreModelObject">
		/// The core model object to convert from.
		/// </param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTestResult coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			this.TestDocumentId = coreModelObject.TestDocumentId;
			// The collection is recreated if a deserialized message omitted it, and it is filled
			// only when the core object supplies one.
			if (null == this.ClassificationResults)
				this.ClassificationResults = new ClassificationResultCollection();
			if (null != coreModelObject.ClassificationResults)
				this.ClassificationResults.ConvertFromCoreModel(coreModelObject.ClassificationResults);
		}
	}
}
