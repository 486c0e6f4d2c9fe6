using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions.Classification
{
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using DalsaTix.Core.Model.CaptureSolutions.Classification;

	/// <summary>
	/// Represents the result of running training on the training set of Classification.
	/// </summary>
	[DataContract(Name = "ClassificationTrainingResult", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ClassificationTrainingResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTrainingResult>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ClassificationTrainingResult"/> class.
		/// </summary>
		public ClassificationTrainingResult()
		{
			// Quality 0 goes through as TrainingQuality value 0 on conversion. The remarks on
			// InsufficientTrainingDocuments read that pairing as the Empty quality.
			this.DocumentTypeId = String.Empty;
			this.Quality = 0;
			this.InsufficientTrainingDocuments = false;
			this.DocumentTrainingIssues = new ClassificationTrainingIssueCollection();
		}
		
		/// <summary>
		/// Gets or sets the Document Type Id used in the Classifier Model being trained by this training event.  
		/// </summary>
		/// <remarks>
		/// Normally an event has at least one Document Type.  If the DocumentTypeId is empty for a currently Ready Classifier Model,
		/// that means that it has no training data at this time.
		/// </remarks>
		[DataMember(Name = "DocumentTypeId", Order = 1, IsRequired = false)]
		public string DocumentTypeId { get; set; }

		/// <summary>
		/// Gets or sets the quality of the training materials as determined by training and evaluation.
		/// </summary>
		[DataMember(Name = "Quality", Order = 2, IsRequired = false)]
		public short Quality { get; set; }

		/// <summary>
		/// Gets or sets a value to indicate that there are not enough training documents of each training type.
		/// </summary>
		/// <remarks>
		/// A true value combined with an Empty quality indicates that the provided training documents don't qualify for
		/// the requested training event.
		/// </remarks>
		[DataMember(Name = "InsufficientTrainingDocuments", Order = 3, IsRequired = false)]
		public bool InsufficientTrainingDocuments { get; set; }

		/// <summary>
		/// Gets or sets the individual results associated from each document that was submitted in the event.
		/// </summary>
		[DataMember(Name = "DocumentTrainingIssues", Order = 4, IsRequired = false)]
		public ClassificationTrainingIssueCollection DocumentTrainingIssues { get; set; }

		/// <summary>
		/// <see cref="System.Runtime.Serialization.IExtensibleDataObject"/> member.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts the current object to a new instance of the corresponding core model type.
		/// </summary>
		/// <returns>A new instance of the corresponding core model type.</returns>
		public DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTrainingResult ConvertToCoreModel()
		{
			var ctr = new DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTrainingResult();
			ctr.DocumentTypeId = this.DocumentTypeId;
			// The numeric cast is unchecked in both directions, so the short and the enum must
			// keep the same numbering.
			ctr.Quality = (DalsaTix.Core.Model.Enumerations.TrainingQuality)this.Quality;
			ctr.InsufficientTrainingDocuments = this.InsufficientTrainingDocuments;
			// A missing issue list is recreated on this instance before conversion, so the call
			// also mutates the SDK object.
			if (null == this.DocumentTrainingIssues)
				this.DocumentTrainingIssues = new ClassificationTrainingIssueCollection();
			// Each item is added one by one into the core object's own collection, which the core
			// constructor must provide.
			foreach (var cti in this.DocumentTrainingIssues.ConvertToCoreModel())
				ctr.DocumentTrainingIssues.Add(cti);
			return ctr;
		}

		/// <summary>
		/// Converts the specified <paramref name="coreModelObject"/> to the SDK model representation.
		/// </summary>
		/// <param name="coreModelObject">
		/// The core model object to convert from.
		/// </param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTrainingResult coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.DocumentTypeId = coreModelObject.DocumentTypeId;
			this.Quality = (short)coreModelObject.Quality;
			this.InsufficientTrainingDocuments = coreModelObject.InsufficientTrainingDocuments;
			// Neither side is checked for null here. The issues are appended to the existing list,
			// so a reused instance accumulates them.
			this.DocumentTrainingIssues.ConvertFromCoreModel(coreModelObject.DocumentTrainingIssues);
		}
	}
}
