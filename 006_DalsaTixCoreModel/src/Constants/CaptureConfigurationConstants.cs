namespace DalsaTix.Core.Model.Constants
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using Agility.Common;
	using DalsaTix.Core.Model.Capture;
	using DalsaTix.Core.Model.Capture.ImageRedaction;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Resources;

	/// <summary>
	/// System Constants used for storage capture configurations.
	/// </summary>
	public static class CaptureConfigurationConstants
	{
		/// <summary>
		/// Constant for System field group identifier. This constant is used to uniquely identifier Capture system field group.
		/// </summary>
		public const string CaptureSystemFieldGroupId = "B1A99D47F86146D595095D83F58DB394";

		/// <summary>
		/// Constant for System field "Fields".
		/// </summary>
		public static readonly KeyValuePair<string, string> Fields = new KeyValuePair<string, string>("EEB1999168994F5FB9FF3B3048B4647D", "Fields");

		/// <summary>
		/// Constant for System field "FieldAlternatives".
		/// </summary>
		public static readonly KeyValuePair<string, string> FieldAlternatives2 = new KeyValuePair<string, string>("AAF0519036A8409E8C7A7FD120C5A56E", "FieldAlternatives");

		/// <summary>
		/// Constant for System field classification results.
		/// </summary>
		public static readonly KeyValuePair<string, string> ClassificationResults = new KeyValuePair<string, string>("EAFC9B1E37CF4868BEAF3E7ADFDB0039", "ClassificationResults");

		/// <summary>
		/// Constant for System field "Created At".
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public static readonly KeyValuePair<string, string> CreatedAt = new KeyValuePair<string, string>("561427B7EF7745C7A0EC27FB357CA52C", "CreatedAt");

		/// <summary>
		/// Constant for System field extension names.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public static readonly KeyValuePair<string, string> ExtensionNames = new KeyValuePair<string, string>("62807D67F4054668BAB1B20B9EDCEF5C", "ExtensionNames");

		/// <summary>
		/// Constant for System field "Last Accessed At".
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public static readonly KeyValuePair<string, string> LastAccessedAt = new KeyValuePair<string, string>("8748EB7C13414D08A777D5C73AA9CDA5", "LastAccessedAt");

		/// <summary>
		/// Constant for System field separation proceeded check for split.
		/// </summary>
		public static readonly KeyValuePair<string, string> SeparationProceeded = new KeyValuePair<string, string>("0770B991FC034872B087884C21AE80E4", "SeparationProceeded");

		/// <summary>
		/// Constant for System field source file identifier.
		/// </summary>
		public static readonly KeyValuePair<string, string> SourceFileId = new KeyValuePair<string, string>("B987564B78EB47829D91BFEDEE024BC2", "SourceFileId");

		/// <summary>
		/// Constant for System field source file type.
		/// </summary>
		public static readonly KeyValuePair<string, string> SourceFileType = new KeyValuePair<string, string>("80B73BDC5ED44EE79473E4672782EEA4", "SourceFileType");

		/// <summary>
		/// Constant for System field validate all performed.
		/// </summary>
		public static readonly KeyValuePair<string, string> ValidateAllPerformed = new KeyValuePair<string, string>("B56F93CF5E5A4D4189E17BCA487F4854", "ValidateAllPerformed");

		/// <summary>
		/// Constant for System field review forced valid reason.
		/// </summary>
		public static readonly KeyValuePair<string, string> ReviewForcedValidReason = new KeyValuePair<string, string>("63C1C23BB51F4D128FD743CA36084A3C", "ReviewForcedValidReason");

		/// <summary>
		/// Constant for the id of the original document type of the classified document.
		/// </summary>
		public static readonly KeyValuePair<string, string> OriginalTypeId = new KeyValuePair<string, string>("05C0B57FE10143F7B3B38E39E8CAB567", "OriginalTypeId");

		/// <summary>
		/// Constant for the id of the resolved document type id of the classified document.
		/// </summary>
		public static readonly KeyValuePair<string, string> OriginalTypeBeforeRedirection = new KeyValuePair<string, string>("1413471B0BCF4B60960D1D7277AC18ED", "OriginalTypeIdBeforeRedirection");

		/// <summary>
		/// Constant for the document property that means if the document is reclassified.
		/// </summary>
		public static readonly KeyValuePair<string, string> IsReclassified = new KeyValuePair<string, string>("55052E26435F466B9DC5CD92A33615F3", "IsReclassified");

		/// <summary>
		/// Constant for the document original id.
		/// </summary>
		public static readonly KeyValuePair<string, string> DocumentOriginalId = new KeyValuePair<string, string>("43F14EB486E140B299C8679914101812", "OriginalId");

		/// <summary>
		/// Constant for the docuemnt boolean variable that specified  lock or unlock.
		/// </summary>
		public static readonly KeyValuePair<string, string> IsLocked = new KeyValuePair<string, string>("A33EDBF33B844FD0803866894C6D18A1", "IsLocked");

		/// <summary>
		/// Constant for the document lock time.
		/// </summary>
		public static readonly KeyValuePair<string, string> LockedAt = new KeyValuePair<string, string>("243290C0A90B41A88558DAEBCBBBF421", "LockedAt");

		/// <summary>
		/// Constant for the user who had locked the document .
		/// </summary>
		public static readonly KeyValuePair<string, string> LockedBy = new KeyValuePair<string, string>("4089A99F008D4FB2A5B154D9FFD6ACD2", "LockedBy");

		/// <summary>
		/// Constant for the file name of the document.
		/// </summary>
		public static readonly KeyValuePair<string, string> FileName = new KeyValuePair<string, string>("1F8220766FAF42278F5CF8081DBF6D87", "FileName");

		/// <summary>
		/// Constant for the name of the variant of the classified document after ADC classification.
		/// </summary>
		public static readonly KeyValuePair<string, string> VariantName = new KeyValuePair<string, string>("8A2B611345804ACCB73EB50C51781558", "VariantName");

		/// <summary>
		/// Constant for the id of the variant of the classified document after ADC classification.
		/// </summary>
		public static readonly KeyValuePair<string, string> VariantId = new KeyValuePair<string, string>("274CA95D14694C5DB9F0C2586364A300", "VariantId");

		/// <summary>
		/// Constant for the table data of the document as JSON.
		/// </summary>
		public static readonly KeyValuePair<string, string> TableDataAsJson = new KeyValuePair<string, string>("A0C88B4E37E8472CAF1287C2B8792C3A", "TableDataAsJson");

		/// <summary>
		///  Constant for the version of the variant of the classified document after ADC classification.
		/// </summary>
		public static readonly KeyValuePair<string, string> VariantVersion = new KeyValuePair<string, string>("496742CFDA58453A85D318306F3224BE", "VariantVersion");

		/// <summary>
		/// Constant for the key/value pair for ImageProcessingAllPagesDetectedBlank system field.
		/// </summary>
		public static readonly KeyValuePair<string, string> ImageProcessingAllPagesDetectedBlank = new KeyValuePair<string, string>("D685392D874D433AAD4B17FD19E6F786", "ImageProcessingAllPagesDetectedBlank");

		/// <summary>
		/// Constant for the key/value pair for ImageProcessingBlankPagesRemovedCount system field.
		/// </summary>
		public static readonly KeyValuePair<string, string> ImageProcessingBlankPagesRemovedCount = new KeyValuePair<string, string>("DAD9CDF9021D4CC8BD2995151B82C41E", "ImageProcessingBlankPagesRemovedCount");

		/// <summary>
		/// Constant for the key/value pair for CaptureSystemFieldBarcodes.
		/// </summary>
		public static readonly KeyValuePair<string, string> DocumentBarcodes = new KeyValuePair<string, string>("C7091EE3F1764D9B830A2DCCDDE3BC66", "Barcodes");

		/// <summary>
		/// Constant for the key/value pair for CaptureSystemFieldPatchcodes.
		/// </summary>
		public static readonly KeyValuePair<string, string> DocumentPatchcodes = new KeyValuePair<string, string>("0699D7D215104C8A8DB2849152BE6FFE", "Patchcodes");

		/// <summary>
		/// Constant for System field mapping to properties of <see cref="Field"/>.
		/// </summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Immutable collection.")]
		public static readonly ReadOnlyDictionary<string, string> FieldProperties = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>
		{
			{ FieldPropertyConfidence, FieldAttributeConfidence },
			{ FieldPropertyVerified, FieldAttributeVerified },
			{ FieldPropertyValid, FieldAttributeValid },
			{ FieldPropertyValue, ValueId },
			{ FieldPropertyInstanceId, CaptureSystemFieldInstanceIDId },
			{ FieldPropertyName, CaptureSystemFieldNameId },
			{ FieldPropertyErrorDescription, FieldAttributeErrorDescription },
			{ FieldPropertyIsReadOnly, "E01D4BBFCF284C89B43A02C7B1E2E8E1" },
			{ FieldPropertyExtractionConfident, FieldAttributeExtractionConfident },
			{ FieldPropertyFieldAlternatives, FieldAlternatives },
			{ FieldPropertyPageIndex, FieldAttributePageIndex },
			{ FieldPropertyForcedValid, ForcedValidId },
			{ FieldPropertyHeight, HeightId },
			{ FieldPropertyWidth, WidthId },
			{ FieldPropertyTop, TopId },
			{ FieldPropertyLeft, LeftId },
			{ FieldPropertyDateValue, DateValueId },
			{ FieldPropertyDoubleValue, DoubleValueId },
			{ FieldPropertyValidatedText, ValidValueId },
			{ FieldPropertySuppressTraining, SuppressTrainingId },
			{ FieldPropertyUseForStatistics, UseForStatisticsId },
			{ FieldPropertyDefaultValue, "73238098BD6F4A149B32FE1DA7547564" },
			{ FieldPropertyForcedValidDescription, "34A487BEE68C4606AAF15658085CAEDA" },
			{ FieldPropertyInherited, "216C97D98DE54228ADC73AC7E7CB7C14" },
			{ FieldPropertyLevel, "7D521D40753D4CF0AEC27E14CB4FB040" },
			{ FieldPropertyOriginalHeight, "08659B790C8F415B964590A35CAB4C0E" },
			{ FieldPropertyOriginalLeft, "177A22D9D6624F708F7938D9EC957F12" },
			{ FieldPropertyOriginalPageIndex, "ECDBFA30245D4DBB9E6E8B1D322D2863" },
			{ FieldPropertyOriginalText, "E52E91102A6B4052A4B35CD71E4B0016" },
			{ FieldPropertyOriginalTop, "1125777B2116405DBA14B692E00CD35C" },
			{ FieldPropertyOriginalValid, "9B8535744EC84C7E89FB3E43D97E0059" },
			{ FieldPropertyOriginalVerified, "B15EF9A90F824ED7A1EF793804CE6995" },
			{ FieldPropertyOriginalWidth, "07DA01BA3ABA496CA671601B0C639524" },
			{ FieldPropertyPreserve, PreserveId },
			{ FieldPropertyTrainingNeeded, TrainingNeededId },
			{ FieldPropertyType, CaptureSystemFieldIdForTypeId },
			{ FieldPropertyUseInVerification, "F33B37D3CF0A42CE82985F8EA275F90F" },
			{ FieldPropertyVerificationMode, "C67F0C958C2A48C1BCC580D58B530245" },
			{ FieldPropertyTableColumns, "4763DADC52F6446BB1F7D9313829C57F" },
			{ FieldPropertyTableEndPage, "1B8538E41EBA40559F3D35C7111BB8CB" },
			{ FieldPropertyTableErrorDescription, "6A60A6974BA9419D9D067937C9D78868" },
			{ FieldPropertyTablePageRectangles, "CD5AEE4463B0467582AAE90EF5D5232A" },
			{ FieldPropertyTableRowCount, "B714005512944A0CACC65C9AD7D596D5" },
			{ FieldPropertyTableRows, "F14E0161B5744B57B826202F14D5E747" },
			{ FieldPropertyTableStartPage, "9871DBFB26924A3392F5F162FEF72E21" },
			{ FieldPropertyTableTag, "124D505E30E7421CB59DE4214F0C409A" },
			{ FieldPropertyStringTag, StringTagId },
			{ FieldPropertyTag, TagId },
			{ FieldPropertyTableColumnSum, "E7C2BCF3AA3C45EB9B0F28D7517A6C22" }
		});

		/// <summary>
		/// Constant for System field mapping to properties of a page.
		/// </summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Immutable collection.")]
		public static readonly ReadOnlyDictionary<string, string> PageProperties = new ReadOnlyDictionary<string, string>(new Dictionary<string, string>
		{
			{ PageInstanceId, CaptureSystemFieldInstanceIDId },
			{ PageImage, PageImageId },
			{ PageSheet, PageSheetId },
			{ PageMimeType, MimeTypeId },
			{ PageFront, PageIsFrontId },
			{ PageHorizontalRes, PageHorizontalResolutionId },
			{ PageVerticalRes, PageVerticalResolutionId },
			{ PageRotation, PageRotationTypeId },
			{ PageBarcodes, PageBarcodesId },
			{ PagePatchcodes, PagePatchcodesId },
			{ PageWords, PageWordsId },
			{ PageAnnotations, PageAnnotationsId },
			{ PageHeight, LayoutHeightId },
			{ PageWidth, LayoutWidthId },
			{ PageImpText, PageImprintedTextId },
			{ PageVrs, PageVrsProcessedId },
			{ PageIsRejected, "CD0F9328210B4DE4B9B8A306B20BF8FC" },
			{ PageRejectionNote, "56840E9FF63F47BD83EF726E9B989A0A" },
			{ PageIdx, "57958466808145E0BD47603B0606B0E4" },
			{ PageContentClassificationResults, "392BB1F05CA64276BA89B3D7F69C11A7" },
			{ PageLayoutClassificationResults, "0E28C018E3294BE0A89789078EB0DE23" },
			{ PageRightToLeft, "A1EA890B8FF042BC8FD7970F0DFD2E6F" },
			{ PageSourceFileData, "E60063B1FD624F9D989023916E21BEE8" },
			{ PageSplitPage, "1187BF2F5A2E4ADEB6ACD483296ED2DE" },
			{ PageTdsResults, "0EBAEBB3DC3F468694D2A49E623D63C2" },
			{ PageTextLines, "7816A234B4234181B93F9E134B79C6EE" },
			{ PageThumbnail, "260A3F338640445FB35F41A778C54518" }
		});

		/// <summary>
		/// Default System Field Summaries.
		/// </summary>
		private static readonly IList<FieldSummary> ExportConnectorGaltarixValuesFieldSummaries = new List<FieldSummary>
		                                                                                      {
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      // Each entry is a template.
				                                                                                      // GetExportConnectorValuesFieldSummaryCollection
				                                                                                      // hands out clones, so callers never edit these
				                                                                                      // shared instances.
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldInstanceIDId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldInstanceId,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldInstanceId,
				                                                                                      FieldType = VariableType.String
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldNameId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldNameText,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldNameText,
				                                                                                      FieldType = VariableType.String
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldIdForTypeName,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldTypeText,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldTypeText,
				                                                                                      FieldType = VariableType.String
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldParentIDId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldParentId,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldParentId,
				                                                                                      FieldType = VariableType.String
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldNoOfPagesId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldNoOfPages,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldNoOfPages,
				                                                                                      FieldType = VariableType.Long
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldValidId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldValidText,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldValidText,
				                                                                                      FieldType = VariableType.Bool
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldErrorDescriptionId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldErrorDescription,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldErrorDescription,
				                                                                                      FieldType = VariableType.String
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldReviewValidId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldReviewValid,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldReviewValid,
				                                                                                      FieldType = VariableType.Bool
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldReviewForcedValidId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldReviewForcedValid,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldReviewForcedValid,
				                                                                                      FieldType = VariableType.Bool
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldVerifiedId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldVerifiedText,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldVerifiedText,
				                                                                                      FieldType = VariableType.Bool
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldRejectedId,
				                                                                                      Name = Strings.GetString(StringName.TextRejected),
				                                                                                      DisplayName = Strings.GetString(StringName.TextRejected),
				                                                                                      FieldType = VariableType.Bool
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldRejectionReasonId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldRejectionReason,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldRejectionReason,
				                                                                                      FieldType = VariableType.String
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldRepositoryDocumentIdId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldRepositoryDocumentId,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldRepositoryDocumentId,
				                                                                                      FieldType = VariableType.String
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldIsReadOnlyId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldIsReadOnly,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldIsReadOnly,
				                                                                                      FieldType = VariableType.Bool
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldOnlineLearningOptionsId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldOnlineLearningOptions,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldOnlineLearningOptions,
				                                                                                      FieldType = VariableType.Short
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldOnlineLearningCommentsId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldOnlineLearningComments,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldOnlineLearningComments,
				                                                                                      FieldType = VariableType.String
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldFileNameId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldFileNameComments,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldFileNameComments,
				                                                                                      FieldType = VariableType.String
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldCurrentDateId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldCurrentDateComments,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldCurrentDateComments,
				                                                                                      FieldType = VariableType.String
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldCurrentTimeId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldCurrentTimeComments,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldCurrentTimeComments,
				                                                                                      FieldType = VariableType.String
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldCurrentUtcDateId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldCurrentUtcDateComments,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldCurrentUtcDateComments,
				                                                                                      FieldType = VariableType.String
			                                                                                      },
			                                                                                      new FieldSummary()
			                                                                                      {
				                                                                                      Id = CaptureConfigurationConstants.CaptureSystemFieldCurrentUtcTimeId,
				                                                                                      Name = CaptureConfigurationConstants.CaptureSystemFieldCurrentUtcTimeComments,
				                                                                                      DisplayName = CaptureConfigurationConstants.CaptureSystemFieldCurrentUtcTimeComments,
				                                                                                      FieldType = VariableType.String
			                                                                                      }
		                                                                                      };

		/// <summary>
		/// Default System Field Summaries.
		/// </summary>
		private static readonly IList<FieldSummary> DocumentFieldSummaries = new List<FieldSummary>
		                                                                     {
			                                                                     new FieldSummary
				                                                                     {
					                                                                     // Static readonly initializers run in textual order.
					                                                                     // Fields, CreatedAt and the other key/value pairs
					                                                                     // used here must stay declared above this list, and
					                                                                     // SystemFieldIds and DocumentCaptureFields must stay
					                                                                     // below it, or they would read null. The const ids
					                                                                     // are compile-time values and may sit anywhere.
					                                                                     Id = CaptureSystemFieldInstanceIDId, 
					                                                                     Name = CaptureSystemFieldInstanceId, 
					                                                                     DisplayName = CaptureSystemFieldInstanceId, 
					                                                                     FieldType = VariableType.String
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldNameId, 
					                                                                     Name = CaptureSystemFieldNameText, 
					                                                                     DisplayName = CaptureSystemFieldNameText, 
					                                                                     FieldType = VariableType.String
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldIdForTypeName, 
					                                                                     Name = CaptureSystemFieldTypeText, 
					                                                                     DisplayName = CaptureSystemFieldTypeText, 
					                                                                     FieldType = VariableType.String
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldParentIDId, 
					                                                                     Name = CaptureSystemFieldParentId, 
					                                                                     DisplayName = CaptureSystemFieldParentId, 
					                                                                     FieldType = VariableType.String
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldNoOfPagesId, 
					                                                                     Name = CaptureSystemFieldNoOfPages, 
					                                                                     DisplayName = CaptureSystemFieldNoOfPages, 
					                                                                     FieldType = VariableType.Long
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldValidId, 
					                                                                     Name = CaptureSystemFieldValidText, 
					                                                                     DisplayName = CaptureSystemFieldValidText, 
					                                                                     FieldType = VariableType.Bool
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldErrorDescriptionId, 
					                                                                     Name = CaptureSystemFieldErrorDescription, 
					                                                                     DisplayName = CaptureSystemFieldErrorDescription, 
					                                                                     FieldType = VariableType.String
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldReviewValidId, 
					                                                                     Name = CaptureSystemFieldReviewValid, 
					                                                                     DisplayName = CaptureSystemFieldReviewValid, 
					                                                                     FieldType = VariableType.Bool
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = CaptureSystemFieldReviewForcedValidId, 
						                                                                     Name = CaptureSystemFieldReviewForcedValid, 
						                                                                     DisplayName = CaptureSystemFieldReviewForcedValid, 
						                                                                     FieldType = VariableType.Bool
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldVerifiedId, 
					                                                                     Name = CaptureSystemFieldVerifiedText, 
					                                                                     DisplayName = CaptureSystemFieldVerifiedText, 
					                                                                     FieldType = VariableType.Bool
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldRejectedId, 
					                                                                     Name = Strings.GetString(StringName.TextRejected),
					                                                                     DisplayName = Strings.GetString(StringName.TextRejected),
					                                                                     FieldType = VariableType.Bool
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldRejectionReasonId, 
					                                                                     Name = CaptureSystemFieldRejectionReason,
					                                                                     DisplayName = CaptureSystemFieldRejectionReason,
					                                                                     FieldType = VariableType.String
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldIsReadOnlyId,
					                                                                     Name = CaptureSystemFieldIsReadOnly,
					                                                                     DisplayName = CaptureSystemFieldIsReadOnly,
					                                                                     FieldType = VariableType.Bool
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldOnlineLearningOptionsId,
					                                                                     Name = CaptureSystemFieldOnlineLearningOptions,
					                                                                     DisplayName = CaptureSystemFieldOnlineLearningOptions,
					                                                                     FieldType = VariableType.Short
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldOnlineLearningCommentsId,
					                                                                     Name = CaptureSystemFieldOnlineLearningComments,
					                                                                     DisplayName = CaptureSystemFieldOnlineLearningComments,
					                                                                     FieldType = VariableType.String
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldMimeTypeId,
					                                                                     Name = Strings.GetString(StringName.TextMIMEType),
					                                                                     DisplayName = Strings.GetString(StringName.TextMIMEType),
					                                                                     FieldType = VariableType.String
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
					                                                                     Id = CaptureSystemFieldClassificationConfidentId,
					                                                                     Name = CaptureSystemFieldClassificationConfident,
					                                                                     DisplayName = CaptureSystemFieldClassificationConfident,
					                                                                     FieldType = VariableType.Bool
				                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = CaptureSystemFieldHasRejectionsId,
						                                                                     Name = CaptureSystemFieldHasRejectionsText,
						                                                                     DisplayName = CaptureSystemFieldHasRejectionsText,
						                                                                     FieldType = VariableType.Bool
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = CaptureSystemFieldRejectedByFailureId,
						                                                                     Name = CaptureSystemFieldRejectedByFailureText,
						                                                                     DisplayName = CaptureSystemFieldRejectedByFailureText,
						                                                                     FieldType = VariableType.Bool
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = Fields.Key,
						                                                                     Name = Fields.Value,
						                                                                     DisplayName = Fields.Value,
						                                                                     FieldType = VariableType.Complex
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = ClassificationResults.Key,
						                                                                     Name = ClassificationResults.Value,
						                                                                     DisplayName = ClassificationResults.Value,
						                                                                     FieldType = VariableType.Complex
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = CreatedAt.Key,
						                                                                     Name = CreatedAt.Value,
						                                                                     DisplayName = CreatedAt.Value,
						                                                                     FieldType = VariableType.Date
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = ExtensionNames.Key,
						                                                                     Name = ExtensionNames.Value,
						                                                                     DisplayName = ExtensionNames.Value,
						                                                                     FieldType = VariableType.Array
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = LastAccessedAt.Key,
						                                                                     Name = LastAccessedAt.Value,
						                                                                     DisplayName = LastAccessedAt.Value,
						                                                                     FieldType = VariableType.Date
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = DocumentPages,
						                                                                     Name = "Pages",
						                                                                     DisplayName = "Pages",
						                                                                     FieldType = VariableType.Complex
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = CaptureSystemFieldIdForTypeId,
						                                                                     Name = CaptureSystemFieldTypeIdText,
						                                                                     DisplayName = CaptureSystemFieldTypeIdText,
						                                                                     FieldType = VariableType.String
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = CaptureSystemFieldIdForTypeVersion,
						                                                                     Name = "TypeVersion",
						                                                                     DisplayName = "TypeVersion",
						                                                                     FieldType = VariableType.Double
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = SeparationProceeded.Key,
						                                                                     Name = SeparationProceeded.Value,
						                                                                     DisplayName = SeparationProceeded.Value,
						                                                                     FieldType = VariableType.String
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = SourceFileId.Key,
						                                                                     Name = SourceFileId.Value,
						                                                                     DisplayName = SourceFileId.Value,
						                                                                     FieldType = VariableType.String
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = SourceFileType.Key,
						                                                                     Name = SourceFileType.Value,
						                                                                     DisplayName = SourceFileType.Value,
						                                                                     FieldType = VariableType.String
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = ValidateAllPerformed.Key,
						                                                                     Name = ValidateAllPerformed.Value,
						                                                                     DisplayName = ValidateAllPerformed.Value,
						                                                                     FieldType = VariableType.Bool
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = ReviewForcedValidReason.Key,
						                                                                     Name = ReviewForcedValidReason.Value,
						                                                                     DisplayName = ReviewForcedValidReason.Value,
						                                                                     FieldType = VariableType.String
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = DocumentOriginalId.Key,
						                                                                     Name = DocumentOriginalId.Value,
						                                                                     DisplayName = DocumentOriginalId.Value,
						                                                                     FieldType = VariableType.String
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = OriginalTypeId.Key,
						                                                                     Name = OriginalTypeId.Value,
						                                                                     DisplayName = OriginalTypeId.Value,
						                                                                     FieldType = VariableType.String
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = OriginalTypeBeforeRedirection.Key,
						                                                                     Name = OriginalTypeBeforeRedirection.Value,
						                                                                     DisplayName = OriginalTypeBeforeRedirection.Value,
						                                                                     FieldType = VariableType.String
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = IsReclassified.Key,
						                                                                     Name = IsReclassified.Value,
						                                                                     DisplayName = IsReclassified.Value,
						                                                                     FieldType = VariableType.Bool
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = IsLocked.Key,
						                                                                     Name = IsLocked.Value,
						                                                                     DisplayName = IsLocked.Value,
						                                                                     FieldType = VariableType.Bool
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = LockedAt.Key,
						                                                                     Name = LockedAt.Value,
						                                                                     DisplayName = LockedAt.Value,
						                                                                     FieldType = VariableType.Date
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = LockedBy.Key,
						                                                                     Name = LockedBy.Value,
						                                                                     DisplayName = LockedBy.Value,
						                                                                     FieldType = VariableType.String
					                                                                     },
														            new FieldSummary
														                {
															                Id = FileName.Key, 
															                Name = FileName.Value, 
															                DisplayName = FileName.Value, 
															                FieldType = VariableType.String
														                },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = VariantName.Key,
						                                                                     Name = VariantName.Value,
						                                                                     DisplayName = VariantName.Value,
						                                                                     FieldType = VariableType.String
					                                                                     },
			                                                                     new FieldSummary
				                                                                     {
						                                                                     Id = VariantId.Key,
						                                                                     Name = VariantId.Value,
						                                                                     DisplayName = VariantId.Value,
						                                                                     FieldType = VariableType.String
					                                                                     },
														   new FieldSummary
													               {
																	   Id = VariantVersion.Key,
																	   Name = VariantVersion.Value,
																	   DisplayName = VariantVersion.Value,
																	   FieldType = VariableType.Double
												                   },
														   new FieldSummary
												                {
																    Id = CaptureConfigurationConstants.ImageProcessingAllPagesDetectedBlank.Key,
																    Name = CaptureConfigurationConstants.ImageProcessingAllPagesDetectedBlank.Value,
																    DisplayName = CaptureConfigurationConstants.ImageProcessingAllPagesDetectedBlank.Value,
																    FieldType = VariableType.Bool
																},
														   new FieldSummary
																{
																	Id = CaptureConfigurationConstants.ImageProcessingBlankPagesRemovedCount.Key, 
																	Name = CaptureConfigurationConstants.ImageProcessingBlankPagesRemovedCount.Value, 
																	DisplayName = CaptureConfigurationConstants.ImageProcessingBlankPagesRemovedCount.Value, 
																	FieldType = VariableType.Short
																},
														   new FieldSummary
															   {
																	Id = CaptureConfigurationConstants.DocumentBarcodes.Key,
																	Name = CaptureConfigurationConstants.DocumentBarcodes.Value,
																	DisplayName = CaptureConfigurationConstants.DocumentBarcodes.Value,
																	FieldType = VariableType.DataObject
															   },
														   new FieldSummary
															   {
																	Id = CaptureConfigurationConstants.DocumentPatchcodes.Key,
																	Name = CaptureConfigurationConstants.DocumentPatchcodes.Value,
																	DisplayName = CaptureConfigurationConstants.DocumentPatchcodes.Value,
																	FieldType = VariableType.Complex
															   }
													 };

		/// <summary>
		/// The array of system field Ids.
		/// </summary>
		private static readonly string[] SystemFieldIds = DocumentFieldSummaries.Select(property => (property.Id)).ToArray();

		/// <summary>
		/// Default document capture fields.
		/// </summary>
		private static readonly CaptureFieldCollection DocumentCaptureFields = new CaptureFieldCollection(DocumentFieldSummaries.Select(s => new SimpleField { Identity = new FieldIdentity { Id = s.Id }, Name = s.Name, DisplayName = s.Name }));

		/// <summary>
		/// Constant for default document type id.
		/// </summary>
		public const string DefaultDocumentTypeId = "298D0A0CFE2342A4BB66E240E9E2967D";

		/// <summary>
		/// Constant for default document type name.
		/// </summary>
		public const string DefaultDocumentTypeName = "Default Document Type";

		/// <summary>
		/// Constant for default folder type Id.
		/// </summary>
		public const string DefaultFolderTypeId = "0BA56967F1FC42EC89758D4674149019";

		/// <summary>
		/// Constant for default folder type name.
		/// </summary>
		public const string DefaultFolderTypeName = "Default Folder Type";

		/// <summary>
		/// Constant for export connector group identifier. This constant in combination with fields defined in GetExportConnectorValuesFieldSummaryCollection() is used to model new Export Connector system field group.
		/// </summary>
		public const string ExportConnectorValuesGroupId = "C9A10161A77946919461175EA1550146";

		/// <summary>
		/// Constant for system field instanceId.
		/// </summary>
		public const string CaptureSystemFieldInstanceIDId = "F938266C4CC640FC8C289D1FE732CD3E";

		/// <summary>
		/// Constant for System field name Id.
		/// </summary>
		public const string CaptureSystemFieldNameId = "AC1929D2A30444979E0E2205BCC5F533";

		/// <summary>
		/// Constant for System field type name Id.
		/// </summary>
		public const string CaptureSystemFieldIdForTypeName = "0AFBFAD4D6C74C9BBD809DFD6AB799AF";

		/// <summary>
		/// Constant for System field id for type id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldIdForTypeId = "9573A20A21AB4B3CB21137F139966C72";

		/// <summary>
		/// Constant for System field id for type version.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldIdForTypeVersion = "5EDE5526336A438C9B1B521BC603F57D";

		/// <summary>
		/// Constant for the system field of parent id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldParentIDId = "F54574DE15514CD58572E40F8BEA6FE2";

		/// <summary>
		/// Constant for system field number of pages Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldNoOfPagesId = "2B4DDB6410E44F7DA94139788CDAECB4";

		/// <summary>
		/// Constant for system field valid Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldValidId = "5B83535412F142669762C8C08CFE690F";

		/// <summary>
		/// Constant for system field error description Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldErrorDescriptionId = "D0D4F7EB416C4E91BD8A10FC805D5390";

		/// <summary>
		/// Constant for system field perform review after validation Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldReviewValidId = "D735014F88744E3899D6AB8EAA84634A";

		/// <summary>
		/// Constant for system field perform review after validation Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldReviewForcedValidId = "D03C74648AA54281B6DC8891BA8BAB13";

		/// <summary>
		/// Constant for system field verified Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldVerifiedId = "037EE38EF08F48B485DD62F0214E5C34";

		/// <summary>
		/// Constant for system field rejected Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldRejectedId = "A6E9047F80954F12A9F17896705012C3";

		/// <summary>
		/// Constant for system field rejection reason Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldRejectionReasonId = "A852B51DCC6A47E68146B5DA8C56BD6E";

		/// <summary>
		/// Constant for system field repository document id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldRepositoryDocumentIdId = "5AB4ADEB03F04A3D8AAFCBA336A887E7";

		/// <summary>
		/// Constant for system field IsReadOnly Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldIsReadOnlyId = "9DE528380F6C4B5FBDB0825A2A3BC683";

		/// <summary>
		/// Constant for system field online learning options Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldOnlineLearningOptionsId = "DD30500FCB0C467193110FB8631ECAB2";

		/// <summary>
		/// Constant for system field mime type Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldMimeTypeId = "7D7F45CFFD4147298DDE9651686B5E34";

		/// <summary>
		/// Constant for system field online learning comments Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldOnlineLearningCommentsId = "66A8E1BB50B94C829C9016A5D34BB608";

		/// <summary>
		/// Constant for the system field File name Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldFileNameId = "EE892256C981447E93D9CF5BDEEA646F";

		/// <summary>
		/// Constant for system field Current Date Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldCurrentDateId = "1FBE998D26834042A7A2A6AA396F0392";

		/// <summary>
		/// Constant for system field Current Time Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldCurrentTimeId = "893631AFF0A34B468727AEADA80D0291";

		/// <summary>
		/// Constant for system field Current UTC Date Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldCurrentUtcDateId = "BC4DD0DCBE650089DA85EE8ABC0D227E";

		/// <summary>
		/// Constant for system field Current UTC Time Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldCurrentUtcTimeId = "1AC79E0CC51306E8698154759EDC400E";

		/// <summary>
		/// Constant for number of documents in folder Id.
		/// </summary>
		public const string CaptureSystemFieldNoOfDocumentsId = "4709E8D71A8C43D89E45DD8CA8A1DF77";

		/// <summary>
		/// Constant for document array in folder Id.
		/// </summary>
		public const string CaptureSystemFieldDocumentsId = "8A3DFE7947444402A4FB47BD0CA2ADD5";

		/// <summary>
		/// Constant for folder array in folder Id.
		/// </summary>
		public const string CaptureSystemFieldFoldersId = "977FDDF33E114A72BEADA1BA4C3A1628";

		/// <summary>
		/// Constant for the system field NamePatternCustomText Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldNamePatternCustomTextId = "7DD998F6134D469DBA4FD7BD44ADF60D";

		#region System Field Attributes

		/// <summary>
		/// Constant for Field attribute valid.
		/// </summary>
		public const string FieldAttributeValid = CaptureSystemFieldValidId;

		/// <summary>
		/// Constant for Field attribute valid's text.
		/// </summary>
		public const string FieldAttributeValidText = "Valid";

		/// <summary>
		/// Constant for Field attribute error description.
		/// </summary>
		public const string FieldAttributeErrorDescription = CaptureSystemFieldErrorDescriptionId;

		/// <summary>
		/// Constant for Field attribute error description's text.
		/// </summary>
		public const string FieldAttributeErrorDescriptionText = "ErrorDescription";

		/// <summary>
		/// Constant for Field attribute review forced valid.
		/// </summary>
		public const string FieldAttributeReviewForcedValid = "524C9361F40F47B299F0C2D02AE388DC";

		/// <summary>
		/// Constant for Field attribute review forced valid's text.
		/// </summary>
		public const string FieldAttributeReviewForcedValidText = "ReviewForcedValid";

		/// <summary>
		/// Constant for Field attribute verified.
		/// </summary>
		public const string FieldAttributeVerified = CaptureSystemFieldVerifiedId;

		/// <summary>
		/// Constant for Field attribute verified's text.
		/// </summary>
		public const string FieldAttributeVerifiedText = "Verified";

		/// <summary>
		/// Constant for Field attribute confidence.
		/// </summary>
		public const string FieldAttributeConfidence = "079B5DD225E94E1FA058999481DE8023";

		/// <summary>
		/// Constant for Field attribute confidence's text.
		/// </summary>
		public const string FieldAttributeConfidenceText = "Confidence";

		/// <summary>
		/// Constant for Field attribute review forced valid description.
		/// </summary>
		public const string FieldAttributeReviewForcedValidDescription = "7C873B47BBD14B4EA4D63FAE3236808F";

		/// <summary>
		/// Constant for Field attribute review forced valid description's text.
		/// </summary>
		public const string FieldAttributeReviewForcedValidDescriptionText = "ReviewForcedValidDescription";

		/// <summary>
		/// Constant for Field attribute extraction confident.
		/// </summary>
		public const string FieldAttributeExtractionConfident = "384FA246ECF1459AADB808396B01E9A7";

		/// <summary>
		/// Constant for Field attribute extraction confident's text.
		/// </summary>
		public const string FieldAttributeExtractionConfidentText = "ExtractionConfident";

		/// <summary>
		/// Constant for system field Classification Confident Id.
		/// </summary>
		/// <remarks>The Id has to be the same as the Id of the system variable.</remarks>
		public const string CaptureSystemFieldClassificationConfidentId = "CBF5FD7FF3364B7AB575EC7654E15CD4";

		/// <summary>
		/// Constant for Field attribute page index.
		/// </summary>
		public const string FieldAttributePageIndex = "41BDC0FFE6B84814813567D39A06D883";

		/// <summary>
		/// Constant for Field attribute left.
		/// </summary>
		public const string FieldAttributeLeft = "9B3664814F774B37A0E8BA94288EFF4C";

		/// <summary>
		/// Constant for Field attribute top.
		/// </summary>
		public const string FieldAttributeTop = "BC0BFE7CE83D448D86EF1EBB1308415E";

		/// <summary>
		/// Constant for Field attribute width.
		/// </summary>
		public const string FieldAttributeWidth = "57491C9612194E639DBF85ECD794ECB2";

		/// <summary>
		/// Constant for Field attribute height.
		/// </summary>
		public const string FieldAttributeHeight = "0D5434EA13E643D19E84881202A74271";

		#endregion

		#region Page System Field Ids

		/// <summary>
		/// Constant for page image Id.
		/// </summary>
		public const string PageImageId = "D576DDE6FE3649CEB32DFD28845487C3";

		/// <summary>
		/// Constant for page sheet Id.
		/// </summary>
		public const string PageSheetId = "9290D05F7D0F4F2786DA3DE0BBCBF891";

		/// <summary>
		/// Constant for page MIME type Id.
		/// </summary>
		public const string MimeTypeId = "EDDA201B9E9C46BD8121F24B2E72A1CE";

		/// <summary>
		/// Constant for page horizontal resolution Id.
		/// </summary>
		public const string PageHorizontalResolutionId = "05D0FE805F6A4D53A7538816084C2A9E";

		/// <summary>
		/// Constant for page vertical resolution Id.
		/// </summary>
		public const string PageVerticalResolutionId = "D101F18AF1FC4E848E0F08B8384066DC";

		/// <summary>
		/// Constant for page rotation type Id.
		/// </summary>
		public const string PageRotationTypeId = "D4E9F5534C484840A56CC20F0730AA92";

		/// <summary>
		/// Constant for page barcodes Id.
		/// </summary>
		public const string PageBarcodesId = "C7091EE3F1764D9B830A2DCCDDE3BC66";

		/// <summary>
		/// Constant for page patchcodes Id.
		/// </summary>
		public const string PagePatchcodesId = "0699D7D215104C8A8DB2849152BE6FFE";

		/// <summary>
		/// Constant for page annotations Id.
		/// </summary>
		public const string PageAnnotationsId = "4F8BF8ABF72844AFB601D79F01FCD172";

		/// <summary>
		/// Constant for layout height Id.
		/// </summary>
		public const string LayoutHeightId = FieldAttributeHeight;

		/// <summary>
		/// Constant for layout width Id.
		/// </summary>
		public const string LayoutWidthId = FieldAttributeWidth;

		/// <summary>
		/// Constant for page imprinted text Id.
		/// </summary>
		public const string PageImprintedTextId = "C669842EA20A47F0A0F6D48EB0F3FBEE";

		/// <summary>
		/// Constant for page VRS processed Id.
		/// </summary>
		public const string PageVrsProcessedId = "9F36442A45814F48A5A140D05D7072C4";

		/// <summary>
		/// Constant for page IsFront Id.
		/// </summary>
		public const string PageIsFrontId = "01FBA6D5EE40411FA435644376D8C316";

		/// <summary>
		/// Constant for page words Id.
		/// </summary>
		public const string PageWordsId = "D81F2877289147E4915D9168F2E53020";

		#endregion

		#region Field Property Ids and Names

		/// <summary>
		/// Constant for field alternatives Id.
		/// </summary>
		public const string FieldAlternatives = "AAF0519036A8409E8C7A7FD120C5A56E";

		/// <summary>
		/// Constant for date value Id.
		/// </summary>
		public const string DateValueId = "7B49061284174B879EA932DB4C281B37";

		/// <summary>
		/// Constant for double value Id.
		/// </summary>
		public const string DoubleValueId = "83F76FDE24BB497FAD36D8F5A55758D0";

		/// <summary>
		/// Constant for forced valid Id.
		/// </summary>
		public const string ForcedValidId = FieldAttributeReviewForcedValid;

		/// <summary>
		/// Constant for value Id.
		/// </summary>
		public const string ValueId = "0B8889DC16EA4F32AFFED1A48E49A720";

		/// <summary>
		/// Constant for height Id.
		/// </summary>
		public const string HeightId = FieldAttributeHeight;

		/// <summary>
		/// Constant for width Id.
		/// </summary>
		public const string WidthId = FieldAttributeWidth;

		/// <summary>
		/// Constant for top Id.
		/// </summary>
		public const string TopId = FieldAttributeTop;

		/// <summary>
		/// Constant for left Id.
		/// </summary>
		public const string LeftId = FieldAttributeLeft;

		/// <summary>
		/// Constant for valid value Id.
		/// </summary>
		public const string ValidValueId = "4184C3017CA2469284753D99A9167569";

		/// <summary>
		/// Constant for string tag Id.
		/// </summary>
		public const string StringTagId = "7A9D3AD5936041D7B5B7B1DA02EB6BF4";

		/// <summary>
		/// Constant for tag Id.
		/// </summary>
		public const string TagId = "053D85224C0941EBB6E70EBEA8B8C3C0";

		/// <summary>
		/// Constant for suppress training Id.
		/// </summary>
		public const string SuppressTrainingId = "B7F67D012FD9404889E597AD065D64AD";

		/// <summary>
		/// Constant for training needed Id.
		/// </summary>
		public const string TrainingNeededId = "17A3BEC40D1C41F8A3B316CE01A164A6";

		/// <summary>
		/// Constant for use for statistics Id.
		/// </summary>
		public const string UseForStatisticsId = "95B02AA69076465391AA0E2B8846B64F";

		/// <summary>
		/// Constant for preserve Id.
		/// </summary>
		public const string PreserveId = "A2D42655804F4A6EA19681438145D7D9";

		/// <summary>
		/// Constant for date value name.
		/// </summary>
		public const string DateValueName = "DateValue";

		/// <summary>
		/// Constant for double value name.
		/// </summary>
		public const string DoubleValueName = "DoubleValue";

		/// <summary>
		/// Constant for forced valid name.
		/// </summary>
		public const string ForcedValidName = "ForcedValid";

		/// <summary>
		/// Constant for page index name.
		/// </summary>
		public const string PageIndexName = "PageIndex";

		/// <summary>
		/// Constant for value name.
		/// </summary>
		public const string ValueName = "Value";

		/// <summary>
		/// Constant for height name.
		/// </summary>
		public const string HeightName = "Height";

		/// <summary>
		/// Constant for width name.
		/// </summary>
		public const string WidthName = "Width";

		/// <summary>
		/// Constant for top name.
		/// </summary>
		public const string TopName = "Top";

		/// <summary>
		/// Constant for left name.
		/// </summary>
		public const string LeftName = "Left";

		/// <summary>
		/// Constant for valid value name.
		/// </summary>
		public const string ValidValueName = "ValidValue";

		/// <summary>
		/// Constant for string tag name.
		/// </summary>
		public const string StringTagName = "StringTag";

		/// <summary>
		/// Constant for tag name.
		/// </summary>
		public const string TagName = "Tag";

		/// <summary>
		/// Constant for suppress training name.
		/// </summary>
		public const string SuppressTrainingName = "SuppressTraining";

		/// <summary>
		/// Constant for training needed name.
		/// </summary>
		public const string TrainingNeededName = "TrainingNeeded";

		/// <summary>
		/// Constant for use for statistics name.
		/// </summary>
		public const string UseForStatisticsName = "UseForStatistics";

		/// <summary>
		/// Constant for preserve name.
		/// </summary>
		public const string PreserveName = "Preserve";

		#endregion

		/// <summary>
		/// Constant for page key Barcodes.
		/// </summary>
		public const string PageBarcodes = "BARCODES";

		/// <summary>
		/// The page horizontal resolution.
		/// </summary>
		public const string PageHorizontalResolution = "HorizontalResolution";

		/// <summary>
		/// The  page imprinted text.
		/// </summary>
		public const string PageImprintedText = "ImprintedText";

		/// <summary>
		/// The page IsFront.
		/// </summary>
		public const string PageIsFront = "IsFront";

		/// <summary>
		/// The page vertical resolution.
		/// </summary>
		public const string PageVerticalResolution = "VerticalResolution";

		/// <summary>
		/// Constant for page property key Annotations.
		/// </summary>
		public const string PageAnnotations = "ANNOTATIONS";

		/// <summary>
		/// Constant for page key Patchcodes.
		/// </summary>
		public const string PagePatchcodes = "PATCHCODES";

		/// <summary>
		/// Constant for page key IsFront.
		/// </summary>
		public const string PageFront = "ISFRONT";

		/// <summary>
		/// Constant for page property key ContentClassificationResults.
		/// </summary>
		public const string PageContentClassificationResults = "CONTENTCLASSIFICATIONRESULTS";

		/// <summary>
		/// Constant for page key Image Id.
		/// </summary>
		public const string PageImage = "IMAGEID";

		/// <summary>
		/// Constant for page property key LayoutClassificationResults.
		/// </summary>
		public const string PageLayoutClassificationResults = "LAYOUTCLASSIFICATIONRESULTS";

		/// <summary>
		/// Constant for the page key for MIME type.
		/// </summary>
		public const string PageMimeType = "MIMETYPE";

		/// <summary>
		/// Constant for page property key IsRejected.
		/// </summary>
		public const string PageIsRejected = "ISREJECTED";

		/// <summary>
		/// Constant for page property key RejectionNote.
		/// </summary>
		public const string PageRejectionNote = "REJECTIONNOTE";

		/// <summary>
		/// Constant for page property key RightToLeft.
		/// </summary>
		public const string PageRightToLeft = "RIGHTTOLEFT";

		/// <summary>
		/// Constant for page property key RotationType.
		/// </summary>
		public const string PageRotation = "ROTATIONTYPE";

		/// <summary>
		/// Constant for page key for Sheet Id.
		/// </summary>
		public const string PageSheet = "SHEETID";

		/// <summary>
		/// Constant for page property key SourceFileData.
		/// </summary>
		public const string PageSourceFileData = "SOURCEFILEDATA";

		/// <summary>
		/// Constant for page property SplitPage.
		/// </summary>
		public const string PageSplitPage = "SPLITPAGE";

		/// <summary>
		/// Constant for page property key TDSResults.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Tds", Justification = "ok")]
		public const string PageTdsResults = "TDSRESULTS";

		/// <summary>
		/// Constant for page property key TextLines.
		/// </summary>
		public const string PageTextLines = "TEXTLINES";

		/// <summary>
		/// Constant for page property Thumbnail.
		/// </summary>
		public const string PageThumbnail = "THUMBNAILID";

		/// <summary>
		/// Constant for page property key Words.
		/// </summary>
		public const string PageWords = "WORDS";

		/// <summary>
		/// Constant for page property Instance Id.
		/// </summary>
		public const string PageInstanceId = "INSTANCEID";

		/// <summary>
		/// Constant for page HorizontalRes.
		/// </summary>
		public const string PageHorizontalRes = "HORIZONTALRESOLUTION";

		/// <summary>
		/// Constant for page VerticalRes.
		/// </summary>
		public const string PageVerticalRes = "VERTICALRESOLUTION";

		/// <summary>
		/// Constant for Page VRS processed flag.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "ok")]
		public const string PageVrs = "VRSPROCESSED";

		/// <summary>
		/// Constant for Page height.
		/// </summary>
		public const string PageHeight = "HEIGHT";

		/// <summary>
		/// Constant for page width.
		/// </summary>
		public const string PageWidth = "WIDTH";

		/// <summary>
		/// Constant for the field page index.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Idx", Justification = "ok")]
		public const string PageIdx = "PAGEINDEX";

		/// <summary>
		/// Constant for page Imp Text.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Imp", Justification = "ok")]
		public const string PageImpText = "IMPRINTEDTEXT";

		/// <summary>
		/// The page vrs text.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Vrs", Justification = "ok")]
		public const string PageVrsProcessed = "VrsProcessed";

		/// <summary>
		/// Constant for Root document type name.
		/// </summary>
		public const string RootDocumentTypeName = "RootDocumentType";

		/// <summary>
		/// Constant for Root document type name.
		/// </summary>
		public const string RootDocTypeName = "RootDocumentType";

		/// <summary>
		/// Constant for the capture system field group name.
		/// </summary>
		public const string CaptureSystemGroup = "System";

		/// <summary>
		/// Constant for the capture table delete row action name.
		/// </summary>
		public const string CaptureTableDeleteRowActionName = "CaptureTableDeleteRowAction";

		/// <summary>
		/// Constant for the capture table insert row action name.
		/// </summary>
		public const string CaptureTableInsertRowActionName = "CaptureTableInsertRowAction";

		/// <summary>
		/// Constant for the capture table interpolate action name.
		/// </summary>
		public const string CaptureTableInterpolateActionName = "CaptureTableInterpolateAction";

		/// <summary>
		/// Constant for the rotate pages action name.
		/// </summary>
		public const string RotatePagesActionName = "RotatePagesAction";

		/// <summary>
		/// Constant for the scan activity form extension.
		/// </summary>
		public const string ScanActivityFormExtension = "_Scan";

		/// <summary>
		/// Constant for the unload batch cancel action name.
		/// </summary>
		public const string UnloadBatchCancelActionName = "UnloadBatchCancelAction";

		/// <summary>
		/// Constant for the unload batch complete action name.
		/// </summary>
		public const string UnloadBatchCompleteActionName = "UnloadBatchCompleteAction";

		/// <summary>
		/// Constant for the validation form extension.
		/// </summary>
		public const string ValidationFormExtension = "_Validation";

		/// <summary>
		/// Constant for the verification form extension.
		/// </summary>
		public const string VerificationFormExtension = "_Verification";

		/// <summary>
		/// Constant for the verify field method name.
		/// </summary>
		public const string VerifyFieldMethod = "VerifyField";

		/// <summary>
		/// Constant for Document Container: Number of documents.
		/// </summary>
		public const string DocumentContainerNumberOfDocuments = "156DD4B36B814F1FB682F8164F02D4A1";

		/// <summary>
		/// Constant for Document Container: Documents.
		/// </summary>
		public const string DocumentContainerDocuments = "0863B97930804431BE6158B167886134";

		/// <summary>
		/// Constant for Document Container: DocumentsSummary.
		/// </summary>
		public const string DocumentContainerDocumentsSummary = "F4E67F36B65B4694BD2275EE46456C76";

		/// <summary>
		/// Constant for document summary: Required Documents.
		/// </summary>
		public const string RequiredDocumentSummary = "D95AFEAD12084557963298168E2029A6";

		/// <summary>
		/// Constant for document summary: Received Documents.
		/// </summary>
		public const string ReceivedDocumentSummary = "83D02A7CF0A94EC6B8D0CB311CC46748";

		/// <summary>
		/// Constant for Document Container: Document Type: Number of Documents.
		/// </summary>
		public const string DocumentContainerDocumentTypeNumberOfDocuments = "NO_OF_DOCS";

		/// <summary>
		/// Constant for Document Container: Document Type: Status.
		/// </summary>
		public const string DocumentContainerDocumentTypeStatus = "STATUS";

		/// <summary>
		/// Constant for Document Container: Document Type: Status Description.
		/// </summary>
		public const string DocumentContainerDocumentTypeStatusDescription = "STATUS_DESCRIPTION";

		/// <summary>
		/// Constant for Document Container: Document Type: Comment.
		/// </summary>
		public const string DocumentContainerDocumentTypeComment = "COMMENT";

		/// <summary>
		/// Constant for the Rendition Name.
		/// </summary>
		public const string RenditionName = "RENDITION_";

		/// <summary>
		/// Constant for Source image rendition number.
		/// </summary>
		public const short SourceImageRenditionNumber = 0;

		#region Names of Extraction Properties

		/// <summary>
		/// The field property <c>InstanceId</c> that identifies a field.
		/// </summary>
		public const string FieldPropertyInstanceId = "INSTANCEID";

		/// <summary>
		/// The field property <c>Name</c> which contains the user-defined name.
		/// </summary>
		public const string FieldPropertyName = "NAME";

		/// <summary>
		/// The field property <c>Value</c> which contains the textual value of the field.
		/// </summary>
		public const string FieldPropertyValue = "VALUE";

		/// <summary>
		/// The field property <c>Valid</c> which indicates that the field has the valid value.
		/// </summary>
		public const string FieldPropertyValid = "VALID";
		
		/// <summary>
		/// The field property <c>Verified</c> which indicates that the value has been verified by a human.
		/// </summary>
		public const string FieldPropertyVerified = "VERIFIED";

		/// <summary>
		/// The field property <c>ErrorDescription</c> which contains a description in the case the value could not be set.
		/// </summary>
		public const string FieldPropertyErrorDescription = "ERRORDESCRIPTION";

		/// <summary>
		/// The field property <c>IsReadOnly</c> which indicates that the field has to be read-only.
		/// </summary>
		public const string FieldPropertyIsReadOnly = "ISREADONLY";

		/// <summary>
		/// The field property <c>Confidence</c> indicates the extraction confidence of the value in the range 0..1.
		/// </summary>
		public const string FieldPropertyConfidence = "CONFIDENCE";

		/// <summary>
		/// The field property <c>ExtractionConfident</c> which indicates that the extraction result is confident.
		/// </summary>
		public const string FieldPropertyExtractionConfident = "EXTRACTIONCONFIDENT";

		/// <summary>
		/// The field property <c>FieldAlternatives</c> which contains a list of alternative results for this field.
		/// </summary>
		public const string FieldPropertyFieldAlternatives = "FIELDALTERNATIVES";

		/// <summary>
		/// The field property <c>PageIndex</c> which contains the zero-based index of the page where the field has been extracted.
		/// </summary>
		public const string FieldPropertyPageIndex = "PAGEINDEX";

		/// <summary>
		/// The field property <c>ForcedValid</c> false if field is marked for review, otherwise true.
		/// </summary>
		public const string FieldPropertyForcedValid = "FORCEDVALID";
		
		/// <summary>
		/// The field property <c>Left</c> which contains the x-coordinate of the value rectangle.
		/// </summary>
		public const string FieldPropertyLeft = "LEFT";

		/// <summary>
		/// The field property <c>Top</c> which contains the y-coordinate of the value rectangle.
		/// </summary>
		public const string FieldPropertyTop = "TOP";

		/// <summary>
		/// The field property <c>Width</c> which contains the width of the value rectangle.
		/// </summary>
		public const string FieldPropertyWidth = "WIDTH";

		/// <summary>
		/// The field property <c>Height</c> which contains the height of the value rectangle.
		/// </summary>
		public const string FieldPropertyHeight = "HEIGHT";

		/// <summary>
		/// The field property <c>DateValue</c> which contains the datetime value of the field.
		/// </summary>
		public const string FieldPropertyDateValue = "DATEVALUE";

		/// <summary>
		/// The field property <c>DoubleValue</c> which contains the floating point value of the field.
		/// </summary>
		public const string FieldPropertyDoubleValue = "DOUBLEVALUE";

		/// <summary>
		/// The field property <c>ValidatedText</c> which contains the validated text (e.g. corrected by a human operator).
		/// </summary>
		public const string FieldPropertyValidatedText = "VALIDATEDTEXT";
		
		/// <summary>
		/// The field property <c>StringTag</c> which contains the additional textual tag (name) of the field.
		/// </summary>
		public const string FieldPropertyStringTag = "STRINGTAG";

		/// <summary>
		/// The field property <c>Tag</c> which contains the additional integer tag of the field.
		/// </summary>
		public const string FieldPropertyTag = "TAG";

		/// <summary>
		/// The field property <c>Sum</c> which contains the sum of all values in a complex table field's column.
		/// </summary>
		public const string FieldPropertyTableColumnSum = "SUM";

		/// <summary>
		/// The field property <c>SuppressTraining</c> which prevents invalid values to be passed to training.
		/// </summary>
		public const string FieldPropertySuppressTraining = "SUPPRESSTRAINING";

		/// <summary>
		/// The field property <c>TrainingNeeded</c> which indicates that automatic training is requested for this field.
		/// </summary>
		public const string FieldPropertyTrainingNeeded = "TRAININGNEEDED";

		/// <summary>
		/// The field property <c>UseForStatistics</c> which determines whether invalid values are passed to statistics.
		/// </summary>
		public const string FieldPropertyUseForStatistics = "USEFORSTATISTICS";

		/// <summary>
		/// The field property <c>DefaultValue</c> which contains the default string value for the field.
		/// </summary>
		public const string FieldPropertyDefaultValue = "DEFAULTVALUE";

		/// <summary>
		/// The field property <c>ForcedValidDescription</c> which contains the reason why review was forced valid.
		/// </summary>
		public const string FieldPropertyForcedValidDescription = "FORCEDVALIDDESCRIPTION";

		/// <summary>
		/// The field property <c>Inherited</c> which indicates that the field was inherited by another field.
		/// </summary>
		public const string FieldPropertyInherited = "INHERITED";

		/// <summary>
		/// The field property <c>Level</c> which indicates hierarchical level of the field.
		/// </summary>
		public const string FieldPropertyLevel = "LEVEL";

		/// <summary>
		/// The field property <c>OriginalHeight</c> which contains the height of the value rectangle in original conditions.
		/// </summary>
		public const string FieldPropertyOriginalHeight = "ORIGINALHEIGHT";

		/// <summary>
		/// The field property <c>OriginalLeft</c> which contains the x-coordinate of the value rectangle in original conditions.
		/// </summary>
		public const string FieldPropertyOriginalLeft = "ORIGINALLEFT";

		/// <summary>
		/// The field property <c>OriginalPageIndex</c> which contains the zero-based index of the page where field was extracted in original conditions.
		/// </summary>
		public const string FieldPropertyOriginalPageIndex = "ORIGINALPAGEINDEX";

		/// <summary>
		/// The field property <c>OriginalText</c> which contains the original untouched field value.
		/// </summary>
		public const string FieldPropertyOriginalText = "ORIGINALTEXT";

		/// <summary>
		/// The field property <c>OriginalTop</c> which contains the y-coordinate of the value rectangle in original conditions.
		/// </summary>
		public const string FieldPropertyOriginalTop = "ORIGINALTOP";

		/// <summary>
		/// The field property <c>OriginalValid</c> which contains the original <see cref="FieldPropertyValid"/> value.
		/// </summary>
		public const string FieldPropertyOriginalValid = "ORIGINALVALID";

		/// <summary>
		/// The field property <c>OriginalVerified</c> which contains the original <see cref="FieldPropertyVerified"/> value.
		/// </summary>
		public const string FieldPropertyOriginalVerified = "ORIGINALVERIFIED";

		/// <summary>
		/// The field property <c>OriginalWidth</c> which contains the width of the value rectangle in original conditions.
		/// </summary>
		public const string FieldPropertyOriginalWidth = "ORIGINALWIDTH";

		/// <summary>
		/// The field property <c>Preserve</c> which determines whether the field will be overwritten in the result data packet.
		/// </summary>
		public const string FieldPropertyPreserve = "PRESERVE";

		/// <summary>
		/// The field property <c>Type</c> which contains the identifier of the type of the field.
		/// </summary>
		public const string FieldPropertyType = "TYPE";

		/// <summary>
		/// The field property <c>UseInVerification</c> which determines whether the field is displayed for verification.
		/// </summary>
		public const string FieldPropertyUseInVerification = "USEINVERIFICATION";

		/// <summary>
		/// The field property <c>VerificationMode</c> which contains the <see cref="VerificationMode"/>.
		/// </summary>
		public const string FieldPropertyVerificationMode = "VERIFICATIONMODE";

		#region Table Fields

		/// <summary>
		/// The field property <c>TableColumns</c> which contains the table columns and attributes.
		/// </summary>
		public const string FieldPropertyTableColumns = "TABLECOLUMNS";

		/// <summary>
		/// The field property <c>TableEndPage</c> which contains the index of the last page with the table data fields.
		/// </summary>
		public const string FieldPropertyTableEndPage = "TABLEENDPAGE";

		/// <summary>
		/// The field property <c>TableErrorDescription</c> which contains error message explaining why the table field has failed.
		/// </summary>
		public const string FieldPropertyTableErrorDescription = "TABLEERRORDESCRIPTION";

		/// <summary>
		/// The field property <c>TablePageRectangles</c> which contains the page rectangles of the table's bounding region.
		/// </summary>
		public const string FieldPropertyTablePageRectangles = "TABLEPAGERECTANGLES";

		/// <summary>
		/// The field property <c>TableRowCount</c> which contains the number of table rows (without the header row).
		/// </summary>
		public const string FieldPropertyTableRowCount = "TABLEROWCOUNT";

		/// <summary>
		/// The field property <c>TableRows</c> which contains the table rows.
		/// </summary>
		public const string FieldPropertyTableRows = "TABLEROWS";

		/// <summary>
		/// The field property <c>TableStartPage</c> which contains the index of the first page with the table data fields.
		/// </summary>
		public const string FieldPropertyTableStartPage = "TABLESTARTPAGE";

		/// <summary>
		/// The field property <c>TableTag</c> which contains the tag of the table.
		/// </summary>
		public const string FieldPropertyTableTag = "TABLETAG";

		#endregion

		#endregion

		/// <summary>
		/// Id for has rejections field.
		/// </summary>
		public const string CaptureSystemFieldHasRejectionsId = "A26F4EB254824DBFB181B698AAE15605";

		/// <summary>
		/// Id for rejected by failure field.
		/// </summary>
		public const string CaptureSystemFieldRejectedByFailureId = "E98B7081499C4DF1A3CD89288FEF376B";

		/// <summary>
		/// Id for has unclassified document field.
		/// </summary>
		public const string CaptureSystemFieldHasUnclassifiedDocumentId = "36552A20B39F462796EA8696423C6941";

		/// <summary>
		/// Id for hierarchy has unclassified document field.
		/// </summary>
		public const string CaptureSystemFieldHierarchyHasUnclassifiedDocumentId = "72251C4BB43F493EB9CB3D4C481E1858";

		/// <summary>
		/// Id for has unconfidently classified document field.
		/// </summary>
		public const string CaptureSystemFieldHasUnconfidentlyClassifiedDocumentId = "C023A5C2DB3C43A5BB6114F0BC3677F4";

		/// <summary>
		/// Id for hierarchy has unconfidently classified document field.
		/// </summary>
		public const string CaptureSystemFieldHierarchyHasUnconfidentlyClassifiedDocumentId = "8134B6AF43894633B7296D3E473328F4";

		/// <summary>
		/// Id for has invalid document document field.
		/// </summary>
		public const string CaptureSystemFieldHasInvalidDocumentId = "AB625487C84E4A4AB42B62A57B419E4A";

		/// <summary>
		/// Constant for number of subfolders in folder Id.
		/// </summary>
		public const string CaptureSystemFieldNoOfSubfoldersId = "A418CE58833E44518DDEC8374551C9DA";

		/// <summary>
		/// Constant for pages Id.
		/// </summary>
		public const string DocumentPages = "81B878806BE04AF487871A477513255D";

		/// <summary>
		/// Constant for document page words Id.
		/// </summary>
		public const string DocumentPageWords = PageWordsId;

		/// <summary>
		/// The constant for layout height.
		/// </summary>
		public const string LayoutHeight = FieldAttributeHeight;

		/// <summary>
		/// The constant for layout width.
		/// </summary>
		public const string LayoutWidth = FieldAttributeWidth;

		/// <summary>
		/// The constant for layout top.
		/// </summary>
		public const string LayoutTop = FieldAttributeTop;

		/// <summary>
		/// The constant for layout left.
		/// </summary>
		public const string LayoutLeft = FieldAttributeLeft;

		/// <summary>
		/// Constant for confidence.
		/// </summary>
		public const string Confidence = FieldAttributeConfidence;

		/// <summary>
		/// Constant for pageIndex.
		/// </summary>
		public const string PageIndex = FieldAttributePageIndex;

		/// <summary>
		/// Constant for errorDescription.
		/// </summary>
		public const string ErrorDescription = CaptureSystemFieldErrorDescriptionId;

		/// <summary>
		/// Constant for field value.
		/// </summary>
		public const string FieldAttributeValue = "0B8889DC16EA4F32AFFED1A48E49A720";

		/// <summary>
		/// Text constant for FieldAlternatives.
		/// </summary>
		public const string FieldAlternativesText = "Field Alternatives";

		/// <summary>
		/// Text constant for field property InstanceID.
		/// </summary>
		public const string CaptureSystemFieldInstanceId = "InstanceID";

		/// <summary>
		/// Text constant for field property Name.
		/// </summary>
		public const string CaptureSystemFieldNameText = "Name";

		/// <summary>
		/// Text constant for field property Type.
		/// </summary>
		public const string CaptureSystemFieldTypeText = "Type";

		/// <summary>
		/// Text constant for field property TypeId.
		/// </summary>
		public const string CaptureSystemFieldTypeIdText = "TypeId";

		/// <summary>
		/// Text constant for field property Documents.
		/// </summary>
		public const string CaptureSystemFieldDocumentsText = "Documents";

		/// <summary>
		/// Text constant for field property Folders.
		/// </summary>
		public const string CaptureSystemFieldFoldersText = "Folders";

		/// <summary>
		/// Text constant for field property Valid.
		/// </summary>
		public const string CaptureSystemFieldValidText = "Valid";

		/// <summary>
		/// Text constant for field property Verified.
		/// </summary>
		public const string CaptureSystemFieldVerifiedText = "Verified";

		/// <summary>
		/// Text constant for field property HasRejections.
		/// </summary>
		public const string CaptureSystemFieldHasRejectionsText = "HasRejections";

		/// <summary>
		/// Text constant for field property RejectedByFailure.
		/// </summary>
		public const string CaptureSystemFieldRejectedByFailureText = "RejectedByFailure";

		/// <summary>
		/// Text constant for field property NamePatternCustomText.
		/// </summary>
		public const string CaptureSystemFieldNamePatternCustomText = "NamePatternCustomText";

		/// <summary>
		/// Text constant for field property HasUnclassifiedDocument.
		/// </summary>
		public const string CaptureSystemFieldHasUnclassifiedDocumentText = "HasUnclassifiedDocument";

		/// <summary>
		/// Text constant for field property HierarchyHasUnclassifiedDocument.
		/// </summary>
		public const string CaptureSystemFieldHierarchyHasUnclassifiedDocumentText = "HierarchyHasUnclassifiedDocument";

		/// <summary>
		/// Text constant for field property HasUnconfidentlyClassifiedDocument.
		/// </summary>
		public const string CaptureSystemFieldHasUnconfidentlyClassifiedDocumentText = "HasUnconfidentlyClassifiedDocument";

		/// <summary>
		/// Text constant for field property HierarchyHasUnconfidentlyClassifiedDocument.
		/// </summary>
		public const string CaptureSystemFieldHierarchyHasUnconfidentlyClassifiedDocumentText = "HierarchyHasUnconfidentlyClassifiedDocument";

		/// <summary>
		/// Text constant for field property HasInvalidDocument.
		/// </summary>
		public const string CaptureSystemFieldHasInvalidDocumentText = "HasInvalidDocument";

		/// <summary>
		/// Text constant for field property ClassificationConfident.
		/// </summary>
		public const string CaptureSystemFieldClassificationConfident = "ClassificationConfident";

		/// <summary>
		/// Text constant for field property ErrorDescription.
		/// </summary>
		public const string CaptureSystemFieldErrorDescription = "ErrorDescription";

		/// <summary>
		/// Text constant for field property IsReadOnly.
		/// </summary>
		public const string CaptureSystemFieldIsReadOnly = "IsReadOnly";

		/// <summary>
		/// Text constant for field property NoOfDocuments.
		/// </summary>
		public const string CaptureSystemFieldNoOfDocuments = "NoOfDocuments";

		/// <summary>
		/// Text constant for field property NoOfSubfolders.
		/// </summary>
		public const string CaptureSystemFieldNoOfSubfolders = "NoOfSubfolders";

		/// <summary>
		/// Text constant for field property NoOfPages.
		/// </summary>
		public const string CaptureSystemFieldNoOfPages = "NoOfPages";

		/// <summary>
		/// Text constant for field property OnlineLearningComments.
		/// </summary>
		public const string CaptureSystemFieldOnlineLearningComments = "OnlineLearningComments";

		/// <summary>
		/// Text constant for field property FileName.
		/// </summary>
		public const string CaptureSystemFieldFileNameComments = "FileName";

		/// <summary>
		/// Text constant for field property CurrentDate.
		/// </summary>
		public const string CaptureSystemFieldCurrentDateComments = "CurrentDate";

		/// <summary>
		/// Text constant for field property CurrentTime.
		/// </summary>
		public const string CaptureSystemFieldCurrentTimeComments = "CurrentTime";

		/// <summary>
		/// Text constant for field property CurrentUTCDate.
		/// </summary>
		public const string CaptureSystemFieldCurrentUtcDateComments = "CurrentUTCDate";

		/// <summary>
		/// Text constant for field property CurrentUTCTime.
		/// </summary>
		public const string CaptureSystemFieldCurrentUtcTimeComments = "CurrentUTCTime";

		/// <summary>
		/// Text constant for field property OnlineLearningOptions.
		/// </summary>
		public const string CaptureSystemFieldOnlineLearningOptions = "OnlineLearningOptions";

		/// <summary>
		/// Text constant for field property ParentID.
		/// </summary>
		public const string CaptureSystemFieldParentId = "ParentID";

		/// <summary>
		/// Text constant for field property RejectionReason.
		/// </summary>
		public const string CaptureSystemFieldRejectionReason = "RejectionReason";

		/// <summary>
		/// Text constant for field property RepositoryDocumentId.
		/// </summary>
		public const string CaptureSystemFieldRepositoryDocumentId = "RepositoryDocumentId";

		/// <summary>
		/// Text constant for field property ReviewForcedValid.
		/// </summary>
		public const string CaptureSystemFieldReviewForcedValid = "ReviewForcedValid";

		/// <summary>
		/// Text constant for field property ReviewValid.
		/// </summary>
		public const string CaptureSystemFieldReviewValid = "ReviewValid";

		/// <summary>
		/// Get rendition name from number.
		/// </summary>
		/// <param name="renditionNumber"> Number of rendition</param>
		/// <returns> Rendition name </returns>
		public static string GetRenditionNameFromNumber(short renditionNumber)
		{
			// Zero is SourceImageRenditionNumber, so the source image and negative numbers have no
			// rendition name and the caller gets null.
			if (renditionNumber <= 0)
			{
				return null;
			}

			// For example, 3 gives "RENDITION_3".
			return RenditionName + renditionNumber.ToString();
		}

		/// <summary>
		/// Gets the Document type system field summary collection.
		/// </summary>
		/// <param name="fieldsSummary">Collection of <see cref="FieldSummary"/>. If it is null an empty one will be created.</param>
		/// <returns>Modified <paramref name="fieldsSummary"/> collection with document type system fields.</returns>
		public static FieldSummaryCollection GetDocumentTypeSystemFieldSummaryCollection(FieldSummaryCollection fieldsSummary)
		{
			// A null argument gets a new collection, so the result is never null.
			if (fieldsSummary == null)
			{
				fieldsSummary = new FieldSummaryCollection();
			}

			// Entries are appended to what the caller passed, and nothing is deduplicated. Calling
			// this twice on one collection adds every system field twice. Cloning keeps callers
			// from editing the shared static templates.
			fieldsSummary.AddRange(DocumentFieldSummaries.Select(s => (FieldSummary)s.Clone()));
			return fieldsSummary;
		}

		/// <summary>
		/// Gets the ExportConnectorGaltarixValues system field summary collection.
		/// </summary>
		/// <param name="fieldsSummary">Collection of <see cref="FieldSummary"/>. If it is null an empty one will be created.</param>
		/// <returns>Modified <paramref name="fieldsSummary"/> collection with ExportConnectorGaltarixValues system fields.</returns>
		public static FieldSummaryCollection GetExportConnectorValuesFieldSummaryCollection(FieldSummaryCollection fieldsSummary)
		{
			// A null argument gets a new collection, so the result is never null.
			if (fieldsSummary == null)
			{
				fieldsSummary = new FieldSummaryCollection();
			}

			// The clones keep the shared static templates unchanged when callers edit the result.
			fieldsSummary.AddRange(ExportConnectorGaltarixValuesFieldSummaries.Select(s => (FieldSummary)s.Clone()));
			// The sort runs over the whole collection, including any entries the caller passed in,
			// so their original order is lost. DisplayName is compared ordinal and
			// case-insensitive, so "name" and "Name" sort together without culture rules.
			fieldsSummary.Sort((v1, v2) => string.Compare(v1.DisplayName, v2.DisplayName, StringComparison.OrdinalIgnoreCase));
			return fieldsSummary;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a Common Method")]
		public static FieldGroup GetDocumentTypeSystemFieldGroup()
		{
			// A new group is built on every call, so callers may edit it without affecting other
			// callers.
			FieldGroup systemFieldGroup = new FieldGroup();
			systemFieldGroup.Identity = new FieldGroupIdentity();
			// The document and folder system groups share this group id and the name "System".
			systemFieldGroup.Identity.Id = CaptureConfigurationConstants.CaptureSystemFieldGroupId;
			systemFieldGroup.Name = CaptureConfigurationConstants.CaptureSystemGroup;
			// The fields come from the static DocumentCaptureFields list built from
			// DocumentFieldSummaries.
			systemFieldGroup.Fields = GetDocumentTypeSystemFields();
			// Empty collections are set so consumers can enumerate them without null checks.
			systemFieldGroup.ImageRedactionZones = new ImageRedactionZoneCollection();
			systemFieldGroup.ResourceACL = new ResourceIdentityCollection();
			var resourceIdentity = new ResourceIdentity();
			// This fixed resource id is paired with the name "Everyone" and the GroupOfWorkers
			// type. The folder group uses the same entry.
			resourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
			resourceIdentity.Name = "Everyone";
			resourceIdentity.ResourceType = ResourceType.GroupOfWorkers;
			systemFieldGroup.ResourceACL.Add(resourceIdentity);
			return systemFieldGroup;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a Common Method")]
		public static CaptureFieldCollection GetDocumentTypeSystemFields()
		{
			return new CaptureFieldCollection(DocumentCaptureFields);
		}

		/// <summary>
		/// Method to determine if a property is an array.
		/// </summary>
		/// <param name="fieldId">Id of the property to test</param>
		/// <param name="isFolder">Whether the field id refers to a folder field.</param>
		/// <returns>True if the property is an array</returns>
		public static bool IsArraySystemField(string fieldId, bool isFolder)
		{
			// The summary list is rebuilt on every call. Nothing is cached, so each lookup pays
			// for building it.
			var miiaSystemFields = new FieldSummaryCollection();

			if (isFolder)
			{
				// On the folder side, only Documents and Folders are Complex, so only those two
				// ids return true.
				miiaSystemFields = GetFolderTypeSystemFieldSummaryCollection(miiaSystemFields);
			}
			else
			{
				// On the document side, Fields, ClassificationResults, Pages and Patchcodes are
				// Complex and ExtensionNames is Array. Barcodes is DataObject, so it returns
				// false.
				miiaSystemFields = GetDocumentTypeSystemFieldSummaryCollection(miiaSystemFields);
			}

            // An id that is unknown or null matches no entry, so the result is false.
            return miiaSystemFields.FirstOrDefault(x => x.Id == fieldId && (x.FieldType == VariableType.Complex || x.FieldType == VariableType.Array)) != null;
		}


		/// <summary>
		/// Gets the Folder type system field summary collection.
		/// </summary>
		/// <param name="fieldsSummary">Collection of <see cref="FieldSummary"/>. If it is null an empty one will be created.</param>
		/// <returns>Modified <paramref name="fieldsSummary"/> collection with folder type system fields.</returns>
		public static FieldSummaryCollection GetFolderTypeSystemFieldSummaryCollection(FieldSummaryCollection fieldsSummary)
		{
			// A null argument gets a new collection. Otherwise the folder fields are appended to
			// the caller's entries without deduplication.
			if (fieldsSummary == null)
			{
				fieldsSummary = new FieldSummaryCollection();
			}

			// Each entry gets a new FieldSummary, because the local variable is reassigned before
			// every Add. Reusing one instance would make every entry share the last values set.
			var fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldInstanceIDId;
			fieldSummary.Name = CaptureSystemFieldInstanceId;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.String;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldNameId;
			fieldSummary.Name = CaptureSystemFieldNameText;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.String;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldIdForTypeName;
			fieldSummary.Name = CaptureSystemFieldTypeText;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.String;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldParentIDId;
			fieldSummary.Name = CaptureSystemFieldParentId;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.String;
			fieldsSummary.Add(fieldSummary);

			// Number counts are typed Long here. GetFolderTypeSystemFields declares the same id as
			// CaptureFieldType.Number, which converts to Double.
			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldNoOfDocumentsId;
			fieldSummary.Name = CaptureSystemFieldNoOfDocuments;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.Long;
			fieldsSummary.Add(fieldSummary);

			// Documents and Folders are Complex here, and IsArraySystemField depends on that. The
			// matching capture fields are Table.
			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldDocumentsId;
            fieldSummary.Name = CaptureSystemFieldDocumentsText;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.Complex;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldFoldersId;
            fieldSummary.Name = CaptureSystemFieldFoldersText;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.Complex;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldNoOfSubfoldersId;
			fieldSummary.Name = CaptureSystemFieldNoOfSubfolders;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.Long;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
            fieldSummary.Id = CaptureSystemFieldValidId;
            fieldSummary.Name = CaptureSystemFieldValidText;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.Bool;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
            fieldSummary.Id = CaptureSystemFieldErrorDescriptionId;
            fieldSummary.Name = CaptureSystemFieldErrorDescription;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.String;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldReviewValidId;
			fieldSummary.Name = CaptureSystemFieldReviewValid;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.Bool;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
            fieldSummary.Id = CaptureSystemFieldReviewForcedValidId;
			fieldSummary.Name = CaptureSystemFieldReviewForcedValid;
			fieldSummary.DisplayName = fieldSummary.Name;
            fieldSummary.FieldType = VariableType.Bool;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
            fieldSummary.Id = CaptureSystemFieldVerifiedId;
            fieldSummary.Name = CaptureSystemFieldVerifiedText;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.Bool;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldHasRejectionsId;
			fieldSummary.Name = CaptureSystemFieldHasRejectionsText;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.Bool;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldRejectedByFailureId;
			fieldSummary.Name = CaptureSystemFieldRejectedByFailureText;
			fieldSummary.DisplayName = fieldSummary.Name;
            fieldSummary.FieldType = VariableType.Bool;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldNamePatternCustomTextId;
			fieldSummary.Name = CaptureSystemFieldNamePatternCustomText;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.String;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldHasUnclassifiedDocumentId;
			fieldSummary.Name = CaptureSystemFieldHasUnclassifiedDocumentText;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.Bool;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldHierarchyHasUnclassifiedDocumentId;
			fieldSummary.Name = CaptureSystemFieldHierarchyHasUnclassifiedDocumentText;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.Bool;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldHasUnconfidentlyClassifiedDocumentId;
			fieldSummary.Name = CaptureSystemFieldHasUnconfidentlyClassifiedDocumentText;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.Bool;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldHierarchyHasUnconfidentlyClassifiedDocumentId;
			fieldSummary.Name = CaptureSystemFieldHierarchyHasUnconfidentlyClassifiedDocumentText;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.Bool;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = CaptureSystemFieldHasInvalidDocumentId;
			fieldSummary.Name = CaptureSystemFieldHasInvalidDocumentText;
			fieldSummary.DisplayName = fieldSummary.Name;
			fieldSummary.FieldType = VariableType.Bool;
			fieldsSummary.Add(fieldSummary);

			// CreatedAt and LastAccessedAt come last, in the same order as in
			// GetFolderTypeSystemFields.
			fieldSummary = new FieldSummary();
			fieldSummary.Id = CreatedAt.Key;
			fieldSummary.Name = CreatedAt.Value;
			fieldSummary.DisplayName = CreatedAt.Value;
			fieldSummary.FieldType = VariableType.Date;
			fieldsSummary.Add(fieldSummary);

			fieldSummary = new FieldSummary();
			fieldSummary.Id = LastAccessedAt.Key;
			fieldSummary.Name = LastAccessedAt.Value;
			fieldSummary.DisplayName = LastAccessedAt.Value;
			fieldSummary.FieldType = VariableType.Date;
			fieldsSummary.Add(fieldSummary);

			return fieldsSummary;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a Common Method")]
		public static FieldGroup GetFolderTypeSystemFieldGroup()
		{
			// A new group is built on every call. It has the same group id, name and ACL entry as
			// the document system group.
			FieldGroup systemFieldGroup = new FieldGroup();
			systemFieldGroup.Identity = new FieldGroupIdentity();
			systemFieldGroup.Identity.Id = CaptureConfigurationConstants.CaptureSystemFieldGroupId;
			systemFieldGroup.Name = CaptureConfigurationConstants.CaptureSystemGroup;
			// The field list is rebuilt on every call by GetFolderTypeSystemFields.
			systemFieldGroup.Fields = GetFolderTypeSystemFields();
			systemFieldGroup.ImageRedactionZones = new ImageRedactionZoneCollection();
			systemFieldGroup.ResourceACL = new ResourceIdentityCollection();
			var resourceIdentity = new ResourceIdentity();
			resourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
			resourceIdentity.Name = "Everyone";
			resourceIdentity.ResourceType = ResourceType.GroupOfWorkers;
			systemFieldGroup.ResourceACL.Add(resourceIdentity);
			return systemFieldGroup;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a Common Method")]
		public static CaptureFieldCollection GetFolderTypeSystemFields()
		{
			// This list includes TypeId (CaptureSystemFieldIdForTypeId).
			// IsFolderFieldAllowedToUpdate and GetFolderSystemFieldIds both derive their folder
			// ids from this list.
			var systemFields = new List<CaptureField>
			                   {
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldInstanceIDId,
				                                   CaptureSystemFieldInstanceId,
				                                   CaptureFieldType.Text),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldNameId, CaptureSystemFieldNameText, CaptureFieldType.Text),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldIdForTypeName,
				                                   CaptureSystemFieldTypeText,
				                                   CaptureFieldType.Text),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldIdForTypeId,
				                                   CaptureSystemFieldTypeIdText,
				                                   CaptureFieldType.Text),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldParentIDId, CaptureSystemFieldParentId, CaptureFieldType.Text),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldNoOfDocumentsId,
				                                   CaptureSystemFieldNoOfDocuments,
				                                   CaptureFieldType.Number),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldDocumentsId,
				                                   CaptureSystemFieldDocumentsText,
				                                   CaptureFieldType.Table),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldNoOfSubfoldersId,
				                                   CaptureSystemFieldNoOfSubfolders,
				                                   CaptureFieldType.Number),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldFoldersId,
				                                   CaptureSystemFieldFoldersText,
				                                   CaptureFieldType.Table),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldValidId, CaptureSystemFieldValidText, CaptureFieldType.Boolean),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldErrorDescriptionId,
				                                   CaptureSystemFieldErrorDescription,
				                                   CaptureFieldType.Text),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldReviewValidId,
				                                   CaptureSystemFieldReviewValid,
				                                   CaptureFieldType.Boolean),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldReviewForcedValidId,
				                                   CaptureSystemFieldReviewForcedValid,
				                                   CaptureFieldType.Boolean),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldVerifiedId,
				                                   CaptureSystemFieldVerifiedText,
				                                   CaptureFieldType.Boolean),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldHasRejectionsId,
				                                   CaptureSystemFieldHasRejectionsText,
				                                   CaptureFieldType.Boolean),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldRejectedByFailureId,
				                                   CaptureSystemFieldRejectedByFailureText,
				                                   CaptureFieldType.Boolean),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldNamePatternCustomTextId,
				                                   CaptureSystemFieldNamePatternCustomText,
				                                   CaptureFieldType.Text),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldHasUnclassifiedDocumentId,
				                                   CaptureSystemFieldHasUnclassifiedDocumentText,
				                                   CaptureFieldType.Boolean),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldHierarchyHasUnclassifiedDocumentId,
				                                   CaptureSystemFieldHierarchyHasUnclassifiedDocumentText,
				                                   CaptureFieldType.Boolean),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldHasUnconfidentlyClassifiedDocumentId,
				                                   CaptureSystemFieldHasUnconfidentlyClassifiedDocumentText,
				                                   CaptureFieldType.Boolean),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldHierarchyHasUnconfidentlyClassifiedDocumentId,
				                                   CaptureSystemFieldHierarchyHasUnconfidentlyClassifiedDocumentText,
				                                   CaptureFieldType.Boolean),
				                   new SimpleField(CaptureConfigurationConstants.CaptureSystemFieldHasInvalidDocumentId,
				                                   CaptureSystemFieldHasInvalidDocumentText,
				                                   CaptureFieldType.Boolean)
			                   };

			// The key/value pairs are static readonly fields, not constants, so they are appended
			// after the list initializer by reusing one local.
			var kvp = CaptureConfigurationConstants.CreatedAt;
			systemFields.Add(new SimpleField(kvp.Key, kvp.Value, CaptureFieldType.Date));
			kvp = CaptureConfigurationConstants.LastAccessedAt;
			systemFields.Add(new SimpleField(kvp.Key, kvp.Value, CaptureFieldType.Date));

			return new CaptureFieldCollection(systemFields);
		}

		/// <summary>
		/// Get the id's of system fields.
		/// </summary>
		/// <returns>array of system field ids</returns>
		public static string[] GetFolderSystemFieldIds()
		{
			// The folder field list is rebuilt on every call.
			return GetFolderTypeSystemFields().Select(property => (property.Identity.Id)).ToArray();
		}

		/// <summary>
		/// Gets Page System Fields.
		/// </summary>
		/// <returns> Returns Collection of Page System Field</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a Common Method")]
		public static CaptureFieldCollection GetPageSystemFields()
		{
			// Page fields are built new on every call. Several names come from localized Strings,
			// so those names depend on the current UI culture, while the others are fixed
			// constants.
			var captureFields = new CaptureFieldCollection();

			SimpleField simpleField = new SimpleField();
			// The new SimpleField must already have an Identity, because only its Id is set here.
			simpleField.Identity.Id = PageImageId;
			simpleField.Name = Strings.GetString(StringName.TextImage);
			captureFields.Add(simpleField);

			simpleField = new SimpleField();
			simpleField.Identity.Id = PageSheetId;
			simpleField.Name = Strings.GetString(StringName.TextSheet);
			captureFields.Add(simpleField);

			simpleField = new SimpleField();
			simpleField.Identity.Id = MimeTypeId;
			simpleField.Name = Strings.GetString(StringName.TextMIMEType);
			captureFields.Add(simpleField);

			simpleField = new SimpleField();
			simpleField.Identity.Id = PageHorizontalResolutionId;
			simpleField.Name = PageHorizontalResolution;
			captureFields.Add(simpleField);

			simpleField = new SimpleField();
			simpleField.Identity.Id = PageVerticalResolutionId;
			simpleField.Name = PageVerticalResolution;
			captureFields.Add(simpleField);

			simpleField = new SimpleField();
			simpleField.Identity.Id = PageRotationTypeId;
			simpleField.Name = Strings.GetString(StringName.TextRotationType);
			captureFields.Add(simpleField);

			simpleField = new SimpleField();
			simpleField.Identity.Id = PageBarcodesId;
			simpleField.Name = Strings.GetString(StringName.TextBarcodes);
			captureFields.Add(simpleField);

			simpleField = new SimpleField();
			simpleField.Identity.Id = PagePatchcodesId;
			simpleField.Name = Strings.GetString(StringName.TextPatchcodes);
			captureFields.Add(simpleField);

			simpleField = new SimpleField();
			simpleField.Identity.Id = PageAnnotationsId;
			simpleField.Name = Strings.GetString(StringName.TextAnnotations);
			captureFields.Add(simpleField);

			simpleField = new SimpleField();
			// Page height and width reuse the field attribute ids FieldAttributeHeight and
			// FieldAttributeWidth, so they are the same ids as HeightId and WidthId.
			simpleField.Identity.Id = LayoutHeightId;
			simpleField.Name = Strings.GetString(StringName.TextHeight);
			captureFields.Add(simpleField);

			simpleField = new SimpleField();
			simpleField.Identity.Id = LayoutWidthId;
			simpleField.Name = Strings.GetString(StringName.TextWidth);
			captureFields.Add(simpleField);

			simpleField = new SimpleField();
			simpleField.Identity.Id = PageImprintedTextId;
			simpleField.Name = PageImprintedText;
			captureFields.Add(simpleField);

			simpleField = new SimpleField();
			simpleField.Identity.Id = PageVrsProcessedId;
			simpleField.Name = PageVrsProcessed;
			captureFields.Add(simpleField);

			simpleField = new SimpleField();
			simpleField.Identity.Id = PageIsFrontId;
			simpleField.Name = PageIsFront;
			captureFields.Add(simpleField);

			simpleField = new SimpleField();
			simpleField.Identity.Id = PageWordsId;
			simpleField.Name = Strings.GetString(StringName.TextWords);
			captureFields.Add(simpleField);

			return captureFields;
		}

		/// <summary>
		/// Gets the System fields Ids List.
		/// </summary>
		/// <returns>System fields Ids list.</returns>
		public static string[] GetSystemFieldIds()
		{
			// The shared array is returned, not a copy. It holds the ids of DocumentFieldSummaries
			// only, not the folder ids.
			return SystemFieldIds;
		}

		/// <summary>
		/// An id counts as a system field when, after splitting on '_', it has 32-character parts
		/// (the length of FieldAttributeHeight). Two or more such parts return true at once. A
		/// single part must match a document or folder system id, case-insensitively. Ids of 30
		/// characters or fewer, and null, are never system fields.
		/// </summary>
		public static bool IsSystemField(string fieldId)
		{
			// Check the system fields which doesn't have the variable id's
			if (fieldId != null && fieldId.Length > 30)
			{
				// The document and folder ids are merged on every call, and Union drops
				// duplicates.
				var systemFieldIds = GetSystemFieldIds();
				var folderSystemFieldIds = GetFolderSystemFieldIds();
				systemFieldIds = systemFieldIds.Union(folderSystemFieldIds).ToArray();

				// if any part matches any other systemfield Id then this is a system field
				var fieldParts = fieldId.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries).Where(splittedString => splittedString.Length == FieldAttributeHeight.Length);
				// For example, "VAR_" followed by a 32-character id gives one part, because "VAR"
				// is too short to count. That one part is then looked up.
				if (fieldParts.Count() > 0)
				{
					// Two 32-character parts are taken as variableId_fieldId and return true
					// without any lookup.
					if (fieldParts.Count() != 1)
					{
						return true;
					}

					foreach (var systemFieldId in systemFieldIds)
					{
						// The comparison ignores case, so a lower-case copy of a system id still
						// matches.
						if (string.Compare(fieldParts.First(), systemFieldId, StringComparison.OrdinalIgnoreCase) == 0)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Converts the given <see cref="CaptureFieldType"/> to <see cref="SimpleVariableType"/>.
		/// </summary>
		/// <param name="captureFieldType"><see cref="CaptureFieldType"/> is an enumerator.</param>
		/// <returns><see cref="SimpleVariableType"/> which is an enumerator of the Class <see cref="Variable"/>.</returns>
		public static SimpleVariableType ConvertToVariableFromCaptureFieldType(CaptureFieldType captureFieldType)
		{
			// Types not listed fall back to String.
			switch (captureFieldType)
			{
				case CaptureFieldType.Text:
				// Choice values are stored as text.
				case CaptureFieldType.Choice:
					return SimpleVariableType.String;
				case CaptureFieldType.Boolean:
					return SimpleVariableType.Bool;
				case CaptureFieldType.Table:
					// Tables map to Complex, the same as the folder Documents and Folders
					// summaries.
					return SimpleVariableType.Complex;
				case CaptureFieldType.Date:
					return SimpleVariableType.Date;
				case CaptureFieldType.Number:
					// Every Number becomes Double, including counts such as NoOfDocuments.
					return SimpleVariableType.Double;
				default:
					return SimpleVariableType.String;
			}
		}

		/// <summary>
		/// Gets the mapped System field.
		/// </summary>
		/// <param name="fieldId">The field id.</param>
		/// <param name="variableId">The variable id.</param>
		/// <param name="systemFields">The system fields.</param>
		/// <returns>If found field, else <code>null</code></returns>
		public static FieldSummary GetMappedSystemField(string fieldId, string variableId, FieldSummaryCollection systemFields)
		{
			// Mapped ids have the form variableId + "_" + systemFieldId, so an id of 30 characters
			// or fewer cannot hold a 32-character system id and returns null.
			if (fieldId == null || fieldId.Length <= 30)
			{
				return null;
			}

			// For example, variable "V1" and system id X match only the exact fieldId "V1_X". The
			// match is case-sensitive.
			var varPrefix = variableId + "_";
			var field = systemFields.FirstOrDefault(x => varPrefix + x.Id == fieldId);
			if (field != null)
			{
				return field;
			}

			return null;
		}

		/// <summary>
		/// Method to determine if a document field is allowed to be updated.
		/// </summary>
		/// <param name="fieldId">If of the field to be updated.</param>
		/// <returns>True if the field is allowed to update.</returns>
		public static bool IsDocumentFieldAllowedToUpdate(string fieldId)
		{
			// The list is rebuilt on every call. Despite its name, it holds the document system
			// field ids.
			var folderFields = GetDocumentTypeSystemFields().Select(property => (property.Identity.Id)).ToList();

			// Ids that are not system fields, including null, are always allowed. Only document
			// system fields are checked against the allowlist.
			if (folderFields.Contains(fieldId))
			{
				// System fields outside the allowlist, such as InstanceID, Name, Type and
				// ParentID, cannot be updated.
				var allowedFolderFields = GetAllowedDocumentFieldsForUpdate();

				return allowedFolderFields.Contains(fieldId);
			}
			else
			{
				return true;
			}
		}

		public static bool IsFieldAttributeAllowedToUpdate(string attributeId)
		{
			// Despite its name, this is a blocklist. Any attribute not on it, including null, is
			// allowed.
			var allowedFolderFields = GetRestrictedFieldAttributesForUpdate();
			return !allowedFolderFields.Contains(attributeId);
		}

		/// <summary>
		/// Method to determine if a folder field is allowed to be updated.
		/// </summary>
		/// <param name="fieldId">If of the field to be updated.</param>
		/// <returns>True if the field is allowed to update.</returns>
		public static bool IsFolderFieldAllowedToUpdate(string fieldId)
		{
			// The list is rebuilt on every call. Non-system ids, including null, return true.
			var folderFields = GetFolderTypeSystemFields().Select(property => (property.Identity.Id)).ToList();

			if (folderFields.Contains(fieldId))
			{
				// Only the folder fields in the allowlist may change. Counts, child lists and
				// derived flags such as HasRejections are refused.
				var allowedFolderFields = GetAllowedFolderFieldsForUpdate();

				return allowedFolderFields.Contains(fieldId);
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// This function is used to get the Default value of the capture field type.
		/// </summary>
		/// <param name="captureFieldType">Capture field type captureFieldType.</param>
		/// <returns>Returns the default value of the capture field type as object.</returns>
		public static object GetDefaultAttributeValue(CaptureFieldType captureFieldType)
		{
			object defaultObject;

			switch (captureFieldType)
			{
				case CaptureFieldType.Date:
					// DateTime.Now.Date gives today's local date with the time set to midnight, so
					// the result depends on the server's time zone and the day of the call.
					defaultObject = DateTime.Now.Date;
					break;
				case CaptureFieldType.Text:
				case CaptureFieldType.Choice:
					// Text and Choice default to an empty string, not null.
					defaultObject = string.Empty;
					break;
				case CaptureFieldType.Boolean:
					defaultObject = false;
					break;
				case CaptureFieldType.Number:
					// This is a boxed int 0, not a double, even though Number converts to a Double
					// variable elsewhere. Callers that unbox it as a double will fail.
					defaultObject = 0;
					break;
				default:
					// Table and any other type default to null.
					defaultObject = null;
					break;
			}

			return defaultObject;
		}

		/// <summary>
		/// Return fields which are allowed to update in document
		/// </summary>
		/// <returns>List of allowed documnet fields to be updated</returns>
		private static List<string> GetAllowedDocumentFieldsForUpdate()
		{
			// A new list is built on every call, so callers may modify it freely. FileName and the
			// two image-processing fields are allowed through even though they are not classic
			// system flags.
			var allowedToChangeDocumentFields = new List<string>
			{
				CaptureSystemFieldClassificationConfidentId,
				CaptureSystemFieldReviewValidId,
				CaptureSystemFieldReviewForcedValidId,
				CaptureSystemFieldValidId,
				CaptureSystemFieldVerifiedId,
				CaptureSystemFieldRejectedId,
				CaptureSystemFieldRejectionReasonId,
				CaptureSystemFieldRejectedByFailureId,
				CaptureSystemFieldOnlineLearningCommentsId,
				CaptureSystemFieldOnlineLearningOptionsId,
				CaptureSystemFieldErrorDescriptionId,
				CaptureConfigurationConstants.FileName.Key,
				CaptureConfigurationConstants.ImageProcessingAllPagesDetectedBlank.Key,
				CaptureConfigurationConstants.ImageProcessingBlankPagesRemovedCount.Key
			};

			return allowedToChangeDocumentFields;
		}

		/// <summary>
		/// Return attributes which are not allowed to update in field
		/// </summary>
		/// <returns>List of attributes not allowed to be updated</returns>
		private static List<string> GetRestrictedFieldAttributesForUpdate()
		{
			// FieldAlternatives is the only attribute that cannot be changed.
			var restrictedToChangeFieldAttributes = new List<string>
			{
				CaptureConfigurationConstants.FieldAlternatives
			};

			return restrictedToChangeFieldAttributes;
		}

		/// <summary>
		/// Return fields which are allowed to update in folder
		/// </summary>
		/// <returns>List of allowed folder fields to be updated</returns>
		private static List<string> GetAllowedFolderFieldsForUpdate()
		{
			// A new list is built on every call. Only the name pattern text and the validation and
			// review flags are editable on folders.
			var allowedToChangeFolderFields = new List<string>
			{
				CaptureSystemFieldNamePatternCustomTextId,
				CaptureSystemFieldReviewValidId,
				CaptureSystemFieldReviewForcedValidId,
				CaptureSystemFieldValidId,
				CaptureSystemFieldVerifiedId,
				CaptureSystemFieldErrorDescriptionId,
			};

			return allowedToChangeFolderFields;
		}
	}
}
