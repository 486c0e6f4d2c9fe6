/*
 * Declares a single flat set of string constants that serve as fixed identifiers for system
 * properties, which callers pass as the systemFieldId argument to the property get and set
 * methods. TableCell matches its identifiers with switch statements and TableField uses them as
 * dictionary keys, so the text of each value must stay stable. Because they are const, every value
 * is compiled into the code that uses it, and changing one means rebuilding every assembly that
 * refers to it. Matching is exact, ordinal and case-sensitive, so an identifier built at runtime
 * must use the same uppercase hex text.
 */
using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Holds no state and no behaviour, only constants, so any instance created from it carries
    /// nothing.
    /// </summary>
    public sealed class SystemField
    {
        /// <summary>
        /// The values are 32 hex characters with no dashes or braces, so text produced by a
        /// standard Guid format with separators will not match them.
        /// </summary>
        public const string InstanceIdGUID = "F938266C4CC640FC8C289D1FE732CD3E";
        public const string TypeIdGUID = "9573A20A21AB4B3CB21137F139966C72";
        public const string TypeNameGUID = "0AFBFAD4D6C74C9BBD809DFD6AB799AF";
        public const string TypeVersionGUID = "5EDE5526336A438C9B1B521BC603F57D";
        public const string TypeXmlGUID = "87CD1C8417224896876BC80C77D21A01";
        public const string NameGUID = "AC1929D2A30444979E0E2205BCC5F533";
		/// <summary>
		/// Two names in this set, this one and FieldVerificationMode, do not end in GUID, but they
		/// are used exactly like the others.
		/// </summary>
		public const string NamePatternCustomTextId = "7DD998F6134D469DBA4FD7BD44ADF60D";
		public const string ParentIdGUID = "F54574DE15514CD58572E40F8BEA6FE2";
		public const string ErrorDescGUID = "D0D4F7EB416C4E91BD8A10FC805D5390";
		public const string FieldsGUID = "EEB1999168994F5FB9FF3B3048B4647D";
		public const string ReviewValidGUID = "D735014F88744E3899D6AB8EAA84634A";
		public const string ReviewForcedValidGUID = "D03C74648AA54281B6DC8891BA8BAB13";
		public const string ValidateAllPerformedGUID = "B56F93CF5E5A4D4189E17BCA487F4854";
		public const string ValidGUID = "5B83535412F142669762C8C08CFE690F";
		public const string VerifiedGUID = "037EE38EF08F48B485DD62F0214E5C34";
		public const string TextValueGUID = "9335F2D66B904A7EB76F6689C33A2E2E";
		/// <summary>
		/// PageMimeTypeGUID below has exactly this value, so both names resolve to one identifier
		/// and match the same property wherever either is used.
		/// </summary>
		public const string MimeTypeGUID = "EDDA201B9E9C46BD8121F24B2E72A1CE";
		public const string CalculatedMimeTypeGUID = "7D7F45CFFD4147298DDE9651686B5E34";
		public const string IsRejectedGUID = "CD0F9328210B4DE4B9B8A306B20BF8FC";
		public const string RejectionNoteGUID = "56840E9FF63F47BD83EF726E9B989A0A";
		public const string HasRejectionsGUID = "A26F4EB254824DBFB181B698AAE15605";
        /// <summary>
        /// Every value other than the shared mime type one appears only once in this set, and that
        /// keeps each switch case label and dictionary key unambiguous.
        /// </summary>
        public const string RejectedByFailureGUID = "E98B7081499C4DF1A3CD89288FEF376B";
        public const string StringTagGUID = "7A9D3AD5936041D7B5B7B1DA02EB6BF4";
		/// <summary>
		/// TableCell resolves StringTagGUID and TagGUID for cells, and TypeIdGUID too, by falling
		/// back to the cell's column type.
		/// </summary>
		public const string TagGUID = "053D85224C0941EBB6E70EBEA8B8C3C0";
		public const string CreatedAtGUID = "561427B7EF7745C7A0EC27FB357CA52C";
		public const string LastAccessedAtGUID = "8748EB7C13414D08A777D5C73AA9CDA5";
		public const string IsLockedGUID = "A33EDBF33B844FD0803866894C6D18A1";
		public const string LockedAtGUID = "243290C0A90B41A88558DAEBCBBBF421";
		public const string LockedByGUID = "4089A99F008D4FB2A5B154D9FFD6ACD2";
		public const string SourceFileIdGUID = "B987564B78EB47829D91BFEDEE024BC2";
		public const string SourceFileTypeGUID = "80B73BDC5ED44EE79473E4672782EEA4";
		public const string ExtensionNamesGUID = "62807D67F4054668BAB1B20B9EDCEF5C";
		public const string FileNameGUID = "1F8220766FAF42278F5CF8081DBF6D87";
		/// <summary>
		/// The four Layout identifiers name the position and size of an element, and they are kept
		/// together so that readers and writers handle all four the same way.
		/// </summary>
		public const string LayoutHeightGUID = "0D5434EA13E643D19E84881202A74271";
		public const string LayoutWidthGUID = "57491C9612194E639DBF85ECD794ECB2";
		public const string LayoutTopGUID = "BC0BFE7CE83D448D86EF1EBB1308415E";
		public const string LayoutLeftGUID = "9B3664814F774B37A0E8BA94288EFF4C";
		/// <summary>
		/// The Folder, Document, Page and Field prefixes below group the identifiers by the kind of
		/// object whose property they name.
		/// </summary>
		public const string FolderSubfoldersGUID = "977FDDF33E114A72BEADA1BA4C3A1628";
		public const string FolderNoOfDocumentsGUID = "4709E8D71A8C43D89E45DD8CA8A1DF77";
		public const string FolderDocumentsGUID = "8A3DFE7947444402A4FB47BD0CA2ADD5";
		/// <summary>
		/// The Document identifiers run from here down to the type variant entries, and each is a
		/// separate key even where two names look related.
		/// </summary>
		public const string DocumentOriginalIdGUID = "43F14EB486E140B299C8679914101812";
		public const string DocumentTypeClsGroupIdGUID = "7872F2D382B048F4AED692E44F4F37F2";
		public const string DocumentTypeClsGroupVerGUID = "EFDE0676D892425A990BA9795FB2F009";
		public const string DocumentOriginalTypeIdGUID = "05C0B57FE10143F7B3B38E39E8CAB567";
		public const string DocumentOriginalTypeIdBeforeRedirectionGUID = "1413471B0BCF4B60960D1D7277AC18ED";
        /// <summary>
        /// Identifiers for counts, flags and collections share one string form, and the value type
        /// is decided by whichever getter resolves the identifier.
        /// </summary>
        public const string DocumentNoOfPagesGUID = "2B4DDB6410E44F7DA94139788CDAECB4";
        public const string DocumentIsReadOnlyGUID = "9DE528380F6C4B5FBDB0825A2A3BC683";
        public const string DocumentPagesGUID = "81B878806BE04AF487871A477513255D";
        public const string DocumentIsRejectedGUID = "A6E9047F80954F12A9F17896705012C3";
        public const string DocumentRejectionNoteGUID = "A852B51DCC6A47E68146B5DA8C56BD6E";
        public const string DocumentOnlineLearningOptionsGUID = "DD30500FCB0C467193110FB8631ECAB2";
		public const string DocumentOnlineLearningCommentsGUID = "66A8E1BB50B94C829C9016A5D34BB608";
		public const string DocumentClassificationConfidentGUID = "CBF5FD7FF3364B7AB575EC7654E15CD4";
		public const string DocumentClassificationResultsGUID = "EAFC9B1E37CF4868BEAF3E7ADFDB0039";
		public const string DocumentIsReclassifiedGUID = "55052E26435F466B9DC5CD92A33615F3";
		public const string DocumentReviewForcedValidReasonGUID = "63C1C23BB51F4D128FD743CA36084A3C";
		public const string DocumentSeparationProceededGUID = "0770B991FC034872B087884C21AE80E4";
		public const string DocumentTypeVariantNameGUID = "8A2B611345804ACCB73EB50C51781558";
		public const string DocumentTypeVariantIdGUID = "274CA95D14694C5DB9F0C2586364A300";
		public const string DocumentTypeVariantVersionGUID = "496742CFDA58453A85D318306F3224BE";
		/// <summary>
		/// The Page identifiers below cover images, resolution, rotation and the collections held
		/// on a page.
		/// </summary>
		public const string PageImageIdGUID = "D576DDE6FE3649CEB32DFD28845487C3";
		public const string PageSheetIdGUID = "9290D05F7D0F4F2786DA3DE0BBCBF891";
        /// <summary>
        /// Because this constant duplicates MimeTypeGUID, the two can never be used as separate
        /// case labels in one switch, which fails to compile, or as keys in one dictionary
        /// initializer, which throws ArgumentException during type initialization.
        /// </summary>
        [Obsolete("use SystemField.MimeTypeGUID")]
		public const string PageMimeTypeGUID = "EDDA201B9E9C46BD8121F24B2E72A1CE";
		public const string PageIsFrontGUID = "01FBA6D5EE40411FA435644376D8C316";
		public const string PageHorzResGUID = "05D0FE805F6A4D53A7538816084C2A9E";
		public const string PageVertResGUID = "D101F18AF1FC4E848E0F08B8384066DC";
		public const string PageRotationTypeGUID = "D4E9F5534C484840A56CC20F0730AA92";
		public const string PageBarcodesGUID = "C7091EE3F1764D9B830A2DCCDDE3BC66";
		public const string PageWordsGUID = "D81F2877289147E4915D9168F2E53020";
		public const string PageAnnotationsGUID = "4F8BF8ABF72844AFB601D79F01FCD172";
		public const string PageImprintedTextGUID = "C669842EA20A47F0A0F6D48EB0F3FBEE";
		public const string PageVrsProcessedGUID = "9F36442A45814F48A5A140D05D7072C4";
        public const string PageIndexGUID = "57958466808145E0BD47603B0606B0E4";
        public const string RightToLeftGUID = "A1EA890B8FF042BC8FD7970F0DFD2E6F";
        public const string SourceFileDataGUID = "E60063B1FD624F9D989023916E21BEE8";
        public const string ContentClassificationResultsGUID = "392BB1F05CA64276BA89B3D7F69C11A7";
        public const string LayoutClassificationResultsGUID = "0E28C018E3294BE0A89789078EB0DE23";
        public const string SplitPageGUID = "1187BF2F5A2E4ADEB6ACD483296ED2DE";
        public const string TdsResultsGUID = "0EBAEBB3DC3F468694D2A49E623D63C2";
        public const string TextLinesGUID = "7816A234B4234181B93F9E134B79C6EE";
        public const string ThumbnailIdGUID = "260A3F338640445FB35F41A778C54518";
        public const string BarcodeTypeGUID = "D7C1C8CF878F46B49C26A46445C41DD5";
        public const string BarcodeOrientationGUID = "238976BE133D4C9F99BC50C18E444585";
        public const string WordLineIndexGUID = "02A189ABD8B049E98AEF10831EE32250";
        public const string WordRightToLeftGUID = "5BF3A58C953F47A481FD81BD3F2C1140";
        public const string AnnotationAuthorGUID = "E3345EB5CE7648A894D792C204B44C76";
        public const string AnnotationTimestampGUID = "4B28A29F1AA4463488A81C4263C48B77";
        public const string ConfidenceGUID = "079B5DD225E94E1FA058999481DE8023";
		/// <summary>
		/// The Field identifiers that follow name per-field properties, and the FieldOrig group
		/// keeps separate keys for text, position, page and state.
		/// </summary>
		public const string FieldInheritedGUID = "216C97D98DE54228ADC73AC7E7CB7C14";
		public const string FieldValidValueGUID = "4184C3017CA2469284753D99A9167569";
		public const string FieldIsReadOnlyGUID = "E01D4BBFCF284C89B43A02C7B1E2E8E1";
		public const string FieldValueGUID = "0B8889DC16EA4F32AFFED1A48E49A720";
		public const string FieldDateValueGUID = "7B49061284174B879EA932DB4C281B37";
		public const string FieldDoubleValueGUID = "83F76FDE24BB497FAD36D8F5A55758D0";
		public const string FieldPageIndexGUID = "41BDC0FFE6B84814813567D39A06D883";
		public const string FieldForcedGUID = "524C9361F40F47B299F0C2D02AE388DC";
		public const string FieldExtractionConfidentGUID = "384FA246ECF1459AADB808396B01E9A7";
		public const string FieldAlternativesGUID = "AAF0519036A8409E8C7A7FD120C5A56E";
		public const string FieldSuppressTrainingGUID = "B7F67D012FD9404889E597AD065D64AD";
		public const string FieldTrainingNeededGUID = "17A3BEC40D1C41F8A3B316CE01A164A6";
		public const string FieldUseForStatisticsGUID = "95B02AA69076465391AA0E2B8846B64F";
		public const string FieldDefaultValueGUID = "73238098BD6F4A149B32FE1DA7547564";
		public const string FieldLevelGUID = "7D521D40753D4CF0AEC27E14CB4FB040";
		public const string FieldUseInVerificationGUID = "F33B37D3CF0A42CE82985F8EA275F90F";
        /// <summary>
        /// This entry is used exactly like its neighbours even though its name does not end in
        /// GUID.
        /// </summary>
        public const string FieldVerificationMode = "C67F0C958C2A48C1BCC580D58B530245";
		public const string FieldForceValidDescriptionGUID = "34A487BEE68C4606AAF15658085CAEDA";
		public const string FieldOrigHeightGUID = "08659B790C8F415B964590A35CAB4C0E";
		public const string FieldOrigLeftGUID = "177A22D9D6624F708F7938D9EC957F12";
		public const string FieldOrigPageIndexGUID = "ECDBFA30245D4DBB9E6E8B1D322D2863";
		public const string FieldOrigTextGUID = "E52E91102A6B4052A4B35CD71E4B0016";
		public const string FieldOrigTopGUID = "1125777B2116405DBA14B692E00CD35C";
		public const string FieldOrigValidGUID = "9B8535744EC84C7E89FB3E43D97E0059";
		public const string FieldOrigVerifiedGUID = "B15EF9A90F824ED7A1EF793804CE6995";
		public const string FieldOrigWidthGUID = "07DA01BA3ABA496CA671601B0C639524";
		public const string FieldPreserveGUID = "A2D42655804F4A6EA19681438145D7D9";
		/// <summary>
		/// TableField uses the FieldTable identifiers as keys of its getter and setter
		/// dictionaries, and only ErrorDescription and Tag have setters there.
		/// </summary>
		public const string FieldTableNoOfRowsGUID = "B714005512944A0CACC65C9AD7D596D5";
		public const string FieldTablePageRectanglesGUID = "CD5AEE4463B0467582AAE90EF5D5232A";
		public const string FieldTableEndPageGUID = "1B8538E41EBA40559F3D35C7111BB8CB";
		public const string FieldTableErrorDescriptionGUID = "6A60A6974BA9419D9D067937C9D78868";
		public const string FieldTableStartPageGUID = "9871DBFB26924A3392F5F162FEF72E21";
		public const string FieldTableTagGUID = "124D505E30E7421CB59DE4214F0C409A";
		public const string FieldTableColumnsGUID = "4763DADC52F6446BB1F7D9313829C57F";
        /// <summary>
        /// Read through TableField, this entry returns a fresh list of row wrappers built from the
        /// data layer rows on every call.
        /// </summary>
        public const string FieldTableRowsGUID = "F14E0161B5744B57B826202F14D5E747";
    }
}
