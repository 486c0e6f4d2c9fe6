using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions.Classification
{
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using DalsaTix.Core.Model.CaptureSolutions.Classification;

	/// <summary>
	/// Represents an issue that Classification training identified with a particular training document.
	/// </summary>
	[DataContract(Name = "ClassificationTrainingIssue", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ClassificationTrainingIssue : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTrainingIssue>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ClassificationTrainingIssue"/> class.
		/// </summary>
		public ClassificationTrainingIssue()
		{
			// Issue starts at 0, which is cast as is to the core ClassificationIssue enum on
			// conversion. TrainingClassId and ResultClassId stay null until set.
			this.DocumentId = string.Empty;
			this.Issue = 0;
		}
		
		/// <summary>
		/// Gets or sets the user supplied test document Id.
		/// </summary>
		[DataMember(Name = "DocumentId", Order = 1, IsRequired = false)]
		public string DocumentId { get; set; }

		/// <summary>
		/// Gets or sets a flag to indicate what type of <see cref="DalsaTix.Core.Model.Enumerations.ClassificationIssue">issue</see> Classification detected.
		/// </summary>
		[DataMember(Name = "Issue", Order = 2, IsRequired = false)]
		public short Issue { get; set; }

		/// <summary>
		/// Gets or sets the Document Type specified in the document (what it was trained as).
		/// </summary>
		[DataMember(Name = "TrainingClassId", Order = 3, IsRequired = false)]
		public string TrainingClassId { get; set; }

		/// <summary>
		/// Gets or sets the Document Type this document is classified as.
		/// </summary>
		[DataMember(Name = "ResultClassId", Order = 4, IsRequired = false)]
		public string ResultClassId { get; set; }

		/// <summary>
		/// <see cref="System.Runtime.Serialization.IExtensibleDataObject"/> member.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts the current object to a new instance of the corresponding core model type.
		/// </summary>
		/// <returns>A new instance of the corresponding core model type.</returns>
		public DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTrainingIssue ConvertToCoreModel()
		{
			// The short Issue is cast directly to the core enum without validation, so unknown
			// numeric values cross over unchanged.
			return new DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTrainingIssue
			{
				DocumentId = this.DocumentId,
				Issue = (DalsaTix.Core.Model.Enumerations.ClassificationIssue)this.Issue,
				TrainingClassId = this.TrainingClassId,
				ResultClassId = this.ResultClassId
			};
		}

		/// <summary>
		/// Converts the specified <paramref name="coreModelObject"/> to the SDK model representation.
		/// </summary>
		/// <param name="coreModelObject">The core model object to convert from.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTrainingIssue coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			this.DocumentId = coreModelObject.DocumentId;
			// The reverse cast to short must hold every ClassificationIssue value. A value outside
			// the short range would be truncated silently, since the cast is unchecked.
			this.Issue = (short)coreModelObject.Issue;
			this.TrainingClassId = coreModelObject.TrainingClassId;
			this.ResultClassId = coreModelObject.ResultClassId;
		}
	}
}
