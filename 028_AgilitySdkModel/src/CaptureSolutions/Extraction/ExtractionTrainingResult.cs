using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions.Extraction
{
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using DalsaTix.Core.Model.CaptureSolutions.Extraction;

	/// <summary>
	/// Represents a result from running training & extraction on a training document.
	/// </summary>
	[DataContract(Name = "ExtractionTrainingResult", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ExtractionTrainingResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.Extraction.ExtractionTrainingResult>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ExtractionTrainingResult"/> class.
		/// </summary>
		public ExtractionTrainingResult()
		{
			// Empty rather than null, so a result built here and never filled serializes
			// DocumentTypeId as an empty string.
			this.DocumentTypeId = string.Empty;
			this.TrainingQuality = 0;

			// All three collections start empty, so callers can add to them at once.
			// Deserialization does not run this constructor, so a missing member on the wire can
			// still leave them null.
			this.DocumentTrainAndExtractResults = new DocumentTrainAndExtractResultCollection();
			this.FieldReports = new FieldReportCollection();
			this.FieldWarnings = new FieldWarningCollection();
		}

		/// <summary>
		/// Gets or sets the Document Type Id used in the Extractor Model being trained by this training event.
		/// </summary>
		[DataMember(Name = "DocumentTypeId", Order = 1, IsRequired = false)]
		public string DocumentTypeId { get; set; }

		/// <summary>
		/// Gets or sets the quality of the training materials as determined by training and evaluation.
		/// </summary>
		[DataMember(Name = "TrainingQuality", Order = 2, IsRequired = false)]
		public short TrainingQuality { get; set; }

		/// <summary>
		/// Gets or sets the individual results from applying the Extractor train then extract operation
		/// to each document provided in the event.
		/// </summary>
		[DataMember(Name = "DocumentTrainAndExtractResults", Order = 3, IsRequired = false)]
		public DocumentTrainAndExtractResultCollection DocumentTrainAndExtractResults { get; set; }

		/// <summary>
		/// Gets or sets currently unused field reports.
		/// </summary>
		[DataMember(Name = "FieldReports", Order = 4, IsRequired = false)]
		public FieldReportCollection FieldReports { get; set; }

		/// <summary>
		/// Gets or sets a list of fields that violate a relationship constraint.
		/// </summary>
		[DataMember(Name = "FieldWarnings", Order = 5, IsRequired = false)]
		public FieldWarningCollection FieldWarnings { get; set; }

		/// <summary>
		/// <see cref="System.Runtime.Serialization.IExtensibleDataObject"/> member.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts the current object to a new instance of the corresponding core model type.
		/// </summary>
		/// <returns>A new instance of the corresponding core model type.</returns>
		public DalsaTix.Core.Model.CaptureSolutions.Extraction.ExtractionTrainingResult ConvertToCoreModel()
		{
			// The short is cast straight to the core TrainingQuality enum with no range check, so
			// a value with no named member passes through as a raw number.
			var extractionTrainingResult = new DalsaTix.Core.Model.CaptureSolutions.Extraction.ExtractionTrainingResult
				{
					DocumentTypeId = this.DocumentTypeId,
					TrainingQuality = (DalsaTix.Core.Model.Enumerations.TrainingQuality)this.TrainingQuality
				};

			// A null collection, for instance after deserializing a message that left it out, is
			// replaced on this instance before converting. Calling this method therefore changes
			// the SDK object as well as building the core one.
			if (null == this.DocumentTrainAndExtractResults)
			{
				this.DocumentTrainAndExtractResults = new DocumentTrainAndExtractResultCollection();
			}
			var documentTrainAndExtractResults = this.DocumentTrainAndExtractResults.ConvertToCoreModel();
			// Items are appended to the collection the new core object already holds, so the core
			// type must create its collections in its own constructor.
			extractionTrainingResult.DocumentTrainAndExtractResults.AddRange(documentTrainAndExtractResults);

			if (null == this.FieldReports)
			{
				this.FieldReports = new FieldReportCollection();
			}
			var fieldReports = this.FieldReports.ConvertToCoreModel();
			extractionTrainingResult.FieldReports.AddRange(fieldReports);

			if (null == this.FieldWarnings)
			{
				this.FieldWarnings = new FieldWarningCollection();
			}
			var fieldWarnings = this.FieldWarnings.ConvertToCoreModel();
			extractionTrainingResult.FieldWarnings.AddRange(fieldWarnings);

			return extractionTrainingResult;
		}

		/// <summary>
		/// Converts the specified <paramref name="coreModelObject"/> to the SDK model representation.
		/// </summary>
		/// <param name="coreModelObject">The core model object to convert from.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.Extraction.ExtractionTrainingResult coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.DocumentTypeId = coreModelObject.DocumentTypeId;
			this.TrainingQuality = (short)coreModelObject.TrainingQuality;
			// Unlike the other two collections, this one is not checked for null on either side.
			// Results are added to whatever the instance already holds, so converting twice into
			// the same object accumulates entries.
			this.DocumentTrainAndExtractResults.ConvertFromCoreModel(coreModelObject.DocumentTrainAndExtractResults);
			if (null == this.FieldReports) this.FieldReports = new FieldReportCollection();
			if (null != coreModelObject.FieldReports)
				this.FieldReports.ConvertFromCoreModel(coreModelObject.FieldReports);
			// A null FieldWarnings on the core object is replaced on that object itself, so this
			// conversion mutates its argument.
			if (null == coreModelObject.FieldWarnings)
				coreModelObject.FieldWarnings = new DalsaTix.Core.Model.CaptureSolutions.Extraction.FieldWarningCollection();
			// FieldWarnings is always rebuilt from scratch, whereas FieldReports is reused and
			// appended to.
			this.FieldWarnings = new FieldWarningCollection();
			this.FieldWarnings.ConvertFromCoreModel(coreModelObject.FieldWarnings);
		}
	}
}
