using System.Runtime.Serialization;

namespace Agility.Sdk.Model.CaptureSolutions.Extraction
{
	using Agility.Sdk.Model.Capture;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using DalsaTix.Core.Model.CaptureSolutions.Extraction;

	/// <summary>
	/// Represents an extraction field and its recognized value.
	/// </summary>
	[DataContract(Name = "Field", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class Field : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.Extraction.Field>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Field"/> class.
		/// </summary>
		public Field()
		{
			// Every scalar starts at zero or empty. FormattedText and ErrorMsg are left null
			// because only some extraction paths fill them.
			this.Name = string.Empty;
			this.Text = string.Empty;
			this.Left = 0;
			this.Top = 0;
			this.Width = 0;
			this.Height = 0;
			this.PageIndex = 0;
			this.Confidence = 0f;
			this.IsExtractionConfident = false;
			this.Words = new WordCollection();
			this.ExtractedTableCells = new TableCellCollection();
			this.PageBoundingBoxes = new PageRectangleCollection();
		}

		/// <summary>
		/// Gets or sets the name of the field.
		/// </summary>
		[DataMember(Name = "Name", Order = 1, IsRequired = false)]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the raw value of the field.
		/// </summary>
		[DataMember(Name = "Text", Order = 2, IsRequired = false)]
		public string Text { get; set; }

		/// <summary>
		/// Gets or sets the left side of the field's location within the document.
		/// </summary>
		[DataMember(Name = "Left", Order = 3, IsRequired = false)]
		public int Left { get; set; }

		/// <summary>
		/// Gets or sets the top of the field's location within the document.
		/// </summary>
		[DataMember(Name = "Top", Order = 4, IsRequired = false)]
		public int Top { get; set; }

		/// <summary>
		/// Gets or sets the width of the field's location within the document.
		/// </summary>
		[DataMember(Name = "Width", Order = 5, IsRequired = false)]
		public int Width { get; set; }

		/// <summary>
		/// Gets or sets the height of the field's location within the document.
		/// </summary>
		[DataMember(Name = "Height", Order = 6, IsRequired = false)]
		public int Height { get; set; }

		/// <summary>
		/// Gets or sets the zero-based page index of the field's location within the document.
		/// </summary>
		[DataMember(Name = "PageIndex", Order = 7, IsRequired = false)]
		public int PageIndex { get; set; }

		/// <summary>
		/// Gets or sets the confidence score calculated during extraction.
		/// </summary>
		[DataMember(Name = "Confidence", Order = 8, IsRequired = false)]
		public float Confidence { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the Extractor has confidence in the Confidence parameter, or just
		/// is reporting information about the Extractor's performance.
		/// </summary>
		[DataMember(Name = "IsExtractionConfident", Order = 9, IsRequired = false)]
		public bool IsExtractionConfident { get; set; }

		/// <summary>
		/// Gets or sets a set of words associated with this field's value.
		/// </summary>
		[DataMember(Name = "Words", Order = 10, IsRequired = false)]
		public WordCollection Words { get; set; }

		/// <summary>
		/// Gets or sets the list of table cells reported with the extraction.
		/// </summary>
		[DataMember(Name = "ExtractedTableCells", Order = 11, IsRequired = false)]
		public TableCellCollection ExtractedTableCells { get; set; }
		
		/// <summary>
		/// Gets or sets a collection of bounding box rectangles in each page involved in the extracted field.
		/// Returned when the <see cref="Common.Settings.ExtractionAPI.ExtractionAPIModelGenerationPerformanceSettings.AreFieldBoundingBoxesRequired"/>
		/// property is true.
		/// </summary>
		[DataMember(Name = "PageBoundingBoxes", Order = 12, IsRequired = false)]
		public PageRectangleCollection PageBoundingBoxes { get; set; }

		/// <summary>
		/// Gets or sets the text of this field, formatted for presentation. Populated only when using ExtractRIA.
		/// </summary>
		[DataMember(Name = "FormattedText", Order = 13, IsRequired = false)]
		public string FormattedText { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this field is valid, judging by the extraction type. Populated only when using ExtractRIA.
		/// </summary>
		[DataMember(Name = "IsValid", Order = 14, IsRequired = false)]
		public bool IsValid { get; set; }

		/// <summary>
		/// Gets or sets an error message describing why the field is not valid, when the IsValid property is false. Populated only when using ExtractRIA.
		/// </summary>
		[DataMember(Name = "ErrorMsg", Order = 15, IsRequired = false)]
		public string ErrorMsg { get; set; }

		/// <summary>
		/// <see cref="System.Runtime.Serialization.IExtensibleDataObject"/> member.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts the current object to a new instance of the corresponding
		/// core model type.
		/// </summary>
		/// <returns>A new instance of the corresponding core model type.</returns>
		public DalsaTix.Core.Model.CaptureSolutions.Extraction.Field ConvertToCoreModel()
		{
			// Scalars are copied one for one. Collections are copied only when present, so a null
			// collection here becomes an empty collection on the core object, never null.
			var field = new DalsaTix.Core.Model.CaptureSolutions.Extraction.Field();
			field.Name = this.Name;
			field.Text = this.Text;
			field.Left = this.Left;
			field.Top = this.Top;
			field.Width = this.Width;
			field.Height = this.Height;
			field.PageIndex = this.PageIndex;
			field.Confidence = this.Confidence;
			field.IsExtractionConfident = this.IsExtractionConfident;
			field.FormattedText = this.FormattedText;
			field.IsValid = this.IsValid;
			field.ErrorMsg = this.ErrorMsg;
			// The three collections are checked for null one at a time because each may be absent
			// independently after deserialization.
			if (null != this.Words)
			{
				var coreWords = this.Words.ConvertToCoreModel();
				// Appends to the core Field's own Words collection, which must already exist when
				// the core Field is constructed.
				field.Words.AddRange(coreWords);
			}
			if (null != this.ExtractedTableCells)
			{
				var coreTableCells = this.ExtractedTableCells.ConvertToCoreModel();
				field.ExtractedTableCells.AddRange(coreTableCells);
			}
			if (null != this.PageBoundingBoxes)
			{
				var corePageBoundingBoxes = this.PageBoundingBoxes.ConvertToCoreModel();
				field.PageBoundingBoxes.AddRange(corePageBoundingBoxes);
			}
			return field;
		}

		/// <summary>
		/// Converts the specified <paramref name="coreModelObject"/> to the SDK model representation.
		/// </summary>
		/// <param name="coreModelObject">
		/// The core model object to convert from.
		/// </param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.Extraction.Field coreModelObject)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.Name = coreModelObject.Name;
			this.Text = coreModelObject.Text;
			this.Left = coreModelObject.Left;
			this.Top = coreModelObject.Top;
			this.Width = coreModelObject.Width;
			this.Height = coreModelObject.Height;
			this.PageIndex = coreModelObject.PageIndex;
			this.Confidence = coreModelObject.Confidence;
			this.IsExtractionConfident = coreModelObject.IsExtractionConfident;
			this.FormattedText = coreModelObject.FormattedText;
			this.IsValid = coreModelObject.IsValid;
			this.ErrorMsg = coreModelObject.ErrorMsg;
			// Missing target collections are recreated before filling, and null source collections
			// are skipped, leaving the target empty rather than null.
			if (null == this.Words)
				this.Words = new WordCollection();
			// Converted items are added to any existing contents, so reusing one Field instance
			// for several conversions merges their words, cells and boxes.
			if (null != coreModelObject.Words)
				this.Words.ConvertFromCoreModel(coreModelObject.Words);
			if (null == this.ExtractedTableCells)
				this.ExtractedTableCells = new TableCellCollection();
			if (null != coreModelObject.ExtractedTableCells)
				this.ExtractedTableCells.ConvertFromCoreModel(coreModelObject.ExtractedTableCells);
			if (null == this.PageBoundingBoxes)
				this.PageBoundingBoxes = new PageRectangleCollection();
			if (null != coreModelObject.PageBoundingBoxes)
				this.PageBoundingBoxes.ConvertFromCoreModel(coreModelObject.PageBoundingBoxes);
		}
	}
}
